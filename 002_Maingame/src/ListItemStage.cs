using UnityEngine;

/// <summary>
/// One stage row of StageListView; a tap asks the list (its parent) to check stamina for this row.
/// </summary>
public class ListItemStage : MonoBehaviour {

	[SerializeField]
	protected UILabel lblStageName;
	[SerializeField]
	protected UILabel lblStamina;
	[SerializeField]
	protected UILabel lblStageNum;		// バトル数
	[SerializeField]
	protected GameObject iconNew;		// 未クリアの印	Ｎｅｗ
	[SerializeField]
	protected GameObject iconClear;		// クリアの印		ＣＬＥＡＲ
	[SerializeField]
	protected UISprite[] achievementStars;	// 実績の星

	private int index;

	public Defs.QUEST_TYPE Type { get; set; }

	/// <summary>
	/// Shows the first count stars.
	/// </summary>
	public int AchievementCount {
		set {
			for (int i = 0; i < achievementStars.Length; i++) {
				achievementStars[i].enabled = i < value;
			}
		}
	}

	public void setIndex(int index) {
		this.index = index;
	}

	public void setStageName(string name) {
		lblStageName.text = name;
	}

	public void setStamina(string text) {
		lblStamina.text = text;
	}

	public void setStageNum(string text) {
		lblStageNum.text = text;
	}

	/// <summary>
	/// 0 (not cleared) shows New; a cleared stage shows Clear.
	/// </summary>
	public void setClearFlag(int status) {
		iconNew.SetActive(status == 0);
		iconClear.SetActive(status != 0);
	}

	void OnClick() {
		transform.parent.gameObject.SendMessage("changeScene", index);
	}
}
