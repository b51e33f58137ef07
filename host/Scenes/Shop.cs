using System;
using UnityEngine;
using static Scene;

/// <summary>The shop: its menu (Shop) and the crystal shop (ShopBuyItem) with the age and limit panels, the product list and the purchase.</summary>
public static partial class Scenes
{
	static void RegisterShop()
	{
		StandIn.Scenes["Shop"] = () => {
			var root = Screen("Shop");
			root.AddComponent<ShopView>();
			Obj<OnClickSceneChange>("BuyItemButton", root).SetScene(global::MenuMain.Scenes.ShopBuyItem);
			Obj<OnClickSceneChange>("StaminaButton", root).SetScene(global::MenuMain.Scenes.ShopStamina);
			Obj<OnClickSceneChange>("UnitBoxButton", root).SetScene(global::MenuMain.Scenes.ShopUnitBox);
		};
		StandIn.Scenes["ShopBuyItem"] = () => {
			var root = Screen("ShopBuyItem");
			root.AddComponent<ShopBuyItemView>();
			root.AddComponent<ShopBuyItemTitleView>();
			var panels = Obj<ShopBuyItemlPanelManager>("Panels", root);
			// The age panel shows first; the other three wait.
			Set(panels, "_ageSelectPanel", Obj("AgeSelect", panels.gameObject));
			Set(panels, "_minorCheckPanel", Obj("MinorCheck", panels.gameObject, false));
			Set(panels, "_purchaseCompletePanel", Obj("PurchaseComplete", panels.gameObject, false));
			Set(panels, "_purchaseLimitPanel", Obj("PurchaseLimit", panels.gameObject, false));
			var manager = Obj<ShopBuyItemManager>("ShopBuyItemManager", root);
			Set(manager, "_shopBuyItemlPanelManager", panels);
			var gui = Obj<ShopGUIManager>("ShopGUIManager", root);
			Set(gui, "_itemGrid", Obj<UIGrid>("Items", gui.gameObject));
			Set(gui, "_itemPrefab", Prefab("ShopItem", go => { go.AddComponent<ItemData>(); Obj<UILabel>("Label", go); }));
			// The scene holds a PurchaseManager; its licence key is a placeholder that the field initializer
			// cannot decrypt, so the component cannot be made here and the shop goes on without it.
			var purchase = Obj("PurchaseManager", root);
			try {
				Set(purchase.AddComponent<PurchaseManager>(), "_loadingPanel", Obj("Loading", purchase, false));
			} catch (System.Reflection.TargetInvocationException e) {
				Console.WriteLine("[host] PurchaseManager: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			var history = Obj<BuyHistoryView>("BuyHistory", root);
			Labels(history, "ObjDialogHeadText", "ObjDialogText", "ObjPossessionsText", "ObjBuyNumText", "ObjFreeNumText");
		};
	}
}
