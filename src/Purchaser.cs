using UnityEngine;
using Soomla.Store;

/// <summary>
/// In-app purchases, reached as The.purchaser. A purchase goes to the store's billing, and only a
/// paid answer (StoreEvents.OnMarketPurchase) gives anything: the boat with that product id is
/// unlocked, the remove-ads product turns ads off, and the coins and gems of the offer being bought
/// are credited, flying from where it was bought. A refused purchase shows the store's reason in
/// the "ErrorPopup".
/// </summary>
public class Purchaser : MonoBehaviour
{
	string pendingItemId;
	int pendingCoins, pendingGems;
	Transform pendingOrigin;
	MenuScreen screenUnderPopup;

	void Awake()
	{
		The.purchaser = this;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseFailed += OnMarketPurchaseFailed;
	}

	// The store's events are static, so a purchaser of an unloaded scene stops listening.
	void OnDestroy()
	{
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketPurchaseFailed -= OnMarketPurchaseFailed;
	}

	/// <summary>
	/// The store's localized price, or null when the store does not know the product.
	/// </summary>
	public string GetPrice(string productId)
	{
		return StoreInventory.GetItemPrice(productId);
	}

	public void BuyBoat(string productId, int coins = 0, int gems = 0, Transform origin = null)
	{
		Buy(productId, coins, gems, origin);
	}

	public void BuyRemoveAds(int coins, int gems, Transform origin)
	{
		Buy(The.guiControl.storeMenu.removeAdsOffer.purchaseIdAndroid, coins, gems, origin);
	}

	public void BuyConsumable(string productId, int coins, int gems, Transform origin)
	{
		Buy(productId, coins, gems, origin);
	}

	void Buy(string productId, int coins, int gems, Transform origin)
	{
		pendingItemId = productId;
		pendingCoins = coins;
		pendingGems = gems;
		pendingOrigin = origin;
		screenUnderPopup = MenuScreen.activeScreen;
		The.guiControl.ShowBlocker();
		StoreInventory.BuyItem(productId);
	}

	void OnMarketPurchase(string itemId)
	{
		foreach (ShipSkin skin in The.gameLogic.shipSkins)
		{
			if (skin.androidPurchaseString == itemId)
			{
				// Bought with money, so no gems are taken.
				The.shopMenu.BuySkin(skin, false);
				The.shopMenu.ShowUnlockEffect();
				if (The.shopMenu.open)
					The.shopMenu.RefreshShipInfo();
				// Bought from the boat popup: the same ending as its gem purchase.
				if (The.guiControl.specialBoatPopup.open)
				{
					Var.selectedShipName = skin.name;
					The.guiControl.specialBoatPopup.CompletePurchase();
				}
			}
		}

		if (itemId == The.guiControl.storeMenu.removeAdsOffer.purchaseIdAndroid)
			Var.adsEnabled = false;

		if (itemId == pendingItemId)
		{
			Var.totalScore += pendingCoins;
			Var.secondCurrency += pendingGems;
			if (pendingCoins > 0)
				The.guiControl.StartCoroutine(The.guiControl.CoinFlyEffect(pendingOrigin.position, The.guiControl.primaryCurencyImage.transform, false, Mathf.Min(30, pendingCoins), CurrencyType.Primary));
			if (pendingGems > 0)
				The.guiControl.StartCoroutine(The.guiControl.CoinFlyEffect(pendingOrigin.position, The.guiControl.SecondaryCurrencyImage.transform, false, Mathf.Min(30, pendingGems), CurrencyType.Secondary));
			pendingItemId = null;
		}

		The.guiControl.Refresh();
		if (The.guiControl.storeMenu.open)
			The.guiControl.storeMenu.Refresh();
		Var.SaveData();
	}

	void OnMarketPurchaseFailed(string itemId, string reason)
	{
		ShowError(reason);
	}

	public void ShowError(string text)
	{
		// Over the store's blocker, the popup stands over the screen that the purchase came from.
		if (!MenuScreen.IsOpen("IntegrationLoading"))
			screenUnderPopup = MenuScreen.activeScreen;
		The.guiControl.errorText.text = text;
		MenuScreen.Open("ErrorPopup", true);
		The.guiControl.EnableInteractivity();
	}

	public void CloseErrorPopup()
	{
		MenuScreen.Close("ErrorPopup");
		// The back key goes on with the screen under the popup.
		if (screenUnderPopup)
			screenUnderPopup.SetCurrent();
	}
}
