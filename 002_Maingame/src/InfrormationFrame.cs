using UnityEngine;

/// <summary>
/// The three-line summary under a unit list (for selling: price, selected count, box size; for
/// power-up: cost, exp, level change).
/// </summary>
public class InfrormationFrame : MonoBehaviour
{
	[SerializeField] protected UILabel text1;
	[SerializeField] protected UILabel text2;
	[SerializeField] protected UILabel text3;

	public string Text1 { set { text1.text = value; } }
	public string Text2 { set { text2.text = value; } }
	public string Text3 { set { text3.text = value; } }
}
