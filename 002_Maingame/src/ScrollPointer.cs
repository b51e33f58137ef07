/*
 * Builds a centred row of page indicator sprites and lights one of them. InitPointer instantiates
 * the pointers, then changeNumber marks the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollPointer : MonoBehaviour
{
    public GameObject _ObjPointer;

    [SerializeField]
    protected int _maxPointerNum;

    private int _currentNum;

    private List<GameObject> _pointerList = new List<GameObject>();

    private void Awake()
    {
    }

    public void InitPointer(int num)
    {
        // A count of zero or less keeps the serialized _maxPointerNum.
        if (num > 0)
        {
            _maxPointerNum = num;
        }
        float spacing = 20f;
        for (int i = 0; i < _maxPointerNum; i++)
        {
            GameObject gameObject = Object.Instantiate(_ObjPointer) as GameObject;
            gameObject.transform.parent = base.transform;
            gameObject.transform.localPosition = new Vector3((float)i * spacing, 0f, 0f);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.GetComponent<UISprite>().depth = 1000;
            _pointerList.Add(gameObject);
        }
        foreach (GameObject pointer in _pointerList)
        {
            // Shifts the row left by half its width so it centres on this object; three pointers
            // at 0, 20 and 40 end at -20, 0 and 20.
            pointer.transform.localPosition = new Vector3(pointer.transform.localPosition.x - (float)(_pointerList.Count - 1) * spacing / 2f, 0f, 0f);
        }
        changeNumber(_currentNum);
    }

    public void changeNumber(int changeNum)
    {
        // Both indices must fall within _pointerList, so InitPointer has to run first.
        _pointerList[_currentNum].GetComponent<UISprite>().spriteName = "circle_off";
        _pointerList[changeNum].GetComponent<UISprite>().spriteName = "circle_on";
        _currentNum = changeNum;
    }
}
