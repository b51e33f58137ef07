using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The gacha through GachaView and the draw scenes, and the shop with the unpaid billing stand-in.
public class GachaTests : GameTest
{
	/// A game server for this test, stopped when it ends.
	TestServer server { set { servers.Add(value); } }

	/// Boots to Home against the game server, then shows the menu screen.
	internal static void Open(string screen)
	{
		Application.LoadLevel("Boot");
		StandIn.Frames(2);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "Home", 3000));
		Push(screen);
	}

	internal static void Push(string screen)
	{
		// A push while another screen loads is dropped, as a tap would be.
		StandIn.RunUntil(() => !MenuMain.Instance.isSceneLoading, 600);
		MenuMain.Instance.pushScene((MenuMain.Scenes)Enum.Parse(typeof(MenuMain.Scenes), screen));
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/" + screen) != null, 600));
		StandIn.Frames(60);
	}

	static GachaView Page(string name)
	{
		return GameObject.Find("/Gacha/Frame/GachaList/" + name + "(Clone)").GetComponent<GachaView>();
	}

	static void Draw(GachaView page, bool ten, string nextScene)
	{
		if (ten) page.OnClickMultipleGacha(); else page.OnClickSingleGacha();
		DialogOk();
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == nextScene, 1500));
	}

	static UserInfoManager UserInfo { get { return SingletonMonoBehaviour<UserInfoManager>.Instance; } }

	[Fact]
	public void FriendSingleDrawRevealsTheUnitAndATapOpensItsDetailOverGacha()
	{
		server = new TestServer();
		Open("Gacha");
		Draw(Page("NormalGacha"), false, "GachaAnim");
		Assert.Equal(2300, UserInfo.FriendPoint);
		Assert.Single((List<object>)Cache.getInstance().get(Defs.CACHE_KEY.GACHA_RESULT_UNIT_LIST));

		// The friend clip ends in GachaAnim2, which waits for the unit picture before a tap counts.
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "GachaAnim2", 900));
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/GachaAnim2/UnitInfoFrame/unitName").GetComponent<UILabel>().text == "リーフビースト", 300));
		StandIn.SetMouse(0, true, Vector3.zero);
		Assert.True(StandIn.RunUntil(() => MenuMain.Instance.GetCurrentScene() == MenuMain.Scenes.SupporterDetail, 300));
		Assert.Equal(MenuMain.Scenes.Gacha, MenuMain.Instance.GetPreviousScene());
		Assert.Equal("リーフビースト", ((Dictionary<string, object>)MenuMain.Instance.GetMessages())["name"]);
	}

	[Fact]
	public void FriendTenDrawOpensEveryBookAndTheResultGoesBackToGacha()
	{
		server = new TestServer();
		Open("Gacha");
		Draw(Page("NormalGacha"), true, "GachaAnim");
		Assert.Equal(500, UserInfo.FriendPoint);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "GachaResult", 900));

		var list = GameObject.Find("/GachaResult/GachaResultList").GetComponent<GachaResultList>();
		list.OnClick();	// ignored while books are still opening
		Assert.True(StandIn.RunUntil(() => !list.IsOpenBookAnimated, 600));
		list.OnClick();
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/Gacha/Frame/GachaList/RareGacha(Clone)") != null, 600));
	}

	[Fact]
	public void RareTenDrawSpendsFreeCrystalsFirstAndThenTheShortBalanceLeadsToTheShop()
	{
		server = new TestServer();
		Open("Gacha");
		Draw(Page("RareGacha"), true, "GachaAnim");
		// 60 held (40 free, 20 paid), 10 left after the draw: the 50 spent come from the free 40 first.
		Assert.Equal(10, UserInfo.UserWallet);
		Assert.Equal(0, UserInfo.UserWalletFree);
		Assert.Equal(10, UserInfo.UserWalletPay);

		Application.LoadLevel("Home");
		StandIn.Frames(2);
		Push("Gacha");
		Page("RareGacha").OnClickMultipleGacha();
		Assert.Contains("星水晶ショップに移動します", DialogText());
		DialogOk();
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/Shop") != null, 300));
	}

	[Fact]
	public void FriendPointsSetTheMultiDrawCountAndThePageShowsRatesAndRecommendations()
	{
		server = new TestServer();
		Open("Home");
		UserInfo.FriendPoint = 700;
		Push("Gacha");
		// 700 points, 200 a draw, 2000 for ten: three draws for 600.
		var friend = Page("NormalGacha");
		Assert.Equal("1回200、あと3回まわせます", ((UILabel)Scene.Get(friend, "explain")).text);
		friend.OnClickMultipleGacha();
		Assert.Contains("3回フレンドポイント：600", DialogText());
		DialogOk();
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "GachaAnim", 900));

		Application.LoadLevel("Home");
		StandIn.Frames(2);
		UserInfo.FriendPoint = 300;
		Push("Gacha");
		Assert.False(((UIButton)Scene.Get(Page("NormalGacha"), "multipleGacha")).isEnabled);
		Assert.True(((UIButton)Scene.Get(Page("NormalGacha"), "singleGacha")).isEnabled);

		Page("RareGacha").OnClickProvideRate();
		Assert.Equal("提供割合", ((UILabel)Scene.Get(SingletonMonoBehaviour<CommonDialog>.Instance, "title")).text);
		DialogOk();
		Page("RareGacha").OnClickRecommend();
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/GachaRecommend/RecommendList/GachaRecommendFrame2") != null, 300));
		Assert.Equal("ゴッドオブサン", GameObject.Find("/GachaRecommend/RecommendList/GachaRecommendFrame2/_CharaName").GetComponent<UILabel>().text);
		// Turning to the second page leaves the chosen team as it was.
		int team = SingletonMonoBehaviour<UnitDataManager>.Instance.ActiveTeam;
		GameObject.Find("/GachaRecommend/RecommendList").GetComponent<UIScrollView>().MoveRelative(new Vector3(-640, 0, 0));
		GameObject.Find("/GachaRecommend/RecommendList").SendMessage("onScroll");
		Assert.Equal(team, SingletonMonoBehaviour<UnitDataManager>.Instance.ActiveTeam);
	}

	[Fact]
	public void ShopChecksThePurchaseLimitAndTheProductListStopsAtTheLicenceKey()
	{
		server = new TestServer();
		Open("ShopBuyItem");
		var manager = GameObject.Find("/ShopBuyItem/ShopBuyItemManager").GetComponent<ShopBuyItemManager>();
		Assert.True(GameObject.Find("/ShopBuyItem/Panels/AgeSelect").activeSelf);
		manager.CallCheckPurchase();
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/ShopBuyItem/Panels/MinorCheck") != null, 300));
		Assert.Null(GameObject.Find("/ShopBuyItem/Panels/AgeSelect"));
		Assert.Equal("購入分：20個", GameObject.Find("/ShopBuyItem/BuyHistory/ObjBuyNumText").GetComponent<UILabel>().text);

		// The scene's PurchaseManager cannot be made (its licence key is a placeholder), so no product is listed.
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(PurchaseManager)));
		manager.SetPushAgeType(2);
		manager.Init();
		StandIn.Frames(60);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ItemData)));

		// A user at the limit: the limit panel.
		server = new TestServer(new Dictionary<string, string> { { "api-get_product_list", "{\"is_purchase\":0,\"product_list\":{}}" } });
		manager.CallCheckPurchase();
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/ShopBuyItem/Panels/PurchaseLimit") != null, 300));
	}
}
