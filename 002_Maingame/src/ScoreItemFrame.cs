/*
 * Fills one score row's name, option and score labels through its write-only properties.
 */
using UnityEngine;

public class ScoreItemFrame : MonoBehaviour {
	
	[SerializeField]
	protected UILabel label;
	
	[SerializeField]
	protected UILabel option;
	
	[SerializeField]
	protected UILabel score;

	public int Score{
		set{
			score.text = value.ToString();
		}
	}
	
	public string Label{
		set{
			label.text = value;
		}
	}
	
	public string Option{
		set{
			option.text = value;
		}
	}
}
