//
// スクロールビューのページごとの状態マーカー
//
using System.Collections.Generic;
using UnityEngine;

public class GachaRecommendScrollPointer : MonoBehaviour  {

	[SerializeField]
	protected int _maxPointerNum;

    // リストのページ数だけ生成
    private List<GameObject> _pointerList = new List<GameObject>();
    public GameObject _ObjPointer;
    private int _currentNum;

    // Use this for initialization
    void Awake () {

        float width = 20;
        // One marker per page is created, 20 units apart starting at x 0, and then the current
        // page (0 at start) is switched on.
        for (int i = 0; i < _maxPointerNum; ++i)
        {
            GameObject obj = Instantiate(_ObjPointer) as GameObject;
            obj.transform.parent = gameObject.transform;
            obj.transform.localPosition = new Vector3(i*width, 1, 1);
            obj.transform.localScale = new Vector3( 1, 1, 1);

            _pointerList.Add(obj);
        }

        changeNumber(_currentNum);
    }
	
	// 現在のページのマーカーを切り替える
	public void changeNumber (int changeNum) {
        // The previous marker is turned off before the new one is turned on. Both indexes must be
        // below _maxPointerNum, and passing the current index leaves that marker on.
        _pointerList[_currentNum].GetComponent<UISprite>().spriteName = "circle_off";
        _pointerList[changeNum].GetComponent<UISprite>().spriteName = "circle_on";
        _currentNum = changeNum;

	}

}
