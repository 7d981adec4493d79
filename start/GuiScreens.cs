// The screens of the scene "Game": the MenuScreens under GuiControl that the scripts open by name, with their buttons.
using UnityEngine;
using UnityEngine.UI;

static partial class Gui {
	/// <summary>
	/// Set by MainScreen and read by Popups as the rate screen's previousMenu, so MainScreen has to
	/// run before Popups; the order in Screens keeps this.
	/// </summary>
	static MainMenu mainScreen;
	/// <summary>
	/// The flip-boost upgrade built in MainScreen; unlike the other two upgrades it is kept, and
	/// gui.Boost is placed inside it.
	/// </summary>
	static UpgradeButton flipBoostUpgrade;

	// In drawing order: the popups over the screens.
	static void Screens (RectTransform canvas) {
		// Each screen is a new child of the canvas, and the UI draws later siblings over earlier
		// ones, so the screens built first lie beneath the ones built after them. MainScreen also
		// goes first because it sets mainScreen.
		MainScreen (canvas);
		InGame (canvas);
		// The shop is built before GameOver and Popups, since both add listeners that call into
		// the ShopMenu returned here.
		ShopMenu shop = Shop (canvas);
		GameOver (canvas, shop);
		Store (canvas);
		Missions (canvas);
		Options (canvas);
		LuckyFind (canvas);
		ChallengeComplete (canvas);
		SpecialBoat (canvas);
		Popups (canvas, shop);
	}

	// A screen covering the canvas, with the Animator and CanvasGroup MenuScreen looks for, its blank
	// art, and a backdrop that keeps touches from the game beneath (the main menu and the race have none).
	static T NewScreen<T> (string name, Transform canvas, bool backdrop = true) where T : MenuScreen {
		// Cover stretches the screen to its parent, so on this canvas it fills the whole screen.
		RectTransform rect = Cover (name, canvas);
		if (backdrop)
			Backdrop (rect).color = new Color (0f, 0f, 0f, 0.5f);
		// The screen component goes on the same object as the cover, so screen.transform is that
		// full-size rect, which is the parent every builder below uses.
		T screen = rect.gameObject.AddComponent<T> ();
		// The Animator is handed to the screen directly, not left for it to find; no controller is
		// given here.
		screen.anim = rect.gameObject.AddComponent<Animator> ();
		rect.gameObject.AddComponent<CanvasGroup> ();
		// Kit.Art runs last, once the Animator and CanvasGroup are already on the object.
		Kit.Art (screen);
		return screen;
	}

	// A popup opens over the screen beneath without closing it.
	static MenuScreen NewPopup (string name, Transform canvas) {
		MenuScreen popup = NewScreen<MenuScreen> (name, canvas);
		// The only difference from a plain screen: it keeps its backdrop but leaves the screen
		// beneath open.
		popup.closePreviousMenu = false;
		return popup;
	}

	// Before the race: the shop, store, missions, options and leaderboard buttons, and the upgrades.
	static void MainScreen (RectTransform canvas) {
		// No backdrop, so touches not on its buttons fall through to the game.
		mainScreen = NewScreen<MainMenu> ("MainScreen", canvas, false);
		Transform main = mainScreen.transform;
		Button shop = NewButton ("OpenShopButton", main, -350f, -480f, gui, "OpenShopButton");
		// The button is 300 by 50, so (140, 25) puts the 40-pixel mark near the right end of its
		// top edge, half over it; the store button's mark below sits the same way.
		mainScreen.shopExclamationMark = Picture ("ShopExclamationMark", shop.transform, 140f, 25f, 40f, 40f).gameObject;
		Button store = NewButton ("OpenStoreButton", main, 350f, -480f, gui, "OpenStoreButton");
		mainScreen.storeExclamationMark = Picture ("StoreExclamationMark", store.transform, 140f, 25f, 40f, 40f).gameObject;
		NewButton ("OpenMissionButton", main, -350f, 600f, gui, "OpenMissionButton");
		NewButton ("OpenOptionsButton", main, 350f, 600f, gui, "OpenOptionsButton");
		// The 50-pixel buttons at y 600 and 530 leave 20 pixels between them.
		NewButton ("GoogleLeaderboards", main, 350f, 530f, gui, "GoogleLeaderboards");

		// The three upgrades sit at x -340, 0 and 340 on one row at y -750; each is 300 wide, so
		// 40 pixels separate them.
		flipBoostUpgrade = Upgrade ("BuyUpgradeFlipBoost", main, -340f, UpgradeType.FlipBoost);
		// Inside the 200-tall button (y -100 to 100), a 60-tall label centred at 70 spans 40 to
		// 100, flush with the top edge.
		gui.Boost = Label ("Label", flipBoostUpgrade.transform, 0f, 70f);
		// These two upgrades are not stored; only their labels are kept on GuiControl.
		gui.Earnings = Label ("Label", Upgrade ("BuyUpgradeEarnings", main, 0f, UpgradeType.Earnings).transform, 0f, 70f);
		gui.offlineCoinsPerH = Label ("PerHour", Upgrade ("BuyUpgradeOfflineEarnings", main, 340f, UpgradeType.OfflineEarnings).transform, 0f, 70f);
	}

	// An upgrade: its level as a percentage and its price in coins; it pulses, and bursts when bought.
	static UpgradeButton Upgrade (string name, Transform parent, float x, UpgradeType type) {
		// A null target adds no listener, because the UpgradeButton that must receive the click
		// does not exist yet.
		Button button = NewButton (name, parent, x, -750f, null, null);
		((RectTransform)button.transform).sizeDelta = new Vector2 (300f, 200f);
		button.gameObject.AddComponent<Animator> ();
		UpgradeButton upgrade = button.gameObject.AddComponent<UpgradeButton> ();
		// The click goes to the upgrade's own BuyUpgrade, not to GuiControl.
		button.onClick.AddPersistentListener (upgrade, "BuyUpgrade");
		upgrade.type = type;
		// Normal and FreeAd both cover the button; FreeAd starts hidden, so at first only the
		// normal contents show.
		upgrade.normalGraphics = Cover ("Normal", button.transform).gameObject;
		upgrade.contentsGroup = Cover ("Contents", upgrade.normalGraphics.transform).gameObject.AddComponent<CanvasGroup> ();
		upgrade.iconAnimator = Picture ("Icon", upgrade.contentsGroup.transform, -100f, 0f, 80f, 80f).gameObject.AddComponent<Animator> ();
		upgrade.levelText = Label ("Level", upgrade.contentsGroup.transform, 0f, 20f);
		upgrade.priceText = Label ("Price", upgrade.contentsGroup.transform, 0f, -40f);
		upgrade.freeAdGraphics = Cover ("FreeAd", button.transform).gameObject;
		upgrade.freeAdGraphics.SetActive (false);
		// The burst's template is a child of its own button, so each upgrade has a separate one;
		// its copies are destroyed after use.
		upgrade.upgradeEffect = Effect ("UpgradeEffect", button.transform, GameEffect.DestroyMethod.Destroy);
		return upgrade;
	}

	// The race: the player's place, the flip messages and the "+coins" over the boat.
	static void InGame (RectTransform canvas) {
		// No backdrop during the race, so taps reach the boat's controls.
		MenuScreen inGame = NewScreen<MenuScreen> ("InGame", canvas, false);
		Transform screen = inGame.transform;
		gui.racePositionText = Label ("RacePosition", screen, 400f, 650f);
		gui.racePositionText.gameObject.AddComponent<Animator> ();
		gui.perfectText = Label ("PerfectText", screen, 0f, 450f);
		// The perfect text and the follow popup get CanvasGroups, and the follow popup is stored
		// as its CanvasGroup rather than its Image.
		gui.perfectText.gameObject.AddComponent<CanvasGroup> ();
		gui.followPopup = Picture ("FollowPopup", screen, 0f, 350f, 600f, 100f).gameObject.AddComponent<CanvasGroup> ();
		gui.followPopupText = Label ("FollowPopupText", gui.followPopup.transform, 0f, 0f);

		// CoinEffects only covers the screen as a parent; the effect itself is 200 by 80, starting
		// at the centre.
		RectTransform effect = Place ("CoinAddEffect", Cover ("CoinEffects", screen), 0f, 0f, 200f, 80f);
		gui.coinAddEffect = effect.gameObject.AddComponent<CoinAddEffect> ();
		gui.coinAddEffect.anim = effect.gameObject.AddComponent<Animator> ();
		// The effect holds its Animator, WorldToCanvasRect and text on one object, which starts
		// inactive like the other templates.
		gui.coinAddEffect.worldToCanvasRect = effect.gameObject.AddComponent<WorldToCanvasRect> ();
		gui.coinAddEffect.text = Label ("Text", effect, 0f, 0f);
		effect.gameObject.SetActive (false);
	}

	// After the race: crash, place, first place or practice layouts, the reward and its buttons, and
	// the offers (a boat to buy or try, gems for an ad or a follow). Trying a boat here is the shop's.
	static void GameOver (RectTransform canvas, ShopMenu shop) {
		MenuScreen gameOver = NewScreen<MenuScreen> ("GameOver", canvas);
		gui.gameOverContents = Cover ("Contents", gameOver.transform);
		Transform contents = gui.gameOverContents;
		gui.GameOverTitle = Label ("Title", contents, 0f, 650f);
		gui.ketchappSquarePoint = Place ("KetchappSquarePoint", contents, 0f, -820f, 300f, 100f);

		// Crashed, Place, FirstPlace and Tutorial share one rect (0, 400, 800 by 300) and overlap
		// exactly; nothing here hides any of them.
		gui.gameOverCrashedHolder = Place ("Crashed", contents, 0f, 400f, 800f, 300f).gameObject;
		gui.crashed = Label ("Crashed", gui.gameOverCrashedHolder.transform, 0f, 100f);
		gui.crashDesc = Label ("CrashTip", gui.gameOverCrashedHolder.transform, 0f, 0f);
		gui.gameOverCrashDesc = Label ("CrashDesc", gui.gameOverCrashedHolder.transform, 0f, -100f);

		gui.gameOverPlaceHolder = Place ("Place", contents, 0f, 400f, 800f, 300f).gameObject;
		gui.posiTxt = Label ("PositionLabel", gui.gameOverPlaceHolder.transform, 0f, 100f);
		gui.GameOverDistance = Label ("Position", gui.gameOverPlaceHolder.transform, 0f, 0f);
		gui.GameOverSimplePlaceDesc = Label ("PlaceDesc", gui.gameOverPlaceHolder.transform, 0f, -100f);

		gui.gameOverFirstPlaceHolder = Place ("FirstPlace", contents, 0f, 400f, 800f, 300f).gameObject;
		gui.GameOverFirstPlaceDesc = Label ("FirstPlaceDesc", gui.gameOverFirstPlaceHolder.transform, 0f, 0f);

		gui.gameOverTutorialHolder = Place ("Tutorial", contents, 0f, 400f, 800f, 300f).gameObject;
		gui.TutDesc = Label ("TutorialDesc", gui.gameOverTutorialHolder.transform, 0f, 0f);

		gui.gameOverCupAnimator = Picture ("Cup", contents, 0f, 150f, 200f, 200f).gameObject.AddComponent<Animator> ();
		gui.GameOverCupCenter = Place ("CupCenter", gui.gameOverCupAnimator.transform, 0f, 0f, 10f, 10f);

		gui.gameOverEarningsHolder = Place ("Earnings", contents, 0f, -150f, 800f, 200f).gameObject;
		gui.totalEarnings = Label ("RewardLabel", gui.gameOverEarningsHolder.transform, 0f, 50f);
		gui.GameOverTotalScore = Label ("Reward", gui.gameOverEarningsHolder.transform, 0f, -30f);
		// CoinStart is centred where the reward label is (0, -30), at 10 by 10.
		gui.gameOverCoinStart = Place ("CoinStart", gui.gameOverEarningsHolder.transform, 0f, -30f, 10f, 10f);

		// CollectPoints gets the argument false; its label is stored separately as resetTxt.
		gui.GameOverPointsButton = NewButton ("CollectPoints", contents, 0f, -350f, gui, "CollectPoints", false);
		gui.resetTxt = Label ("Label", gui.GameOverPointsButton.transform, 0f, 0f);
		// The double-points button itself is not kept; only its coin start point and its shine
		// are.
		Button doublePoints = NewButton ("DoublePoints", contents, 0f, -450f, gui, "DoublePoints");
		gui.gameOverDoubleCoinStart = Place ("CoinStart", doublePoints.transform, 0f, 0f, 10f, 10f);
		// With no size given, Place makes the shine 100 by 100 at the button's centre.
		gui.GameOverDoubleShine = Place ("Shine", doublePoints.transform).gameObject;
		// Remove-ads shine, remove-ads purchased and, below, the free upgrade button all sit at
		// (0, -550).
		gui.GameOverRemoveAdsShine = Place ("RemoveAdsShine", contents, 0f, -550f).gameObject;
		gui.GameOverRemoveAdsPurchased = Place ("RemoveAdsPurchased", contents, 0f, -550f).gameObject;

		gui.gameOverSmallButtonHolder = Place ("SmallButtons", contents, 0f, -650f, 1000f, 100f).gameObject;
		Transform small = gui.gameOverSmallButtonHolder.transform;
		gui.gameOverLeaderboardsButton = NewButton ("ShowLeaderboard", small, -330f, 0f, gui, "ShowLeaderboard");
		// Built with no target, so no click listener is added to the social button here.
		gui.gameOverSocialButton = NewButton ("GameOverSocialButton", small, 0f, 0f, null, null);
		gui.gameOverSocialButtonIcon = Picture ("Icon", gui.gameOverSocialButton.transform, 0f, 0f, 40f, 40f);
		gui.gameOverTwitterButton = NewButton ("TwitterButton", small, 330f, 0f, gui, "TwitterButton");

		// The ducky and buy-boat buttons overlap at (-350, -200) and both call GameOverBuyBoat.
		gui.gameOverDuckyButton = NewButton ("GameOverDucky", contents, -350f, -200f, gui, "GameOverBuyBoat").gameObject;
		gui.gameOverBuyBoatButton = NewButton ("GameOverBuyBoat", contents, -350f, -200f, gui, "GameOverBuyBoat").gameObject;
		Transform buy = gui.gameOverBuyBoatButton.transform;
		gui.gameOverBuyBoatName = Label ("BoatName", buy, 0f, 60f);
		gui.gameOverBuyCost = Label ("Cost", buy, 0f, -60f);
		gui.GameOverBuyDiamondIcon = Picture ("GemIcon", buy, -100f, -60f, 40f, 40f).gameObject;
		gui.gameOverBuyButtonGraphicsHolder = Place ("Graphics", buy, 0f, 0f, 200f, 200f);
		gui.gameOverBuyBoatShine = Place ("Shine", buy).gameObject;

		// Try, gems-for-ads and gems-for-follow all share (350, -200). The try button gets two
		// listeners, GuiControl's GameOverTryBoat first and then the shop's TryBoatSelected.
		Button tryButton = NewButton ("GameOverTryBoat", contents, 350f, -200f, gui, "GameOverTryBoat");
		tryButton.onClick.AddPersistentListener (shop, "TryBoatSelected");
		gui.gameOverTryBoatButton = tryButton.gameObject;
		gui.gameOverTryBoatName = Label ("BoatName", tryButton.transform, 0f, 60f);
		gui.gameOverTryButtonGraphicsHolder = Place ("Graphics", tryButton.transform, 0f, 0f, 200f, 200f);

		gui.gameOverGemsForAdsButton = NewButton ("GemsForAds", contents, 350f, -200f, gui, "GemsForAds").gameObject;
		gui.gameOverGemsForAdsGem = Place ("Gem", gui.gameOverGemsForAdsButton.transform, -100f, 0f, 40f, 40f);
		gui.gameOverGemsForAdText = Label ("Text", gui.gameOverGemsForAdsButton.transform, 0f, 0f);

		gui.gameOverGemsForFollowButton = NewButton ("GemsForFollow", contents, 350f, -200f, gui, "GemsForFollow").gameObject;
		Transform follow = gui.gameOverGemsForFollowButton.transform;
		gui.gameOverGemsForFollowGem = Place ("Gem", follow, -100f, 0f, 40f, 40f);
		gui.gameOverGemsForFollowText = Label ("Text", follow, 0f, 0f);
		gui.gameOverFollowNetworkImage = Picture ("Network", follow, 100f, 0f, 40f, 40f);
		gui.gameOverFollowCompanyImage = Picture ("Company", follow, 140f, 0f, 40f, 40f);
		gui.freeUpgradeButton = Place ("FreeUpgradeButton", contents, 0f, -550f).gameObject;
	}

	// The store: a daily deal (a boat), three gem packs, free gems for an ad or every few hours, and no ads.
	static void Store (RectTransform canvas) {
		StoreScreen store = NewScreen<StoreScreen> ("Store", canvas);
		// Close at top left, as on the other screens, but calling the store's own Back.
		NewButton ("CloseStore", store.transform, -350f, 650f, store, "Back");
		store.storeContentsHolder = Place ("Contents", store.transform, 0f, 0f, 1000f, 1300f);
		store.dailyOffersSection = Place ("DailyOffers", store.storeContentsHolder, 0f, 450f, 1000f, 400f);
		// The viewport is 722 wide and the cards holder 1444, twice that. Centred at 361, the
		// holder spans -361 to 1083, so its left edge lines up with the viewport's.
		store.dailyScrollRect = Place ("DailyScroll", store.dailyOffersSection, 0f, 20f, 722f, 330f).gameObject.AddComponent<ScrollRect> ();
		store.dailyCardsHolder = Place ("DailyCards", store.dailyScrollRect.transform, 361f, 0f, 1444f, 330f);
		// Setting content makes dragging the scroll view move the cards holder.
		store.dailyScrollRect.content = store.dailyCardsHolder;
		// Only the icon template is kept; its PageIcons parent, 100 by 30, is made inline and
		// reached through the icon's transform.
		store.pageIconTemplate = Picture ("PageIcon", Place ("PageIcons", store.dailyOffersSection, 0f, -180f, 100f, 30f), 0f, 0f, 20f, 20f);
		store.pageIconTemplate.gameObject.SetActive (false);
		store.gemsSection = Place ("Gems", store.storeContentsHolder, 0f, 50f, 1000f, 350f);
		store.gemCardsHolder = Place ("GemCards", store.gemsSection, 0f, 0f, 1000f, 350f);
		// The gem and coin card holders share the same rect in the gems section.
		store.coinCardsHolder = Place ("CoinCards", store.gemsSection, 0f, 0f, 1000f, 350f);
		store.freeOffersSection = Place ("FreeOffers", store.storeContentsHolder, 0f, -350f, 1000f, 350f);
		store.freeCardsHolder = Place ("FreeCards", store.freeOffersSection, 0f, 0f, 1000f, 350f);
		store.adsOffersSection = Place ("AdsOffers", store.storeContentsHolder, 0f, -600f, 1000f, 100f);
		// The card template is built on the store and hidden when it is made.
		store.storeCardTemplate = StoreCardTemplate (store.transform);

		store.cardBackgrounds = new StoreScreen.CardBackground[3];
		for (int i = 0; i < 3; i++) {
			var color = (CardColorType)i;
			// The sprite names come from the enum names, so CardColorType needs named values 0, 1
			// and 2; a value without a name would give its digit, for example "2CardBackground".
			store.cardBackgrounds[i] = new StoreScreen.CardBackground { color = color, backgroundSprite = Kit.Sprite (color + "CardBackground"), borderSprite = Kit.Sprite (color + "CardBorder") };
		}
		// Zero coins and zero gems make this offer non-consumable; removeAds is set after it is
		// made.
		store.removeAdsOffer = Offer ("RemoveAds", "remove_ads", 0, 0, null);
		store.removeAdsOffer.removeAds = true;
		// Packs of 100, 300 and 1000 gems, each consumable.
		store.regularOffers = new[] {
			Offer ("GemsSmall", "gems_small", 0, 100, null),
			Offer ("GemsMedium", "gems_medium", 0, 300, null),
			Offer ("GemsLarge", "gems_large", 0, 1000, null)
		};
		// The daily deal is one of the boats not owned yet, for gems or tried for an ad.
		store.dailyOffers = new[] {
			Offer ("DailySpeedboat", null, 0, 0, Content.speedboat),
			Offer ("DailyDucky", null, 0, 0, Content.ducky)
		};
		// The two slots start as empty arrays, not null.
		store.dailyOffersSlot1 = new OfferData[0];
		store.dailyOffersSlot2 = new OfferData[0];
	}

	// An offer: a product bought with money (a consumable pack when it pays coins or gems), or a boat.
	static OfferData Offer (string name, string productId, int coins, int gems, ShipSkin boat) {
		// A ScriptableObject made at runtime, not loaded from an asset.
		OfferData offer = ScriptableObject.CreateInstance<OfferData> ();
		offer.name = name;
		// One product id serves both platforms.
		offer.purchaseIdAndroid = productId;
		offer.purchaseIdIos = productId;
		offer.coins = coins;
		offer.gems = gems;
		// For example, (0, 100) is consumable and (0, 0) is not.
		offer.consumable = coins > 0 || gems > 0;
		offer.skin = boat;
		// Every offer made here uses the Normal button type.
		offer.buttonType = StoreCard.ButtonType.Normal;
		return offer;
	}

	// A store card: its reward, piles and boat, and one button by its type, all calling Click (the
	// boat's "try" asks for an ad).
	static StoreCard StoreCardTemplate (Transform parent) {
		RectTransform rect = Place ("StoreCard", parent, 0f, 0f, 226f, 303f);
		StoreCard card = rect.gameObject.AddComponent<StoreCard> ();
		card.rect = rect;
		card.backgroundImage = Picture ("Background", rect, 0f, 0f, 226f, 303f);
		card.borderImage = Picture ("Border", rect, 0f, 0f, 226f, 303f);
		// The button covers the whole 226 by 303 card, with a fully transparent Image that still
		// takes touches, so a tap anywhere on the card calls Click.
		card.invisibleBuyButton = NewButton ("CardButton", rect, 0f, 0f, card, "Click");
		((RectTransform)card.invisibleBuyButton.transform).sizeDelta = new Vector2 (226f, 303f);
		card.invisibleBuyButton.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);

		card.rewardRect = Cover ("Reward", rect);
		// The layout group sets its children's positions left to right (coins, separator, gems,
		// boat separator, boat name), so the zero positions given below do not hold.
		card.rewardHorLayoutGroup = card.rewardRect.gameObject.AddComponent<HorizontalLayoutGroup> ();
		card.coinsRewardHolder = Place ("CoinsReward", card.rewardRect, 0f, 0f, 100f, 50f).gameObject;
		card.coinsRewardText = Label ("Coins", card.coinsRewardHolder.transform, 0f, 0f);
		card.rewardSeperator = Place ("Separator", card.rewardRect, 0f, 0f, 20f, 50f).gameObject;
		card.gemsRewardHolder = Place ("GemsReward", card.rewardRect, 0f, 0f, 100f, 50f).gameObject;
		card.gemsRewardText = Label ("Gems", card.gemsRewardHolder.transform, 0f, 0f);
		card.rewardBoatSeperator = Place ("BoatSeparator", card.rewardRect, 0f, 0f, 20f, 50f).gameObject;
		card.boatNameText = Label ("BoatName", card.rewardRect, 0f, 0f);

		card.coinPiles = new GameObject[3];
		card.gemPiles = new GameObject[3];
		// Three coin piles and three gem piles, named from 1, all on one spot at (0, 40).
		for (int i = 0; i < 3; i++) {
			card.coinPiles[i] = Picture ("CoinPile" + (i + 1), rect, 0f, 40f, 120f, 120f).gameObject;
			card.gemPiles[i] = Picture ("GemPile" + (i + 1), rect, 0f, 40f, 120f, 120f).gameObject;
		}
		card.gemsAndCoinsPile = Picture ("GemsAndCoinsPile", rect, 0f, 40f, 120f, 120f).gameObject;
		card.removeAdsGraphics = Picture ("RemoveAds", rect, 0f, 40f, 120f, 120f).gameObject;
		card.popularGraphics = Picture ("Popular", rect, 0f, 140f, 120f, 30f).gameObject;
		card.bigPopularGraphics = Picture ("BigPopular", rect, 0f, 140f, 200f, 30f).gameObject;
		card.exclamationCircle = Picture ("Exclamation", rect, 100f, 140f, 30f, 30f).gameObject;
		card.timerHolder = Place ("Timer", rect, 0f, -100f, 200f, 40f).gameObject;
		card.timerText = Label ("TimerText", card.timerHolder.transform, 0f, 0f);

		card.boatContents = Place ("Boat", rect, 0f, 40f, 200f, 150f);
		card.boatGraphics = Place ("BoatGraphics", card.boatContents, 0f, 0f, 200f, 150f);
		card.boatHolder = Place ("BoatHolder", card.boatContents, 0f, 0f, 200f, 150f);
		// Try now calls WatchAd, while every other card button calls Click.
		card.tryNowButton = NewButton ("TryNowButton", card.boatContents, 0f, -60f, card, "WatchAd");
		card.powerDescription = Power ("PowerDescription", card.boatContents);

		// UnderButton and Buttons share a rect below the card. InsideButton, centred 230 to the
		// right, starts at 130, past the card's right edge at 113.
		card.underButtonRect = Place ("UnderButton", rect, 0f, -190f, 200f, 70f);
		card.insideButtonRect = Place ("InsideButton", rect, 230f, 0f, 200f, 70f);
		card.buttonHolder = Place ("Buttons", rect, 0f, -190f, 200f, 70f);
		// The four buttons overlap in one holder and all call Click.
		card.normalBuyButton = NewButton ("BuyButton", card.buttonHolder, 0f, 0f, card, "Click");
		card.priceText = Label ("Price", card.normalBuyButton.transform, 0f, 0f);
		card.watchAdButton = NewButton ("WatchAdButton", card.buttonHolder, 0f, 0f, card, "Click");
		card.buyWithGemsButton = NewButton ("BuyWithGemsButton", card.buttonHolder, 0f, 0f, card, "Click");
		card.gemsPriceText = Label ("Price", card.buyWithGemsButton.transform, 0f, 0f);
		card.gemIconImage = Picture ("GemIcon", card.buyWithGemsButton.transform, -80f, 0f, 30f, 30f);
		card.freeButton = NewButton ("FreeButton", card.buttonHolder, 0f, 0f, card, "Click");
		// Only the template is hidden; it is returned for the store to copy.
		rect.gameObject.SetActive (false);
		return card;
	}

	// A boat power's line: its text and its icon.
	static PowerDescription Power (string name, Transform parent) {
		PowerDescription power = Place (name, parent, 0f, -100f, 400f, 50f).gameObject.AddComponent<PowerDescription> ();
		// In the 400-wide line, the 40-wide icon at -180 spans -200 to -160, on the left edge, and
		// the text sits just right of centre.
		power.icon = Picture ("Icon", power.transform, -180f, 0f, 40f, 40f);
		power.text = Label ("Text", power.transform, 20f, 0f);
		return power;
	}

	// The boat shop: a carousel of the boats, the centred one's buy, play or try button.
	static ShopMenu Shop (RectTransform canvas) {
		ShopMenu shop = NewScreen<ShopMenu> ("Shop", canvas);
		Transform screen = shop.transform;
		// The close button calls GuiControl, not the shop.
		NewButton ("CloseShopButton", screen, -350f, 650f, gui, "CloseShopButton");
		shop.title = Label ("Title", screen, 0f, 650f);
		shop.description = Label ("Description", screen, 0f, -250f);
		shop.shipCountText = Label ("ShipCount", screen, 350f, 580f);
		shop.distanceText = Label ("Distance", screen, -350f, 580f);
		shop.middleText = Label ("MiddleText", screen, 0f, -450f);
		// The carousel area carries the CanvasGroup and InfiniScrollRect; no content is assigned
		// to the scroll here.
		RectTransform boats = Place ("Boats", screen, 0f, 150f, 600f, 700f);
		shop.shipCanvasGroup = boats.gameObject.AddComponent<CanvasGroup> ();
		shop.scrollRect = boats.gameObject.AddComponent<InfiniScrollRect> ();
		// The boat card is built on the screen, then hidden as the template for the carousel.
		shop.skinTemplate = ShipCard ("ShipCard", screen);
		shop.skinTemplate.gameObject.SetActive (false);
		shop.skinModelShader = Shader.Find ("UI/BoatModel");
		shop.positionBar = Place ("PositionBar", screen, 0f, -320f, 500f, 10f);
		shop.positionDot = Place ("PositionDot", shop.positionBar, 0f, 0f, 20f, 20f);
		// One icon for each BoatPower.Type value, with the sprite named after it, such as
		// "<name>PowerIcon".
		var powers = (BoatPower.Type[])System.Enum.GetValues (typeof (BoatPower.Type));
		shop.powerIcons = new ShopMenu.PowerIcon[powers.Length];
		for (int i = 0; i < powers.Length; i++)
			shop.powerIcons[i] = new ShopMenu.PowerIcon { powerType = powers[i], icon = Kit.Sprite (powers[i] + "PowerIcon") };

		shop.button = NewButton ("PressBuyButton", screen, 0f, -450f, shop, "PressBuyButton");
		((RectTransform)shop.button.transform).sizeDelta = new Vector2 (400f, 150f);
		Transform button = shop.button.transform;
		// (190, 60) puts the mark near the top-right corner, since the button's half size is 200
		// by 75.
		shop.exclamationMark = Picture ("ExclamationMark", button, 190f, 60f, 40f, 40f).gameObject.AddComponent<Animator> ();
		shop.playButtonContent = Cover ("PlayContent", button).gameObject;
		shop.playTxt = Label ("Play", shop.playButtonContent.transform, 0f, 0f);
		shop.buyButtonContent = Cover ("BuyContent", button).gameObject;
		shop.coinIconHolder = Place ("CoinIconHolder", shop.buyButtonContent.transform, -120f, 0f, 60f, 60f).gameObject;
		shop.coinIcon = Picture ("CoinIcon", shop.coinIconHolder.transform, 0f, 0f, 60f, 60f);
		shop.priceText = Label ("Price", shop.buyButtonContent.transform, 40f, 0f);
		shop.socialButtonContent = Cover ("SocialContent", button).gameObject;
		shop.socialText = Label ("SocialText", shop.socialButtonContent.transform, 40f, 0f);
		shop.socialIcon = Picture ("SocialIcon", shop.socialButtonContent.transform, -120f, 0f, 60f, 60f);
		shop.tryButton = NewButton ("TryBoatSelected", screen, -300f, -650f, shop, "TryBoatSelected").gameObject;
		shop.playButton = NewButton ("SelectBoatToPlay", screen, 300f, -650f, shop, "SelectBoatToPlay").gameObject;
		// At y -320, the same height as the position bar.
		NewButton ("UnsinkablePopupButton", screen, 350f, -320f, gui, "UnsinkablePopupButton");
		return shop;
	}

	// A boat's card as the shop shows it: its model, title, description, background and powers.
	static UIShipSkin ShipCard (string name, Transform parent) {
		// The same 600 by 700 as the shop's Boats area.
		RectTransform rect = Place (name, parent, 0f, 0f, 600f, 700f);
		rect.gameObject.AddComponent<CanvasGroup> ();
		UIShipSkin card = rect.gameObject.AddComponent<UIShipSkin> ();
		card.normalBg = Picture ("NormalBg", rect, 0f, 0f, 600f, 700f).gameObject;
		card.specialBg = Picture ("SpecialBg", rect, 0f, 0f, 600f, 700f).gameObject;
		// LockedBg is a plain rect holding the locked background and frame.
		card.lockedBg = Place ("LockedBg", rect, 0f, 0f, 600f, 700f).gameObject;
		card.lockedBgObj = Picture ("Background", card.lockedBg.transform, 0f, 0f, 600f, 700f);
		card.lockedFrame = Picture ("Frame", card.lockedBg.transform, 0f, 0f, 600f, 700f);
		card.graphicsHolder = Place ("Graphics", rect, 0f, 50f, 400f, 400f);
		card.shine = Place ("Shine", rect, 0f, 50f, 400f, 400f);
		// Unlike the other effects, this one is disabled after use rather than destroyed.
		card.buyEffect = Effect ("BuyEffect", rect, GameEffect.DestroyMethod.Disable);
		card.boatTitle = Label ("Title", rect, 0f, 300f);
		card.boatDesc = Label ("Description", rect, 0f, 240f);
		card.powerDescriptionHolder = Place ("Powers", rect, 0f, -250f, 500f, 150f);
		// The power template is built on the card and hidden; the copies are meant for the Powers
		// holder.
		card.powerDescTemplate = Power ("PowerDescription", rect);
		card.powerDescTemplate.gameObject.SetActive (false);
		// Kit.Art runs on the finished card.
		Kit.Art (card);
		return card;
	}

	// Today's three missions with their progress; after a race they animate, then NEXT goes on.
	static void Missions (RectTransform canvas) {
		MissionScreen missions = NewScreen<MissionScreen> ("MissionScreen", canvas);
		Transform screen = missions.transform;
		missions.titleText = Label ("Title", screen, 0f, 600f);
		missions.bottomText = Label ("NewMissionsIn", screen, 0f, -350f);
		missions.missionHolder = Place ("Missions", screen, 0f, 100f, 900f, 600f);
		// The row template is built on the screen and hidden inside MissionRow.
		missions.missionTemplate = MissionRow (screen);
		missions.backButton = NewButton ("CloseMissionButton", screen, -350f, 650f, gui, "CloseMissionButton");
		// Close calls the same GuiControl method as the boat popup's buttons, here with false.
		missions.closeButton = NewButton ("CloseChallengeCompletePopup", screen, 0f, -450f, gui, "CloseChallengeCompletePopup", false);
		missions.closeButton.gameObject.AddComponent<Animator> ();
		missions.closeButtonText = Label ("Label", missions.closeButton.transform, 0f, 0f);
		// A straight line from (0, 0) to (1, 1).
		missions.curve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (1f, 1f));
		// A default 100-by-100 rect at the centre, hidden until used.
		missions.allCompleteEffect = Place ("AllComplete", screen).gameObject;
		missions.allCompleteEffect.SetActive (false);
	}

	// A mission's row: what to do, the progress bar and count, and the gems it gives.
	static MissionObjectUI MissionRow (Transform parent) {
		RectTransform rect = Place ("Mission", parent, 0f, 0f, 900f, 180f);
		MissionObjectUI row = rect.gameObject.AddComponent<MissionObjectUI> ();
		row.frame = Picture ("Frame", rect, 0f, 0f, 900f, 180f);
		// InProgress and Completed fill the same 900 by 180 as the row.
		row.inProgressObjects = Place ("InProgress", rect, 0f, 0f, 900f, 180f).gameObject;
		row.completedObjects = Place ("Completed", rect, 0f, 0f, 900f, 180f).gameObject;
		row.missionDescription = Label ("Description", rect, -100f, 40f);
		row.fillBar = Place ("Bar", rect, -100f, -40f, 500f, 30f).gameObject;
		row.distanceFillArea = Cover ("FillArea", row.fillBar.transform);
		row.distanceSlider = Cover ("Progress", row.distanceFillArea);
		// Progress and NewProgress both cover the fill area; NewProgress is added later, so it is
		// drawn over Progress.
		row.maximumSlider = Cover ("NewProgress", row.distanceFillArea);
		// The count sits on the bar, at the same (-100, -40).
		row.completionPercent = Label ("Count", rect, -100f, -40f);
		row.gemIcon = Picture ("GemIcon", rect, 280f, 0f, 60f, 60f);
		row.rewardText = Label ("Reward", rect, 350f, 0f);
		row.endButton = Picture ("End", rect, 400f, 0f, 80f, 80f);
		// Kit.Art runs before the row is hidden.
		Kit.Art (row);
		rect.gameObject.SetActive (false);
		return row;
	}

	// The settings: sound, vibration, steering sensitivity, no ads; privacy, sign-in and the debug menu.
	static void Options (RectTransform canvas) {
		OptionsMenu options = NewScreen<OptionsMenu> ("Options", canvas);
		// autoOrder is off here and on the rate screen.
		options.autoOrder = false;
		Transform screen = options.transform;
		NewButton ("CloseOptionsButton", screen, -350f, 650f, gui, "CloseOptionsButton");
		options.Header = Label ("Header", screen, 0f, 650f);
		options.soundButton = NewButton ("SoundButton", screen, 0f, 400f, options, "SoundButton");
		options.sound = Label ("Label", options.soundButton.transform, -100f, 0f);
		options.soundToggleAnimator = Picture ("Toggle", options.soundButton.transform, 100f, 0f, 80f, 40f).gameObject.AddComponent<Animator> ();
		options.vibrationButton = NewButton ("VibrateButton", screen, 0f, 250f, options, "VibrateButton");
		options.vibration = Label ("Label", options.vibrationButton.transform, -100f, 0f);
		options.vibrationToggleAnimator = Picture ("Toggle", options.vibrationButton.transform, 100f, 0f, 80f, 40f).gameObject.AddComponent<Animator> ();
		options.sensitivityText = Label ("SensitivityLabel", screen, 0f, 100f);
		// The same 500 to 10000 range and start value as the debug menu's slider, but this one
		// calls the options' SetSensitivity, not GuiControl's.
		options.sensitivitySlider = NewSlider ("SensitivitySlider", screen, 0f, 30f, 500f, 10000f, Var.controlSensitivity, options, "SetSensitivity");
		// Remove ads opens the store, the same method the main screen's store button calls.
		options.removeAdsButton = NewButton ("RemoveAdsButton", screen, 0f, -150f, gui, "OpenStoreButton");
		// Active and Inactive overlap on the button.
		options.removeAdsActive = Place ("Active", options.removeAdsButton.transform).gameObject;
		options.removeAdsInactive = Place ("Inactive", options.removeAdsButton.transform).gameObject;
		NewButton ("ShowPrivacyInfo", screen, 0f, -300f, gui, "ShowPrivacyInfo");
		NewButton ("GoogleLogin", screen, 0f, -400f, gui, "GoogleLogin");
		NewButton ("SetupDebugMenu", screen, 0f, -500f, gui, "SetupDebugMenu");
	}

	// The mystery box found in the race: tap it open, then take its gems.
	static void LuckyFind (RectTransform canvas) {
		LuckyFindScreen lucky = NewScreen<LuckyFindScreen> ("LuckyFind", canvas);
		Transform screen = lucky.transform;
		lucky.title = Label ("Title", screen, 0f, 600f);
		Button box = NewButton ("OpenBox", screen, 0f, 100f, lucky, "OpenBox");
		((RectTransform)box.transform).sizeDelta = new Vector2 (400f, 400f);
		lucky.tapToOpenText = Label ("TapToOpen", screen, 0f, -200f);
		lucky.rewardText = Label ("Reward", screen, 0f, 100f);
		Button get = NewButton ("Get", screen, 0f, -400f, lucky, "Get");
		// Only the Get button's GameObject is kept, with its label.
		lucky.getButton = get.gameObject;
		lucky.getText = Label ("Label", get.transform, 0f, 0f);
	}

	// A boat that play unlocked: keep the current boat or take it; either way what was going on resumes.
	static void ChallengeComplete (RectTransform canvas) {
		MenuScreen popup = NewPopup ("ChallengeCompletePopup", canvas);
		gui.challangeCompleteBG = Cover ("Glow", popup.transform).gameObject.AddComponent<CanvasGroup> ();
		gui.challangeCompleteShipPos = Place ("ShipPos", popup.transform, 0f, 150f, 400f, 400f);
		foreach (bool equip in new[] { false, true }) {
			// Two buttons: the left one (-250) passes false and the right one (250) passes true.
			// Each calls CloseBoatPopup and then CloseChallengeCompletePopup with that same value.
			Button button = NewButton (equip ? "CloseBoatPopupEquip" : "CloseBoatPopup", popup.transform, equip ? 250f : -250f, -400f, gui, "CloseBoatPopup", equip);
			button.onClick.AddPersistentListener (gui, "CloseChallengeCompletePopup", equip);
		}
	}

	// A boat offered after trying it, or from the game-over screen: buy it (gems or money) or close.
	static void SpecialBoat (RectTransform canvas) {
		DuckyPopup popup = NewScreen<DuckyPopup> ("SpecialBoatPopup", canvas);
		Transform screen = popup.transform;
		popup.gradient = Cover ("Gradient", screen).gameObject;
		popup.graphicsHolder = Place ("Graphics", screen, 0f, 200f, 600f, 700f).gameObject;
		// The popup's card is built inside a graphics holder of the same 600 by 700.
		popup.shipSkin = ShipCard ("ShipCard", popup.graphicsHolder.transform);
		// The ducky boat from Content, the same one the store's daily deal can offer.
		popup.duckySkin = Content.ducky;
		// A plain hidden rect, not a GameEffect.
		popup.buyEffect = Place ("BuyEffect", screen).gameObject;
		popup.buyEffect.SetActive (false);
		Button buy = NewButton ("BuyBoat", screen, 0f, -350f, popup, "BuyBoat");
		// The price label is 30 to the right of centre and the gem icon at -100, on its left.
		popup.buyButtonText = Label ("Price", buy.transform, 30f, 0f);
		popup.gemIcon = Picture ("GemIcon", buy.transform, -100f, 0f, 40f, 40f).gameObject;
		NewButton ("ClosePopup", screen, -350f, 650f, popup, "ClosePopup");
	}

	// The small screens: the store's wait, quit, errors, rating, revive, the unsinkable power and offline coins.
	static void Popups (RectTransform canvas, ShopMenu shop) {
		// A full screen, not a popup, so closePreviousMenu is not cleared.
		MenuScreen rateUs = NewScreen<MenuScreen> ("RateUs", canvas);
		rateUs.autoOrder = false;
		// mainScreen has been set by now, because MainScreen runs first in Screens.
		rateUs.previousMenu = mainScreen;
		// Rate calls GuiControl's RateButton and then the screen's Back; no thanks only calls
		// Back.
		NewButton ("RateButton", rateUs.transform, 0f, -200f, gui, "RateButton").onClick.AddPersistentListener (rateUs, "Back");
		NewButton ("RateUsNoThanks", rateUs.transform, 0f, -320f, rateUs, "Back");

		MenuScreen revive = NewPopup ("RevivePopup", canvas);
		gui.reviveBar = Picture ("ReviveBar", revive.transform, 0f, 100f, 600f, 40f);
		gui.fuelGradient = new Gradient ();
		// The colour runs from red at 0 to green at 1, fully opaque. With the default blend, 0.5
		// gives (0.5, 0.5, 0).
		gui.fuelGradient.SetKeys (new[] { new GradientColorKey (Color.red, 0f), new GradientColorKey (Color.green, 1f) }, new[] { new GradientAlphaKey (1f, 0f), new GradientAlphaKey (1f, 1f) });
		NewButton ("DoRevive", revive.transform, 0f, -100f, gui, "DoRevive");
		NewButton ("CancelRevive", revive.transform, 0f, -220f, gui, "CancelRevive");

		MenuScreen powerUp = NewPopup ("PowerUpPopup", canvas);
		// Closing calls GuiControl's CloseUnsinkablePopup and then the shop's SetCurrent.
		NewButton ("CloseUnsinkablePopup", powerUp.transform, 0f, -300f, gui, "CloseUnsinkablePopup").onClick.AddPersistentListener (shop, "SetCurrent");

		MenuScreen offline = NewPopup ("OfflineCoins", canvas);
		// offlineBonus and purchaser were made in Build before Screens ran, so they are ready
		// here.
		offlineBonus.pointsGained = Label ("Coins", offline.transform, 0f, 100f);
		offlineBonus.coinPosition = Place ("CoinPosition", offline.transform, 0f, 100f, 10f, 10f);
		offlineBonus.doublePointsButton = NewButton ("DoublePointsButton", offline.transform, 0f, -200f, offlineBonus, "DoublePointsButton");
		offlineBonus.doublePointsText = Label ("Label", offlineBonus.doublePointsButton.transform, 0f, 0f);
		// The offline popup's buttons call the OfflineBonus, not GuiControl.
		NewButton ("OfflineClosePopup", offline.transform, 0f, -320f, offlineBonus, "ClosePopup");

		MenuScreen exit = NewPopup ("ExitPopup", canvas);
		NewButton ("CloseGame", exit.transform, -200f, -100f, gui, "CloseGame");
		NewButton ("CancelQuit", exit.transform, 200f, -100f, gui, "CancelQuit");

		MenuScreen error = NewPopup ("ErrorPopup", canvas);
		gui.errorText = Label ("ErrorText", error.transform, 0f, 100f);
		// The error popup closes through the Purchaser.
		NewButton ("CloseErrorPopup", error.transform, 0f, -100f, purchaser, "CloseErrorPopup");

		MenuScreen loading = NewPopup ("IntegrationLoading", canvas);
		// A label at the centre, over the popup's dimmed backdrop.
		gui.integrationBlockerText = Label ("Text", loading.transform, 0f, 0f);
		gui.ketchappFade = Cover ("KetchappFade", loading.transform).gameObject;
	}
}
