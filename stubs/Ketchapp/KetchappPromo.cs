// Stand-in for the publisher's SDK (Ketchapp cross-promotion ads and GDPR consent): it logs what it would show.
using System;
using UnityEngine;

namespace Ketchapp {
	public static class KetchappPromo {
		// Whether the player is in a GDPR country: the setting KETCHAPP_GDPR_COUNTRY ("1" or "true"), false when unset.
		public static bool IsInGDPRCountry () {
			string setting = Environment.GetEnvironmentVariable ("KETCHAPP_GDPR_COUNTRY");
			return setting == "1" || string.Equals (setting, "true", StringComparison.OrdinalIgnoreCase);
		}

		// The launch promo (a full-screen cross-promotion); the game passes false.
		public static void RequestKetchappPromo (bool flag) {
			Debug.Log ("Ketchapp: would show the launch promo (" + flag + ")");
		}

		public static void ShowGDPR () {
			Debug.Log ("Ketchapp: would show the GDPR consent dialog");
		}

		// The square promo: loaded, then taken off the screen.
		public static void FetchSquare () {
			Debug.Log ("Ketchapp: would load the square promo");
		}

		public static void RemoveSquare () {
			Debug.Log ("Ketchapp: would remove the square promo");
		}
	}
}
