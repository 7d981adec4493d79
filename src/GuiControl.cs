/*
 * Runs the game's whole UI layer from one MonoBehaviour. Awake sets the localised labels,
 * registers this object and the screens on The, and either migrates or loads the shop data. Start
 * then chooses the first screen and rolls the mystery-box chance, and Update polls the game state
 * each frame: it starts a run on input, keeps the in-game screen up during play, and toggles the
 * background fade. GameOver credits the run once and sends control to lucky-find, missions or
 * ShowGameOver. CollectPoints plays CoinFlyEffect, which ends in ResetGame reloading the "Game"
 * scene. Most shared state lives in static Var fields saved through Var.SaveData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using Rennotra.Math;
using Ketchapp;
using NativeSDKCrosspromoUnity;

public class GuiControl : MonoBehaviour
{

	public Canvas mainCanvas;
	public Animator backgroundFadeAnimator;
	public Camera UICamera;
	public GameObject interactivityBlocker;
	/// <summary>
	/// Records the last trigger sent to backgroundFadeAnimator so that Show/Hide only send a
	/// trigger on a real change. It starts false, so the first unforced ShowBackgroundFade sends
	/// "Unhide" and the first unforced HideBackgroundFade does nothing.
	/// </summary>
	private bool backgroundFadeVisible = false;

	[Header("Currency")]
	public Sprite activeCoinSprite, inactiveCoinSprite, activeGemSprite, inactiveGemSprite;
	public Animator currencyAnimator, primaryCurrencyAnimator, secondaryCurrencyAnimator;
	public Text primaryCurrencyText, secondaryCurrencyText;
	public CurrencyParticle currencyParticle;
	public Image primaryCurencyImage, SecondaryCurrencyImage;
	/// <summary>
	/// Starts true, so UnhideCurrency does nothing until HideCurrency has run once; the pair only
	/// fires animator triggers on a real change.
	/// </summary>
	private bool currencyVisible = true;
	[Header("Loading Screen")]
	public GameObject loadingScreen;
	public RectTransform loadingBar;
	/// <summary>
	/// Set by ShowLoadingScreen and cleared by the LoadingScreen coroutine once its fade-out ends.
	/// </summary>
	internal bool loadingScreenEnabled = false;

	[Header("Game Over")]
	public Text crashed;
	public Text crashDesc, totalEarnings, resetTxt, Earnings, Boost, TutDesc, posiTxt;
	public Sprite rennotraLogo, ketchappLogo;
	public RectTransform ketchappSquarePoint;
	public RectTransform gameOverContents;
	public Animator gameOverCupAnimator;
	public Transform GameOverCupCenter;
	public Text GameOverFirstPlaceDesc, GameOverSimplePlaceDesc;
	public Text gameOverCrashDesc;
	public Text GameOverDistance;
	public Text GameOverTotalScore;
	public GameObject GameOverRemoveAdsShine, GameOverRemoveAdsPurchased;
	public GameObject gameOverDuckyButton, gameOverBuyBoatButton, gameOverTryBoatButton, gameOverGemsForAdsButton;
	public Transform gameOverGemsForAdsGem, gameOverGemsForFollowGem;
	public GameObject gameOverGemsForFollowButton;
	public Image gameOverFollowNetworkImage, gameOverFollowCompanyImage;
	public Text gameOverGemsForAdText, gameOverGemsForFollowText, gameOverTryBoatName, gameOverBuyCost, gameOverBuyBoatName;
	public Transform gameOverTryButtonGraphicsHolder, gameOverBuyButtonGraphicsHolder;
	public GameObject GameOverBuyDiamondIcon, gameOverBuyBoatShine, GameOverDoubleShine;
	public Button GameOverPointsButton;
	public Text GameOverTitle;
	public Transform gameOverCoinStart, gameOverDoubleCoinStart;
	/// <summary>
	/// Anchored y position given to gameOverContents when a game over ends the tutorial, in place
	/// of the normal layout.
	/// </summary>
	public float tutorialGameOverOffset = -270;
	public Image reviveBar;
	public Transform challangeCompleteShipPos;

	// GAME OVER EFFECTS
	public GameEffect levelUpEffect;

	public GameObject freeUpgradeButton;

	public GameObject gameOverCrashedHolder;
	public GameObject gameOverPlaceHolder;
	public GameObject gameOverFirstPlaceHolder;
	public GameObject gameOverTutorialHolder;
	public GameObject gameOverEarningsHolder;
	public GameObject gameOverSmallButtonHolder;

	public Button gameOverLeaderboardsButton, gameOverSocialButton, gameOverTwitterButton;

	public Image gameOverSocialButtonIcon;


	[Header("In Game")]
	public Text TutorialHeading;
	public Text tutorialTextAir, tutorialTextAirTxt, TutorialText;
	public Animator progressBarAnimator;
	/// <summary>
	/// Same change-only guard as currencyVisible, for the progress bar's Hide/Unhide triggers.
	/// </summary>
	private bool progressBarVisible = true;
	public CoinAddEffect coinAddEffect;
	/// <summary>
	/// The most recent clone made by CreateCoinAddEffect; a new clone tells this one to play
	/// "Disappear" before replacing it.
	/// </summary>
	private CoinAddEffect currentCoinAddEffect;
	public Image screenFlash;
	public AnimationCurve screenFlashCurve;
	public Animator fadeAnimator;
	public Image fadeImage;
	public Text followPopupText;
	public CanvasGroup followPopup;
	public CanvasGroup challangeCompleteBG;
	public Gradient fuelGradient;
	public Text offlineCoinsPerH;

	[Header("Tutorial")]
	public GameObject tutorialUI;

	[Header("InGame Texts")]
	public Text perfectText;
	public Text stageText;
	public Text racePositionText;

	[Header("Distance Bar")]
	public RectTransform distanceFillArea;
	public RectTransform distanceSlider;
	public RectTransform bestPositionRect;

	[Header("Integrations")]
	public Text integrationBlockerText;
	public GameObject ketchappFade;
	public Text errorText;

	[Header("Debug menu")]
	public GameObject debugConsole;

	public GameObject debugMenu;
	public Text debugConsloeText;

	public Text debugSensitivityText;
	public Slider debugSensitivitySlider;

	public Text debugMaxAngleText;
	public Slider debugMaxAngleSlider;

	public Text debugAirSensitivityText;
	public Slider debugAirSensitivitySlider;

	public Text debugDragText;
	public Slider debugDragSlider;

	public Text debugSpeedMultiplierText;
	public Slider debugSpeedMultiplierSlider;

	public Text debugminSpeedText;
	public Slider debugMinSpeedSlider;

	public Text debugAccelerationText;
	public Slider debugAccelerationSlider;

	public Text debugBoostText;
	public Slider debugBoostSlider;

	public Text debugTutorialSlowdownText;
	public Slider debugTutorialSlowdownSlider;

	public Text debugJumpMultiplierText;
	public Slider debugJumpMultiplierSlider;

	public Toggle disableAdsToggle;
	public Image gdprState;

	public ShipSkin testSkin;

	/// <summary>
	/// Static, so it keeps its value across scene reloads: ResetGame copies the console text here
	/// before loading "Game", and Start writes it back, so the debug log carries over from run to
	/// run.
	/// </summary>
	static string debugText = Lang.Instance().getWord("DEBUG CONSOLE");

	/// <summary>
	/// Cleared by DoublePoints for one second of real time to debounce repeated taps; BackButton is
	/// also ignored while it is false.
	/// </summary>
	private bool canCollectCoins = true;
	/// <summary>
	/// Once set by CollectPoints, further CollectPoints, DoublePoints, UseSocial, RateButton and
	/// InstagramButton calls return at once.
	/// </summary>
	internal bool coinsCollected = false;

	/// <summary>
	/// LeanTween ids kept so pending tweens can be cancelled; -1 means none has been scheduled yet.
	/// </summary>
	private int closePerfectID = -1;
	private int reviveID = -1;
	private int popupID = -1;

	//SCREENS
	internal ShopMenu shopMenu;
	internal StoreScreen storeMenu;
	internal MissionScreen missionScreen;
	internal LuckyFindScreen luckyFindScreen;
	internal OptionsMenu optionsMenu;
	internal MenuScreen chellangeCompletePopup;
	internal DuckyPopup specialBoatPopup;
	internal MainMenu mainScreen;
	internal MenuScreen inGameScreen;
	internal MenuScreen gameOverMenu;


	//CHALLENGES
	private ShipSkin currentlyUnlockedSkin;

	double scoreGained = 10;

	/// <summary>
	/// Set when ShowRevive schedules the revive popup, before the popup actually opens one second
	/// later.
	/// </summary>
	private bool reviveShown = false;
	private int prevPlayerPosition;
	/// <summary>
	/// Makes the statistics-and-missions branch of GameOver run only once; the later call from
	/// CloseChallengeCompletePopup falls through to ShowGameOver.
	/// </summary>
	private bool challangesShow = false;
	private bool luckyFindShown = false;
	/// <summary>
	/// Guards the score credit in GameOver, because GameOver can run again for the same run through
	/// CloseChallengeCompletePopup and must not add the score twice.
	/// </summary>
	private bool scoreAdded = false;
	/// <summary>
	/// Set by ResetGame once the post-run sequence has begun.
	/// </summary>
	internal bool fading = false;
	[HideInInspector]
	public bool interstitialShown = false;
	/// <summary>
	/// Chosen by SetupGemsForSocialButton and passed by GemsForFollow to UseSocial to decide
	/// between the app link and the web link.
	/// </summary>
	private bool socialHasApp = false;

	/// <summary>
	/// Selects the branch of ShowFollowPopup: the two landing texts or the floating coin counter.
	/// </summary>
	public enum FollowMessage
	{
		Landing,
		LandingPerfect,
		FlipCount
	}

	public enum SocialType
	{
		None,
		Rate,
		Facebook,
		Instagram,
		Twitter
	}

	void Awake()
	{
		// Static labels are localised once here, through Lang, before any screen opens.
		TutorialHeading.text = Lang.Instance().getWord("PRACTICE RACE");
		tutorialTextAir.text = Lang.Instance().getWord("HOLD TO FLIP");
		tutorialTextAirTxt.text = Lang.Instance().getWord("RELEASE NOW");
		TutorialText.text = Lang.Instance().getWord("HOLD FOR SPEED");
		crashed.text = Lang.Instance().getWord("WHOOPS");
		crashDesc.text = Lang.Instance().getWord("DRAG TO CONTROL BOAT IN AIR");
		totalEarnings.text = Lang.Instance().getWord("REWARD");
		resetTxt.text = Lang.Instance().getWord("COLLECT");
		Earnings.text = Lang.Instance().getWord("COIN VALUE");
		Boost.text = Lang.Instance().getWord("FLIP BOOST");
		TutDesc.text = Lang.Instance().getWord("PRACTICE COMPLETE");
		posiTxt.text = Lang.Instance().getWord("POSITION");
		GameOverFirstPlaceDesc.text = Lang.Instance().getWord("NEW TRACK UNLOCKED");
		Application.targetFrameRate = 120;
		// Registers this instance globally; other members of this class, such as
		// InstantiateBoatOnButton and GemsForTimeComplete, also reach it through The.guiControl.
		The.guiControl = this;
		coinAddEffect.gameObject.SetActive(false);
		// SetupMenuScreens must run before the GetByName lookups below. The explicit casts throw
		// InvalidCastException if a named screen is not of the expected component type.
		MenuScreen.SetupMenuScreens(transform);
		mainScreen = (MainMenu)MenuScreen.GetByName("MainScreen");
		inGameScreen = MenuScreen.GetByName("InGame");
		gameOverMenu = MenuScreen.GetByName("GameOver");
		storeMenu = (StoreScreen)MenuScreen.GetByName("Store");
		shopMenu = (ShopMenu)MenuScreen.GetByName("Shop");
		missionScreen = (MissionScreen)MenuScreen.GetByName("MissionScreen");
		optionsMenu = (OptionsMenu)MenuScreen.GetByName("Options");
		luckyFindScreen = (LuckyFindScreen)MenuScreen.GetByName("LuckyFind");
		chellangeCompletePopup = MenuScreen.GetByName("ChallengeCompletePopup");
		specialBoatPopup = (DuckyPopup)MenuScreen.GetByName("SpecialBoatPopup");
		The.shopMenu = shopMenu;
		The.missionScreen = missionScreen;
		// Missions are generated here in Awake so that Start's CheckNewMissions and
		// AllMissionsComplete see them.
		The.missionScreen.GenerateMissions();

		// One-time migration for a save that lacks the update flag. Ownership is reset to only the
		// default ship, and the flip, streak and best-score stats are cleared. The flag is then
		// set and saved, so later launches take the load branch.
		if (!Var.recievedUpdate2)
		{
			//Default ships for new updates
			Var.boughtShips = new List<string>(new string[]{
				Var.defaultAndroidShip
				});
			Var.selectedShipName = Var.defaultAndroidShip;
			Var.recievedUpdate2 = true;
			Var.flipCount = 0;
			Var.perfectLandingStreak = 0;
			Var.bestFlipsInRun = 0;
			Var.bestEndOfRunScore = 0;
			Var.SaveShopData();
		}
		else
		{
			Var.LoadShopData();
		}
		// Hides the input blocker so the UI starts interactive.
		EnableInteractivity();
	}

	public void StartAds()
	{
		// Outside a GDPR country the opt-in is set automatically, which also ends the polling loop
		// in WaitForGDPR.
		if (!Ketchapp.KetchappPromo.IsInGDPRCountry())
		{
			Var.ketchappGdprOptIn = true;
		}
	}

	/// <summary>
	/// Polls every 0.2 s of real time, which is unaffected by Time.timeScale, until the opt-in is
	/// set, then shows the loading screen and starts the fade into the game.
	/// </summary>
	System.Collections.IEnumerator WaitForGDPR()
	{
		while (!Var.ketchappGdprOptIn)
		{
			yield return new WaitForSecondsRealtime(0.2f);
		}
		ShowLoadingScreen();
		fadeAnimator.SetTrigger("FadeToGame");
	}

	void Start()
	{
		missionScreen.CheckNewMissions();
		// Only the first scene load of a session shows the loading screen. StartGame clears
		// firstRunInSession, so reloads after each run skip it. In a GDPR country the promo is
		// requested at once; elsewhere it is requested only once the tutorial is done.
		if (Var.firstRunInSession)
		{
			ShowLoadingScreen();
			if (Var.adsEnabled)
			{
				if (Ketchapp.KetchappPromo.IsInGDPRCountry())
					Ketchapp.KetchappPromo.RequestKetchappPromo(false);
				else if (Var.tutorialCompleted)
					Ketchapp.KetchappPromo.RequestKetchappPromo(false);
			}
		}

		// Rolls the mystery box: the chance is a percentage compared with Random.value * 100,
		// which lies in 0..100. With a chance of 15 and a roll of 0.1, 15 >= 10, so the run gets a
		// box. Skins with the LuckyFind power use their own chance. Before the tutorial the flag
		// is left as it was.
		if (Var.tutorialCompleted)
		{
			if (The.playerControl.currentSkin.HasSpecificPower(BoatPower.Type.LuckyFind))
				Var.mysteryBoxRun = Var.mysteryBoxPowerChance >= UnityEngine.Random.value * 100f;
			else
				Var.mysteryBoxRun = Var.mysteryBoxChance >= UnityEngine.Random.value * 100f;
		}
		Var.mysteryBoxSpawned = false;

        // The race number plus its ordinal suffix from GetLastIntegerSuffix, the same format
        // UpdatePositionText uses.
        racePositionText.text = The.playerControl.racePosition + Rennotra.Math.Math.GetLastIntegerSuffix(The.playerControl.racePosition);
		debugConsloeText.text = debugText;

		// The challenge background is active but fully transparent until something fades it in.
		challangeCompleteBG.alpha = 0;
		challangeCompleteBG.gameObject.SetActive(true);
		followPopup.gameObject.SetActive(false);
		perfectText.gameObject.SetActive(false);
		bestPositionRect.gameObject.SetActive(false);

		Refresh();

		The.gameLogic.gameState = GameState.MainMenu;
		racePositionText.gameObject.SetActive(Var.tutorialCompleted);
		// Screen priority after the tutorial: the missions screen on a session's first run if
		// missions remain, then a pending rate-us popup, then the special-boat popup, and
		// otherwise the main menu.
		if (Var.tutorialCompleted)
		{
			ShipSkin triedShipSkin = The.gameLogic.GetSkinByName(Var.triedShipName);
			if (Var.firstRunInSession && !missionScreen.AllMissionsComplete())
			{
				MenuScreen.Open(missionScreen, true);
				EnableInteractivity();
				ShowBackgroundFade(true);
			}
			else if (Var.needsRateUsPopup)
			{
				Var.needsRateUsPopup = false;
				Var.rateUsPopUpShown = true;
				MenuScreen.Close(mainScreen);
				MenuScreen.Open(MenuScreen.GetByName("RateUs"), true);
				EnableInteractivity();
				ShowBackgroundFadeImmediately();

				// The rate-us popup takes this load, so a pending special-boat offer is dropped
				// rather than queued.
				if (Var.needsSpecialBoatPopup)
				{
					Var.needsSpecialBoatPopup = false;
				}
			}
			else
			{
				// The special-boat offer needs the tried skin to still exist and to be
				// purchasable: a real-money skin qualifies at once, a gem skin only when
				// secondCurrency covers its price.
				if (Var.needsSpecialBoatPopup && triedShipSkin != null && (triedShipSkin.buyForRealCurrency || (!triedShipSkin.buyForRealCurrency && Var.secondCurrency >= triedShipSkin.price)))
				{
					ShowBackgroundFadeImmediately();
					Var.needsSpecialBoatPopup = false;
					if (!Var.needsRateUsPopup)
					{
						specialBoatPopup.shipSkin.skin = triedShipSkin;
						MenuScreen.Open(specialBoatPopup, true);
						EnableInteractivity();
						// Clearing the tried name means the popup is offered once per trial.
						Var.triedShipName = null;
					}
				}
				else
				{
					MenuScreen.Open(mainScreen, true);
					EnableInteractivity();
					HideBackgroundFade(true);
				}
			}
		}
		else
		{
			// Before the tutorial the fade is forced hidden so the tutorial UI is not dimmed.
			HideBackgroundFade(true);
		}
		// firstRunEver is cleared and saved on the first launch only.
		if (Var.firstRunEver)
		{
			Var.firstRunEver = false;
			Var.SaveData();
		}

		UpdateOfflineCoinsPerH();
	}

	public void UpdateOfflineCoinsPerH()
	{
		// Formats the hourly offline income from Var.GetOfflineCoinAmount, e.g. 120 gives
		// "+120/h".
		offlineCoinsPerH.text = "+" + Var.GetOfflineCoinAmount() + "/h";
	}

	public void AddDistance(float distance)
	{

	}

	void UpdatePositionText()
	{
        // Called from Update only when the race position changed since the previous frame; the
        // "Flash" trigger animates the new value.
        racePositionText.text = The.playerControl.racePosition + Rennotra.Math.Math.GetLastIntegerSuffix(The.playerControl.racePosition);
		racePositionText.GetComponent<Animator>().SetTrigger("Flash");
	}

	public void CheckGdprState()
	{
		// Colours the debug indicator green when the GDPR opt-in is set, red otherwise.
		if (Var.ketchappGdprOptIn)
		{
			gdprState.color = Color.green;
		}
		else
		{
			gdprState.color = Color.red;
		}
	}

	public void SetupDebugMenu()
	{
		// Does nothing outside development builds and the editor, where Debug.isDebugBuild is
		// false.
		if (!Debug.isDebugBuild)
		{
			return;
		}
		debugMenu.SetActive(true);
		// Each slider is first seeded from the current static tuning value, then the matching
		// setter is called so the label text shows that value.
		debugSensitivitySlider.value = Var.controlSensitivity;
		debugAirSensitivitySlider.value = Var.airControlSensitivity;
		debugSpeedMultiplierSlider.value = Pawn.speedMultiplier;
		debugDragSlider.value = Pawn.drag;
		debugMinSpeedSlider.value = PlayerControl.playerStartingSpeed;
		debugAccelerationSlider.value = Pawn.acceleration;
		debugBoostSlider.value = PlayerControl.boostMultiplier;
		debugTutorialSlowdownSlider.value = ShipSkin.tutorialSlowdown;
		debugJumpMultiplierSlider.value = JumpRamp.jumpBoostMultiplier;
		SetSensitivity(Var.controlSensitivity);
		SetAirSensitivity(Var.airControlSensitivity);
		SetDrag(Pawn.drag);
		SetSpeedMultiplier(Pawn.speedMultiplier);
		SetMinSpeed(PlayerControl.playerStartingSpeed);
		SetAcceleration(Pawn.acceleration);
		SetBoost(PlayerControl.boostMultiplier);
		SetSlowdown(ShipSkin.tutorialSlowdown);
		SetJumpBoost(JumpRamp.jumpBoostMultiplier);
		disableAdsToggle.isOn = Cheats.noAds;

		CheckGdprState();
	}

	public void TestBuyButton()
	{
		SetupBuyBoatButton(testSkin);
	}

	//DEBUG STUFF
	public void SetBoost(float boost)
	{
		// These setters write static tuning fields read by the gameplay classes, so a change
		// applies to all pawns at once. The labels use "F2", e.g. 1.5 shows as "1.50".
		PlayerControl.boostMultiplier = boost;
		debugBoostText.text = Lang.Instance().getWord("BOOST") + ": " + PlayerControl.boostMultiplier.ToString("F2");
	}

	public void SetJumpBoost(float multiplier)
	{
		JumpRamp.jumpBoostMultiplier = multiplier;
		debugJumpMultiplierText.text = Lang.Instance().getWord("RAMP JUMP BOOST") + ": " + JumpRamp.jumpBoostMultiplier.ToString("F2");
	}

	public void SetSlowdown(float slowdown)
	{
		ShipSkin.tutorialSlowdown = slowdown;
		debugTutorialSlowdownText.text = Lang.Instance().getWord("TUTORIAL SLOWDOWN") + ": " + ShipSkin.tutorialSlowdown.ToString("F2");
	}

	public void SetAirSensitivity(float sensitivity)
	{
		Var.airControlSensitivity = sensitivity;
		// The sensitivity labels use default formatting, so 0.75 shows as "0.75" and 1 as "1",
		// without fixed decimals.
		debugAirSensitivityText.text = Lang.Instance().getWord("AIR SENSITIVITY") + ": " + Var.airControlSensitivity;
	}

	public void SetAcceleration(float acceleration)
	{
		Pawn.acceleration = acceleration;
		debugAccelerationText.text = Lang.Instance().getWord("ACCELERATION") + ": " + Pawn.acceleration.ToString("F2");
	}

	public void SetMinSpeed(float speed)
	{
		PlayerControl.playerStartingSpeed = speed;
		debugminSpeedText.text = Lang.Instance().getWord("MINIMUM SPEED") + ": " + PlayerControl.playerStartingSpeed.ToString("F2");
		// Also updates the live player's normalSpeed so the new minimum applies to the current
		// run, not only to the next one.
		The.playerControl.normalSpeed = speed;
	}

	public void SetSensitivity(float sensitivity)
	{
		Var.controlSensitivity = sensitivity;
		debugSensitivityText.text = Lang.Instance().getWord("SENSITIVITY") + ": " + Var.controlSensitivity;
	}

	public void SetMaxAngle(float maxAngle)
	{
		// The float from the slider is truncated to an int, e.g. 45.8 becomes 45.
		Pawn.maxAngle = (int)maxAngle;
		debugMaxAngleText.text = Lang.Instance().getWord("MAX TURN ANGLE") + ": " + Pawn.maxAngle;
	}

	public void SetDrag(float drag)
	{
		Pawn.drag = drag;
		debugDragText.text = Lang.Instance().getWord("DRAG") + ": " + Pawn.drag.ToString("F2");
	}

	public void SetSpeedMultiplier(float speed)
	{
		Pawn.speedMultiplier = speed;
		debugSpeedMultiplierText.text = Lang.Instance().getWord("SPEED MULTIPLIER") + ": " + Pawn.speedMultiplier.ToString("F2");
	}

	public void ShowBlocker(string text = "Contacting App Store...")
	{
		// Opens the integration popup with the given text and clears the blocker.
		MenuScreen.Open("IntegrationLoading", true);
		EnableInteractivity();
		integrationBlockerText.text = text;
		// Only the latest auto-close timer is kept: the previous one is cancelled, and the popup
		// closes itself two seconds after the last call if it is still open. OnApplicationPause
		// also closes it.
		LeanTween.cancel(popupID);
		popupID = LeanTween.delayedCall(2.0f, () =>
		{
			if (MenuScreen.GetByName("IntegrationLoading").open)
				MenuScreen.GetByName("IntegrationLoading").Close(true);
		}).id;
	}

	public void ShowLoadingScreen(float loadingTime = 2.0f)
	{
		loadingScreenEnabled = true;
		loadingScreen.SetActive(true);
		// The coroutine below does the animation and clears loadingScreenEnabled when it ends.
		StartCoroutine(LoadingScreen(loadingTime));
	}

	IEnumerator LoadingScreen(float loadingTime = 2.0f)
	{
		CanvasGroup _loadingCanvas = loadingScreen.GetComponent<CanvasGroup>();
		RectTransform _barParent = (RectTransform)loadingBar.parent;
		// Audio is muted for the whole fill and faded back in with the screen.
		AudioListener.volume = 0f;
		_loadingCanvas.alpha = 1f;
		float _t = 0;
		// Fills the bar over loadingTime using scaled time. offsetMax.x goes from minus the
		// parent's width to 0; with a 600-wide parent at t = 0.5 it is -300, so the bar is half
		// full.
		while (_t < 1)
		{
			_t += Time.deltaTime / loadingTime;
			float _barSize = Mathf.Lerp(-_barParent.sizeDelta.x, 0, _t);
			loadingBar.offsetMax = new Vector2(_barSize, 0);
			yield return null;
		}
		_t = 0;
		// A 0.2 s cross-fade: the canvas alpha goes from 1 to 0 while the listener volume goes
		// from 0 back to 1.
		while (_t < 1)
		{
			_t += Time.deltaTime / 0.2f;
			_loadingCanvas.alpha = 1f - _t;
			AudioListener.volume = _t;
			yield return null;
		}
		loadingScreen.SetActive(false);
		loadingScreenEnabled = false;
		// Days-in-a-row for the offline bonus is updated only after the session's first loading
		// screen.
		if (Var.firstRunInSession)
		{
			The.offlineBonus.SetDaysInARow();
		}
	}


	void Update()
	{
		// Before the tutorial is complete, any click dismisses the tutorial overlay and its
		// background fade object.
		if (!Var.tutorialCompleted && Input.GetMouseButtonDown(0))
		{
			tutorialUI.gameObject.SetActive(false);
			backgroundFadeAnimator.gameObject.SetActive(false);
		}
		switch (The.gameLogic.gameState)
		{
			case GameState.MainMenu:

				// ActionInput starts a run from the menu; StartGame has its own guards for open
				// shops, wrong state and an airborne player.
				if (The.playerControl.ActionInput())
				{
					StartGame();
				}

				break;
			case GameState.Gameplay:

				if (prevPlayerPosition != The.playerControl.racePosition)
					UpdatePositionText();
				prevPlayerPosition = The.playerControl.racePosition;

				// Keeps the in-game screen as the only open screen for the whole of gameplay, even
				// if another screen was opened during play.
				if (mainScreen.open || !inGameScreen.open)
				{
					MenuScreen.CloseAll();
					MenuScreen.Open(inGameScreen, true);
				}
				break;
			case GameState.GameOver:

				// After a race finish the distance bar is shown full by zeroing its right offset.
				if (The.gameLogic.gameOverType == GameOverType.LoseRace || The.gameLogic.gameOverType == GameOverType.WinRace)
				{
					distanceSlider.offsetMax = new Vector2(0, 0);
				}
				break;
		}

		// The fade shows whenever none of the main menu, in-game screen or tutorial is visible.
		// Because Show/Hide only fire on a change, calling them each frame sends one trigger per
		// transition.
		if (mainScreen.open || inGameScreen.open || tutorialUI.activeSelf)
		{
			HideBackgroundFade();
		}
		else
		{
			ShowBackgroundFade();
		}

		// On Android the back button arrives as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButton();
		}
	}

	public void BackButton()
	{
		// Back is ignored during the one-second double debounce, while the blocker is up, on the
		// lucky-find screen and while the integration popup is open.
		if (!canCollectCoins || interactivityBlocker.activeSelf || luckyFindScreen.open || MenuScreen.GetByName("IntegrationLoading").open)
			return;
		// The exit prompt opens when no screen is active or the active one is auto-ordered,
		// provided no shop, store or error popup is open and the mission screen is not open in the
		// main menu. It also opens whenever the special-boat popup is open.
		if (((!MenuScreen.activeScreen || MenuScreen.activeScreen.autoOrder) && !shopMenu.open && !storeMenu.open && (!missionScreen.open || The.gameLogic.gameState != GameState.MainMenu) && !MenuScreen.GetByName("ErrorPopup").open) || specialBoatPopup.open)
		{
			MenuScreen.activeScreen = MenuScreen.Open("ExitPopup", true);
			return;
		}
		// The error popup is closed through the purchaser rather than by Back.
		if (MenuScreen.GetByName("ErrorPopup").open)
		{
			The.purchaser.CloseErrorPopup();
			return;
		}
		MenuScreen.activeScreen.Back();
	}

	public void CloseGame()
	{
		// Ends the app by killing its own process, with no further Unity shutdown steps from this
		// method.
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}

	public void CancelQuit()
	{
		MenuScreen.Close("ExitPopup", false, true);
	}

	public void ShowPrivacyInfo()
	{
		ClickFeedback();
		if (KetchappPromo.IsInGDPRCountry())
			KetchappPromo.ShowGDPR();
	}

	void RefreshBestDistance()
	{
		if (Var.bestTravelDistance > 0)
		{
			if (!bestPositionRect.gameObject.activeSelf)
				bestPositionRect.gameObject.SetActive(true);
			// Places the best-distance marker along the bar. With levelDistanceStart 100,
			// levelCompleteDistance 1000 and best 600, t = 0.5; for a 400-wide area the offset is
			// 200, so x = 0, the centre. Clamp01 keeps the marker inside the bar.
			float t = Mathf.Clamp01((float)(Var.bestTravelDistance - Var.levelDistanceStart) / (float)Var.levelCompleteDistance);
			float offset = distanceFillArea.rect.width * 0.5f;
			bestPositionRect.anchoredPosition = new Vector2(Mathf.Lerp(-offset, offset, t), bestPositionRect.anchoredPosition.y);
		}
	}

	public void ShowCallengeComplete()
	{
	}

	public void HideProgressBar()
	{
		// Both progress-bar methods use the change-only guard, so repeated calls send one trigger.
		if (!progressBarVisible)
			return;
		progressBarVisible = false;
		progressBarAnimator.SetTrigger("Hide");
	}

	public void UnhideProgressBar()
	{
		if (progressBarVisible)
			return;
		progressBarVisible = true;
		progressBarAnimator.SetTrigger("Unhide");
	}

	public void HideCurrency()
	{
		if (!currencyVisible)
			return;
		currencyVisible = false;
		currencyAnimator.SetTrigger("Hide");
	}

	public void UnhideCurrency()
	{
		if (currencyVisible)
			return;
		currencyVisible = true;
		currencyAnimator.SetTrigger("Unhide");
	}

	public void HideBackgroundFade(bool force = false)
	{
		// force sends the trigger even when the stored flag says the fade is already hidden,
		// letting Start resync the animator with the flag.
		if (!backgroundFadeVisible && !force)
			return;
		backgroundFadeVisible = false;
		backgroundFadeAnimator.SetTrigger("Hide");
	}

	public void ShowBackgroundFade(bool force = false)
	{
		if (backgroundFadeVisible && !force)
			return;
		backgroundFadeVisible = true;
		backgroundFadeAnimator.SetTrigger("Unhide");
	}

	public void ShowBackgroundFadeImmediately()
	{
		backgroundFadeVisible = true;
		// Plays the state directly on layer 0 and skips the transition, while keeping the flag in
		// step so later unforced calls behave correctly.
		backgroundFadeAnimator.Play("Visible", 0);
	}

	public void HideBackgroundFadeImmediately()
	{
		backgroundFadeVisible = false;
		backgroundFadeAnimator.Play("Hidden", 0);
	}

	public void ToggleDebugConsole()
	{
		debugConsole.SetActive(!debugConsole.activeSelf);
	}

	public void ClearDebugConsole()
	{
		debugConsloeText.text = string.Empty;
	}

	public void PrintDebugConsole(string text)
	{
		// Each entry is on its own line, prefixed with seconds since startup from
		// realtimeSinceStartup.
		debugConsloeText.text += "\n" + Time.realtimeSinceStartup + " " + text;
	}

	public void StartGame()
	{
		// A run can start only from the main menu, with no shop or store open and the player on
		// the water.
		if (storeMenu.open || shopMenu.open || The.gameLogic.gameState != GameState.MainMenu || The.playerControl.inAir)
			return;
		if (Var.tutorialCompleted)
			AnalyticsEvent.LevelStart(Var.startingLevel);
		else
			AnalyticsEvent.TutorialStart();


		HideCurrency();
		optionsMenu.Close(true);
		// The square ad is fetched two runs ahead of the threshold that ShowGameOver uses to show
		// it: with a wait time of 5 it is fetched once waits reach 3.
		if (Var.ketchappSquareWaits >= Var.ketchappSquareWaitTime - 2 && !Cheats.noAds && Var.adsEnabled)
		{
			KetchappPromo.FetchSquare();
		}
		if (Var.firstRunInSession)
		{
			// Raises LeanTween's tween capacity to 1500 once per session, before gameplay creates
			// tweens.
			LeanTween.init(1500);
		}
		// Cleared here, so later scene reloads in this session skip the loading screen and promo
		// request in Start.
		Var.firstRunInSession = false;
		MenuScreen.Open(inGameScreen, true);
		EnableInteractivity();
		// The state becomes Gameplay and is saved before the pawns start moving, so Update
		// switches to the in-game branch on the next frame.
		The.gameLogic.gameState = GameState.Gameplay;
		Var.SaveData();
		foreach (var pawn in The.gameLogic.pawns)
			pawn.StartMoving();
	}

	public void ResetGame()
	{
		// Moves to GameOverCoinsCollected and clears the run score, so RefreshCurrency and
		// CloseChallengeCompletePopup treat the run as paid out.
		fading = true;
		The.gameLogic.gameState = GameState.GameOverCoinsCollected;
		Var.score = 0;
		// Queued unlocked ships are shown first instead of reloading; the reload waits for a later
		// ResetGame call once the queue is empty.
		if (The.challanges.unlockedShips.Count > 0)
		{
			ShowUnlockedBoat();
		}
		else
		{
			Var.gameCount++;
			Var.SaveData();
			if (!Cheats.noAds&& Var.adsEnabled)
			{
				KetchappPromo.RemoveSquare();
			}
			fadeAnimator.SetTrigger("FadeToBlack");
			// Copies the console text into the static field so Start can restore it after the
			// scene reload.
			debugText = debugConsloeText.text;
			Debug.Log("score at game over: " + Var.score);
			// After 0.2 s of real time all tweens are cancelled and the scene reloads, so no
			// pending tween callback runs against objects of the old scene.
			LeanTween.delayedCall(0.2f, () =>
			{
				LeanTween.cancelAll();
				SceneManager.LoadScene("Game");
			}).setUseEstimatedTime(true);
		}
	}

	public void CollectPoints(bool isDouble)
	{
		if (coinsCollected)
			return;
		if (Var.score < 1)
		{
			ResetGame();
		}
		ClickFeedback();
		coinsCollected = true;

		GameOverPointsButton.interactable = false;

		Vector3 _pos = gameOverCoinStart.position;
		// The coins start from the double button when the doubled reward is collected, otherwise
		// from the normal collect point.
		if (isDouble)
		{
			_pos = gameOverDoubleCoinStart.position;
		}
		// Counts the displayed run score down from its value to 0 over 1.2 s while the coins fly
		// to the header.
		LeanTween.value(gameObject, (float val) =>
		{
			GameOverTotalScore.text = Rennotra.Math.Math.GetNumberWithSuffix(val, 2, false, Var.suffixSize);
		}, (float)Var.score, 0, 1.2f).setEaseOutQuad();

		scoreGained = Var.score;
		// For a run with coins, ResetGame runs once the coin animation ends; a run with none was
		// reset above (ResetGame zeroes the score).
		StartCoroutine(CoinFlyEffect(_pos, primaryCurencyImage.transform, Var.score >= 1, (int)Mathf.Min(30, (float)Var.score)));
		// The blocker stops further taps while the coins fly.
		DisableInteractivity();
	}

	public IEnumerator CoinFlyEffect(Vector3 pos, Transform target, bool reset, int coinsToShow = 30, CurrencyType type = CurrencyType.Primary)
	{
		// Each particle gets a random direction scaled by an int speed from 7 to 13, because
		// Random.Range with ints excludes the maximum. Its z is forced negative and tripled, and 0
		// to 14 is added to y.
		Audio.PlayClip(The.sound.coinExplosion, 1f);
		for (int i = 0; i < coinsToShow; i++)
		{
			CurrencyParticle _coin = CreateCurrencyParticle(pos, target, type);
			_coin.velocity = UnityEngine.Random.insideUnitSphere.normalized * UnityEngine.Random.Range(7, 14);
			_coin.velocity.z = -Mathf.Abs(_coin.velocity.z);
			_coin.velocity.z *= 3;
			_coin.velocity.y += UnityEngine.Random.Range(0, 15);
		}
		yield return new WaitForSecondsRealtime(1f);
		// For coins the header counts from totalScore minus score up to totalScore over 0.5 s;
		// with a total of 1000 and a run score of 200 it goes 800 to 1000. GameOver already added
		// the score, so this counts up to the true balance.
		if (type == CurrencyType.Primary)
		{
			float t = 0;
			while (t < 1)
			{
				t += Time.deltaTime / 0.5f;
				double val = System.Math.Round(Mathf.Lerp((float)(Var.totalScore - Var.score), (float)Var.totalScore, t));
				primaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(val, 2, false, Var.suffixSize);
				yield return null;
			}
		}
		else
		{
			// Gem flights have no counter here; their callers tween the gem text themselves, so
			// this only waits.
			yield return new WaitForSecondsRealtime(2f);
		}
		yield return new WaitForSecondsRealtime(0.25f);
		// The wait totals about 1.75 s before a reset, enough for the coins and the counter to
		// finish first.
		if (reset)
		{
			ResetGame();
		}
	}

	public CurrencyParticle CreateCurrencyParticle(Vector3 pos, Transform target, CurrencyType type)
	{
		// Particles are parented to this object; type and target are set before Refresh so it can
		// use them.
		CurrencyParticle _currencyParticle = Instantiate(currencyParticle, pos, Quaternion.identity, transform);
		_currencyParticle.type = type;
		_currencyParticle.target = target;
		_currencyParticle.Refresh();
		return _currencyParticle;
	}

	public void DoublePoints()
	{
		// Ignored after collecting and during the one-second debounce.
		if (coinsCollected || !canCollectCoins)
		{
			return;
		}
		canCollectCoins = false;
		LeanTween.delayedCall(1.0f, () =>
		{
			canCollectCoins = true;
		}).setUseEstimatedTime(true);
		// The noAds cheat grants the double reward at once; otherwise it is paid from the
		// rewarded-video callback.
		if (Cheats.noAds)
		{
			DoDoublePoints();
		}
		else
		{
			RewardedVideo.Show("double_coins", DoDoublePoints);
		}
		DisableInteractivity();
	}

	public bool CheckInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	bool usedDouble = false;

	public void DoDoublePoints()
	{
		// GameOver already credited the plain score, so only the rest of the doubled amount is
		// added; the score is then set to the doubled amount for display. The net gain is the
		// doubled amount.
		Var.totalScore += GetDoubleScoreAmount() - Var.score;
		// GetDoubleScoreAmount is computed again here from the original score, so both lines use
		// the same value.
		Var.score = GetDoubleScoreAmount();
		Analytics.CustomEvent("doubleUp_complete", new Dictionary<string, object>
		{
			{ "currency", "coins" }
		});
		CollectPoints(true);
		// Set after CollectPoints has started the coin flight for the doubled amount.
		usedDouble = true;
	}

	public void ResetProgress()
	{
		// Clears saved variables and deletes the challenge file from the persistent data path
		// before reloading, so the new scene loads fresh progress.
		Var.ResetData();
		string path = Application.persistentDataPath + "/challenges.bin";
		if (File.Exists(path))
			File.Delete(path);
		SceneManager.LoadScene("Game");
	}

	//SOCIAL
	private string socialWebLink = string.Empty, socialAppLink = string.Empty;
	private bool launchedApp = false, clikedSocialButton = false;
	/// <summary>
	/// Checked by GameOverBuyBoat, which removes the square ad only when this is set.
	/// </summary>
	[HideInInspector]
	public bool ketchappSquareActive = false;
	Coroutine socialCoroutine;

	/// <summary>
	/// Opens the app link or the web link, then after 0.5 s reports launchedApp to the callback and
	/// clears it. launchedApp is set by OnApplicationPause when the app is paused after this click.
	/// </summary>
	public void UseSocial(string webLink, string appLink, bool hasApp, Action<bool> callback)
	{
		if (coinsCollected)
		{
			return;
		}
		clikedSocialButton = true;
		Debug.LogError("MY_LOG: has app: " + hasApp);
		if (hasApp)
			Application.OpenURL(appLink);
		else
			Application.OpenURL(webLink);
		LeanTween.delayedCall(0.5f, () =>
		{
			callback(launchedApp);
			launchedApp = false;
		});
	}

	[HideInInspector]
	public ShipSkin skinToUnlock = null;
	ShipSkin gameOverSkinToBuy;

	/// <summary>
	/// The branch tests the launchedApp field. In game over it unlocks the skin if it is neither
	/// owned nor already queued, then queues it and shows the unlock popup. In the main menu the
	/// shop completes the purchase. skinToUnlock is then cleared and the shop scroll, locked by
	/// OnApplicationPause, is re-enabled.
	/// </summary>
	public void UnlockSkinSocial(bool lauchedApp)
	{
		if (launchedApp)
		{
			if (The.gameLogic.gameState == GameState.GameOver)
			{
				if (!Var.boughtShips.Contains(skinToUnlock.name) && !The.challanges.unlockedShips.Contains(skinToUnlock))
				{
					The.guiControl.shopMenu.UnlockSkin(skinToUnlock);
					The.challanges.unlockedShips.Add(skinToUnlock);
					ShowUnlockedBoat();
				}
			}
			if (The.gameLogic.gameState == GameState.MainMenu)
			{
				shopMenu.BuySkinAfterSocial(skinToUnlock);
			}
		}
		skinToUnlock = null;
		shopMenu.scrollRect.interactable = true;
	}

	void OnApplicationPause()
	{
		// A pause right after a social click means another app opened: the shop scroll is locked
		// and the launch recorded for UseSocial's delayed callback.
		if (clikedSocialButton)
		{
			shopMenu.scrollRect.interactable = false;
			clikedSocialButton = false;
			launchedApp = true;
		}
		// The integration popup is closed on pause so it is not still showing when the app
		// resumes.
		if (MenuScreen.GetByName("IntegrationLoading").open)
		{
			MenuScreen.GetByName("IntegrationLoading").Close(true);
		}
	}

	public IEnumerator CheckApp(string webLink)
	{
		// After 0.5 s of scaled time the web link opens if no app launch was detected.
		yield return new WaitForSeconds(0.5f);
		if (!launchedApp)
		{
			Application.OpenURL(webLink);
			launchedApp = false;
		}
	}

	public void RateButton()
	{
		if (coinsCollected)
		{
			return;
		}
		AnalyticsEvent.Custom("rate_click");
		ClickFeedback();
	}

	public void InstagramButton()
	{
		if (coinsCollected)
		{
			return;
		}
		// Records an Instagram share event with no share type, then gives click feedback.
		AnalyticsEvent.SocialShare(ShareType.None, SocialNetwork.Instagram);
		ClickFeedback();
	}

	public void FacebookButton()
	{
	}

	public void TwitterButton()
	{
	}

	public void GoogleLogin()
	{
		GameLogic.SocialLogIn(false);
	}

	public void GoogleLeaderboards()
	{
		GameLogic.ShowLeaderboard();
	}

	public void KetchappPromoShow()
	{
		KetchappPromo.RequestKetchappPromo(false);
	}

	public void KetchappSquareFetch()
	{
		KetchappPromo.FetchSquare();
	}

	public void KetchappSquareShow()
	{
	}

	public void GameOver(GameOverType type, float uiDelayTime = 0.3f)
	{
		// lastRaceWasLost is reset on each call. lostRaceCount counts only on the first call per
		// run, and its parity picks the hint shown in ShowGameOver.
		Var.lastRaceWasLost = false;
		if (type == GameOverType.LoseRace)
		{
			if (!scoreAdded)
				Var.lostRaceCount++;
			Var.lastRaceWasLost = true;
		}
		
		foreach (Renderer render in The.playerControl.transform.GetComponentsInChildren<Renderer>())
		{
			render.gameObject.layer = 9;
		}
		The.gameLogic.gameState = GameState.GameOver;
		The.gameLogic.gameOverType = type;
		// The best distance is the player's z position, the same axis RefreshBestDistance measures
		// along.
		if (The.playerControl.transform.position.z > Var.bestTravelDistance)
		{
			Var.bestTravelDistance = The.playerControl.transform.position.z;
		}

		if (!scoreAdded)
		{
			if (type == GameOverType.LoseRace || type == GameOverType.WinRace)
			{
				// A race finish adds a place bonus. The index is min(position, table length) - 1,
				// so places beyond the table use its last entry: with 5 entries, 7th place reads
				// index 4. The bonus is scaled by the earnings multiplier.
				Var.score += The.gameLogic.placeBonuses[Mathf.Min(The.playerControl.racePosition, The.gameLogic.placeBonuses.Length) - 1] * Var.GetEarningsMultiplier(Var.earningLevel);
			}
			Var.totalScore += Var.score;
			scoreAdded = true;
			// When the run used a trial ship that has powers and is still flagged for trial, the
			// next Start offers it in the special-boat popup. All trial flags are then cleared
			// either way.
			if (Var.tempSelectedShip == The.playerControl.currentSkin.name)
			{
				if (The.playerControl.currentSkin.HasPowers() && The.playerControl.currentSkin.tryShip)
				{
					Var.needsSpecialBoatPopup = true;
					Var.triedShipName = The.playerControl.currentSkin.name;
				}
				Var.tempSelectedShip = null;
				foreach (var skin in The.gameLogic.shipSkins)
				{
					skin.tryShip = false;
				}
			}
			Var.SaveData();
		}
		// A collected mystery box shows the lucky-find screen once, in place of the statistics
		// branch on this call.
		if (Var.mysteryBoxCollected && !luckyFindShown && Var.tutorialCompleted)
		{
			luckyFindShown = true;
			LeanTween.delayedCall(uiDelayTime, () =>
			{
				MenuScreen.Open(luckyFindScreen, true);
				EnableInteractivity();
			});
		}
		else
		{
			if (!challangesShow && Var.tutorialCompleted)
			{
				challangesShow = true;
				if (The.gameLogic.gameOverType == GameOverType.LoseRace || The.gameLogic.gameOverType == GameOverType.WinRace)
				{
					// The rate-us popup is queued for the next Start when a race at the configured
					// level is finished and the popup has not been shown.
					if (!Var.rateUsPopUpShown && Var.startingLevel == Var.rateUsLevel)
					{
						Var.needsRateUsPopup = true;
					}
					Var.timesFinished++;
					Var.timesFinishedTotal++;
				}
				if (The.playerControl.racePosition == 1)
				{
					Var.timesWon++;
					Var.timesWonTotal++;
				}
				// Run coins are added as an int, so a score of 12.7 counts as 12.
				Var.coinsEarned += (int)Var.score;
				Var.coinsEarnedTotal += (int)Var.score;
				// Wave jumps are all jumps minus those from ramps.
				int _waveJumps = Var.jumps - Var.rampJumps;
				Var.waveJumps += _waveJumps;
				Var.waveJumpsTotal += _waveJumps;
				The.challanges.CheckGameOverChallanges();
				// Incomplete missions get the mission screen first; CloseChallengeCompletePopup
				// later calls GameOver again, which then reaches ShowGameOver.
				if (missionScreen.AllMissionsComplete())
				{
					LeanTween.delayedCall(uiDelayTime, () =>
					{
						ShowGameOver(The.gameLogic.gameOverType);
					});
				}
				else
				{
					LeanTween.delayedCall(uiDelayTime, () =>
					{
						ShowBackgroundFade();
						MenuScreen.Open(missionScreen, true);
						EnableInteractivity();
					});
				}
			}
			else
			{
				if (type == GameOverType.Crash)
				{
					// On a crash the sound plays 0.25 s after the game-over UI appears.
					LeanTween.delayedCall(uiDelayTime + 0.25f, () =>
					{
						Audio.PlayClip(The.sound.perfectSound, 1);
					}
					);
				}
				LeanTween.delayedCall(uiDelayTime, () =>
				{
					ShowGameOver(The.gameLogic.gameOverType);
				});
			}
		}
	}

	public void ShowUnlockedBoat()
	{
		// Shows only the first queued ship per call and then removes it, so ResetGame calls this
		// again while ships remain.
		if (The.challanges.unlockedShips.Count > 0)
		{
			Audio.PlayClip(The.sound.challengeCompletedPopup, 1f);
			Vibration.Notification(IosTapticFeedback.NotificationFeedback.Success);
			chellangeCompletePopup.gameObject.SetActive(false);
			MenuScreen.Open(chellangeCompletePopup, true);
			EnableInteractivity();
			currentlyUnlockedSkin = The.challanges.unlockedShips[0];
			// The ship preview starts at scale 0 and after 0.1 s grows to 1 over 0.4 s;
			// easeOutBack overshoots slightly before settling.
			challangeCompleteShipPos.localScale = Vector3.zero;
			LeanTween.delayedCall(0.1f, () =>
			{
				LeanTween.value(gameObject, (float val) =>
				{
					challangeCompleteShipPos.localScale = Vector3.one * val;
				}, 0, 1, 0.4f).setEaseOutBack();
			});
			shopMenu.CreateShopObject(challangeCompleteShipPos, currentlyUnlockedSkin, chellangeCompletePopup.gameObject.GetComponent<CanvasGroup>());
			The.challanges.unlockedShips.RemoveAt(0);
		}
	}

	public void CloseBoatPopup(bool equipBoat)
	{
		if (equipBoat)
		{
			Var.selectedShipName = currentlyUnlockedSkin.name;
			// In the main menu the skin is applied to the player at once by matching names.
			if (The.gameLogic.gameState == GameState.MainMenu)
			{
				foreach (var skin in The.gameLogic.shipSkins)
				{
					if (skin.name == Var.selectedShipName)
					{
						The.playerControl.SetSkin(skin);
						break;
					}
				}
			}
			Var.SaveData();
		}
		MenuScreen.Close(chellangeCompletePopup);
	}

	public void CloseChallengeCompletePopup(bool equipBoat)
	{
		// Resumes the flow based on state: back to the main menu, a repeat GameOver with no delay,
		// or the deferred reset.
		MenuScreen.Close(missionScreen, false, true);
		switch (The.gameLogic.gameState)
		{
			case GameState.MainMenu:
				MenuScreen.Open(mainScreen, true);
				EnableInteractivity();
				break;
			case GameState.GameOver:
				GameOver(The.gameLogic.gameOverType, 0);
				break;
			case GameState.GameOverCoinsCollected:
				ResetGame();
				break;
		}
	}

	public void ShowRevive()
	{
		// After one second the popup opens and its bar drains from 1 to 0 over 5 s, coloured by
		// the fuel gradient. If the drain finishes, CancelRevive runs.
		LeanTween.delayedCall(1, () =>
		{
			MenuScreen.Open("RevivePopup", true);
			EnableInteractivity();
			reviveID = LeanTween.value(gameObject, (float val) =>
			{
				reviveBar.fillAmount = val;
				reviveBar.color = fuelGradient.Evaluate(val);
			}, 1, 0, 5.0f).setEaseOutQuad().setOnComplete(CancelRevive).id;
		});
		reviveShown = true;
	}

	public void ShowGameOver(GameOverType type, bool showInt = true)
	{
		if (showInt)
		{
			tutorialUI.SetActive(false);
			if (Var.tutorialCompleted)
			{
				// Interstitial points depend on level progress, z / levelCompleteDistance. With
				// 1000 and z = 450 the progress is 0.45, which falls in the 40-60 bucket.
				float _levelProgress = (float)(The.playerControl.transform.position.z / Var.levelCompleteDistance);
				int _intertitialPoints = Var.interstitialGain0to20;
				if (_levelProgress < 0.2f)
					_intertitialPoints = Var.interstitialGain0to20;
				else if (_levelProgress < 0.4f)
					_intertitialPoints = Var.intersitialGain20to40;
				else if (_levelProgress < 0.6f)
					_intertitialPoints = Var.interstitialGain40to60;
				else if (_levelProgress < 0.8f)
					_intertitialPoints = Var.interstitialGain60to80;
				else if (_levelProgress < 1f)
					_intertitialPoints = Var.interstitialGain80to100;
				else if (The.gameLogic.gameOverType == GameOverType.LoseRace || The.gameLogic.gameOverType == GameOverType.WinRace)
					_intertitialPoints = Var.interstitialGain100;
				Var.interstitialCount += _intertitialPoints;
			}
		}
		if (The.playerControl.racePosition == 1)
		{
			The.playerControl.DisableCrown();
		}
		// Counts every game over toward the square-ad threshold that StartGame also checks.
		Var.ketchappSquareWaits++;
		if (!Cheats.noAds && Var.adsEnabled && Var.ketchappSquareWaits >= Var.ketchappSquareWaitTime)
		{
			KetchappSquareShow();
		}
		The.guiControl.UnhideCurrency();
		if (type != GameOverType.Crash)
		{
			Vibration.Notification(IosTapticFeedback.NotificationFeedback.Success);
		}
		if (The.playerControl.totalFlipCount > Var.bestFlipsInRun)
		{
			Var.bestFlipsInRun = The.playerControl.totalFlipCount;
		}
		if (Var.score > Var.bestEndOfRunScore)
		{
			Var.bestEndOfRunScore = Var.score;
		}
		// Fades the engine sound from its current volume to 0 over one second.
		LeanTween.value(gameObject, (float val) =>
		{
			The.playerControl.engineGameSound.volume = val;
		}, The.playerControl.engineGameSound.volume, 0, 1f).setEaseInQuad();
		Var.bestDistance = System.Math.Max(Var.bestDistance, The.playerControl.distance);
		// A lower race position is better, so this keeps the minimum; a win resets it to 1000 so
		// the next level's first result replaces it.
		Var.bestRacePosition = Mathf.Min(Var.bestRacePosition, The.playerControl.racePosition);
		GameOverDistance.text = The.playerControl.racePosition + Rennotra.Math.Math.GetLastIntegerSuffix(The.playerControl.racePosition);
		MenuScreen.Open(gameOverMenu, true);
		EnableInteractivity();
		gameOverMenu.anim.SetBool("FirstPlace", type == GameOverType.WinRace);
		gameOverMenu.anim.SetTrigger("Open");
		UnhideProgressBar();
		GameOverTotalScore.text = Rennotra.Math.Math.GetNumberWithSuffix(Var.score, 2, false, Var.suffixSize);

		SetTotalScoreText(Var.score);

		// For race endings the total is animated from 0 up to the run score by
		// GameOverCoinCountSequence.
		if (type == GameOverType.LoseRace || type == GameOverType.WinRace)
		{
			StartCoroutine(GameOverCoinCountSequence(type));
		}

		The.playerControl.GameOver();
		Button socialButton = gameOverSocialButton;
		// Every result holder is hidden first so that only the one for this outcome shows.
		gameOverCrashedHolder.SetActive(false);
		gameOverPlaceHolder.SetActive(false);
		gameOverFirstPlaceHolder.SetActive(false);
		gameOverTutorialHolder.SetActive(false);
		switch (type)
		{
			case GameOverType.Crash:
				RandomChooseSocialButton();
				gameOverCrashedHolder.SetActive(true);
				AnalyticsEvent.LevelFail(Var.startingLevel);
				// The crash hint depends on the crash type; obstacle crashes and sinking share the
				// same text.
				switch (The.gameLogic.initialCrashType)
				{
					case Pawn.SpecificCrashType.SolidCrash:
						{
							gameOverCrashDesc.text = Lang.Instance().getWord("DRAG TO CONTROL BOAT IN AIR");
							break;
						}
					case Pawn.SpecificCrashType.ObstacleCrash:
						{
							gameOverCrashDesc.text = Lang.Instance().getWord("RELEASE TO STOP FLIPPING");
							break;
						}
					case Pawn.SpecificCrashType.Sinking:
						{
							gameOverCrashDesc.text = Lang.Instance().getWord("RELEASE TO STOP FLIPPING");
							break;
						}
				}
				break;
			case GameOverType.LoseRace:
				RandomChooseSocialButton();
				gameOverPlaceHolder.SetActive(true);
				AnalyticsEvent.LevelComplete(Var.startingLevel);
				// The hint alternates between losses: an even count, e.g. 4, shows the flip hint,
				// and an odd one, e.g. 5, shows the win hint.
				if (Rennotra.Math.Math.IsEven(Var.lostRaceCount))
					GameOverSimplePlaceDesc.text = Lang.Instance().getWord("MORE FLIPS GIVE HIGHER SPEED BOOST");
				else
					GameOverSimplePlaceDesc.text = Lang.Instance().getWord("WIN THE RACE TO ADVANCE");
				break;
			case GameOverType.WinRace:

				LeanTween.delayedCall(0.5f, () =>
				{
					The.gameCamera.FinishlineEffects();
				});

				// Analytics are sent for the level just won before startingLevel advances. The
				// best distance and position records reset for the new level.
				AnalyticsEvent.LevelUp(Var.startingLevel);
				AnalyticsEvent.LevelComplete(Var.startingLevel);
				Var.startingLevel++;
				Var.bestRacePosition = 1000;
				Var.bestTravelDistance = 0;
				Var.timesUpgradedInLevel = 0;
				gameOverFirstPlaceHolder.SetActive(true);

				gameOverSocialButtonIcon.sprite = The.resources.sprites.rateIcon;
				socialButton.onClick.AddListener(() =>
				{
					RateButton();
				});
				// The leaderboard gets the new level only when a sign-in has succeeded.
				if (Var.hadSuccessfulLogin)
					GameLogic.OnAddScoreToLeaderborad(Var.startingLevel);
				Debug.Log("Race won!");
				break;
		}

		// All offer buttons start hidden; a purchasable boat is picked when the tutorial is done,
		// but no button is shown for it here.
		gameOverDuckyButton.gameObject.SetActive(false);
		gameOverBuyBoatButton.SetActive(false);
		gameOverTryBoatButton.SetActive(false);
		gameOverGemsForAdsButton.SetActive(false);
		gameOverGemsForFollowButton.SetActive(false);
		if (Var.tutorialCompleted)
		{
			gameOverSkinToBuy = GetAffordableBoat();
		}
		else
		{

			// The first game over ends the tutorial: the tutorial holder replaces the place
			// panels, the small buttons are hidden, the contents shift by tutorialGameOverOffset,
			// and challenges reset.
			gameOverPlaceHolder.SetActive(false);
			gameOverFirstPlaceHolder.SetActive(false);
			gameOverTutorialHolder.SetActive(true);

			AnalyticsEvent.TutorialComplete();

			gameOverSmallButtonHolder.SetActive(false);
			gameOverDuckyButton.gameObject.SetActive(false);
			gameOverBuyBoatButton.SetActive(false);
			gameOverContents.anchoredPosition = new Vector2(0, tutorialGameOverOffset);
			Var.tutorialCompleted = true;
			Challenges.ResetChallenges();
		}
		Var.SaveData();
	}


	float GetDoubleScoreAmount()
	{
		// The doubled reward is at least 50 times the earnings multiplier. With a multiplier of 2,
		// a score of 30 gives max(100, 60) = 100, and a score of 80 gives 160.
		return Mathf.Max(50 * Var.GetEarningsMultiplier(Var.earningLevel), (float)System.Math.Round((float)Var.score) * 2);
	}

	void SetupGemsForSocialButton()
	{
		gameOverGemsForFollowButton.SetActive(true);
		gameOverGemsForFollowText.text = "+" + Var.gemsForFollow + Lang.Instance().getWord("GEMS");
		// The company logo is a coin flip when its follow is available. The network is then chosen
		// from a roll r: Facebook if r < 0.33 or the other two are followed, Instagram if r < 0.67
		// or another is followed, else Twitter, each only if not followed yet.
		if (UnityEngine.Random.value > 0.5f && Var.KetchappFollowAvailable())
		{
			gameOverFollowCompanyImage.sprite = ketchappLogo;
			float _r = UnityEngine.Random.value;
			// E.g. r = 0.5 with nothing followed skips the Facebook test and picks Instagram. If
			// all three are followed, no network image is set and socialHasApp keeps its old
			// value.
			if (_r < 0.33f || (Var.ketchappInstagramFollow && Var.ketchappTwitterFollow))
			{
				if (!Var.ketchappFbFollow)
				{
					gameOverFollowNetworkImage.sprite = The.resources.sprites.facebookButtonIcon;
					socialHasApp = MobileUtility.CheckFacebook();
					return;
				}
			}
			if (_r < 0.67f || (Var.ketchappFbFollow || Var.ketchappTwitterFollow))
			{
				if (!Var.ketchappInstagramFollow)
				{
					gameOverFollowNetworkImage.sprite = The.resources.sprites.instagramButtonIcon;
					socialHasApp = MobileUtility.CheckInstagram();
					return;
				}
			}
			if (!Var.ketchappTwitterFollow)
			{
				gameOverFollowNetworkImage.sprite = The.resources.sprites.twitterButtonIcon;
				socialHasApp = MobileUtility.CheckTwitter();
			}
		}
		else
		{
			gameOverFollowCompanyImage.sprite = rennotraLogo;
			float _r = UnityEngine.Random.value;
			if (_r < 0.33f || (Var.rennotraInstagramFollow && Var.rennotraTwitterFollow))
			{
				if (!Var.rennotraFbFollow)
				{
					gameOverFollowNetworkImage.sprite = The.resources.sprites.facebookButtonIcon;
					socialHasApp = MobileUtility.CheckFacebook();
					return;
				}
			}
			if (_r < 0.67f || (Var.rennotraFbFollow || Var.rennotraTwitterFollow))
			{
				if (!Var.rennotraInstagramFollow)
				{
					gameOverFollowNetworkImage.sprite = The.resources.sprites.instagramButtonIcon;
					socialHasApp = MobileUtility.CheckInstagram();
					return;
				}
			}
			if (!Var.rennotraTwitterFollow)
			{
				gameOverFollowNetworkImage.sprite = The.resources.sprites.twitterButtonIcon;
				socialHasApp = MobileUtility.CheckTwitter();
			}
		}
	}

	void SetupTryBoatButton(ShipSkin skinToTry)
	{
		// The static tryBoat name is set before the button shows, so the shop knows which boat the
		// trial is for.
		ShopMenu.tryBoat = skinToTry.name;
		gameOverTryBoatButton.SetActive(true);
		gameOverTryBoatName.text = Lang.Instance().getWord("TRY") + skinToTry.shipTitle;
		InstantiateBoatOnButton(skinToTry, gameOverTryButtonGraphicsHolder);
	}

	void SetupBuyBoatButton(ShipSkin skinToBuy)
	{
		gameOverBuyBoatButton.SetActive(true);
		gameOverBuyBoatName.text = skinToBuy.shipTitle;
		if (skinToBuy.buyForRealCurrency)
		{
			string price = string.Empty;
			// A real-money price comes from the store; a null or blank price falls back to the
			// localised "BUY", and the gem icon is hidden.
			price = The.purchaser.GetPrice(skinToBuy.androidPurchaseString);
			if (price == null || price.Trim() == string.Empty)
			{
				price = Lang.Instance().getWord("BUY");
			}
			gameOverBuyCost.text = price;
			GameOverBuyDiamondIcon.SetActive(false);
		}
		else
		{
			gameOverBuyCost.text = skinToBuy.price.ToString();
			GameOverBuyDiamondIcon.SetActive(true);
		}
		Transform _inst = InstantiateBoatOnButton(skinToBuy, gameOverBuyButtonGraphicsHolder);
		// The shine is moved onto the new preview's graphics centre, read from the instantiated
		// copy.
		gameOverBuyBoatShine.transform.position = _inst.GetComponent<ShipSkin>().graphicsCenter.position;
	}

	Transform InstantiateBoatOnButton(ShipSkin skin, Transform parent)
	{
		// Old previews are destroyed first; Destroy takes effect at the end of the frame.
		foreach (Transform t in parent)
		{
			Destroy(t.gameObject);
		}
		Transform _trans = Instantiate<ShipSkin>(skin, parent).transform;
		_trans.localPosition = skin.uiOffset;
		_trans.localRotation = Quaternion.identity;
		_trans.localScale = Vector3.one * skin.uiScale;
		foreach (Transform t in _trans.GetComponentsInChildren<Transform>(true))
		{
			// Layer 5 is Unity's built-in UI layer, so the preview is drawn with the UI.
			t.gameObject.layer = 5;
		}
		foreach (MeshRenderer t in _trans.GetComponentsInChildren<MeshRenderer>(true))
		{
			// Renderer.materials returns per-renderer instances, so changing the shader affects
			// only this preview, not the shared materials.
			foreach (Material m in t.materials)
			{
				m.shader = The.guiControl.shopMenu.skinModelShader;
				m.shader = Shader.Find("Unlit/Texture");
			}
		}
		return _trans;
	}

	IEnumerator GameOverCoinCountSequence(GameOverType type)
	{
		float _t = 0;
		double _value = 0;
		// All waits use real time, and the count uses unscaledDeltaTime, so the sequence runs even
		// if timeScale is changed.
		yield return new WaitForSecondsRealtime(0.25f);
		//Coin Effect
		gameOverCupAnimator.SetTrigger("Pour");
		SetTotalScoreText(_value);
		yield return new WaitForSecondsRealtime(0.2f);
		// This test runs after the first waits, when ShowGameOver has already advanced
		// startingLevel for a win, so even a first win passes.
		if ((type == GameOverType.WinRace && Var.startingLevel > 1))
		{
			StartCoroutine(GameOverCoinPouringSequence());
		}
		yield return new WaitForSecondsRealtime(0.2f);
		// The total counts from 0 to the run score over 0.5 s.
		while (_t < 1)
		{
			_t += Time.unscaledDeltaTime / 0.5f;
			_value = Mathf.Lerp(0, (float)Var.score, _t);
			SetTotalScoreText(_value);
			yield return null;
		}
		gameOverCupAnimator.SetTrigger("StopPouring");
	}

	IEnumerator GameOverCoinPouringSequence()
	{
		// Each pass spawns one coin, then waits 0.05 s, but _t only adds the delta of the frame
		// the loop resumes on, divided by 0.1. At 60 fps that is about 0.167 per pass, so about
		// six coins.
		for (float _t = 0; _t < 1; _t += Time.unscaledDeltaTime / 0.1f)
		{
			CurrencyParticle _coin = CreateCurrencyParticle(GameOverCupCenter.position, GameOverTotalScore.transform, CurrencyType.Primary);
			_coin.pauseBeforeMovement = false;
			_coin.targetSpeed = 3f;
			// Coins leave the cup moving down and sideways with an int x speed of 1 to 5, and head
			// for the score text with no pause.
			_coin.velocity = new Vector3(UnityEngine.Random.Range(1, 6), -3f, 0);
			yield return new WaitForSecondsRealtime(0.05f);
		}
	}

	void SetTotalScoreText(double value)
	{
		GameOverTotalScore.text = Rennotra.Math.Math.GetNumberWithSuffix(value, 2, false, Var.suffixSize);
	}

	void RandomChooseSocialButton()
	{
		Button socialButton = gameOverSocialButton;
		// A coin flip chooses the Facebook or Instagram icon and adds the matching listener.
		if (UnityEngine.Random.value > 0.5f)
		{
			gameOverSocialButtonIcon.sprite = The.resources.sprites.facebookIcon;
			socialButton.onClick.AddListener(() =>
			{
				FacebookButton();
			});
		}
		else
		{
			//INSTAGRAM BUTTON
			gameOverSocialButtonIcon.sprite = The.resources.sprites.instagramIcon;
			socialButton.onClick.AddListener(() =>
			{
				InstagramButton();
			});
		}
	}

	public void RevivePlayer()
	{
	}

	public void AddAllShips()
	{
		foreach (ShipSkin ship in The.gameLogic.shipSkins)
		{
			// Adds every ship not yet owned, skipping duplicates, then saves once.
			if (!Var.boughtShips.Contains(ship.name))
			{
				Var.boughtShips.Add(ship.name);
				Debug.Log("Bought ships CHEAT!");
			}
		}
		Var.SaveShopData();
	}

	public void ShowLeaderboard()
	{
		// Posts the current level before opening the board, and shows the blocker while it opens.
		GameLogic.OnAddScoreToLeaderborad(Var.startingLevel);
		GameLogic.ShowLeaderboard();
		ShowBlocker("Opening leaderboard...");
		ClickFeedback();
	}

	public ShipSkin GetAffordableBoat()
	{
		// Shuffles the skin indices with Fisher-Yates; Random.Range(0, n + 1) picks k from 0..n
		// because the int max is exclusive. The first shuffled skin that is unowned, affordable in
		// gems, not real-money and not a social-follow reward is returned, or null if none
		// qualifies.
		int[] order = new int[The.gameLogic.shipSkins.Length];
		for (int i = 0; i < order.Length; i++)
		{
			order[i] = i;
		}
		int n = order.Length;
		while (n > 1)
		{
			n--;
			int k = UnityEngine.Random.Range(0, n + 1);
			int swap = order[k];
			order[k] = order[n];
			order[n] = swap;
		}
		for (int i = 0; i < order.Length; i++)
		{
			ShipSkin skin = The.gameLogic.shipSkins[order[i]];
			if (!Var.boughtShips.Contains(skin.name) && Var.secondCurrency >= skin.price && !skin.buyForRealCurrency && skin.challengeType != ChallengeType.Facebook && skin.challengeType != ChallengeType.Twitter && skin.challengeType != ChallengeType.Instagram)
			{
				return skin;
			}
		}
		return null;
	}

	public ShipSkin GetTryBoat()
	{
		List<ShipSkin> poweredSkins = new List<ShipSkin>();
		foreach (ShipSkin skin in The.gameLogic.shipSkins)
		{
			if (skin.HasPowers())
				poweredSkins.Add(skin);
		}
		// The same shuffle over powered skins only; here price and currency type are ignored, and
		// the skin only needs to be unowned and not a social-follow reward.
		int[] order = new int[poweredSkins.Count];
		for (int i = 0; i < order.Length; i++)
		{
			order[i] = i;
		}
		int n = order.Length;
		while (n > 1)
		{
			n--;
			int k = UnityEngine.Random.Range(0, n + 1);
			int swap = order[k];
			order[k] = order[n];
			order[n] = swap;
		}
		for (int i = 0; i < order.Length; i++)
		{
			ShipSkin skin = poweredSkins[order[i]];
			if (!Var.boughtShips.Contains(skin.name) && skin.challengeType != ChallengeType.Facebook && skin.challengeType != ChallengeType.Twitter && skin.challengeType != ChallengeType.Instagram)
			{
				return skin;
			}
		}
		return null;
	}

	public void GameOverBuyBoat()
	{
		specialBoatPopup.shipSkin.skin = gameOverSkinToBuy;
		// The pending "Open" trigger is reset so it cannot replay once the menu is hidden.
		gameOverMenu.anim.ResetTrigger("Open");
		gameOverMenu.anim.SetBool("FirstPlace", false);
		gameOverMenu.anim.SetTrigger("Hide");
		LeanTween.delayedCall(0.15f, () =>
		{
			// The popup opens 0.15 s later, after the game-over hide has started.
			specialBoatPopup.Open(true, true);
		});
		if (ketchappSquareActive)
		{
			KetchappPromo.RemoveSquare();
		}
	}

	public void GameOverTryBoat()
	{
	}

	public void GemsForAds()
	{
		RewardedVideo.Show("gems", GemsForAdsCallback);
		// The blocker stays up until GemsForAdsCallback re-enables input.
		DisableInteractivity();
	}

	public void GemsForAdsCallback()
	{
		Var.gemsForAdsToday++;
		// In the game-over states the coins are collected as well, which later reloads the scene.
		// The gems fly from the ad button there, and from the current store offer card otherwise.
		if (The.gameLogic.gameState == GameState.GameOver || The.gameLogic.gameState == GameState.GameOverCoinsCollected)
		{
			CollectPoints(false);
			StartCoroutine(CoinFlyEffect(gameOverGemsForAdsGem.position, secondaryCurrencyText.transform, false, 20, CurrencyType.Secondary));
		}
		else
		{
			if (StoreCard.currentOffer != null)
			{
				StartCoroutine(CoinFlyEffect(StoreCard.currentOffer.position, secondaryCurrencyText.transform, false, 20, CurrencyType.Secondary));
			}
			StoreCard.currentOffer = null;
		}
		// Gems are added at once. The header text counts from the old to the new balance 0.8 s
		// later, over 1.2 s, so the count starts as the flying gems arrive.
		Var.secondCurrency += Var.gemsForAd;
		LeanTween.delayedCall(0.8f, () =>
		{
			LeanTween.value(gameObject, (float val) =>
			{
				secondaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(val, 2, false, Var.suffixSize);
			}, Var.secondCurrency - Var.gemsForAd, Var.secondCurrency, 1.2f).setEaseOutQuad();
		});
		if (storeMenu.open)
		{
			storeMenu.Refresh(false);
		}
		Var.SaveData();
		EnableInteractivity();
	}

	public void GemsForTimeComplete()
	{
		if (StoreCard.currentOffer != null)
		{
			StartCoroutine(CoinFlyEffect(StoreCard.currentOffer.position, secondaryCurrencyText.transform, false, 15, CurrencyType.Secondary));
		}
		StoreCard.currentOffer = null;
		Var.secondCurrency += Var.gemsForTime;
		LeanTween.delayedCall(0.8f, () =>
		{
			LeanTween.value(gameObject, (float val) =>
			{
				secondaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(val, 2, false, Var.suffixSize);
			}, Var.secondCurrency - Var.gemsForTime, Var.secondCurrency, 1.2f).setEaseOutQuad();
		});
		if (The.guiControl.storeMenu.open)
		{
			The.guiControl.storeMenu.Refresh(false);
		}
		Var.SaveData();
	}

	public void GemsForFollow()
	{
		// The links and the app flag come from the social fields, which SetupGemsForSocialButton
		// writes; the reward is paid in GemsForFollowCallback.
		UseSocial(socialWebLink, socialAppLink, socialHasApp, GemsForFollowCallback);
	}

	public void GemsForFollowCallback(bool appOpened)
	{
		// Gems are only granted when the app pause showed that the social link actually opened;
		// input is re-enabled either way.
		if (appOpened)
		{
			StartCoroutine(CoinFlyEffect(gameOverGemsForFollowGem.position, secondaryCurrencyText.transform, false, 20, CurrencyType.Secondary));
			CollectPoints(false);
			Var.secondCurrency += Var.gemsForFollow;
			LeanTween.delayedCall(0.8f, () =>
			{
				LeanTween.value(gameObject, (float val) =>
				{
					secondaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(val, 2, false, Var.suffixSize);
				}, Var.secondCurrency - Var.gemsForFollow, Var.secondCurrency, 1.2f).setEaseOutQuad();
			});
			Var.SaveData();
		}
		EnableInteractivity();
	}

	public void DoRevive()
	{
		followPopup.alpha = 0;
		followPopup.GetComponent<Image>().color = Color.white;
		The.gameLogic.gameState = GameState.Gameplay;
		MenuScreen.Close("RevivePopup");

		// Cancelling the drain tween keeps its completion from calling CancelRevive.
		LeanTween.cancel(reviveID);
	}

	public void CancelRevive()
	{
		MenuScreen.Close("RevivePopup");

		// The drain is cancelled as well, so a manual cancel and the tween's own completion do not
		// both schedule ShowGameOver.
		LeanTween.cancel(reviveID);

		LeanTween.delayedCall(0.5f, () =>
		{
			ShowGameOver(The.gameLogic.gameOverType);
		});
	}

	public void ShowMediationSuite()
	{
	}

	public void ShowFollowPopup(FollowMessage message, int value = 0)
	{
		string _val = string.Empty;
		// The multiplier suffix appears only above 1. Text size is 60 + (clamp(value, 1, 3) - 1) *
		// 10, so 0 or 1 gives 60, 2 gives 70, and 5 gives 80.
		if (value > 1)
			_val = " x" + value;
		int _textSizeMux = (Mathf.Clamp(value, 1, 3) - 1) * 10;
		string _textSize = "<size=" + (60 + _textSizeMux) + ">";
		switch (message)
		{
			case FollowMessage.Landing:
				if (Var.tutorialCompleted)
				{
					perfectText.gameObject.SetActive(true);
					// Cancelling the pending fade-out lets rapid landings keep the text visible.
					// It fades in over 0.3 s from its current alpha and fades out 0.8 s later over
					// 0.2 s.
					LeanTween.cancel(closePerfectID);
					LeanTween.value(gameObject, (float val) =>
					{
						perfectText.GetComponent<CanvasGroup>().alpha = val;
					}, perfectText.GetComponent<CanvasGroup>().alpha, 1, 0.3f).setEaseOutQuad();
					string _txt = _textSize + Lang.Instance().getWord("FLIP BOOST") + _val + "</size>";
					perfectText.text = _txt;
					closePerfectID = LeanTween.delayedCall(0.8f, () =>
					{
						LeanTween.value(gameObject, (float val) =>
						{
							perfectText.GetComponent<CanvasGroup>().alpha = val;
						}, perfectText.GetComponent<CanvasGroup>().alpha, 0f, 0.2f).setEaseInQuad();
					}).id;
				}
				break;
			case FollowMessage.LandingPerfect:
				{
					perfectText.gameObject.SetActive(true);
					LeanTween.cancel(closePerfectID);
					LeanTween.value(gameObject, (float val) =>
					{
						perfectText.GetComponent<CanvasGroup>().alpha = val;
					}, perfectText.GetComponent<CanvasGroup>().alpha, 1, 0.3f).setEaseOutQuad();
					string _txt = _textSize + Lang.Instance().getWord("SUPER FLIP") + "\n" + Lang.Instance().getWord("BOOST") + _val + "</size>";
					perfectText.text = _txt;
					closePerfectID = LeanTween.delayedCall(0.8f, () =>
					{
						LeanTween.value(gameObject, (float val) =>
						{
							perfectText.GetComponent<CanvasGroup>().alpha = val;
						}, perfectText.GetComponent<CanvasGroup>().alpha, 0f, 0.2f).setEaseInQuad();
					}).id;
				}
				break;
			case FollowMessage.FlipCount:
				// Flip counts below 1 show nothing.
				if (value < 1)
				{
					return;
				}
				CreateCoinAddEffect(value);
				break;
		}
	}

	public void CreateCoinAddEffect(double value)
	{
		if (currentCoinAddEffect)
		{
			currentCoinAddEffect.anim.SetTrigger("Disappear");
		}
		// Clones the inactive template under the template's own parent. System.Math.Round rounds
		// halves to even, so 12.5 shows as "+12".
		currentCoinAddEffect = Instantiate<CoinAddEffect>(coinAddEffect, coinAddEffect.transform.parent);
		currentCoinAddEffect.transform.localPosition = Vector3.zero;
		currentCoinAddEffect.transform.localRotation = Quaternion.identity;
		currentCoinAddEffect.text.text = "+" + System.Math.Round(value);
		// FixedUpdate and the rect refresh are called directly so the clone has run them once
		// before it is activated.
		currentCoinAddEffect.FixedUpdate();
		currentCoinAddEffect.worldToCanvasRect.Refresh();
		currentCoinAddEffect.gameObject.SetActive(true);
	}

	public void ShowPerfectLanding()
	{
		StartCoroutine(ScreenFlash());
	}

	IEnumerator ScreenFlash()
	{
		float t = 0;
		screenFlash.gameObject.SetActive(true);
		while (t < 1)
		{
			// t advances at 2 per second, so the flash lasts 0.5 s, with its colour between black
			// and white shaped by screenFlashCurve.
			t += Time.deltaTime * 2f;
			screenFlash.color = Color.Lerp(Color.black, Color.white, screenFlashCurve.Evaluate(t));
			yield return null;
		}
		screenFlash.gameObject.SetActive(false);
	}

	public void AddCoinsCheat()
	{
		// Grants 30 times the upgrade price at the highest of the four upgrade levels.
		Var.totalScore += Var.GetUpgradePrice(Mathf.Max(new int[]{
			Var.earningLevel,
			Var.boostLevel,
			Var.speedLevel,
			Var.offlinePointLevel
		})) * 30;
		Refresh();
	}

	public void AddSecondCurrencyCheat()
	{
		Var.secondCurrency += 1000;
		Refresh();
	}

	public void Refresh()
	{
		// The header flashes when the balance rose since the last Refresh; oldScore starts at 0,
		// so the first Refresh flashes if the balance is above 0.
		if (oldScore < Var.totalScore)
		{
			primaryCurrencyAnimator.SetTrigger("Flash");
		}
		RefreshCurrency();
		foreach (UpgradeButton button in FindObjectsOfType<UpgradeButton>())
		{
			button.Refresh();
		}
		oldScore = Var.totalScore;
		RefreshLevel();
		// hasNewShips is only ever set true here, as soon as one unowned skin is affordable in
		// gems.
		foreach (var skin in The.gameLogic.shipSkins)
		{
			if (!Var.boughtShips.Contains(skin.name) && Var.secondCurrency >= skin.price)
			{
				ShopMenu.hasNewShips = true;
				break;
			}
		}
		mainScreen.shopExclamationMark.SetActive(ShopMenu.hasNewShips);
		// The store badge shows once the timed free gems have waited at least freeGemsWaitTime
		// hours.
		mainScreen.storeExclamationMark.SetActive(storeMenu.TimedGemsWaitTimeHours() >= Var.freeGemsWaitTime);
	}

	public void RefreshCurrency()
	{
		// During play and game over the run score is shown apart from the balance, because
		// GameOver already added it and CoinFlyEffect counts it in. With a total of 1000 and a
		// score of 200 the header shows 800.
		if (The.gameLogic.gameState == GameState.GameOver || The.gameLogic.gameState == GameState.Gameplay)
			primaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(Var.totalScore - Var.score, 2, false, Var.suffixSize);
		else
			primaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(Var.totalScore, 2, false, Var.suffixSize);
		secondaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(Var.secondCurrency, 2, false, Var.suffixSize);
	}

	double oldScore;

	public void RefreshLevel()
	{
		stageText.text = Var.startingLevel.ToString();
	}

	public void DebugSkipLevel()
	{
		Var.startingLevel++;
		// Skips by advancing the level, then going through the normal reset and reload.
		ResetGame();
	}

	public void UnsinkablePopupButton()
	{
		MenuScreen.Open("PowerUpPopup", true);
		EnableInteractivity();
	}

	public void CloseUnsinkablePopup()
	{
		MenuScreen.Close("PowerUpPopup", false, true);
	}

	public void OpenShopButton()
	{
		ClickFeedback();
		MenuScreen.Open(shopMenu, true);
		EnableInteractivity();
	}

	public void OpenStoreButton()
	{
		ClickFeedback();
		MenuScreen.Open(storeMenu, true);
		EnableInteractivity();
		mainScreen.storeExclamationMark.SetActive(false);
	}

	public void OpenMissionButton()
	{
		ClickFeedback();
		MenuScreen.Close(mainScreen);
		// needsBack is set for the mission screen when it is opened from the menu.
		missionScreen.needsBack = true;
		MenuScreen.Open(missionScreen, true);
		EnableInteractivity();
	}

	public void CloseMissionButton()
	{
		ClickFeedback();
		MenuScreen.Close(missionScreen);
		MenuScreen.Open(mainScreen, true);
		EnableInteractivity();
	}

	public void CloseShopButton()
	{
		ClickFeedback();
		Refresh();
		MenuScreen.Open(mainScreen, true);
		EnableInteractivity();
	}

	public void OpenOptionsButton()
	{
		ClickFeedback();
		mainScreen.Close(true);
		optionsMenu.Open(true, true);
	}

	public void CloseOptionsButton()
	{
		ClickFeedback();
		optionsMenu.Close(true);
		mainScreen.Open(true, true);
	}

	public void LevelUpEffects()
	{
		// Each call clones the inactive template beside it and activates the copy.
		GameEffect _effect = Instantiate(levelUpEffect, levelUpEffect.transform.parent);
		_effect.gameObject.SetActive(true);
	}

	#region Cheats
	public void TogglePerfectCheat(bool newValue)
	{
		Cheats.alwaysPerfect = newValue;
	}

	public void ToggleGodmodeCheat(bool newValue)
	{
		Cheats.godmode = newValue;
	}

	public void ToggleAds(bool newValue)
	{
		Cheats.noAds = newValue;
	}
	#endregion

	//UTILITY

	public void EnableInteractivity()
	{
		// The blocker is a full-screen object: while it is active the UI takes no taps, and
		// BackButton ignores the back key.
		interactivityBlocker.SetActive(false);
	}

	public void DisableInteractivity()
	{
		interactivityBlocker.SetActive(true);
	}

	public void ClickFeedback()
	{
		// Shared feedback for buttons: the click sound and a light haptic impact.
		Audio.PlayClip(The.sound.click, 1f);
		Vibration.Impact(ImpactFeedback.Light, false);
	}
}
