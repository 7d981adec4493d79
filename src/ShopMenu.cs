/*
 * Runs the ship shop screen. Open loads shop data, and Refresh builds one UIShipSkin per visible
 * ship in an infinite scroll list. LateUpdate follows the scroll list's closest element, and
 * RefreshShipInfo rebuilds the button, description and position dot for it. PressBuyButton leads
 * to BuySkin and UnlockSkin, which add the ship name to Var.boughtShips and save. Close destroys
 * the entries, saves, and lights the main screen's exclamation mark when an unbought ship is
 * affordable; currentSkin and currentUISkin are the selection every handler reads.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Soomla.Store;
using UnityEngine.Events;
using UnityEngine.Analytics;
using ProgressBar.Examples;

/// <summary>
/// Serializable holder for a list of bought ship names.
/// </summary>
[System.Serializable]
public class ShopData
{
	public List<string> boughtShips;
}

public class ShopMenu : MenuScreen
{
	/// <summary>
	/// Pairs a power type with its icon in the inspector; OnValidate fills Name so list rows show
	/// the type.
	/// </summary>
	[System.Serializable]
	public class PowerIcon
	{
		[HideInInspector]
		public string Name;
		public BoatPower.Type powerType;
		public Sprite icon;
	}

	[Header("Shop")]
	public Text playTxt;
	public Text shipCountText;
	public Text distanceText;
	public CanvasGroup shipCanvasGroup;
	public Shader skinModelShader;
	/// <summary>
	/// Clones made by Refresh, in list order; their indexes place the position dot.
	/// </summary>
	List<UIShipSkin> generatedSkins = new List<UIShipSkin>();
	public UIShipSkin skinTemplate;
	public InfiniScrollRect scrollRect;
	int shipCount = 0;
	/// <summary>
	/// Index of the last shown entry, which UpdatePositionBar uses to detect a wrap between the two
	/// ends.
	/// </summary>
	int previousPosition = 1;
	public RectTransform positionBar;
	public RectTransform positionDot;
	public Animator exclamationMark;
	public Text middleText;
	public Material unlockedMaterial;
	public Material lockedMaterial;
	internal ShipSkin currentSkin;
	UIShipSkin currentUISkin;
	Vector2 distanceDotTarget;
	public PowerIcon[] powerIcons;

	/// <summary>
	/// Static, so it can be read without a shop instance; Open clears it.
	/// </summary>
	public static bool hasNewShips;

	[Header("Buy button")]
	public Button button;
	public GameObject coinIconHolder;
	public Image coinIcon;
	public Sprite activeCoinSprite;
	public Sprite inactiveCoinSprite;
	public Sprite playBtn;
	public Sprite playPressedBtn;
	public Text priceText;
	public GameObject playButtonContent;
	public GameObject buyButtonContent;
	public GameObject tryButton;
	public GameObject playButton;

	[Header("Social button")]
	public GameObject socialButtonContent;
	public Text socialText;
	public Image socialIcon;
	public Sprite twitterBtn;
	public Sprite twitterPressedBtn;
	public Sprite facebookIcon;
	public Sprite twitterIcon;
	public Sprite instagramIcon;
	public Sprite facebookBtn;
	public Sprite facebookPressedBtn;
	public Sprite instagramBtn;
	public Sprite instagramPressedBtn;
	/// <summary>
	/// Texts are set before base.Awake. The template is hidden so only its clones show in the list.
	/// </summary>
	public override void Awake ()
	{
		playTxt.text = Lang.Instance().getWord("PLAY");

		title.text = Lang.Instance().getWord("BOAT COLLECTION");

		base.Awake();
		skinTemplate.gameObject.SetActive(false);
	}

	void LateUpdate ()
	{
		// Entries are compared by skin name, so RefreshShipInfo runs once per change of entry, not
		// every frame. The dot moves 7·Δt of the remaining distance each frame.
		if (scrollRect.closestElement != null && scrollRect.closestElement.gameObject)
		{
			UIShipSkin newSkin = scrollRect.closestElement.gameObject.GetComponent<UIShipSkin>();

			if (!currentSkin || newSkin.skin.name != currentSkin.name)
			{
				currentUISkin = newSkin;
				currentSkin = newSkin.skin;
				RefreshShipInfo();
			}
			positionDot.anchoredPosition = Vector2.Lerp(positionDot.anchoredPosition, distanceDotTarget, Time.deltaTime * 7);
		}
	}

	/// <summary>
	/// Dot x = index × (bar width − dot width) / (shipCount − 1) + dot width / 2, which puts the
	/// first entry at the left end and the last at the right. For example, with bar 300, dot 20, 5
	/// ships and index 2: 2 × 280 / 4 + 10 = 150. IndexOf gives −1 for a skin not in
	/// generatedSkins.
	/// </summary>
	public void UpdatePositionBar (UIShipSkin skin)
	{
		int skinIndex = generatedSkins.IndexOf(skin);
		distanceDotTarget = new Vector2(skinIndex * (positionBar.sizeDelta.x - positionDot.sizeDelta.x) / (shipCount - 1) + positionDot.sizeDelta.x / 2f, positionDot.anchoredPosition.y);
		// A wrap from last to first (or from first to last, below) jumps the dot to the new end
		// instead of sliding it across the whole bar.
		if (skinIndex == 0 && previousPosition == shipCount - 1)
		{
			positionDot.anchoredPosition = new Vector2(positionDot.sizeDelta.x / 2f, positionDot.anchoredPosition.y);
		}
		if (skinIndex + 1 == shipCount && previousPosition == 0)
		{
			positionDot.anchoredPosition = new Vector2(positionBar.sizeDelta.x - positionDot.sizeDelta.x / 2f, positionDot.anchoredPosition.y);
		}
		previousPosition = skinIndex;
	}

	public override void Open (bool useAnimation = true, bool setPreviousMenu = true)
	{
		base.Open(useAnimation, setPreviousMenu);

		hasNewShips = false;
		// Shop data must be loaded before Refresh, which reads Var.boughtShips to choose the
		// visible ships and the scroll target.
		Var.LoadShopData();
		Refresh();
		The.guiControl.HideProgressBar();
		exclamationMark.gameObject.SetActive(false);
		AnalyticsEvent.StoreOpened(StoreType.Premium, null);
		RefreshShipInfo();
	}

	public override void Close (bool useAnimation = true)
	{
		base.Close(useAnimation);
		ClearSkins();
		Var.SaveShopData();
		The.guiControl.UnhideProgressBar();

		bool showExclamation = false;
		// Stops at the first unbought ship whose price fits Var.secondCurrency, scanning every
		// ship in The.gameLogic.shipSkins.
		foreach (ShipSkin ship in The.gameLogic.shipSkins)
		{
			if (!Var.boughtShips.Contains(ship.name) && Var.secondCurrency >= ship.price)
			{
				showExclamation = true;
				break;
			}
		}

		The.guiControl.mainScreen.shopExclamationMark.SetActive(showExclamation);
	}

	/// <summary>
	/// Unlocks without charging. The effect plays on currentUISkin, the entry in view, not on one
	/// looked up from skin.
	/// </summary>
	public void BuySkinAfterSocial (ShipSkin skin)
	{
		Audio.PlayClip(The.sound.socialUnlock);

		UnlockSkin(skin);

		currentUISkin.Unlock();
		RefreshShipInfo();
	}

	public void SelectBoatToPlay ()
	{
		SwitchSkin(currentSkin);
		The.guiControl.mainScreen.Open();
		Vibration.Impact(0, false);
		// An owned ship becomes the saved selectedShipName; an unowned one, reached through the
		// try flow, only sets tempSelectedShip.
		if (Var.boughtShips.Contains(currentSkin.name))
		{
			Var.selectedShipName = currentSkin.name;
		}
		else
		{
			Var.tempSelectedShip = currentSkin.name;
		}
		Var.SaveData();
	}

	public void PressBuyButton ()
	{
		Audio.PlayClip(The.sound.click);
		if (!currentSkin)
		{
			return;
		}
		// For an owned ship this acts as the play button. Social challenges only store the skin in
		// guiControl.skinToUnlock, and real-money ships go to the purchaser with
		// androidPurchaseString. Coin-priced ships are bought only when affordable, otherwise
		// nothing happens; the info is refreshed in every case.
		if (Var.boughtShips.Contains(currentSkin.name))
		{
			SelectBoatToPlay();
		}
		else
		{
			// Process the action according to its challenge type
			switch (currentSkin.challengeType)
			{
				case ChallengeType.Instagram:
				The.guiControl.skinToUnlock = currentSkin;
				break;

				case ChallengeType.Facebook:
				The.guiControl.skinToUnlock = currentSkin;
				break;

				case ChallengeType.Twitter:
				The.guiControl.skinToUnlock = currentSkin;
				break;

				default:
				if (currentSkin.buyForRealCurrency)
				{
					The.purchaser.BuyBoat(currentSkin.androidPurchaseString);
				}
				else if (Var.secondCurrency >= currentSkin.price)
				{
					currentUISkin.Unlock();
					BuySkin(currentSkin, true);
				}
				break;
			}
		}
		RefreshShipInfo();
	}

	/// <summary>
	/// Static name of the ship being tried, kept so TryBoatSelected can find that ship again after
	/// a game over.
	/// </summary>
	public static string tryBoat = null;
	public ShipSkin trySkin = null;

	/// <summary>
	/// Records the skin before the rewarded video starts; TryBoatSelected is the callback.
	/// </summary>
	public void TryBoat ()
	{
		tryBoat = currentSkin.name;
		trySkin = currentSkin;
		RewardedVideo.Show("try_boat", TryBoatSelected);
	}

	public void TryBoatSelected ()
	{
		// From the main menu the current skin is tried at once and selected to play. The storeMenu
		// check then returns to the main screen and restores input.
		if (The.gameLogic.gameState == GameState.MainMenu)
		{
			trySkin = currentSkin;
			Var.tempSelectedShip = currentSkin.name;
			if (currentUISkin)
			{
				currentUISkin.Unlock();
			}

			trySkin.tryShip = true;
			trySkin = null;
			RefreshShipInfo();
			The.guiControl.shopMenu.SelectBoatToPlay();
			if (The.guiControl.storeMenu.open)
			{
				The.guiControl.mainScreen.Open();
				The.guiControl.EnableInteractivity();
			}
		}
		else if (The.gameLogic.gameState == GameState.GameOver && tryBoat != null)
		{
			// After a game over the ship is found by name and becomes the temporary selection. The
			// run's score is moved into totalScore, and the game is reset.
			foreach (ShipSkin ship in The.gameLogic.shipSkins)
			{
				if (ship.name == tryBoat)
				{
					trySkin = ship;
					break;
				}
			}

			Var.tempSelectedShip = tryBoat;
			trySkin.tryShip = true;
			Var.totalScore += Var.score;
			Var.score = 0;
			tryBoat = null;
			The.guiControl.ShowBlocker("Connecting..");
			The.guiControl.ResetGame();
		}
	}

	public void ShowUnlockEffect ()
	{
		if (!currentUISkin)
		{
			return;
		}
		currentUISkin.Unlock();
	}

	/// <summary>
	/// No affordability check is made here; PressBuyButton checks before passing true. With false
	/// nothing is charged.
	/// </summary>
	public void BuySkin (ShipSkin targetSkin, bool boughtForGems)
	{
		Audio.PlayClip(The.sound.perfectSound);
		if (boughtForGems)
		{
			Var.secondCurrency -= targetSkin.price;
			The.guiControl.RefreshCurrency();
		}

		Vibration.Notification(IosTapticFeedback.NotificationFeedback.Success);
		The.guiControl.Refresh();

		UnlockSkin(targetSkin);
	}

	public void UnlockSkin (ShipSkin targetSkin)
	{
		if (targetSkin != null)
		{
			// Duplicates are skipped, so analytics fires only on the first unlock. Data is saved
			// even for a null or already-owned ship.
			if (!Var.boughtShips.Contains(targetSkin.name))
			{
				Var.boughtShips.Add(targetSkin.name);
				AnalyticsEvent.ItemAcquired(AcquisitionType.Soft, targetSkin.shipTitle, 1, targetSkin.name);
			}
		}

		Var.SaveShopData();

		// Entries are refreshed only while the shop is open, since Close destroys them.
		if (open)
		{
			foreach (UIShipSkin skin in generatedSkins)
			{
				skin.Refresh();
			}
		}

		The.guiControl.UpdateOfflineCoinsPerH();
	}

	public UIShipSkin CreateShopObject (Transform parent, ShipSkin ship, CanvasGroup CGroup = null)
	{
		// The local transform is reset so the clone sits unscaled at the parent's origin. The
		// template is inactive, so the clone must be activated. Naming it after the ship lets
		// Refresh find it by name.
		UIShipSkin newSkin = Instantiate(skinTemplate, parent);
		newSkin.transform.localPosition = Vector3.zero;
		newSkin.transform.localRotation = Quaternion.identity;
		newSkin.transform.localScale = Vector3.one;
		newSkin.gameObject.SetActive(true);
		if (CGroup != null)
		{
			newSkin.parentCanvas = CGroup;
		}
		newSkin.gameObject.name = ship.name;
		newSkin.Setup(ship);
		return newSkin;
	}

	public void Refresh ()
	{
		ClearSkins();
		shipCount = 0;
		// Defaults to the player's current skin. The equality test below holds only until the
		// first match, so the first unbought, affordable, coin-priced, non-social ship becomes the
		// scroll target.
		string scrollTarget = The.playerControl.currentSkin.gameObject.name;

		foreach (ShipSkin ship in The.gameLogic.shipSkins)
		{
			// Secret ships appear only once bought; shipCount counts only the entries shown.
			if (!ship.isSecret || Var.boughtShips.Contains(ship.name))
			{
				shipCount++;
				if (!Var.boughtShips.Contains(ship.name) && 
					Var.secondCurrency >= ship.price && !ship.buyForRealCurrency && 
					scrollTarget == The.playerControl.currentSkin.gameObject.name && 
					  ship.challengeType != ChallengeType.Facebook &&
					  ship.challengeType != ChallengeType.Twitter && 
					  ship.challengeType != ChallengeType.Instagram)
				{
					scrollTarget = ship.name;
				}
				generatedSkins.Add(CreateShopObject(scrollRect.transform, ship, shipCanvasGroup));
			}
		}

		scrollRect.BuildList();
		scrollRect.scrollSpeed = 0;

		// AdjustElements(false) runs four times before the jump to the target element.
		for (int i = 0; i < 4; i++)
		{
			scrollRect.AdjustElements(false);
		}

		foreach (InfiniScrollRect.ListElement element in scrollRect.listElements)
		{
			if (element.gameObject.name == scrollTarget)
			{
				scrollRect.JumpToElement(element);
				break;
			}
		}

		RefreshShipInfo();

		foreach (UIShipSkin skinObj in generatedSkins)
		{
			skinObj.Refresh();
		}
	}

	public void RefreshShipInfo ()
	{
		// Shows bought over shown, e.g. "3/12"; this line runs even when no skin is current.
		shipCountText.text = Var.boughtShips.Count + "/" + shipCount;
		if (!currentSkin)
		{
			return;
		}

		The.shopMenu.UpdatePositionBar(currentUISkin);

		description.gameObject.SetActive(false);
		if (Var.boughtShips.Contains(currentSkin.name))
		{
			description.text = Lang.Instance().getWord("SHIP UNLOCKED");
		}
		else
		{
			description.text = Challenges.GetDescription(currentSkin.challengeType, currentSkin.challengeValue);
		}
		// Every content group and optional button is hidden first, then the branches below show
		// only what fits this skin.
		playButtonContent.SetActive(false);
		buyButtonContent.SetActive(false);
		socialButtonContent.SetActive(false);

		button.gameObject.SetActive(true);
		middleText.gameObject.SetActive(false);

		tryButton.SetActive(false);
		playButton.SetActive(false);

		bool showExclamation = false;
		
		if (Var.boughtShips.Contains(currentSkin.name))
		{
			playButtonContent.SetActive(true);
			SpriteState st = button.spriteState;
			st.pressedSprite = playPressedBtn;
			button.spriteState = st;
			button.GetComponent<Image>().sprite = playBtn;
			button.interactable = true;
		}
		else
		{
			bool isSocialPromotion = currentSkin.challengeType == ChallengeType.Facebook ||
				currentSkin.challengeType == ChallengeType.Twitter ||
				currentSkin.challengeType == ChallengeType.Instagram;

			button.GetComponent<Image>().sprite = GetBtnSprite(currentSkin.challengeType);
			SpriteState st = button.spriteState;
			st.pressedSprite = GetPressedBtnSprite(currentSkin.challengeType);
			button.spriteState = st;

			Debug.Log("name: " + currentSkin.name + " player: " + The.playerControl.currentSkin.name);

			// Try is offered only for ships with powers that are neither the player's skin nor the
			// temporary selection. When shown, it starts non-interactable.
			tryButton.SetActive(currentSkin.HasPowers() &&
				currentSkin.name != The.playerControl.currentSkin.name && 
				currentSkin.name != Var.tempSelectedShip);
			if (tryButton.activeSelf)
			{
				tryButton.GetComponent<Button>().interactable = false;
			}
			// Play appears for a ship with powers whose tryShip flag TryBoatSelected has set.
			playButton.SetActive(currentSkin.HasPowers() && currentSkin.tryShip);
			if (isSocialPromotion)
			{
				socialButtonContent.SetActive(true);
				socialText.text = GetBtnText(currentSkin.challengeType);
				socialIcon.sprite = GetIcon(currentSkin.challengeType);
				// A social button can be pressed only while a network connection is reachable.
				button.interactable = Application.internetReachability != NetworkReachability.NotReachable;
			}
			else
			{
				buyButtonContent.SetActive(true);
				priceText.text = GetBtnText(currentSkin.challengeType);
				coinIconHolder.SetActive(!currentSkin.buyForRealCurrency);

				if (currentSkin.buyForRealCurrency)
				{
					string price = The.purchaser.GetPrice(currentSkin.androidPurchaseString);
					// Falls back to the localized "BUY" when the purchaser returns no price or
					// only whitespace.
					if (price == null || price.Trim() == string.Empty)
					{
						price = Lang.Instance().getWord("BUY");
					}
					priceText.text = price;
				}
				else if (Var.secondCurrency >= currentSkin.price)
				{
					showExclamation = true;
				}
				// Real-money ships stay pressable whatever the coin balance; the exclamation only
				// marks affordable coin-priced ships.
				if (Var.secondCurrency >= currentSkin.price || currentSkin.buyForRealCurrency)
				{
					coinIcon.sprite = activeCoinSprite;
					button.interactable = true;
				}
				else
				{
					coinIcon.sprite = inactiveCoinSprite;
					button.interactable = false;
				}
			}
		}

		if (showExclamation)
		{
			exclamationMark.gameObject.SetActive(true);
		}
		else
		{
			exclamationMark.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Non-social types fall back to the coin sprite; the two button-sprite lookups below fall back
	/// to the play sprites in the same way.
	/// </summary>
	Sprite GetIcon (ChallengeType type)
	{
		switch (type)
		{
			case ChallengeType.Instagram:
				return instagramIcon;

			case ChallengeType.Facebook:
				return facebookIcon;

			case ChallengeType.Twitter:
				return twitterIcon;

			default:
				return activeCoinSprite;
		}
	}

	Sprite GetBtnSprite (ChallengeType type)
	{
		switch (type)
		{
			case ChallengeType.Instagram:
			return instagramBtn;

			case ChallengeType.Facebook:
			return facebookBtn;

			case ChallengeType.Twitter:
			return twitterBtn;

			default:
			return playBtn;
		}
	}

	/// <summary>
	/// The default case formats currentSkin.price with a suffix and also writes it into priceText.
	/// </summary>
	string GetBtnText (ChallengeType type)
	{
		switch (type)
		{
			case ChallengeType.Instagram:
				return "FOLLOW";

			case ChallengeType.Facebook:
				return "LIKE";

			case ChallengeType.Twitter:
				return "FOLLOW";

			default:
				float price = currentSkin.price;
				string numberWithSuffix = Rennotra.Math.Math.GetNumberWithSuffix(price, 1, false, Var.suffixSize, false);
				priceText.text = numberWithSuffix;
				return numberWithSuffix;
		}
	}

	Sprite GetPressedBtnSprite(ChallengeType type)
	{
		switch (type)
		{
			case ChallengeType.Instagram:
				return instagramPressedBtn;

			case ChallengeType.Facebook:
				return facebookPressedBtn;

			case ChallengeType.Twitter:
				return twitterPressedBtn;

			default:
				return playPressedBtn;
		}
	}

	void SwitchSkin (ShipSkin newSkin)
	{
		The.playerControl.SetSkin(newSkin);

		// The chance is a percentage: with mysteryBoxPowerChance 25, the run is marked when
		// Random.value × 100 ≤ 25, about one time in four.
		if (newSkin.HasSpecificPower(BoatPower.Type.LuckyFind))
		{
			Var.mysteryBoxRun = Var.mysteryBoxPowerChance >= Random.value * 100f;
			Debug.LogError("Mystery box run: " + Var.mysteryBoxRun);
		}

		// Lifts the player to y = 2 and fires Appear on the animator of the skin SetSkin
		// installed.
		Vector3 pos = The.playerControl.transform.position;
		pos.y = 2;
		The.playerControl.transform.position = pos;
		The.playerControl.currentSkin.animator.SetTrigger("Appear");
	}

	/// <summary>
	/// Editor only: labels each PowerIcon with its type name outside play mode.
	/// </summary>
	void OnValidate()
	{
		if (!Application.isPlaying)
		{
			foreach (PowerIcon power in powerIcons)
			{
				power.Name = power.powerType.ToString();
			}
		}
	}

	public void ClearSkins ()
	{
		// With no entries the scroll rect is left untouched. Otherwise the objects are destroyed
		// and both lists are emptied together.
		if (generatedSkins == null || generatedSkins.Count == 0)
		{
			return;
		}

		foreach (UIShipSkin skinObj in generatedSkins)
		{
			Destroy(skinObj.gameObject);
		}
		generatedSkins.Clear();
		scrollRect.RemoveAllElements();
	}
}
