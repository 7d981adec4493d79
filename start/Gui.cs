// The interface of the scene "Game": GuiControl on its canvas with every screen, popup and button the scripts use.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Built after the world (World.cs, Content.cs). The screens are in GuiScreens.cs.
// Only the buttons, the screens' backdrops and the blockers catch touches, so a tap on the open
// main menu or the race, at the screen's centre, reaches the game.
static partial class Gui {
	static GuiControl gui;
	static Purchaser purchaser;
	static OfflineBonus offlineBonus;

	public static void Build () {
		purchaser = Kit.Add<Purchaser> ("Purchaser");
		Kit.Add<Challenges> ("Challenges");
		ResourceManager resources = Kit.Add<ResourceManager> ("ResourceManager");
		resources.sprites.rateIcon = Kit.Sprite ("rateIcon");
		resources.sprites.facebookButtonIcon = Kit.Sprite ("facebookButtonIcon");
		resources.sprites.instagramButtonIcon = Kit.Sprite ("instagramButtonIcon");
		resources.sprites.twitterButtonIcon = Kit.Sprite ("twitterButtonIcon");
		resources.sprites.facebookIcon = Kit.Sprite ("facebookIcon");
		resources.sprites.instagramIcon = Kit.Sprite ("instagramIcon");
		offlineBonus = Kit.Add<OfflineBonus> ("OfflineBonus");
		GameObject eventSystem = Kit.Obj ("EventSystem");
		eventSystem.AddComponent<EventSystem> ();
		eventSystem.AddComponent<StandaloneInputModuleV2> ();

		// The canvas covers the screen, centred on the origin, as the engine sizes a root canvas.
		var canvas = (RectTransform)Kit.Obj ("Canvas", null, true).transform;
		canvas.sizeDelta = new Vector2 (Screen.width, Screen.height);
		gui = canvas.gameObject.AddComponent<GuiControl> ();
		gui.mainCanvas = canvas.gameObject.AddComponent<Canvas> ();
		// The UI camera draws the UI layer (5): the boats shown in the shop, store and popups.
		gui.UICamera = Kit.Add<Camera> ("UICamera", canvas);
		gui.UICamera.cullingMask = 1 << 5;
		gui.mainCanvas.worldCamera = gui.UICamera;

		gui.backgroundFadeAnimator = Cover ("BackgroundFade", canvas).gameObject.AddComponent<Animator> ();
		Backdrop (gui.backgroundFadeAnimator.transform).raycastTarget = false;
		Hud (canvas);
		Screens (canvas);
		TutorialUI (canvas);
		Effects (canvas);
		DebugMenu (canvas);
		ConsoleUI (canvas);
		Loading (canvas);
		gui.interactivityBlocker = Cover ("InteractivityBlocker", canvas).gameObject;
		Backdrop (gui.interactivityBlocker.transform).color = new Color (0f, 0f, 0f, 0f);
		gui.fadeAnimator = Cover ("Fade", canvas).gameObject.AddComponent<Animator> ();
		gui.fadeImage = Backdrop (gui.fadeAnimator.transform);
		gui.fadeImage.color = new Color (0f, 0f, 0f, 0f);
		gui.fadeImage.raycastTarget = false;
		gui.screenFlash = Backdrop (Cover ("ScreenFlash", canvas));
		gui.screenFlash.raycastTarget = false;
		gui.screenFlash.gameObject.SetActive (false);
		gui.screenFlashCurve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (0.5f, 1f), new Keyframe (1f, 0f));
		gui.testSkin = Content.speedboat;
		Kit.Art (gui);
	}

	// The coins and gems, the stage and the distance bar, over the top of every screen.
	static void Hud (RectTransform canvas) {
		gui.currencyAnimator = Place ("Currency", canvas, 0f, 880f, 1000f, 100f).gameObject.AddComponent<Animator> ();
		gui.primaryCurrencyAnimator = Place ("Coins", gui.currencyAnimator.transform, -250f, 0f, 400f, 100f).gameObject.AddComponent<Animator> ();
		gui.primaryCurencyImage = Picture ("CoinIcon", gui.primaryCurrencyAnimator.transform, -150f, 0f, 80f, 80f);
		gui.primaryCurrencyText = Label ("CoinCount", gui.primaryCurrencyAnimator.transform, 50f, 0f);
		gui.secondaryCurrencyAnimator = Place ("Gems", gui.currencyAnimator.transform, 250f, 0f, 400f, 100f).gameObject.AddComponent<Animator> ();
		gui.SecondaryCurrencyImage = Picture ("GemIcon", gui.secondaryCurrencyAnimator.transform, -150f, 0f, 80f, 80f);
		gui.secondaryCurrencyText = Label ("GemCount", gui.secondaryCurrencyAnimator.transform, 50f, 0f);

		gui.progressBarAnimator = Place ("ProgressBar", canvas, 0f, 780f, 800f, 80f).gameObject.AddComponent<Animator> ();
		Transform bar = gui.progressBarAnimator.transform;
		gui.stageText = Label ("Stage", bar, -350f, 0f);
		gui.distanceFillArea = Place ("DistanceFill", bar, 50f, 0f, 600f, 30f);
		gui.distanceSlider = Cover ("DistanceSlider", gui.distanceFillArea);
		gui.bestPositionRect = Place ("BestPosition", gui.distanceFillArea, 0f, 0f, 10f, 40f);
	}

	// The practice race's hints, the Tutorial's (World.cs), which shows and hides them and hides the
	// whole once the practice is done; GuiControl's heading among them goes at the first touch.
	static void TutorialUI (RectTransform canvas) {
		Tutorial tutorial = Object.FindObjectOfType<Tutorial> ();
		RectTransform hints = Cover ("TutorialUI", canvas);
		tutorial.tutorialObject = hints.gameObject;
		gui.tutorialUI = Cover ("PracticeRace", hints).gameObject;
		gui.TutorialHeading = Label ("TutorialHeading", gui.tutorialUI.transform, 0f, 500f);
		gui.TutorialText = Label ("TutorialText", hints, 0f, 400f);
		gui.TutorialText.gameObject.AddComponent<CanvasGroup> ();
		tutorial.tutorialText = gui.TutorialText;
		tutorial.tutorialHandHold = Picture ("HoldHand", hints, 0f, -300f, 150f, 150f).gameObject.AddComponent<Animator> ();
		tutorial.TutorialLine = Picture ("TutorialLine", hints, 0f, -500f, 600f, 20f).gameObject.AddComponent<Animator> ();
		tutorial.flipTutorialAnimator = Place ("FlipHint", hints, 0f, 300f, 800f, 200f).gameObject.AddComponent<Animator> ();
		gui.tutorialTextAir = Label ("TutorialTextAir", tutorial.flipTutorialAnimator.transform, 0f, 50f);
		gui.tutorialTextAirTxt = Label ("TutorialTextAirTxt", tutorial.flipTutorialAnimator.transform, 0f, -50f);
		tutorial.tutorialComplete = Place ("TutorialComplete", hints, 0f, 200f, 600f, 100f).gameObject.AddComponent<CanvasGroup> ();
	}

	// The templates of the effects GuiControl makes: flying coins and gems, and the level-up burst.
	static void Effects (RectTransform canvas) {
		var particle = (RectTransform)Kit.Obj ("CurrencyParticle", Kit.prefabs, true).transform;
		gui.currencyParticle = particle.gameObject.AddComponent<CurrencyParticle> ();
		gui.currencyParticle.canvas = particle.gameObject.AddComponent<Canvas> ();
		gui.currencyParticle.shadowImage = Picture ("Shadow", particle, 0f, 0f, 60f, 60f);
		gui.currencyParticle.image = Picture ("Image", particle, 0f, 0f, 60f, 60f);
		gui.currencyParticle.targetCurve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (1f, 1f));
		gui.currencyParticle.scaleCurve = new AnimationCurve (new Keyframe (0f, 1f), new Keyframe (1f, 0.6f));
		gui.levelUpEffect = Effect ("LevelUpEffect", canvas, GameEffect.DestroyMethod.Destroy);
	}

	// The loading screen: a bar that fills over two seconds, then the screen fades.
	static void Loading (RectTransform canvas) {
		RectTransform screen = Cover ("LoadingScreen", canvas);
		gui.loadingScreen = screen.gameObject;
		screen.gameObject.AddComponent<CanvasGroup> ();
		Backdrop (screen);
		Label ("Loading", screen, 0f, 100f, "LOADING");
		RectTransform frame = Place ("LoadingBarFrame", screen, 0f, -100f, 600f, 40f);
		gui.loadingBar = Cover ("LoadingBar", frame);
		screen.gameObject.SetActive (false);
	}

	// The in-game console (its log on the debug console panel, which ToggleDebugConsole shows) and the FPS counter.
	static void ConsoleUI (RectTransform canvas) {
		Rennotra.Console console = Kit.Add<Rennotra.Console> ("Console", canvas);
		console.logHolder = Place ("ConsoleLog", gui.debugConsole.transform, 0f, -200f, 1000f, 1200f);
		console.fpsText = Label ("Fps", canvas, -400f, 940f);
		ConsoleLogEntry entry = Place ("LogEntry", console.transform, 0f, 0f, 1000f, 40f).gameObject.AddComponent<ConsoleLogEntry> ();
		entry.background = Picture ("Background", entry.transform, 0f, 0f, 1000f, 40f);
		entry.flashImage = Picture ("Flash", entry.transform, 0f, 0f, 1000f, 40f);
		entry.textField = Label ("Text", entry.transform, 0f, 0f);
		entry.gameObject.SetActive (false);
		console.logEntryTemplate = entry;
	}

	// The debug menu (SetupDebugMenu opens it): tuning sliders, cheats and test buttons, in two
	// columns clear of the screen's centre; and the debug console panel.
	static void DebugMenu (RectTransform canvas) {
		gui.debugConsole = Cover ("DebugConsole", canvas).gameObject;
		gui.debugConsloeText = Label ("DebugConsoleText", gui.debugConsole.transform, 0f, 600f);
		gui.debugConsole.SetActive (false);

		RectTransform menu = Cover ("DebugMenu", canvas);
		gui.debugMenu = menu.gameObject;
		float y = 850f;
		gui.debugSensitivityText = Label ("DebugSensitivityText", menu, -350f, y);
		gui.debugSensitivitySlider = NewSlider ("DebugSensitivitySlider", menu, -350f, y -= 50f, 500f, 10000f, Var.controlSensitivity, gui, "SetSensitivity");
		gui.debugMaxAngleText = Label ("DebugMaxAngleText", menu, -350f, y -= 60f);
		gui.debugMaxAngleSlider = NewSlider ("DebugMaxAngleSlider", menu, -350f, y -= 50f, 0f, 90f, Pawn.maxAngle, gui, "SetMaxAngle");
		gui.debugAirSensitivityText = Label ("DebugAirSensitivityText", menu, -350f, y -= 60f);
		gui.debugAirSensitivitySlider = NewSlider ("DebugAirSensitivitySlider", menu, -350f, y -= 50f, 100f, 5000f, Var.airControlSensitivity, gui, "SetAirSensitivity");
		gui.debugDragText = Label ("DebugDragText", menu, -350f, y -= 60f);
		gui.debugDragSlider = NewSlider ("DebugDragSlider", menu, -350f, y -= 50f, 0f, 5f, Pawn.drag, gui, "SetDrag");
		gui.debugSpeedMultiplierText = Label ("DebugSpeedMultiplierText", menu, -350f, y -= 60f);
		gui.debugSpeedMultiplierSlider = NewSlider ("DebugSpeedMultiplierSlider", menu, -350f, y -= 50f, 0f, 20f, Pawn.speedMultiplier, gui, "SetSpeedMultiplier");
		gui.debugminSpeedText = Label ("DebugMinSpeedText", menu, -350f, y -= 60f);
		gui.debugMinSpeedSlider = NewSlider ("DebugMinSpeedSlider", menu, -350f, y -= 50f, 0f, 20f, PlayerControl.playerStartingSpeed, gui, "SetMinSpeed");
		gui.debugAccelerationText = Label ("DebugAccelerationText", menu, -350f, y -= 60f);
		gui.debugAccelerationSlider = NewSlider ("DebugAccelerationSlider", menu, -350f, y -= 50f, 0f, 3000f, Pawn.acceleration, gui, "SetAcceleration");
		gui.debugBoostText = Label ("DebugBoostText", menu, -350f, y -= 60f);
		gui.debugBoostSlider = NewSlider ("DebugBoostSlider", menu, -350f, y -= 50f, 0f, 20f, PlayerControl.boostMultiplier, gui, "SetBoost");
		gui.debugTutorialSlowdownText = Label ("DebugTutorialSlowdownText", menu, -350f, y -= 60f);
		gui.debugTutorialSlowdownSlider = NewSlider ("DebugTutorialSlowdownSlider", menu, -350f, y -= 50f, -5f, 5f, ShipSkin.tutorialSlowdown, gui, "SetSlowdown");
		gui.debugJumpMultiplierText = Label ("DebugJumpMultiplierText", menu, -350f, y -= 60f);
		gui.debugJumpMultiplierSlider = NewSlider ("DebugJumpMultiplierSlider", menu, -350f, y -= 50f, 0f, 5f, JumpRamp.jumpBoostMultiplier, gui, "SetJumpBoost");
		gui.disableAdsToggle = NewToggle ("ToggleAds", menu, -350f, y -= 60f, gui, "ToggleAds");
		NewToggle ("TogglePerfectCheat", menu, -350f, y -= 60f, gui, "TogglePerfectCheat");
		NewToggle ("ToggleGodmodeCheat", menu, -350f, y -= 60f, gui, "ToggleGodmodeCheat");
		gui.gdprState = Picture ("GdprState", menu, -350f, y -= 60f, 40f, 40f);

		y = 850f;
		foreach (string method in new[] { "AddCoinsCheat", "AddSecondCurrencyCheat", "AddAllShips", "DebugSkipLevel", "TestBuyButton",
				"ResetProgress", "KetchappPromoShow", "KetchappSquareFetch", "ToggleDebugConsole", "ClearDebugConsole" })
			NewButton (method, menu, 350f, y -= 60f, gui, method);
		NewButton ("PrintDebugConsole", menu, 350f, y -= 60f, gui, "PrintDebugConsole", "test");
		NewButton ("CloseDebugMenu", menu, 350f, y -= 60f, gui.debugMenu, "SetActive", false);
		gui.debugMenu.SetActive (false);
	}

	// A UI object w by h, its centre x, y from its parent's centre.
	static RectTransform Place (string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f) {
		var rect = (RectTransform)Kit.Obj (name, parent, true).transform;
		rect.sizeDelta = new Vector2 (w, h);
		rect.anchoredPosition = new Vector2 (x, y);
		return rect;
	}

	// A UI object covering its parent.
	static RectTransform Cover (string name, Transform parent) {
		var rect = (RectTransform)Kit.Obj (name, parent, true).transform;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		rect.sizeDelta = Vector2.zero;
		return rect;
	}

	// A picture over the whole object that catches the touches beneath it.
	static Image Backdrop (Transform parent) {
		return parent.gameObject.AddComponent<Image> ();
	}

	static Text Label (string name, Transform parent, float x, float y, string text = "") {
		Text label = Place (name, parent, x, y, 400f, 60f).gameObject.AddComponent<Text> ();
		label.raycastTarget = false;
		label.text = text;
		return label;
	}

	static Image Picture (string name, Transform parent, float x, float y, float w, float h) {
		Image picture = Place (name, parent, x, y, w, h).gameObject.AddComponent<Image> ();
		picture.raycastTarget = false;
		return picture;
	}

	// A button that calls method on target (with argument, if given) when clicked, as the scene wires it.
	static Button NewButton (string name, Transform parent, float x, float y, Object target, string method, object argument = null) {
		RectTransform rect = Place (name, parent, x, y, 300f, 50f);
		rect.gameObject.AddComponent<Image> ();
		Button button = rect.gameObject.AddComponent<Button> ();
		if (target != null)
			button.onClick.AddPersistentListener (target, method, argument);
		return button;
	}

	static Slider NewSlider (string name, Transform parent, float x, float y, float min, float max, float value, Object target, string method) {
		RectTransform rect = Place (name, parent, x, y, 300f, 40f);
		rect.gameObject.AddComponent<Image> ();
		Slider slider = rect.gameObject.AddComponent<Slider> ();
		slider.maxValue = max;
		slider.minValue = min;
		slider.value = value;
		slider.onValueChanged.AddPersistentListener (target, method);
		return slider;
	}

	static Toggle NewToggle (string name, Transform parent, float x, float y, Object target, string method) {
		RectTransform rect = Place (name, parent, x, y, 300f, 50f);
		rect.gameObject.AddComponent<Image> ();
		Toggle toggle = rect.gameObject.AddComponent<Toggle> ();
		toggle.isOn = false;
		toggle.onValueChanged.AddPersistentListener (target, method);
		return toggle;
	}

	// An effect template, inactive: its copies (or, when disabled after use, itself) show for a second.
	static GameEffect Effect (string name, Transform parent, GameEffect.DestroyMethod method) {
		GameEffect effect = Place (name, parent, 0f, 0f, 200f, 200f).gameObject.AddComponent<GameEffect> ();
		effect.destroyMethod = method;
		effect.gameObject.SetActive (false);
		return effect;
	}
}
