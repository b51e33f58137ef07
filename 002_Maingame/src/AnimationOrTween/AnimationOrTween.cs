namespace AnimationOrTween
{
	/// <summary>
	/// The 'if' statement gets really ugly if there are more than 3 conditions, so this enum makes things nice and simple.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// No enabling happens, so a disabled target stays inactive.
		/// </summary>
		DoNothing,
		EnableThenPlay,
	}

	/// <summary>
	/// The 'if' statement gets really ugly if there are more than 3 conditions, so this enum makes things nice and simple.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values match Direction, so a direction can be compared with these directly: -1 is
		/// reverse, 1 is forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// This enum is used by most tweener-based scripts to determine the kind of function call that will happen via Tweener's onFinished notification.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction. Toggle, at zero, flips whichever direction ran last.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Triggers on mouse/touch events.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are implicit. Inspector or serialized data stores them by position, so append new
		/// triggers at the end.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
