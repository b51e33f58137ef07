/*
 * Holds inspector-assigned references to a menu frame's header, footer, telop and loading
 * indicators.
 */
using UnityEngine;
using System.Collections.Generic;
//元となる(コピー元になる)メニューフレームコンポネント
public class TutoMenuFrame : MonoBehaviour
{
	public GameObject header;
	public GameObject footer;
	public Telop telop;
	/* ローディングしてますのアレ 
	 */
	public List<GameObject> loadingIndicator;
}
