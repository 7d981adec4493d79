// Stand-in for the SOOMLA store (in-app billing): no store answers here, so every purchase is refused and no price is known, unless a test pays.
using System;
using UnityEngine;

namespace Soomla.Store {
	public static class StoreInventory {
		static bool payNext;

		// For tests only: the next BuyItem is paid (once), as if the player had paid in the store.
		public static void PayNextPurchaseForTest () {
			payNext = true;
		}

		public static void BuyItem (string itemId) {
			if (payNext) {
				payNext = false;
				Debug.Log ("Store: " + itemId + " paid");
				StoreEvents.RaisePurchase (itemId);
			} else {
				Debug.Log ("Store: " + itemId + " not bought, the store is not available");
				StoreEvents.RaisePurchaseFailed (itemId, "The store is not available.");
			}
		}

		// The store's price for the item; null, since no store is reached.
		public static string GetItemPrice (string itemId) {
			return null;
		}
	}

	public static class StoreEvents {
		public static event Action<string> OnMarketPurchase;
		public static event Action<string, string> OnMarketPurchaseFailed;

		internal static void RaisePurchase (string itemId) {
			OnMarketPurchase?.Invoke (itemId);
		}

		internal static void RaisePurchaseFailed (string itemId, string reason) {
			OnMarketPurchaseFailed?.Invoke (itemId, reason);
		}
	}
}
