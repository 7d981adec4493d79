// Stand-in for UnityEngine.Analytics: each event is logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
	public static class Analytics {
		/// <summary>
		/// Returns nothing in this stub, unlike Unity's CustomEvent, which returns an
		/// AnalyticsResult; the event is only logged.
		/// </summary>
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData) {
			Record (customEventName, eventData);
		}

		internal static void Record (string name, IDictionary<string, object> data) {
			var copy = data == null ? new Dictionary<string, object> () : new Dictionary<string, object> (data);
			Debug.Log ("Analytics: " + name + (copy.Count == 0 ? "" : " " + string.Join (", ", copy.Select (p => p.Key + "=" + p.Value))));
		}
	}

	// The standard events, under their standard names and parameters.
	public static class AnalyticsEvent {
		public static void Custom (string eventName) {
			Analytics.Record (eventName, null);
		}

		public static void LevelStart (int levelIndex) {
			Analytics.Record ("level_start", new Dictionary<string, object> { { "level_index", levelIndex } });
		}

		public static void LevelFail (int levelIndex) {
			Analytics.Record ("level_fail", new Dictionary<string, object> { { "level_index", levelIndex } });
		}

		public static void LevelComplete (int levelIndex) {
			Analytics.Record ("level_complete", new Dictionary<string, object> { { "level_index", levelIndex } });
		}

		public static void LevelUp (int newLevelIndex) {
			Analytics.Record ("level_up", new Dictionary<string, object> { { "new_level_index", newLevelIndex } });
		}

		public static void TutorialStart () {
			Analytics.Record ("tutorial_start", null);
		}

		public static void TutorialComplete () {
			Analytics.Record ("tutorial_complete", null);
		}

		public static void SocialShare (ShareType shareType, SocialNetwork socialNetwork) {
			Analytics.Record ("social_share", new Dictionary<string, object> { { "share_type", shareType }, { "social_network", socialNetwork } });
		}

		public static void StoreOpened (StoreType storeType, IDictionary<string, object> eventData) {
			var data = new Dictionary<string, object> { { "type", storeType } };
			if (eventData != null)
				foreach (var pair in eventData)
					data[pair.Key] = pair.Value;
			Analytics.Record ("store_opened", data);
		}

		public static void ItemAcquired (AcquisitionType currencyType, string transactionContext, float amount, string itemId) {
			Analytics.Record ("item_acquired", new Dictionary<string, object> {
				{ "currency_type", currencyType }, { "transaction_context", transactionContext }, { "amount", amount }, { "item_id", itemId }
			});
		}
	}

	public enum ShareType {
		None
	}

	/// <summary>
	/// This stub holds only Instagram, at value 0; Unity's enum starts with None and names more
	/// networks.
	/// </summary>
	public enum SocialNetwork {
		Instagram
	}

	public enum StoreType {
		Premium
	}

	public enum AcquisitionType {
		Soft
	}
}
