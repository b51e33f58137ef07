/*
 * Fills one present-list row through setter-only properties. It sets the text labels, tells the
 * receive button its row index and the parent object to report to, and shows either an item icon
 * or a character thumbnail. Whichever image setter runs last decides which of the two stays
 * visible. The character thumbnail is filled later: once the unit data manager reports ready,
 * imgCallback runs and loads it.
 */
using UnityEngine;

public class ListItemPresent : MonoBehaviour {
	[SerializeField]
	protected GameObject ObjCharaImgParent;
    [SerializeField]
    protected GameObject ObjCharaImg;
    [SerializeField]
    protected GameObject ObjItemImg;
        
    [SerializeField]
    protected UILabel _ExplaText;
        
    [SerializeField]
    protected UILabel _ItemName;
    
    [SerializeField]
    protected GameObject ObjReceiveButton;
    
    private int _m_unitId;
	
	public int Position {
		set {
			// The receive button is looked up twice, and both writes go to the same component.
			ObjReceiveButton.GetComponent<PresentReceiveButton>().Position = value;
            ObjReceiveButton.GetComponent<PresentReceiveButton>().SendTarget = transform.parent.gameObject;
		}
	}
	
	public string ExplaText {
		set {
			_ExplaText.text = value;
		}
	}
	public string ItemName {
		set {
			_ItemName.text = value;
		}
	}
	public string ItemTypeImg {
		set {
            ObjItemImg.SetActive(true);
			// A type code matching none of the three branches keeps the icon active with whatever
			// sprite it already had.
			if (Defs.PresentSendType.I.ToString() == value) {
                ObjItemImg.GetComponent<UISprite>().spriteName = "item_crystal";
			} else if (Defs.PresentSendType.P.ToString() == value) {
                ObjItemImg.GetComponent<UISprite>().spriteName = "item_friend_pt";
			} else if (Defs.PresentSendType.G.ToString() == value) {
                ObjItemImg.GetComponent<UISprite>().spriteName = "item_coin";
			}
            ObjCharaImg.SetActive(false);
		}
	}
	public int CharaImg {
		set {
            ObjCharaImg.SetActive(true);
            _m_unitId = value;
            // The id is kept in a field because imgCallback takes no arguments. If CharaImg is set
            // again before the wait ends, every pending callback reads the newest id.
            StartCoroutine(UnitDataManager.Instance.WaitForReady(imgCallback));            
            ObjItemImg.SetActive(false);
		}
	}
    
    public void imgCallback(){
        ObjCharaImg.GetComponent<ThumbnailButton>().UnitData = UnitDataManager.Instance.GetUnitDataByMUID(_m_unitId);
    }
}
