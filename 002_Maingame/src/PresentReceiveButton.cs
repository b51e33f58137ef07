/*
 * Forwards a click to the target's PushReceive with the stored list position.
 */
using UnityEngine;

public class PresentReceiveButton : MonoBehaviour {
	private int _myPosition;
	private GameObject _sendTarget;

	public int Position{
		set{
			_myPosition = value;
		}
	}

	public GameObject SendTarget{
		set{
			_sendTarget = value;
		}
	}

	void OnClick(){
		_sendTarget.SendMessage("PushReceive",_myPosition);
	}

}
