/*
 * Headline block. The text setter writes the title, SetAnchor hangs the block below a target, and
 * anchorTarget exposes its bottom marker for the next block.
 */
using UnityEngine;

public class EventDetailHeadLine : MonoBehaviour {

	public string text { 
		set {
			title.text = value;
		}
	}

	public void SetAnchor(Transform target) {
		itemTop.SetAnchor(target);
	}

	public Transform anchorTarget {
		get {
			return bottomTransform;
		}
	}
	
	
	[SerializeField]
	protected Transform bottomTransform;
	
	[SerializeField]
	protected EventDetailItem itemTop;
	
	[SerializeField]
	protected UILabel title;	
}
