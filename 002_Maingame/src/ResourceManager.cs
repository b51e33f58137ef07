/*
 * Static loading helpers for images and asset bundles. SetThumbnail downloads every thumbnail
 * atlas bundle listed in PlayerPrefs once, caches the atlases and assigns a unit's sprite;
 * isLocked makes concurrent callers wait for that first load. Unit and versioned textures are
 * fetched over WWW and cached on disk under a SHA-512 hash of the versioned URL. When a new
 * version is fetched, files of older versions are deleted.
 */
using System.Collections.Generic;
using MiniJSON;
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;


public static class ResourceManager
{
	static string version_query_key = "?v=";
	static SHA512 crypto = SHA512.Create();
	static int MAX_ATLAS_CHARACTOR_SIZE = 100;
	
	public static bool isLocked = false;
	public static IEnumerator SetThumbnail(int unit_id, UISprite target, Action notification)
	{
		// A cache miss with no load running starts the download; other callers skip it and poll
		// isLocked once a second.
		List<UIAtlas> atlaslist = (List<UIAtlas>)Cache.getInstance().get(Defs.CACHE_KEY.UNIT_THUMBNAIL_ATLAS);
		
		if (atlaslist == null && !isLocked) {
			isLocked = true;
			string json = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.ASSET_BUNDLE_UI_THUMBNAIL.ToString());
			
			List<object> assetBundleList = Json.Deserialize(json) as List<object>;
			if(assetBundleList.Count <= 0){
				Application.LoadLevel("Boot");
			}
			int pos = 0;
			atlaslist = new List<UIAtlas>();
			
			// Bundles are read in list order, and the nth bundle must contain an atlas named units
			// followed by n as three digits, such as units001.
			foreach(Dictionary<string, object> assetInfo in assetBundleList){
				++pos;		
				string url = Convert.ToString(assetInfo["url"]);
				int version = Convert.ToInt32(assetInfo["version"]);
				using(var www = WWW.LoadFromCacheOrDownload(url, version)){
					yield return www;
					
					// A download error releases the lock before throwing, so a later call can
					// retry.
					if(www.error != null){
						isLocked = false;
						throw new Exception("wwww download error:" + www.error);
					}
					
					var bundle = www.assetBundle;
					var request = bundle.LoadAsync("units"+pos.ToString("000"), typeof(UIAtlas));
					yield return request;
					
					atlaslist.Add((UIAtlas)request.asset);
					// Unload(false) frees the bundle but keeps the loaded atlas alive in the list.
					bundle.Unload (false);
				}
		}
			
		Cache.getInstance().set(Defs.CACHE_KEY.UNIT_THUMBNAIL_ATLAS, atlaslist);
			
			isLocked = false;
		}
		
		while (isLocked) yield return new WaitForSeconds(1.0f);

		SetThumbnail(unit_id, target);
		
		if(notification != null) {
			notification.Invoke();
		}
	}
	
	private static void SetThumbnail(int unit_id, UISprite target)
	{
		List<UIAtlas> atlaslist = (List< UIAtlas>)Cache.getInstance().get(Defs.CACHE_KEY.UNIT_THUMBNAIL_ATLAS);
		
		// Each atlas holds 100 units in id order, wrapping by atlas count: unit 250 gives
		// (249/100) % count, which is index 2 with three atlases, and sprite name 0250.
		target.atlas = atlaslist[((unit_id-1)/MAX_ATLAS_CHARACTOR_SIZE) % atlaslist.Count];
		target.spriteName = unit_id.ToString("0000");
	}
	
	public static string GetHash(string target)
	{
		byte[] source = System.Text.Encoding.UTF8.GetBytes(target);
		byte[] crypto_target = crypto.ComputeHash(source);
		
		System.Text.StringBuilder hash = new System.Text.StringBuilder();
		
		for(int i =0; i < crypto_target.Length; i++)
		{
			// Two uppercase hex digits per byte give a 128-character name from SHA-512's 64 bytes.
			hash.AppendFormat ("{0:X2}", crypto_target[i]);
		}
		return hash.ToString ();
	}

	public static IEnumerator GetUnitTexture(int id, Action<Texture2D> callback){
		int version = int.Parse(Cache.getInstance().get(Defs.CACHE_KEY.BOOT_UNIT_IMG_VERSION.ToString()).ToString());
		string unit_base_url = "https://res.game.example/resources/Unit/" + id.ToString("0000") + ".png";
		
		return GetTextureAtVersion (unit_base_url, version, callback);
	}
	
	public static IEnumerator GetTextureWithVersion(string url_with_version, Action<Texture2D> callback){
		int version = 0;
		string base_url = string.Empty;
		
		// For a.png?v=3 the version is 3 and the base is a.png; without ?v= the version is 0.
		int index = url_with_version.LastIndexOf(version_query_key);
		if(index < 0){
			base_url = url_with_version;
		}
		else {
			version = int.Parse(url_with_version.Substring(index + version_query_key.Length));
			base_url = url_with_version.Substring(0, index);	
		}
		
		return GetTextureAtVersion (base_url, version, callback);
	}
	
	public static IEnumerator GetTextureAtVersion(string baseUrl, int version, Action<Texture2D> callback){
		bool writeCache = false;
		
		string url = baseUrl + version_query_key + version;
		//save file name to url hash
		string cachePath = Application.persistentDataPath +"/"+ GetHash(url);
		
		// if cache hit, load from that
		if(File.Exists (cachePath)){
			url =  "file://"+cachePath;
		} else {
			writeCache = true;
			//delete all old version file
			int old = 0;
			// Deletes cached files for versions 0 to version-1 of the same base URL, so only the
			// newest one stays.
			while(old < version){
				string tempPath = Application.persistentDataPath +"/"+ GetHash(baseUrl + version_query_key + old);
				
				if(File.Exists (tempPath)){
					File.Delete (tempPath);
				}
				
				old++;
			}
		}
		
		using(WWW www = new WWW (url)){
			yield return www;
			// On error the callback gets null and nothing is written.
			if(www.error != null){
				callback.Invoke(null);
				yield break;
			}
			
			if(writeCache){
				File.WriteAllBytes(cachePath, www.bytes);
			}
			
			callback.Invoke(www.texture);
		}
	}
	
	public static string GetLocalFilePath(string baseUrl){
		if (baseUrl.IndexOf ("https://res.game.example/resources/") != 0) {
			return null;
		}
		
		string partPath = baseUrl.Substring ("https://res.game.example/resources/".Length);
		
		return Application.streamingAssetsPath + "/"+partPath;
	}
	public static IEnumerator LoadAssetBundle(string url, int version, Action<AssetBundle> callback){
		using(var www = WWW.LoadFromCacheOrDownload(url, version)){
			yield return www;
			
			// The callback must use the bundle right away; the bundle is unloaded with
			// Unload(false) as soon as the callback returns.
			if(www.error != null){
				throw new Exception("WWW download error:" + www.error);
			}
			var bundle = www.assetBundle;
			
			callback (bundle);
			bundle.Unload(false);
		}
	}
}
