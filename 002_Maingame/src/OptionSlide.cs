/*
 * Slider knob for an on/off option. InitPosition places it instantly from a stored flag. Slide
 * flips the knob's own flag, updates the label and tweens the knob over 0.2 s. ON sits at local x
 * -60 and OFF at +60.
 */
using UnityEngine;

public class OptionSlide : MonoBehaviour {
	
	private int _flag = 0;
    [SerializeField]
    private GameObject ObjOnOffText;
	
	private float _onPosX = -60;
	private float _offPosX = 60;
	
	public void InitPosition(int flag){
		_flag = flag;
		// Only 1 counts as ON; any other value shows OFF.
		if (_flag == 1) {					
			ObjOnOffText.GetComponent<UILabel>().text = "ON";
			transform.localPosition = new Vector3 (_onPosX,transform.localPosition.y, transform.localPosition.z);
		} else {
			ObjOnOffText.GetComponent<UILabel>().text = "OFF";
			transform.localPosition = new Vector3 (_offPosX,transform.localPosition.y, transform.localPosition.z);
		}
	}
	
	public void Slide(){
		float time = 0.2f;
		if (_flag == 0) {
			_flag = 1;
			ObjOnOffText.GetComponent<UILabel>().text = "ON";
			iTween.MoveTo(gameObject, iTween.Hash("x", _onPosX, "islocal", true, "time", time));

		} else {
			_flag = 0;
			ObjOnOffText.GetComponent<UILabel>().text = "OFF";
			iTween.MoveTo(gameObject, iTween.Hash("x", _offPosX, "islocal", true, "time", time));
		}
	}
}
