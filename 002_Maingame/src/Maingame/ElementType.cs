namespace Maingame
{
	/// <summary>
	/// 属性. Numbered as GameCommonConf.ELEMENT_* and Defs.Element (1 fire to 5 dark); Thunder is
	/// the yellow (light) element.
	/// </summary>
	public enum ElementType
	{
		Fire    = GameCommonConf.ELEMENT_RED,
		Water   = GameCommonConf.ELEMENT_BLUE,
		Tree    = GameCommonConf.ELEMENT_GREEN,
		Thunder = GameCommonConf.ELEMENT_YELLOW,
		Dark    = GameCommonConf.ELEMENT_PURPLE,
	}
}
