//
// ガチャおすすめユニット用個人フレーム
//
using UnityEngine;

public class GachaRecommendFrame : MonoBehaviour
{

	// プレハブ指定
	[SerializeField]
	protected UILabel _CharaName;
	[SerializeField]
	protected UILabel _Hp;
	[SerializeField]
	protected UILabel _Atk;
	[SerializeField]
	protected UILabel _Recover;
	[SerializeField]
	protected UILabel _Cost;
	[SerializeField]
	protected UILabel _LeaderSkillName;
	[SerializeField]
	protected UILabel _LeaderSkillDetail;
	[SerializeField]
	protected UILabel _UnitSkillName;
	[SerializeField]
	protected UILabel _UnitSkillDetail;

	[SerializeField]
	protected GameObject _CharaImgParent;
	[SerializeField]
	protected GameObject _CharaImg;
	[SerializeField]
	protected GameObject _ElementImg;
	[SerializeField]
	protected GameObject _RarityImg;

	// セッター
	public string CharaName {
		// The text properties are write-only and put their value straight into the matching
		// serialized label.
		set {
			_CharaName.text = value;
		}
	}

	public string Hp {
		set {
			_Hp.text = value;
		}
	}

	public string Atk {
		set {
			_Atk.text = value;
		}
	}

	public string Recover {
		set {
			_Recover.text = value;
		}
	}

	public string Cost {
		set {
			_Cost.text = value;
		}
	}

	public string LeaderSkillName {
		set {
			_LeaderSkillName.text = value;
		}
	}

	public string LeaderSkillDetail {
		set {
			_LeaderSkillDetail.text = value;
		}
	}

	public string UnitSkillName {
		set {
			_UnitSkillName.text = value;
		}
	}

	public string UnitSkillDetail {
		set {
			_UnitSkillDetail.text = value;
		}
	}

	// 画像
	public string ImgUrl {
		set {
			// The download runs as a coroutine on this component, and textureCallback applies the
			// texture to _CharaImg when it arrives.
			StartCoroutine(ResourceManager.GetTextureWithVersion(value, textureCallback));
		}
	}

	public void textureCallback(Texture2D tex)
	{
		_CharaImg.GetComponent<UITexture>().mainTexture = tex;
	}

	// レアリティ
	public int Rarity {
		set {
			// Each star is a new copy of _RarityImg placed at y 100. The first sits at x -300 and
			// each next one 20 further along, so rarity 3 gives -300, -280 and -260. Stars are
			// added on every assignment.
			float rareX = -320;
			float rareWidth = 20;
			for (int i = 0; i < value; i ++ ) {
				rareX += rareWidth;
				GameObject obj = Instantiate(_RarityImg) as GameObject;
				obj.transform.parent = _CharaImgParent.transform;
				obj.transform.localPosition = new Vector3(rareX, 100, 0);
				// Setting transform.parent keeps the world scale, so the local scale is reset to 1
				// afterwards.
				obj.transform.localScale = new Vector3(1, 1, 1);
			}
		}
	}

	// 属性
	public int Element {
		set {
			UISprite Sprite = _ElementImg.GetComponent<UISprite>();
			// Element ids 1 to 5 map to the flame, water, tree, light and dark icons; other values
			// leave the sprite name unchanged.
			switch (value) {
			case 1:
				Sprite.spriteName = "icon_flame";
				break;
			case 2:
				Sprite.spriteName = "icon_water";
				break;
			case 3:
				Sprite.spriteName = "icon_tree";
				break;
			case 4:
				Sprite.spriteName = "icon_light";
				break;
			case 5:
				Sprite.spriteName = "icon_dark";
				break;
			}
		}
	}
}
