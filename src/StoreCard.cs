/*
 * Renders one store offer card from an OfferData. Refresh first hides every optional widget, then
 * turns back on the rewards, piles, background sprites, the layout for the chosen Design, the
 * price button for ButtonType and, for skin offers, a spawned 3D boat. StoreScreen fills data,
 * design, level, isPopular, colorType and buttonType before calling Refresh, so those fields must
 * be set first. Update fades the boat's materials along with the store menu, and LateUpdate keeps
 * a timed free offer locked or claimable. Click routes a press to real-money, gem, ad or free
 * rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCard : MonoBehaviour {

	public CardColorType colorType;

	/// <summary>
	/// Index into coinPiles and gemPiles when an offer grants only one currency, so it must stay
	/// below their lengths whenever those arrays are non-empty.
	/// </summary>
	public int          level;
	public bool isPopular;

	public RectTransform   rect;

	[Header("Design")]
	public Design design;
	/// <summary>
	/// Placeholder whose anchors and offsets buttonHolder copies for Small and Medium cards;
	/// insideButtonRect plays the same part for Wide.
	/// </summary>
	public RectTransform underButtonRect;  // caching this RectTransform values
	public RectTransform insideButtonRect; // caching this RectTransform values
	public RectTransform rewardRect;
	public HorizontalLayoutGroup rewardHorLayoutGroup;

	[Header("Buy Button")]
	public ButtonType buttonType;
	public RectTransform buttonHolder;
	public Button       invisibleBuyButton;
	public Button       normalBuyButton;
	public Button       watchAdButton;
	public Button       buyWithGemsButton;
	public Button       tryNowButton;
	public Button       freeButton;
	public Image        gemIconImage;

	[Header("Info")]
	public Text boatNameText;
	public Text gemsRewardText;
	public GameObject gemsRewardHolder;
	public GameObject rewardSeperator;
	public GameObject rewardBoatSeperator;
	public Text coinsRewardText;
	public GameObject coinsRewardHolder;
	public PowerDescription powerDescription;
	public GameObject exclamationCircle;

	public GameObject timerHolder;
	public Text timerText;

	[Header("Graphics")]
	public Transform  boatGraphics;
	public Transform boatHolder;
	public RectTransform boatContents;

	public Text gemsPriceText;
	public Text   priceText;

	public Image backgroundImage;
	public Image borderImage;

	public GameObject removeAdsGraphics;
	public GameObject[] coinPiles;
	public GameObject[] gemPiles;
	public GameObject gemsAndCoinsPile;

	public GameObject popularGraphics;
	public GameObject bigPopularGraphics;

	/// <summary>
	/// Renderers of the spawned boat that Update fades; cleared at the start of each Refresh so
	/// renderers of a destroyed boat are not kept.
	/// </summary>
	List<MeshRenderer> rends = new List<MeshRenderer>();
	internal OfferData data;

	private Transform spawnedBoat;
	/// <summary>
	/// Static, so it is shared by all cards and holds the buttonHolder of the last card that
	/// granted free gems.
	/// </summary>
	public static Transform currentOffer;
	/// <summary>
	/// LateUpdate starts a countdown only while this is null, so at most one runs per card.
	/// </summary>
	private Coroutine timerCoroutine;


	public enum ButtonType
	{
		Normal,
		Free,
		WatchAd,
		BuyWithGems
	}

	public enum Design {
		Small,
		Medium,
		Wide
	}

	/// <summary>
	/// CanvasGroup alpha does not reach mesh renderers, so the store menu's alpha is copied each
	/// frame into the _Visibility property of every boat material to fade the 3D model with the UI.
	/// </summary>
	void Update(){
		var visibility = The.guiControl.storeMenu.canvasGroup.alpha;
		foreach ( MeshRenderer rend in rends) {
			foreach (Material mat in rend.materials) {
				mat.SetFloat( "_Visibility", visibility);
			}
		}
	}

	public void Refresh() {
		// Cards without data are left untouched; StoreScreen assigns data before the first
		// Refresh.
		if (data == null) {
			return;
		}

		// Everything below is reset first so a repeated Refresh starts from a blank card and no
		// widget from a previous offer stays visible.
		rends.Clear();

		gemsRewardHolder.gameObject.SetActive(false);
		rewardSeperator.SetActive(false);
		rewardBoatSeperator.SetActive(false);
		coinsRewardHolder.gameObject.SetActive(false);
		boatNameText.gameObject.SetActive(false);
		timerHolder.SetActive(false);
		exclamationCircle.gameObject.SetActive(false);
		foreach (GameObject pile in coinPiles)
			pile.SetActive(false);
		foreach (GameObject pile in gemPiles)
			pile.SetActive(false);
		gemsAndCoinsPile.SetActive(false);


		string prefix = string.Empty;
		// Free and watch-ad rewards read as a gain, e.g. 25 gems shows "+25", while paid offers
		// show the plain amount.
		if (buttonType == ButtonType.Free || buttonType == ButtonType.WatchAd) {
			prefix = "+";
		}

		if (data.coins > 0) {
			if (coinsRewardText && coinsRewardHolder) {
				coinsRewardHolder.gameObject.SetActive( true);
				coinsRewardText.text = prefix + data.coins.ToString();
			}
		}

		if (data.gems > 0) {
			if (gemsRewardText && gemsRewardHolder) {
				gemsRewardHolder.gameObject.SetActive( true);
				gemsRewardText.text = prefix + data.gems.ToString();
			}
		}

		if (data.skin != null) {
			boatNameText.text = data.skin.shipTitle.ToUpper();
			boatNameText.gameObject.SetActive ( true);
			// The separator between currency rewards and the boat name appears only when the boat
			// also comes with coins or gems.
			if (data.coins > 0 || data.gems > 0) {
				rewardBoatSeperator.SetActive( true);
			}
		}

		// An offer granting both currencies gets one combined pile; otherwise the pile for its
		// level is shown, e.g. level 2 with only gems turns on gemPiles[2].
		if (data.gems > 0 && data.coins > 0) {
			if (rewardSeperator)
				rewardSeperator.SetActive( true);
			if (gemsAndCoinsPile)
				gemsAndCoinsPile.gameObject.SetActive( true);
		} else {
			if (data.coins > 0) {
				if (coinPiles != null && coinPiles.Length > 0) {
					coinPiles [level].SetActive( true);
				}
			}
			if (data.gems > 0) {
				if (gemPiles != null && gemPiles.Length > 0) {
					gemPiles [level].SetActive( true);
				}
			}
		}

		removeAdsGraphics.SetActive( data.removeAds);

		// The first matching background wins; with no entry for colorType the template's sprites
		// stay.
		foreach (var cardBackground in The.guiControl.storeMenu.cardBackgrounds)  {
			if (cardBackground.color == colorType) {
				backgroundImage.sprite = cardBackground.backgroundSprite;
				borderImage.sprite = cardBackground.borderSprite;
				break;
			}
		}

		// Popular graphics
		popularGraphics.SetActive( false);
		bigPopularGraphics.SetActive( false);

		// Small cards show the small popular badge, Medium and Wide the big one, and only Wide
		// moves the button inside the card instead of under it.
		switch (design) {
		case Design.Small:
			if( isPopular) {
				popularGraphics.SetActive( true);
			}
			rect.sizeDelta = new Vector2(226, 303);
			rewardRect.offsetMin = new Vector2(0, 0);
			rewardRect.offsetMax = new Vector2(0, -46);
			rewardHorLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
			boatContents.anchoredPosition = new Vector2(0, 0);
			boatContents.localScale = Vector3.one;
			SetRectHolder( buttonHolder, underButtonRect);
			break;
		case Design.Medium:
			if( isPopular) {
				bigPopularGraphics.SetActive(true);
			}
			rect.sizeDelta = new Vector2(474, 303);
			rewardRect.offsetMin = new Vector2(0, 0);
			rewardRect.offsetMax = new Vector2(0, -68);
			rewardHorLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
			boatContents.anchoredPosition = new Vector2(0, -15);
			boatContents.localScale = Vector3.one * 0.8f;
			SetRectHolder( buttonHolder, underButtonRect);
			break;
		case Design.Wide:
			if( isPopular) {
				bigPopularGraphics.SetActive(true);
			}
			rect.sizeDelta = new Vector2(722, 321);
			rewardRect.offsetMin = new Vector2(34, 0);
			rewardRect.offsetMax = new Vector2(-261, -26);
			rewardHorLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
			boatContents.anchoredPosition = new Vector2(0, 0);
			boatContents.localScale = Vector3.one;
			SetRectHolder( buttonHolder, insideButtonRect);
			break;
		}

		// Only the four price buttons are reset here, and the switch turns one of them back on for
		// each ButtonType; tryNowButton and invisibleBuyButton are handled separately.
		normalBuyButton.gameObject.SetActive(false);
		watchAdButton.gameObject.SetActive(false);
		buyWithGemsButton.gameObject.SetActive(false);
		freeButton.gameObject.SetActive(false);
		switch (buttonType) {
		case ButtonType.Normal:
			normalBuyButton.gameObject.SetActive(true);
			priceText.text = GetPriceText();
			break;
		case ButtonType.Free:
			freeButton.gameObject.SetActive(true);
			break;
		case ButtonType.WatchAd:
			watchAdButton.gameObject.SetActive(true);
			watchAdButton.interactable = true;
			// invisibleBuyButton is kept in step with the visible button's interactable state.
			invisibleBuyButton.interactable = watchAdButton.interactable;
			break;
		case ButtonType.BuyWithGems:
			buyWithGemsButton.gameObject.SetActive(true);
			gemsPriceText.text = GetPriceText();
			// The balance check runs only for skin offers: with 150 gems and a price of 200 both
			// buttons are disabled and the gem icon turns inactive, while at 200 or more they
			// enable. Without a skin the buttons keep their previous state.
			if (data.skin) {
				if (Var.secondCurrency < data.skin.price) {
					buyWithGemsButton.interactable = false;
					invisibleBuyButton.interactable = false;
					gemIconImage.sprite = The.guiControl.inactiveGemSprite;
				} else {
					buyWithGemsButton.interactable = true;
					invisibleBuyButton.interactable = true;
					gemIconImage.sprite = The.guiControl.activeGemSprite;
				}
			}
			break;
		}

		// The old boat is destroyed before a new one is spawned, so repeated Refresh calls never
		// stack models under boatHolder.
		boatGraphics.gameObject.SetActive(false);
		if (spawnedBoat != null) {
			Destroy( spawnedBoat.gameObject);
		}


		boatHolder.parent.gameObject.SetActive( data.skin != null);
		// Try Now is offered unless the skin is the one the player already uses.
		tryNowButton.gameObject.SetActive( data.skin == null || data.skin.name != The.playerControl.currentSkin.name);

		powerDescription.gameObject.SetActive(false);
		if (data.skin != null) {
			boatGraphics.gameObject.SetActive(true);

			// The copy is placed under boatHolder at the skin's uiOffset with unit scale and no
			// rotation, whatever the prefab's own transform.
			spawnedBoat = Instantiate( data.skin, boatHolder).transform;
			spawnedBoat.localPosition = data.skin.uiOffset;
			spawnedBoat.localScale = Vector3.one;
			spawnedBoat.localRotation = Quaternion.identity;
			foreach (MeshRenderer rend in spawnedBoat.GetComponentsInChildren<MeshRenderer>()) {
				rends.Add( rend);
				// Each part goes to the UI layer and gets the shop's skin shader; render queue
				// 3100 is past Unity's transparent queue of 3000, so the boat draws after ordinary
				// transparent objects.
				rend.gameObject.layer = LayerMask.NameToLayer ("UI");
				foreach (Material mat in rend.materials) {
					mat.shader = The.guiControl.shopMenu.skinModelShader;
					mat.renderQueue = 3100;

				}
			}

			// Only the first power is described, and only when it is a real power rather than
			// BoatPower.Type.None.
			if (data.skin.powers != null && data.skin.powers.Count > 0 && data.skin.powers [0].type != BoatPower.Type.None) {
				powerDescription.gameObject.SetActive(true);
				powerDescription.SetPower( data.skin.powers [0]);
			}
		}
	}

	/// <summary>
	/// For a timed offer, the hours elapsed since the last claim decide the state every frame. With
	/// a 4 hour wait, 4.2 hours shows the exclamation and enables Free, while 3.5 hours shows the
	/// timer, disables the buttons and starts the countdown once.
	/// </summary>
	void LateUpdate() {
		if (data.timedOffer) {
			if( The.guiControl.storeMenu.TimedGemsWaitTimeHours() > data.offerWaitTimeHours) {

				exclamationCircle.SetActive( true);
				timerHolder.SetActive( false);

				freeButton.interactable = true;
				invisibleBuyButton.interactable = true;

			} else {
				timerHolder.SetActive( true);

				freeButton.interactable = false;
				invisibleBuyButton.interactable = false;

				if( timerCoroutine == null) {
					timerCoroutine = StartCoroutine( TimerCoroutine());
				}
			}
		}
	}

	/// <summary>
	/// Builds the button label: the store-provided price for Normal, with "BUY" when the store
	/// returns nothing or blanks; "FREE"; empty for WatchAd; and the skin's gem price or "???" for
	/// BuyWithGems.
	/// </summary>
	string GetPriceText() {
		switch (this.buttonType) {
		case ButtonType.Normal:
			string priceString = The.purchaser.GetPrice( data.purchaseIdAndroid);
			if( priceString == null || priceString.Trim() == string.Empty) {
				priceString = "BUY";
			}
			return priceString;
		case ButtonType.Free:
			return "FREE";
		case ButtonType.WatchAd:

			return string.Empty;

		case ButtonType.BuyWithGems:
			if(data.skin != null) {
				return data.skin.price.ToString();
			}
			return "???";
		}
		return string.Empty;
	}

	void SetRectHolder( RectTransform sourceRect, RectTransform targetRect) {
		// Reparenting comes first so the copied anchors, offsets and position apply in the new
		// parent's space, leaving buttonHolder exactly where the placeholder sits.
		sourceRect.SetParent( targetRect.parent);
		sourceRect.anchorMax = targetRect.anchorMax;
		sourceRect.anchorMin = targetRect.anchorMin;
		sourceRect.offsetMax = targetRect.offsetMax;
		sourceRect.offsetMin = targetRect.offsetMin;
		sourceRect.anchoredPosition3D = targetRect.anchoredPosition3D;
	}

	public void Click() {
		switch (this.buttonType) {
		case ButtonType.Normal:
			string purchaseId = string.Empty;
			purchaseId = data.purchaseIdAndroid;
			// A skin is bought for money only when flagged buyForRealCurrency; otherwise
			// remove-ads and then consumable are tried, and an offer matching none of them does
			// nothing.
			if( data.skin != null) {
				if( data.skin.buyForRealCurrency) {
					The.purchaser.BuyBoat( purchaseId, data.coins, data.gems, buttonHolder);
				}
			} else if (data.removeAds) {
				The.purchaser.BuyRemoveAds( data.coins, data.gems, buttonHolder);
			} else if( data.consumable) {
				The.purchaser.BuyConsumable( purchaseId, data.coins, data.gems, buttonHolder);
			}

			break;
		case ButtonType.Free:
			// A free claim grants the gems and stamps the claim time, then locks this card and
			// shows its timer; the running countdown is stopped before the store menu refreshes.
			currentOffer = this.buttonHolder.transform;
			The.guiControl.GemsForTimeComplete(); 
			The.guiControl.storeMenu.SetGemTime();
			Refresh();
			freeButton.interactable = false;
			invisibleBuyButton.interactable = false;
			timerHolder.SetActive( true);
			exclamationCircle.SetActive( false);

			if( timerCoroutine != null)
				StopCoroutine( timerCoroutine);
			The.guiControl.storeMenu.Refresh();
			break;

		case ButtonType.WatchAd:
			WatchAd ();
			break;

		case ButtonType.BuyWithGems:
			// The balance is checked again because it may have changed since the last Refresh; the
			// bought skin becomes the selected one and is set up to play.
			if( data.skin && Var.secondCurrency >= data.skin.price) {
				The.guiControl.shopMenu.BuySkin( data.skin, true);
				The.guiControl.shopMenu.currentSkin = data.skin;
				The.guiControl.shopMenu.SelectBoatToPlay();
			}
			break;
		}
	}

	public void WatchAd() {
		// Both ad paths need a connection; without one an error is shown and nothing else happens.
		if( !The.guiControl.CheckInternetConnection()) {
			The.purchaser.ShowError( "Could not connect");
			return;
		}

		// Gems for ad
		if (data.skin == null) {

			// An offer without a skin pays gems for the ad; an offer with a skin lets the player
			// try that boat instead.
			currentOffer = this.buttonHolder.transform;
			The.guiControl.GemsForAds ();
			Refresh ();
			return;
		}

		// Skin for ad
		The.guiControl.shopMenu.currentSkin = data.skin;
		The.guiControl.shopMenu.TryBoat();
		return;
	}

	IEnumerator TimerCoroutine() {
		// lastGemsTime holds a Windows file time, so FromFileTime replaces the value built by the
		// constructor, and the wait is added to get the moment the reward unlocks.
		long _lastGemsTime = Int64.Parse( PlayerPrefs.GetString( "lastGemsTime", "0"));
		DateTime _rewardTime = new DateTime( _lastGemsTime);
		_rewardTime = DateTime.FromFileTime (_lastGemsTime);
		_rewardTime = _rewardTime.AddHours (data.offerWaitTimeHours);

		while (DateTime.Now.CompareTo ( _rewardTime) < 0) {
			// Shows the remaining time as hh:mm:ss from the span's parts, e.g. unlock at 14:00 and
			// now 12:30:15 gives "01:29:45". WaitForSecondsRealtime ticks once a second whatever
			// the timeScale.
			this.timerText.text = _rewardTime.Subtract( DateTime.Now).Hours.ToString( "00") + ":" + _rewardTime.Subtract( DateTime.Now).Minutes.ToString( "00") + ":" + _rewardTime.Subtract( DateTime.Now).Seconds.ToString( "00");
			yield return new WaitForSecondsRealtime(1);
		}

		// Storing "0" makes TimedGemsWaitTimeHours see a claim centuries ago, capped to 24 hours,
		// so for any wait under 24 hours the offer is claimable after this Refresh.
		PlayerPrefs.SetString( "lastGemsTime", "0");
		this.Refresh();
	}
}
