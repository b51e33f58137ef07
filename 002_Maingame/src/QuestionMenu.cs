/*
 * An expandable menu row. Clicking either adds a prefab child row below it or removes all
 * descendant rows, and the row's height is tweened to match. Height changes then move up through
 * ancestor QuestionMenu rows via relayoutParent.
 */
using UnityEngine;

public class QuestionMenu : MonoBehaviour {
	bool isOpend;
	TweenHeight th;
	int height;
	int targetHeight;

	[SerializeField]
	GameObject prefab = null;

	void OnClick() {

		isOpend = !isOpend;

		if (isOpend) {
			var child = (GameObject)(Instantiate (prefab));
			child.transform.parent = transform;
			child.transform.localScale = Vector3.one;
			// The child sits one row height below this row, so the target becomes two rows.
			child.transform.localPosition = new Vector3(0, -height, 0);
			targetHeight = height * 2;
		} else {
			// Collapsing detaches and destroys every descendant QuestionMenu, not only the direct
			// child.
			var children = GetComponentsInChildren<QuestionMenu>();
			foreach (QuestionMenu child in children) {
				if (child.gameObject == this.gameObject)
					continue;
				child.gameObject.transform.parent = null;
				Destroy (child.gameObject);
			}
			targetHeight = height;
		}

		layout ();
		relayoutParent ();
	}

	private void relayoutParent() {
		
		// Each ancestor row resizes to its own row plus its child rows, stopping once a total no
		// longer changes.
		QuestionMenu parent = this.gameObject.transform.parent.GetComponent<QuestionMenu>();
		if(parent != null) {
			parent.relayout();
		}
	}

	private void relayout() {
		var children = GetComponentsInChildren<QuestionMenu>();
		int fin = height;
		foreach (QuestionMenu child in children) {
			// Only direct children count, each by its own target height.
			if (child.gameObject == this.gameObject || child.transform.parent != transform)
				continue;
			fin += child.targetHeight;
		}

		if (fin != targetHeight) {
			targetHeight = fin;
			layout ();
			relayoutParent ();
		}
	}

	void calcHeight() {
		var children = GetComponentsInChildren<QuestionMenu>();
	}

	/// <summary>
	/// Restarts the tween from the previous target height to the new one.
	/// </summary>
	void layout() {
		th.ResetToBeginning ();
		th.from = th.to;
		th.to = targetHeight;
		th.PlayForward ();
	}


	void Awake() {
		th = GetComponent<TweenHeight> ();
		// The tween's start height is taken as the collapsed row height.
		targetHeight = height = th.from;
		th.SetOnFinished (OnFinishAnimation);
	}

	void OnFinishAnimation() {
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
