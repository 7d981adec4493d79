/*
 * Popup that sells one ship skin, either for real money through The.purchaser or for the second
 * currency. Open previews the skin and fills the price label. BuyBoat charges the currency locally
 * and then calls CompletePurchase. After a buy effect, CompletePurchase either banks the score and
 * resets the game from the game-over state or closes the popup after two seconds. ClosePopup
 * shrinks the graphics, closes the popup and reopens the menu that fits the current game state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuckyPopup : MenuScreen
{
	public UIShipSkin shipSkin;
	public Text buyButtonText;
	public GameObject buyEffect;
	public GameObject graphicsHolder;
	public GameObject gemIcon;
	public ShipSkin duckySkin;
	Vector3 startingScale;
	public GameObject gradient;

	public override void Awake()
	{
		startingScale = graphicsHolder.transform.localScale;
		base.Awake();
	}

	public override void Open(bool useAnimation = true, bool setPreviousMenu = true)
	{
		base.Open(useAnimation, setPreviousMenu);
		graphicsHolder.transform.localScale = startingScale;
		gradient.SetActive(false);
		// Setup runs with tryShip set to true, and the flag is cleared again once the price label
		// is filled in.
		shipSkin.skin.tryShip = true;
		shipSkin.Setup(shipSkin.skin);
		if (shipSkin.skin.buyForRealCurrency) SetPriceString();
		else buyButtonText.text = Rennotra.Math.Math.GetNumberWithSuffix(shipSkin.skin.price, 1, false, Var.suffixSize);
		gemIcon.SetActive(!shipSkin.skin.buyForRealCurrency);
		shipSkin.skin.tryShip = false;
	}
	public void BuyBoat()
	{
		// This branch only hands the purchase string to the purchaser and does not call
		// CompletePurchase itself.
		if (shipSkin.skin.buyForRealCurrency) The.purchaser.BuyBoat(shipSkin.skin.androidPurchaseString);
		else
		{
			// For currency purchases the skin is granted and selected at once, and the game-over
			// buy button is made non-interactable.
			Var.secondCurrency -= shipSkin.skin.price;
			The.shopMenu.BuySkin(shipSkin.skin, false);
			Var.selectedShipName = shipSkin.skin.name;
			The.guiControl.gameOverBuyBoatButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
			CompletePurchase();
		}
	}

	void SetPriceString()
	{
		string priceString = string.Empty;
		priceString = The.purchaser.GetPrice(shipSkin.skin.androidPurchaseString);
		// A null, empty or whitespace-only price falls back to the BUY label.
		if (priceString == null || priceString.Trim() == string.Empty)
			priceString = "BUY";
		buyButtonText.text = priceString;
	}

	public void CompletePurchase()
	{
		buyEffect.SetActive(true);
		// From game over, the round's score is added to totalScore after one second, the graphics
		// shrink over 0.15 s, and only then is the game reset.
		if (The.gameLogic.gameState == GameState.GameOver)
		{
			LeanTween.delayedCall(1, () =>
			{
				Var.totalScore += Var.score;
				Var.score = 0;
				float delay = 0.15f;
				LeanTween.scale(graphicsHolder, Vector3.zero, delay).setEaseOutQuad();
				LeanTween.delayedCall(delay, () =>
				{
					The.guiControl.ResetGame();
				});
			});
		}
		else
		{
			LeanTween.delayedCall(2, () => { ClosePopup(); });
		}
	}

	public void ClosePopup()
	{
		shipSkin.skin.tryShip = false;
		float delay = 0.15f;
		LeanTween.scale(graphicsHolder, Vector3.zero, delay).setEaseOutQuad();
		// Close and the follow-up menu run only after the 0.15 s shrink tween has had time to
		// finish.
		LeanTween.delayedCall(delay, () =>
		{
			Close();
			// The menu that reappears depends on the game state when the delay ends, not when
			// ClosePopup was called.
			if (The.gameLogic.gameState == GameState.GameOver)
			{
				The.guiControl.gameOverMenu.anim.SetTrigger("Open");
			}
			else if (The.gameLogic.gameState == GameState.MainMenu)
			{
				The.guiControl.mainScreen.Open();
			}
		});
	}
}
