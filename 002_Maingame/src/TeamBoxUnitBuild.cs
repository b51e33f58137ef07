/*
 * Makes one team box in the unit build screen draggable, and snaps the team strip after a drag
 * ends. OnDrag only raises scroll_stby. Update polls chkNeedScroll every frame, waits until the
 * TeamScrollUnitBuild component stops reporting a drag, and then sends a single "Scroll" message
 * with an offset to the parent object. setDeckId must give the box its deck number, which decides
 * whether it may scroll further left or right.
 */
using UnityEngine;

public class TeamBoxUnitBuild : MonoBehaviour {
	
	private int deck_id;
	
	/// <summary>
	/// Captured in Start as the rest position that a box dragged only slightly is returned to.
	/// </summary>
	private float start_pos_x;
	
	// ドラッグ開始時にスクロールするための処理を待機
	private bool scroll_stby;
	
	// 今飲みtemp
	public GameObject UnitBuildObject;
	public GameObject TeamScrollObject;
	
	TeamScrollUnitBuild ui_scroll_comp;
	
	// Use this for initialization
	void Awake () 
	{
		
	}
    // Use this for initialization
	void Start () 
	{
		ui_scroll_comp = TeamScrollObject.GetComponent<TeamScrollUnitBuild> ();
		
		start_pos_x = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		// ドラッグ終了時のスクロールチェック処理
		chkNeedScroll ();
	}

	// i_deck_id有効な値(1-Defs.DECK_MAX)を引数にして呼び出すことで初期化する
	public void setDeckId(int i_deck_id) {
		deck_id = i_deck_id;
		
		Lg.d ("Start() start_pos_x=" + start_pos_x);
		Lg.d ("setDeckId() deck_id=" + deck_id);
	}
	
	// 値を取得するのにLogic層のあれをとるのもどうかと思うので
	public int getDeckId() {
		return deck_id;
	}
	
	public float getStartPos() {
		return start_pos_x;
	}
	
	
	/////////////////////
	
	// 選ばれたことを伝える
	void OnClick()
	{
		Lg.d ("OnClick deck_id=" + deck_id);
		Lg.d ("transform.position.x=" + transform.position.x);

	}
	
	// ドラッグさせてもらう
	void OnDrag(Vector2 delta)
	{
		// Only marks that a scroll check is due; the offset is worked out once the drag has ended.
		scroll_stby = true;
		
		Lg.d ("deck_id=" + deck_id);
		Lg.d ("transform.position.x=" + transform.position.x);
	}
	
	// ドラッグ終了時のスクロールチェック処理
	private void chkNeedScroll() {
		// ドラッグ終了後スクロール処理
		if(ui_scroll_comp.isDragging()) {
			// ドラッグが終了するまではスクロールを行わない
			return;
		}
		
		if(scroll_stby) {
			/////////////////////////
			// スクロールチェック処理
			float temp_offset = 0f;
			
			// 基本的にチームの中心になるように５番目の枠がくるようにスクロールをさせる
			// ただしウィンドウからのはみ出しはチェックがある（=スクロールしない）
			// frameEndTouchWithin6()の処理をマジでそのまま移植
			
			// 0.3だけ左にいったら右にスクロール
			if( transform.position.x <= -0.3 ) {
				// For example, a box released at x = -0.5 with a deck after it sends 1.5 - (-0.5)
				// = 2.0. The last deck (DECK_MAX) sends nothing, but the flag is still cleared.
				if( deck_id < Defs.DECK_MAX ) {
					// ドラッグ終了時の位置から+1しないと戻ってしまう
					temp_offset = 1.5f - transform.position.x;

					// 他のキャラを移動させてからフレームをスクロールさせる
					transform.parent.gameObject.SendMessage("Scroll", temp_offset);
				}
			}
			// 0.3だけ右にいったら左にスクロール
			else if( 0.3 <= transform.position.x) {
				if( deck_id > Defs.DECK_MIN ) {
					// ドラッグ終了時の位置から+1しないと戻ってしまう
					temp_offset = -1.5f - transform.position.x;
					
					// 他のキャラを移動させてからフレームをスクロールさせる
					transform.parent.gameObject.SendMessage("Scroll", temp_offset);
				}
			}
			// それ以外の場合は上下にいったら元に戻るようにスクロールさせる
			else {
				// Between -0.3 and 0.3 the box returns to its start: released at 0.1 with start 0,
				// it sends -0.1.
				temp_offset = start_pos_x - transform.position.x;
				
				transform.parent.gameObject.SendMessage("Scroll", temp_offset);
			}
			
			// 処理が終わったらフラグを下げる
			scroll_stby = false;
		}
	}
}
