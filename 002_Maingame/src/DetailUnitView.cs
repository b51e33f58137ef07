using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The unit picture of the reveal scenes (GachaAnim2, power-up and evolution): draws the unit cached
/// under GACHA_RESULT_UNIT on this object's MeshRenderer, then sends OnUnitGraphicsDownloadFinished
/// to the animation on the parent object, which starts its effects on it.
/// </summary>
public class DetailUnitView : MonoBehaviour
{
	// チュートリアル中か(GachaAnime2が設定する)
	public bool tutorialRoot = false;

	// Start runs after every Awake, so the animations have cached their unit by then.
	void Start()
	{
		Dictionary<string, object> unit = Cache.getInstance().get(Defs.CACHE_KEY.GACHA_RESULT_UNIT) as Dictionary<string, object>;
		if (unit == null) {
			return;
		}
		StartCoroutine(ResourceManager.GetUnitTexture(Convert.ToInt32(unit["m_unit_id"]), delegate(Texture2D tex) {
			// A failed download gives null; the animation still starts, without the picture.
			if (tex != null) {
				GetComponent<MeshRenderer>().material.mainTexture = tex;
				// 400 texture pixels make one unit, lifted by half the height to stand on its base.
				transform.localScale = new Vector3(tex.width / 400f, tex.height / 400f, 1f);
				transform.localPosition = new Vector3(0f, tex.height / 400f / 2f, 0f);
			}
			transform.parent.gameObject.SendMessage("OnUnitGraphicsDownloadFinished", unit);
		}));
	}
}
