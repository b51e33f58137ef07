using UnityEngine;

public class QuestionMenuItem : MonoBehaviour {
	[SerializeField]
	protected UILabel _title = null;
	string[] _text;
	void OnClick() {
		QuestionDialog.Instance.OpenDialog (_text);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// value[0] is the row title; the whole array goes to the dialog on click.
	/// </summary>
	public string[] text {
		set{
			_title.text = value[0];
			_text = value;
		}
	}
}
