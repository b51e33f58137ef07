/*
 * Holds a fixed row of dialog buttons whose slots map to callbacks in actionList. SetButton fills
 * a slot and gives it the red sprite. SetButtonBlack does the same with the black sprite and back
 * sound. Reset empties all slots, and Reposition shows only filled ones. OnClick runs a slot's
 * callback and then closes the shared dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonDialogButtonFrame : MonoBehaviour
{
	public const string BLACK_BUTTON_SPRITE_NAME = "btn_black_4";
	public const string RED_BUTTON_SPRITE_NAME = "btn_red_4";

	#region Inspector

	[SerializeField]
	protected List<UILabel> buttonLabel;
	[SerializeField]
	protected List<UIButton> button;
	[SerializeField]
	protected List<UISprite> buttonSprite;
	[SerializeField]
	protected UIGrid buttonGrid;

	#endregion

	private List<Action> actionList = new List<Action>();

	public void SetButton(string text)
	{
		SetButton(0, text, (Action) (() => {}));
	}

	public void SetButton(string text, Action onClickCallback)
	{
		SetButton(0, text, onClickCallback);
	}

	public void SetButton(uint pos, string text)
	{
		SetButton(pos, text, (Action) (() => {}));
	}

	public void SetButton(uint pos, string text, Action onClickCallback)
	{
		// Positions wrap by the button count; with three buttons, position 4 writes to slot 1.
		buttonLabel[(int) (pos % button.Count)].text = text;
		// A null callback becomes a no-op, so the slot still counts as filled and stays visible.
		actionList[(int) (pos % button.Count)] = onClickCallback != null ? onClickCallback : (Action) (() => {});
		
		//クリック可能なボタンのスプライトを設定
		button [(int)(pos % button.Count)].normalSprite = RED_BUTTON_SPRITE_NAME;
		//クリック音設定
		button [(int)(pos % button.Count)].GetComponent<TriggerSE>().se = DefsSound.SE.Button;
	}
	
	
	/// <summary>
	/// 黒ボタンタイプ
	/// </summary>
	public void SetButtonBlack(string text)
	{
		SetButtonBlack(0, text, (Action) (() => {}));
	}

	public void SetButtonBlack(string text, Action onClickCallback)
	{
		SetButtonBlack(0, text, onClickCallback);
	}

	public void SetButtonBlack(uint pos, string text)
	{
		SetButtonBlack(pos, text, (Action) (() => {}));
	}

	public void SetButtonBlack(uint pos, string text, Action onClickCallback)
	{
		SetButton(pos, text, onClickCallback);
		//クリック可能なボタンのスプライトを設定
		button [(int)(pos % button.Count)].normalSprite = BLACK_BUTTON_SPRITE_NAME;
		//クリック音設定
		button [(int)(pos % button.Count)].GetComponent<TriggerSE>().se = DefsSound.SE.Back;
	}

	public void Reset()
	{
		for (int i = 0; i < button.Count; i++)
		{
			// Null slots are hidden by the next Reposition.
			actionList[i] = null;
		}
	}

	public void Reposition()
	{
		for (int i = 0; i < button.Count; i++)
		{
			button[i].gameObject.SetActive(actionList[i] != null);
		}
		buttonGrid.Reposition();
	}

	public void OnClick(int pos)
	{
		// The callback runs first; CloseDialog then resets every slot.
		actionList[pos]();
		CommonDialog.Instance.CloseDialog();
	}

	void Awake ()
	{
		// 大きさ(Count)が揃っている前提
		for (int i = 0; i < button.Count; i++)
		{
			// One null slot per button, so every button starts hidden until set.
			actionList.Add(null);
		}
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
}
