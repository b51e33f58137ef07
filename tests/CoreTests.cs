/*
 * The assembly attribute makes xUnit run every test in the assembly one at a time, since they
 * share static state such as PlayerPrefs and the cache singletons; each test drives one helper and
 * checks what comes out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// The first commit's building blocks: encryption of stored values, the caches, the JSON dump and a coroutine on the frame loop.
public class CoreTests : GameTest
{
	[Fact]
	public void EncryptPlayerPrefsStoresCipherTextAndReadsItBack()
	{
		EncryptPlayerPrefs.SetString("MAINGAME_CONF", "{\"quest\":1}");
		string stored = PlayerPrefs.GetString("MAINGAME_CONF");
		Assert.NotEqual("{\"quest\":1}", stored);
		// The stored text equals a direct RJ256 encryption with the prefs key and IV, so the
		// wrapper adds nothing of its own around the cipher text.
		Assert.Equal(stored, CryptAES.EncryptRJ256(Defs.PLAYER_PREFS_AES_KEY, Defs.PLAYER_PREFS_AES_SIV, "{\"quest\":1}"));
		// RJ256 with zero padding: the value comes back padded with NULs, which the JSON reader skips.
		string read = EncryptPlayerPrefs.GetString("MAINGAME_CONF");
		Assert.Equal("{\"quest\":1}", read.TrimEnd('\0'));
		// MiniJSON returns integers as long, hence the expected 1L.
		Assert.Equal(1L, ((Dictionary<string, object>)MiniJSON.Json.Deserialize(read))["quest"]);
		Assert.Equal("", EncryptPlayerPrefs.GetString("NOT_SET"));
	}

	[Fact]
	public void CryptAesRoundTripsWithTheApiKeyAndWithAnotherKey()
	{
		string hex = CryptAES.getEncryptString("1234100001");
		// Ten characters pad to one 16-byte AES block, written as 32 lowercase hex digits.
		Assert.Matches("^[0-9a-f]{32}$", hex);
		Assert.Equal("1234100001", CryptAES.getDecryptString(hex));
		string signed = CryptAES.getEncryptStringKey("1234100001", "k7B7c7P2x0M1y3Q8");
		Assert.NotEqual(hex, signed);
		Assert.Equal("1234100001", CryptAES.getDecryptStringKey(signed, "k7B7c7P2x0M1y3Q8"));
	}

	[Fact]
	public void CacheExpForgetsAnEntryOnceItExpires()
	{
		CacheExp.getInstance().set("API_user", "kept", 300);
		// A lifetime of 0 seconds counts as already expired, so get returns null at once.
		CacheExp.getInstance().set("API_quest", "gone", 0);
		Assert.Equal("kept", CacheExp.getInstance().get("API_user"));
		Assert.Null(CacheExp.getInstance().get("API_quest"));
		Cache.getInstance().set(Defs.CACHE_KEY.BOOT_TELOP, "telop");
		Assert.Equal("telop", Cache.getInstance().get(Defs.CACHE_KEY.BOOT_TELOP));
		Cache.getInstance().remove(Defs.CACHE_KEY.BOOT_TELOP);
		Assert.Null(Cache.getInstance().get(Defs.CACHE_KEY.BOOT_TELOP));
	}

	[Fact]
	public void DumpJsonWritesNumbersBareAndEverythingElseQuoted()
	{
		var data = new Dictionary<string, object> {
			{ "id", 3L },
			{ "list", new List<object> { 1L, "a" } },
			{ "name", "x" },
		};
		// Keys come out in insertion order, longs without quotes, strings quoted, and no spaces
		// anywhere.
		Assert.Equal("{\"id\":3,\"list\":[1,\"a\"],\"name\":\"x\"}", APIManager.dumpJson(data));
	}

	[Fact]
	public void EndEffectFadesInOverFramesOfGameTime()
	{
		var go = new GameObject("End");
		go.AddComponent<MeshRenderer>();
		go.renderer.material.color = new Color(1, 1, 1, 0);
		var effect = go.AddComponent<EndEffect>();
		effect.StartCoroutine(effect.FadeIn());
		StandIn.Frames(2);
		float early = go.renderer.material.color.a;
		// An alpha strictly between 0 and 1 after two frames shows that the fade spans several
		// frames; 30 more frames reach full opacity.
		Assert.True(early > 0f && early < 1f);
		StandIn.Frames(30);
		Assert.Equal(1f, go.renderer.material.color.a);
	}

	[Fact]
	public void TheIosBridgeDoesNothingOffIos()
	{
		// These calls only have to return without throwing; nothing is asserted.
		Binding.ArtLtvInit();
		Binding.SendLtv(1162);
		Binding.SendLtvWithPrice(1162, 500);
	}
}
