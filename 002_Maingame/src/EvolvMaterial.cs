using UnityEngine;

/// <summary>
/// An evolution material or evolved-form thumbnail; color tints it (dark for an unseen form) and
/// stays applied when the unit is set, which MaterialButton would otherwise reset to white.
/// </summary>
public class EvolvMaterial : MaterialButton
{
	private Color _color = Color.white;

	public Color color { set { _color = value; } }

	protected override void OnUnitSet()
	{
		base.OnUnitSet();
		GetComponent<UISprite>().color = _color;
	}
}
