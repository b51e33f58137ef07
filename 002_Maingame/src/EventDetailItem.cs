/*
 * Anchors this widget under a target: its top sits on the target's bottom edge and its bottom one
 * own-height lower, so stacked items keep their height. A null target leaves the widget
 * unanchored.
 */
using UnityEngine;

public class EventDetailItem : MonoBehaviour
{
	public void SetAnchor(Transform target)
	{
		if( target == null ){
			return;
		}
		widget.topAnchor.target = target;
		widget.topAnchor.relative = 0.0f;
		widget.topAnchor.absolute = 0;
		widget.bottomAnchor.target = target;
		widget.bottomAnchor.relative = 0.0f;
		widget.bottomAnchor.absolute = -widget.height;
	}

	void Awake()
	{
		// Cached here, so SetAnchor depends on Awake having run first.
		widget = GetComponent<UIWidget>();
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	UIWidget widget;
}
