using System.Collections.Generic;
using UnityEngine;
using static Scene;

/// <summary>The gacha: the list of draws (menu screen Gacha), the draw animation (GachaAnim, GachaAnim2) and the results (GachaResult).</summary>
public static partial class Scenes
{
	static void RegisterGacha()
	{
		StandIn.Scenes["Gacha"] = () => {
			var root = Screen("Gacha");
			Obj<TapBlocker>("TapBlocker", root).gameObject.AddComponent<TweenAlpha>();
			var list = Obj<GachaListScrollView>("GachaList", Obj<SlideAnimation>("Frame", root).gameObject);
			list.gameObject.AddComponent<UIPanel>();
			list.gameObject.AddComponent<UIScrollView>();
			list.gameObject.AddComponent<UICenterOnChild>();
			Set(list, "normalGachaPrefab", GachaPage("NormalGacha", false));
			Set(list, "rareGachaPrefab", GachaPage("RareGacha", true));
			Set(list, "ObjArrow", Obj<SlideAnimation>("Arrow", root).gameObject);
			Set(list, "ObjGoToShop", Obj<SlideAnimation>("GoToShop", root).gameObject);
		};
		StandIn.Scenes["GachaAnim"] = () => {
			Common();
			Audio();
			var anim = Obj<GachaAnim>("GachaAnim");
			anim.gameObject.AddComponent<Animator>();
			var flick = Obj<FlickDetector>("Flick", anim.gameObject);
			flick.gameObject.AddComponent<Animator>();
			Set(flick, "mainAnime", anim);
			anim.flick = flick.gameObject;
			anim.bookNormalRoot = Obj("BookNormal", anim.gameObject);
			anim.bookVerticalRoot = Obj("BookVertical", anim.gameObject);
			anim.bookNormalMulti = Books(anim.bookNormalRoot);
			anim.bookVerticalMulti = Books(anim.bookVerticalRoot);
			anim.spriteList = new Sprite[] { Book(0), Book(1), Book(2) };
			anim.rareEffect = new GameObject[] { Obj("RareEffect0", anim.gameObject), Obj("RareEffect1", anim.gameObject) };
		};
		StandIn.Scenes["GachaAnim2"] = () => {
			Common();
			Audio();
			var anim = Obj<GachaAnime2>("GachaAnim2");
			anim.menumainPrefab = Prefab("MenuMain", go => {
				var menu = go.AddComponent<MenuMain>();
				menu.framePrefab = (GameObject)Resources.Load("host-prefabs/MenuFrame");
				menu.particlePrefab = (GameObject)Resources.Load("host-prefabs/Particle");
			});
		};
		StandIn.Scenes["GachaResult"] = () => {
			Common();
			Audio();
			MenuRoot();
			var list = Obj<GachaResultList>("GachaResultList", Screen("GachaResult"));
			list.gameObject.AddComponent<SlideAnimation>();
			var items = new GachaResultItem[10];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = Obj<GachaResultItem>("Item" + i, list.gameObject);
				Set(items[i], "bookAtlasNameList", new string[] { "book1", "book2", "book3" });
				Obj<UISprite>("Icon", Obj<MaterialButton>("unitThumbnail", items[i].gameObject).gameObject);
			}
			Set(list, "gachaResultItemList", items);
		};
	}

	/// One draw page: the GachaView with the price text that it fills in (XXX price, YYY draws affordable).
	static GameObject GachaPage(string name, bool rare)
	{
		return Prefab(name, go => {
			go.AddComponent<UITexture>();
			var view = go.AddComponent<GachaView>();
			Set(view, "isRareGacha", rare);
			var explain = Obj<UILabel>("explain", go);
			explain.text = "1回XXX、あとYYY回まわせます";
			Set(view, "explain", explain);
		});
	}

	static Sprite Book(int rank)
	{
		return (Sprite)Resources.Load("gacha/book" + rank, typeof(Sprite));
	}

	/// Ten books, each under its own parent with the force that a single draw sets.
	static SpriteRenderer[] Books(GameObject root)
	{
		var books = new SpriteRenderer[10];
		for (int i = 0; i < books.Length; i++)
		{
			var book = Obj<BookAddforce>("Book" + i, root);
			book.gameObject.AddComponent<Rigidbody>();
			books[i] = Obj<SpriteRenderer>("Sprite", book.gameObject);
		}
		return books;
	}
}
