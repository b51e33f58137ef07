/*
 * Singleton handle for the object that GachaView activates while a gacha request runs.
 */
using UnityEngine;

public class TapBlocker : SingletonMonoBehaviour<TapBlocker>
{
}
