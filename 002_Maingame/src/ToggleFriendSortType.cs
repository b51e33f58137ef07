/*
 * Each click cycles to the next sort type, shows its label and sends the type to the listener's
 * OnToggleUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using DeckUtil;

public class ToggleFriendSortType : MonoBehaviour {

    public UILabel label;
    public GameObject updateListener;

    public int current;
    public List<Defs.SortType> sortList = new List<Defs.SortType>();
    public List<string> labelList = new List<string>();

    void OnClick()
    {
        // Wraps around, e.g. with three types 2 goes to 0; labelList needs as many entries as
        // sortList.
        current = (current+1)%sortList.Count;
        label.text = labelList[current];
        updateListener.SendMessage("OnToggleUpdate", sortList[current]);
    }

    void Awake() { }
}
