/*
 * Expandable help menu row that animates its height with TweenHeight. Opening adds a prefab child
 * below the row, and closing destroys all nested menus. Either change then walks up through the
 * parent HelpMenu rows, so each row's target height becomes its own row plus the targets of its
 * direct children.
 */
using System.Linq;
using UnityEngine;

public class HelpMenu : MonoBehaviour
{
	bool isOpend = false;
	TweenHeight th;
	int height;
	int targetHeight;
	
	[SerializeField] GameObject prefab;
	
	void OnClick()
	{
		isOpend = isOpend ? false : true;
		
		if( isOpend == true ) { 			
			GameObject go = (GameObject)Instantiate(prefab); 			
			go.transform.parent = this.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, -height, 0);
			// Assumes the new child is one row tall: a row height of 50 gives a target of 100.
			targetHeight = height * 2;
		} else {
			HelpMenu[] childs = this.GetComponentsInChildren<HelpMenu>();
			foreach(var child in childs) {
				if(child.gameObject == this.gameObject) continue;
				// Detaching first takes the child out of the hierarchy at once, because Destroy
				// only takes effect at the end of the frame.
				child.gameObject.transform.parent = null;
				Destroy(child.gameObject);
			}
			targetHeight = height;
		}
		
		layout();
		relayoutParent();
	}
	
	void relayoutParent() {
		HelpMenu parent = this.gameObject.transform.parent.GetComponent<HelpMenu>();
		if(parent != null) {
			parent.relayout();
		}
	}
	/// <summary>
	/// Target becomes this item's own row plus the targets of its direct HelpMenu children. The walk up
	/// stops at the first parent whose total is unchanged.
	/// </summary>
	void relayout() {
		HelpMenu[] childs = this.GetComponentsInChildren<HelpMenu>();
		int tH = height;
		foreach(var child in childs) {
			if(child.gameObject == this.gameObject || child.transform.parent != this.transform) continue;
			
			tH += child.targetHeight;
		}
		if (tH != targetHeight) {
			targetHeight = tH;
			layout();
			relayoutParent();
		}
	}
	
	void calcHeight() {
		HelpMenu[] childs = this.GetComponentsInChildren<HelpMenu>();
	}
	
	void layout()
	{

		th.ResetToBeginning();
		// Starting from the previous target makes each change animate from where the last one was
		// heading.
		th.from = th.to;
		th.to = targetHeight;
		th.PlayForward();
	}
	
	void Awake()
	{	
		th = this.GetComponent<TweenHeight>();
		// The tween's initial from value is taken as the collapsed row height.
		targetHeight = height = th.from;
			
		th.SetOnFinished(this.OnFinishAnimation);
	}
	
	void OnFinishAnimation()
	{
	}
	
	void Start () {			
	}
	
	void Update () {
	}
};
