using UnityEngine;
using static Scene;

/// <summary>The gacha: the list of draws (menu screen Gacha), the draw animation (GachaAnim, GachaAnim2) and the results (GachaResult).</summary>
public static partial class Scenes
{
	static void RegisterGacha()
	{
		StandIn.Scenes["Gacha"] = () => GachaList(Screen("Gacha"), GachaPage("RareGacha", true));
		StandIn.Scenes["GachaRecommend"] = () => {
			var root = Screen("GachaRecommend");
			var view = Obj<GachaRecommendScrollView>("RecommendList", root);
			view.gameObject.AddComponent<UIPanel>();
			view.gameObject.AddComponent<UIScrollView>();
			view.prefabFrame = Prefab("GachaRecommendFrame", go => {
				go.AddComponent<UISprite>();
				var frame = go.AddComponent<GachaRecommendFrame>();
				Set(frame, "_CharaImg", Obj<UITexture>("CharaImg", go).gameObject);
				Set(frame, "_ElementImg", Obj<UISprite>("ElementImg", go).gameObject);
			});
			view.ObjScrollViewRoot = Obj<SlideAnimation>("ScrollViewRoot", root).gameObject;
			view.ObjTopLevelWidget = Obj<SlideAnimation>("TopLevelWidget", root).gameObject;
			view.ObjScrollPointer = Pointer(root);
		};
		StandIn.Scenes["GachaAnim"] = () => {
			Common();
			Audio();
			var anim = Obj<GachaAnim>("GachaAnim");
			anim.gameObject.AddComponent<Animator>().enabled = false;
			anim.gameObject.AddComponent<FriendClipEnd>();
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
			Obj<DetailUnitView>("DetailUnitView", anim.gameObject).gameObject.AddComponent<MeshRenderer>();
			anim.unitInfoFrame = Obj<UnitInfoFrame>("UnitInfoFrame", anim.gameObject);
			anim.unitInfoFrame.gameObject.AddComponent<TweenAlpha>();
			anim.textList = new GameObject[] { Obj("Text0", anim.gameObject, false), Obj("Text1", anim.gameObject, false), Obj("Text2", anim.gameObject, false), Obj("Text3", anim.gameObject, false) };
			anim.tutorialPrefab = Prefab("TutoMenuMain", go => {
				var menu = go.AddComponent<TutoMenuMain>();
				menu.framePrefab = MenuFrame();
				menu.particlePrefab = Particle();
			});
			anim.menumainPrefab = Prefab("MenuMain", go => {
				var menu = go.AddComponent<MenuMain>();
				menu.framePrefab = MenuFrame();
				menu.particlePrefab = Particle();
			});
		};
		StandIn.Scenes["GachaResult"] = () => {
			Common();
			Audio();
			MenuRoot();
			var list = Obj<GachaResultList>("GachaResultList", Screen("GachaResult"));
			list.gameObject.AddComponent<SlideAnimation>();
			Set(list, "gachaResultItemList", ResultItems(list.gameObject, 10, "book0", "book1", "book2", "book3", "book4", "book5", "book6"));
		};
	}

	/// The dots under a paged list, one a page.
	static GameObject Pointer(GameObject parent)
	{
		var pointer = Obj<ScrollPointer>("ScrollPointer", parent);
		pointer._ObjPointer = Prefab("Pointer", go => go.AddComponent<UISprite>());
		return pointer.gameObject;
	}

	/// The list of draws under root, its rare pages made from rarePage.
	static GachaListScrollView GachaList(GameObject root, GameObject rarePage)
	{
		Obj<TapBlocker>("TapBlocker", root).gameObject.AddComponent<TweenAlpha>();
		var list = Obj<GachaListScrollView>("GachaList", Obj<SlideAnimation>("Frame", root).gameObject);
		list.gameObject.AddComponent<UIPanel>();
		list.gameObject.AddComponent<UIScrollView>();
		list.gameObject.AddComponent<UICenterOnChild>();
		Set(list, "normalGachaPrefab", GachaPage("NormalGacha", false));
		Set(list, "rareGachaPrefab", rarePage);
		Set(list, "ObjArrow", Obj<SlideAnimation>("Arrow", root).gameObject);
		Set(list, "ObjGoToShop", Obj<SlideAnimation>("GoToShop", root).gameObject);
		return list;
	}

	/// One draw page: the GachaView with the price text that it fills in (XXX price, YYY draws affordable); the tutorial's rare page draws for free.
	static GameObject GachaPage(string name, bool rare, bool tutorial = false)
	{
		return Prefab(name, go => {
			go.AddComponent<UITexture>();
			var view = go.AddComponent<GachaView>();
			Set(view, "isRareGacha", rare);
			Set(view, "isTutoRareGacha", tutorial);
			var explain = Obj<UILabel>("explain", go);
			explain.text = tutorial ? "" : "1回XXX、あとYYY回まわせます";
			Set(view, "explain", explain);
		});
	}

	/// The result items of a draw or a battle: each a unit thumbnail and a book that opens over it.
	static GachaResultItem[] ResultItems(GameObject parent, int count, params string[] books)
	{
		var items = new GachaResultItem[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = Obj<GachaResultItem>("Item" + i, parent);
			Set(items[i], "bookAtlasNameList", books);
			Set(items[i], "unitThumbnail", UnitThumbnail<MaterialButton>("unitThumbnail", items[i].gameObject));
			// The book's tweens wait, disabled, until OpenAnimation starts one.
			Set(items[i], "bookScale", Tween<TweenScale>("BookScale", items[i].gameObject));
			Set(items[i], "bookPopup", Tween<TweenPosition>("BookPopup", items[i].gameObject));
			Set(items[i], "unitThumbnailTweenAlpha", Tween<TweenAlpha>("ThumbnailAlpha", items[i].gameObject));
		}
		return items;
	}

	static T Tween<T>(string name, GameObject parent) where T : UITweener
	{
		var tween = Obj<T>(name, parent);
		tween.enabled = false;
		return tween;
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

/// <summary>Scene data of GachaAnim: the friend draw's clip (no flick) ends with an event calling nextScene, about 12 s after its Animator starts.</summary>
public class FriendClipEnd : MonoBehaviour
{
	float started = -1f;

	void Update()
	{
		if (started < 0f && GetComponent<Animator>().enabled && !GetComponent<GachaAnim>().isRare) started = Time.time;
		if (started >= 0f && Time.time > started + 12f)
		{
			started = float.MaxValue;
			GetComponent<GachaAnim>().nextScene();
		}
	}
}
