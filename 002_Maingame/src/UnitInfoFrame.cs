/*
 * Shows a unit's level, name, rarity stars and element icon, and fades the whole frame in or out
 * through its TweenAlpha.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UnitInfoFrame : MonoBehaviour {
	
	[SerializeField] protected UILabel level;
	[SerializeField] protected UILabel unitName;
	[SerializeField] protected UISprite[] raritySpriteList;
	[SerializeField] protected UISprite elementSprite;
	
	private TweenAlpha tweenAlpha;
	
	protected Dictionary<Defs.Element, string> nameMap = new Dictionary<Defs.Element, string>{
		{Defs.Element.Flame,	"icon_flame"},
		{Defs.Element.Water,	"icon_water"},
		{Defs.Element.Tree,		"icon_tree"},
		{Defs.Element.Light,	"icon_light"},
		{Defs.Element.Dark,		"icon_dark"}
	};
	
	public Dictionary<string, object> UnitData {
		set {
			var unit = value;
			// The raw element_id is cast to the enum, and an id with no entry in nameMap makes the
			// lookup throw.
			var element = (Defs.Element)Convert.ToInt32(unit["element_id"]);
			this.elementSprite.spriteName = nameMap[element];
			this.level.text = "Lv."+Convert.ToString(unit["level"]);
			this.unitName.text = Convert.ToString(unit["name"]);
			int rarity = Convert.ToInt32(unit["rarity"]);
			// Only the first rarity sprites stay on: rarity 3 with five sprites lights the first
			// three.
			for(int i = 0; i < this.raritySpriteList.Length; i++) {					
				this.raritySpriteList[i].enabled = (i < rarity) ? true : false;
			}
		}
	}
	
	public void alphaAnimation(float to)
	{
		// Each fade starts from the previous target, so Show after Hide tweens alpha from 0 to 1.
		tweenAlpha.from = tweenAlpha.to;
		tweenAlpha.to = to;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}
	
	public void Show()
	{
		alphaAnimation(1f);
	}
	public void Hide()
	{
		alphaAnimation(0f);
	}
	
	void Awake()
	{
		tweenAlpha = this.GetComponent<TweenAlpha>();
	}
}
