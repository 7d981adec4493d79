using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "LuckyFind": the mystery box reward, opened by GuiControl.GameOver after a run in which the box
/// was collected. The player taps the box (OpenBox) to see the gems inside and takes them (Get);
/// the screen then closes and calls GameOver again, which goes on to the missions and the
/// game-over screen.
/// </summary>
public class LuckyFindScreen : MenuScreen
{
	public Text tapToOpenText;
	public Text rewardText;
	public Text getText;
	public GameObject getButton;

	int gems;
	bool opened, paid;

	public override void Awake()
	{
		title.text = Lang.Instance().getWord("LUCKY FIND");
		tapToOpenText.text = Lang.Instance().getWord("TAP TO OPEN");
		getText.text = Lang.Instance().getWord("GET");
		The.luckyFindScreen = this;
		base.Awake();
	}

	/// <summary>
	/// A box holds minSecondReward gems, or with luckyFindExtraGemsChance percent up to
	/// maxSecondReward, and never more than what is left of today's maxDailySecondCurrency.
	/// </summary>
	public override void Open(bool useAnimation = true, bool setPreviousMenu = true)
	{
		base.Open(useAnimation, setPreviousMenu);
		opened = paid = false;
		tapToOpenText.gameObject.SetActive(true);
		rewardText.gameObject.SetActive(false);
		getButton.SetActive(false);

		gems = Mathf.RoundToInt(Var.minSecondReward);
		if (Random.value * 100f < Var.luckyFindExtraGemsChance)
			gems = Random.Range(gems, Var.maxSecondReward + 1);
		gems = Mathf.Clamp(gems, 0, Var.maxDailySecondCurrency - Var.secondCurrencyRecievedDaily);
	}

	public void OpenBox()
	{
		opened = true;
		tapToOpenText.gameObject.SetActive(false);
		rewardText.text = "+" + gems;
		rewardText.gameObject.SetActive(true);
		getButton.SetActive(true);
	}

	/// <summary>
	/// Pays once per opened box, so a second tap while the screen closes gives nothing.
	/// </summary>
	public void Get()
	{
		if (!opened || paid)
			return;
		paid = true;
		Var.secondCurrency += gems;
		Var.secondCurrencyRecievedDaily += gems;
		The.guiControl.StartCoroutine(The.guiControl.CoinFlyEffect(rewardText.transform.position, The.guiControl.SecondaryCurrencyImage.transform, false, Mathf.Min(15, gems), CurrencyType.Secondary));
		The.guiControl.RefreshCurrency();
		Var.SaveData();
		Close();
		The.guiControl.GameOver(The.gameLogic.gameOverType);
	}
}
