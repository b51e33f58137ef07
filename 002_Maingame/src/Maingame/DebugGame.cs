/*
 * Puts the inspector-assigned atlas list into the cache under the same key the asset-bundle loader
 * uses.
 */
using UnityEngine;

namespace Maingame
{
	public class DebugGame : MonoBehaviour {

		public System.Collections.Generic.List<UIAtlas> atlasList;

		// Use this for initialization
		private void Awake () {
			Cache.getInstance().set(Defs.CACHE_KEY.UNIT_THUMBNAIL_ATLAS, atlasList);
		}
	}
}
