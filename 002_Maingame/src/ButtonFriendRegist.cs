/*
 * Holds a YES, NO or OK button type set per instance; the click handler switches on it, but every
 * case currently does nothing.
 */
using UnityEngine;

public class ButtonFriendRegist : MonoBehaviour {
	public enum SceneState {
		YES = 0,
		NO,
		OK,
	};
	public SceneState button_type ;

	/*
	 *
	 *	OnClick
	 */
	void	OnClick () {
        switch (button_type){
          case SceneState.YES:
              break;
          case SceneState.NO:
			  break;
          case SceneState.OK:
              break;
          default:
              break;
		}
	}
}
