// Spending, through the start: upgrades, the boat shop, the store, the rewarded ads and the
// special-boat offer; and, in-process, a purchase the billing stand-in is told to pay.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Soomla.Store;
using Xunit;

public class ShopTests {
	// A player who took the debug menu's 6000 coins and 1000 gems after the practice race.
	static readonly Lazy<string> rich = new Lazy<string> (() => {
		string dir = Launch.Practised ();
		Launch.Development (dir, "wait 3", "click CloseChallengeCompletePopup", "click OpenOptionsButton", "click SetupDebugMenu",
			"click AddCoinsCheat", "click AddSecondCurrencyCheat", "click CloseDebugMenu", "click CloseOptionsButton", "wait 1");
		return dir;
	});

	[Fact]
	public void UpgradesSpendTheirPriceAndOnlyWhatIsAffordableCanBeBought () {
		string output = Launch.Development (Launch.Practised (), "wait 3", "click CloseChallengeCompletePopup", "wait 1", "click BuyUpgradeEarnings", "show",
			"click OpenOptionsButton", "click SetupDebugMenu", "click AddCoinsCheat", "click CloseDebugMenu", "click CloseOptionsButton",
			"click BuyUpgradeFlipBoost", "click BuyUpgradeEarnings", "click BuyUpgradeOfflineEarnings", "click BuyUpgradeOfflineEarnings", "wait 1", "show");
		string[] shows = Launch.Shows (output);
		Assert.Contains ("nothing to click: BuyUpgradeEarnings", output);
		Assert.Contains ("MainScreen: \"100%\" \"200\" \"翻转提升\" \"100%\" \"200\" \"金币价值\" \"100%\" \"200\" \"+0/h\" [OpenShopButton]", shows[0]);
		Assert.DoesNotContain ("[BuyUpgrade", shows[0]);
		Assert.Contains ("coins: 90 ", shows[0]);
		Assert.Contains ("MainScreen: \"110%\" \"400\" \"翻转提升\" \"110%\" \"400\" \"金币价值\" \"100%\" \"600\"", shows[1]);
		Assert.Contains ("[BuyUpgradeFlipBoost] [BuyUpgradeEarnings] [BuyUpgradeOfflineEarnings]", shows[1]);
		Assert.Contains ("coins: 5090 ", shows[1]);
	}

	// A gem boat bought and played, kept after a restart; the boat for money is refused and the shop goes on.
	[Fact]
	public void ShopSellsGemBoatsAndSendsMoneyBoatsToTheStore () {
		string save = Launch.Copy (rich.Value);
		string[] shows = Launch.Shows (Launch.Run (save, "wait 3", "click CloseChallengeCompletePopup", "click OpenShopButton", "wait 1", "show",
			"drag -600", "show", "click PressBuyButton", "wait 1", "show", "click PressBuyButton", "wait 1", "show"));
		Assert.Contains ("\"1/7\" \"100\"", shows[0]);
		Assert.Contains ("\"1/7\" \"250\"", shows[1]);
		Assert.Contains ("\"2/7\" \"开始\"", shows[2]);
		Assert.StartsWith ("screens: MainScreen\n", shows[3]);
		Assert.Contains ("gems: 750  boat: Catamaran", shows[3]);
		string output = Launch.Run (save, "wait 3", "show", "click CloseChallengeCompletePopup", "click OpenShopButton", "wait 1",
			"drag -600", "drag -600", "drag -600", "click PressBuyButton", "wait 3", "show", "click CloseErrorPopup", "click CloseShopButton", "wait 1", "show");
		shows = Launch.Shows (output);
		Assert.Contains ("gems: 750  boat: Catamaran", shows[0]);
		Assert.Contains ("Store: boat_golden_yacht not bought", output);
		Assert.Contains ("ErrorPopup: \"The store is not available.\"", shows[1]);
		Assert.Contains ("\"2/7\" \"买\"", shows[1]);
		Assert.StartsWith ("screens: MainScreen\n", shows[2]);
		Assert.Contains ("gems: 750 ", shows[2]);
	}

	// The free gems once, then a countdown of Var.freeGemsWaitTime (the last countdown has run out);
	// a gem pack and the remove-ads card are refused.
	[Fact]
	public void StoreGivesFreeGemsOnceAndRefusesPacks () {
		string save = Launch.Copy (rich.Value);
		File.AppendAllText (Path.Combine (save, "PlayerPrefs.txt"), "lastGemsTime\t0\n");
		string output = Launch.Run (save, "wait 3", "click CloseChallengeCompletePopup", "click OpenStoreButton", "wait 1", "show",
			"click FreeButton", "wait 1", "show", "click FreeButton", "click BuyButton", "wait 3", "show",
			"click CloseErrorPopup", "click BuyButton 4", "wait 3", "show");
		string[] shows = Launch.Shows (output);
		Assert.Contains ("[TryNowButton] [BuyWithGemsButton]", shows[0]);
		Assert.Contains ("\"100\" \"BUY\" \"300\" \"BUY\" \"1000\" \"BUY\" \"+20\" \"+5\" \"BUY\"", shows[0]);
		Assert.Contains ("[WatchAdButton] [CardButton] [FreeButton] [CardButton] [BuyButton]\n", shows[0]);
		Assert.Equal (4, Regex.Matches (shows[0], @"\[BuyButton\]").Count);
		Assert.Contains ("\"+5\" \"03:59:5", shows[1]);
		Assert.DoesNotContain ("[FreeButton]", shows[1]);
		Assert.Contains ("gems: 1005 ", shows[1]);
		Assert.Contains ("nothing to click: FreeButton", output);
		Assert.Contains ("Store: gems_small not bought", output);
		Assert.StartsWith ("screens: Store, ErrorPopup\n", shows[2]);
		Assert.Contains ("gems: 1005 ", shows[2]);
		// The remove-ads card, the fourth BuyButton, is refused too: the card stays.
		Assert.Contains ("> click BuyButton 4\nStore: remove_ads not bought", output);
		Assert.StartsWith ("screens: Store, ErrorPopup\n", shows[3]);
		Assert.Equal (4, Regex.Matches (shows[3], @"\[BuyButton\]").Count);
		Assert.Contains ("gems: 1005 ", shows[3]);
	}

	// Gems for an ad in the store: the back key does nothing while the video plays, then works;
	// double coins for an ad after a race: the run's coins twice, but at least 50 times the
	// earnings multiplier (1.1 after one upgrade).
	[Fact]
	public void RewardedVideosPayGemsAndDoubleCoins () {
		string output = Launch.Run (Launch.Copy (rich.Value), "wait 3", "click CloseChallengeCompletePopup", "click OpenStoreButton", "wait 1",
			"click WatchAdButton", "key Escape", "wait 2", "key Escape", "wait 1", "show",
			"click BuyUpgradeEarnings", "hold", "wait 40", "release", "click CloseChallengeCompletePopup", "wait 2", "show", "click DoublePoints", "wait 5", "show");
		string[] shows = Launch.Shows (output);
		Assert.Contains ("> click WatchAdButton\nRewarded video: gems\n", output);
		Assert.Contains ("Rewarded video watched: gems", output);
		Assert.StartsWith ("screens: MainScreen\n", shows[0]);
		Assert.Contains ("gems: 1020 ", shows[0]);
		Assert.StartsWith ("screens: GameOver\n", shows[1]);
		Match over = Regex.Match (shows[1], @"coins: (\d+)  run coins: (\d+)");
		Assert.Contains ("Rewarded video watched: double_coins", output);
		int total = int.Parse (over.Groups[1].Value), run = int.Parse (over.Groups[2].Value);
		Assert.Contains ("coins: " + (total - run + Math.Max (55, 2 * run)) + "  run coins: 0 ", shows[2]);
	}

	// A boat with powers tried for an ad from the store's daily deal (the Ducky, once the Speedboat is
	// owned) is raced, then offered; bought with gems, it is the boat after the next race.
	[Fact]
	public void TriedBoatIsRacedThenOfferedForGems () {
		string output = Launch.Run (Launch.Copy (rich.Value), "wait 3", "click CloseChallengeCompletePopup", "click OpenShopButton", "wait 1",
			"click PressBuyButton", "click CloseShopButton", "click OpenStoreButton", "wait 1", "click TryNowButton", "wait 1.5", "hold", "wait 1", "show",
			"wait 40", "release", "click CloseChallengeCompletePopup", "wait 2", "click CollectPoints", "wait 4", "show", "click BuyBoat", "wait 3", "show",
			"hold", "wait 40", "release", "click CloseChallengeCompletePopup", "wait 2", "click CollectPoints", "wait 4", "show");
		string[] shows = Launch.Shows (output);
		Assert.Contains ("Rewarded video watched: try_boat", output);
		Assert.Contains ("state: Gameplay", shows[0]);
		Assert.Contains ("gems: 900  boat: Ducky", shows[0]);
		Assert.Contains ("SpecialBoatPopup: \"Ducky\" \"It floats whatever happens\" \"400\" \"Does not sink\" [BuyBoat] [ClosePopup]", shows[1]);
		Assert.StartsWith ("screens: MainScreen\n", shows[2]);
		Assert.Contains ("gems: 500 ", shows[2]);
		Assert.Contains ("boat: Ducky", shows[3]);
	}

	// In-process, the store paid: the boat for money is unlocked and kept after a restart.
	[Fact]
	public void PaidBoatIsUnlockedAndSaved () {
		string save = Launch.Copy (rich.Value), script = Path.Combine (save, "paid.txt");
		File.WriteAllLines (script, new[] { "wait 3", "click CloseChallengeCompletePopup", "click OpenShopButton", "wait 1",
			"drag -600", "drag -600", "drag -600", "click PressBuyButton", "wait 1", "show" });
		// The save file's path is fixed when Var is first used, perhaps by another test in this process.
		Environment.SetEnvironmentVariable ("UNITY_PERSISTENT_DATA_PATH", save);
		Var.savePath = Path.Combine (save, "saveData.bin");
		var output = new StringWriter ();
		UnityEngine.Host.output = output;
		StoreInventory.PayNextPurchaseForTest ();
		Program.Main (new[] { script });
		Assert.Contains ("Store: boat_golden_yacht paid", output.ToString ());
		Assert.Contains ("\"2/7\" \"开始\"", Launch.Shows (output.ToString ())[0]);
		Assert.Contains ("\"2/7\" \"开始\"", Launch.Run (save, "wait 3", "click CloseChallengeCompletePopup", "click OpenShopButton", "wait 1",
			"drag -600", "drag -600", "drag -600", "show"));
	}
}
