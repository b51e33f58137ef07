using UnityEngine;

public class ButtonSupporterApply : MonoBehaviour {
	public enum SceneState {
		YES,			// YESボタン
		NO,				// NOボタン
		OK				// OKボタン
	}

	public ButtonSupporterApply.SceneState button_type;			// ボタンタイプ
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick() {
		// Every case is empty, so a click does nothing.
		switch(button_type) {
		case ButtonSupporterApply.SceneState.YES:
			break;
		case ButtonSupporterApply.SceneState.NO:
			break;
		case ButtonSupporterApply.SceneState.OK:
			break;
		}
	}
}
