using System;
using UnityEngine;
using static Scene;

/// <summary>The shop: its menu (Shop) and the crystal shop (ShopBuyItem) with the age and limit panels, the product list and the purchase.</summary>
public static partial class Scenes
{
	static void RegisterShop()
	{
		StandIn.Scenes["Shop"] = () => {
			Buttons("Shop", global::MenuMain.Scenes.ShopBuyItem, global::MenuMain.Scenes.ShopStamina, global::MenuMain.Scenes.ShopUnitBox).AddComponent<ShopView>();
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
			Obj<ShopGUIManager>("ShopGUIManager", root);
			// The scene holds a PurchaseManager; its licence key is a placeholder that the field initializer
			// cannot decrypt, so the component cannot be made here and the shop goes on without it.
			try {
				Obj("PurchaseManager", root).AddComponent<PurchaseManager>();
			} catch (System.Reflection.TargetInvocationException e) {
				Console.WriteLine("[host] PurchaseManager: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			var history = Obj<BuyHistoryView>("BuyHistory", root);
			Labels(history, "ObjPossessionsText", "ObjBuyNumText", "ObjFreeNumText");
		};
	}
}
