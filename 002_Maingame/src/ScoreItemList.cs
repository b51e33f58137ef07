/*
 * Holds the score rows as child objects, stacking each new row 55 units below the last. Rows are
 * revealed by child index.
 */
using UnityEngine;

public class ScoreItemList : MonoBehaviour {
	[SerializeField]
	protected GameObject prefabItem;
	
	public void AddScoreItem(string text, string option, int score){
		GameObject itemObject = (GameObject)Instantiate(prefabItem);
		ScoreItemFrame scoreItem = itemObject.GetComponent<ScoreItemFrame>();
		scoreItem.Label = text;
		scoreItem.Option = option;
		scoreItem.Score = score;
		
		itemObject.transform.parent = transform;
		itemObject.transform.localScale = Vector3.one;
		// childCount already includes the new row, so the first row sits at y = 0 and the third at
		// y = -110.
		itemObject.transform.localPosition =  new Vector3(0, -55*(transform.childCount -1), 0);
	}
	
	public void ActivateChild(int pos){
		transform.GetChild(pos).gameObject.SetActive(true);
	}

	public void SkipAnimation(){
		// Skipping activates every row and ends its slide at once.
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(true);
			transform.GetChild(i).gameObject.GetComponent<SlideAnimation>().SkipAnimation();
		}
	}
}
