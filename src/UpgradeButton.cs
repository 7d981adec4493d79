/*
 * Runs one shop button that buys a level of an upgrade with Var.totalScore. OnEnable and every
 * purchase call Refresh. Refresh reads the level for the button's type, prices it with
 * Var.GetUpgradePrice, and enables or disables the button depending on whether the player can
 * afford it. A free-upgrade mode swaps in other graphics and makes Refresh return early, so its
 * enabled state stays as set. AddUpgrade raises the level in Var, then refreshes every
 * UpgradeButton in the scene, because one purchase changes what all of them can afford.
 */
using UnityEngine;
using Rennotra.Math;
using UnityEngine.UI;

public enum UpgradeType { FlipBoost, FuelCapacity, Earnings, OfflineEarnings }

public class UpgradeButton : MonoBehaviour
{

    /// <summary>
    /// Holds the button whose free upgrade BuyUpgrade last accepted.
    /// </summary>
    public static UpgradeButton freeUpgBtn;

    public UpgradeType type;
    public Text levelText;
    public Text priceText;
    public CanvasGroup contentsGroup;

    [Header("Graphics")]
    public GameEffect upgradeEffect;
    public Animator iconAnimator;
    public GameObject normalGraphics, freeAdGraphics;

    Button button;
    Animator anim;

    /// <summary>
    /// Cost of the next level, cached by Refresh and checked again in BuyUpgrade.
    /// </summary>
    double price;
    /// <summary>
    /// True from EnableFreeGraphics until BuyUpgrade accepts the free upgrade; while true, Start
    /// pulses and BuyUpgrade spends nothing.
    /// </summary>
    bool hasFreeUpgrade;
    /// <summary>
    /// Stops Enable/DisableFreeGraphics from running twice, and makes Refresh leave the free state
    /// alone.
    /// </summary>
    bool hasUpgradeGraphic;

    void Awake()
    {
        button = GetComponent<Button>();
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        Refresh();
    }

    void Start()
    {
        // OnEnable has already run Refresh, so interactable here means the player can afford the
        // next level.
        if ((button.interactable && Var.lastRaceWasLost) || hasFreeUpgrade)
        {
            StartPulsing();
        }
    }

    public void EnableFreeGraphics()
    {
        if (hasUpgradeGraphic) return;
        // The flag is set before the closing Refresh, so that call returns at once and the button
        // stays interactable even when the player cannot afford it.
        hasUpgradeGraphic = true;
        button.interactable = true;
        anim.SetTrigger("Normal");
        hasFreeUpgrade = true;
        normalGraphics.SetActive(false);
        freeAdGraphics.SetActive(true);
        anim.SetBool("Disabled", false);
        StartPulsing();
        contentsGroup.gameObject.SetActive(false);
        Refresh();
    }

    public void DisableFreeGraphics()
    {
        if (!hasUpgradeGraphic) return;
        // The flag is cleared first so that the closing Refresh works out the price and
        // interactability again.
        hasUpgradeGraphic = false;
        normalGraphics.SetActive(true);
        freeAdGraphics.SetActive(false);
        contentsGroup.gameObject.SetActive(true);
        Refresh();
    }

    void StartPulsing ()
    {
        anim.SetFloat("PulsingAmount", 1);
        // FlipBoost buttons start the Normal state halfway through on layer 0, not at its start.
        if (type == UpgradeType.FlipBoost)
            anim.Play("Normal", 0, .5f);
    }

    public int GetLevel()
    {
        switch (type)
        {
            case UpgradeType.FlipBoost:
                return Var.boostLevel;
            // Uses boostLevel, the same as FlipBoost, so both types show and price the same level.
            case UpgradeType.FuelCapacity:
                return Var.boostLevel;
            case UpgradeType.Earnings:
                return Var.earningLevel;
            case UpgradeType.OfflineEarnings:
                return Var.offlinePointLevel;
        }
        return 1;
    }

    public void Refresh()
    {
        if (hasUpgradeGraphic)
        {
            return;
        }
        // Example: level 3 costs 600, since Var.GetUpgradePrice gives 200 per level.
        price = Var.GetUpgradePrice(GetLevel());

        var bonus = 1f;
        // Only FlipBoost and Earnings change the bonus; other types show 100. Example: level 3
        // gives 0.9 + 0.3 = 1.2, so 120 is formatted before the percent sign.
        switch (type)
        {
            case UpgradeType.FlipBoost:
                bonus = .9f + .1f*GetLevel();
                break;
            case UpgradeType.Earnings:
                bonus = Var.GetEarningsMultiplier(GetLevel());
                break;
        }
        
        levelText.text = Math.GetNumberWithSuffix(100 * bonus, 1) + "%";

        priceText.text = Math.GetNumberWithSuffix(price, 2, false, Var.suffixSize, true);
        // totalScore, not score, is the balance checked here and spent in BuyUpgrade.
        if (Var.totalScore >= price)
        {
            iconAnimator.SetBool("Active", true);
            button.interactable = true;
            anim.SetBool("Disabled", false);
        }
        else
        {
            iconAnimator.SetBool("Active", false);
            button.interactable = false;
            anim.SetBool("Disabled", true);
        }
    }

    public void BuyUpgrade()
    {
        if(hasFreeUpgrade)
        {
            // In free mode nothing is spent. Without a connection an error is shown and the free
            // state is kept; otherwise the flag is cleared and this button is stored without
            // applying a level.
            if(!The.guiControl.CheckInternetConnection())
            {
                The.purchaser.ShowError("Could not connect");
                return;
            }
            hasFreeUpgrade = false;
            freeUpgBtn = this;
            return;
        }
        // Checks against the price cached by the last Refresh before spending.
        if (Var.totalScore >= price)
        {
            Var.totalScore -= price;
            AddUpgrade();
        }
    }

    public void AddUpgrade(bool fromAd = false)
    {
        anim.SetFloat("PulsingAmount", 0);
        switch (type)
        {
            case UpgradeType.FlipBoost:
                Audio.PlayClip(The.sound.upgradeSounds[0], 1);
                Var.boostLevel++;
                // Rises by one for each FlipBoost purchase but never goes past 5.
                Var.timesUpgradedInLevel = Mathf.Min(Var.timesUpgradedInLevel + 1, 5); //started from 0
                break;
            case UpgradeType.FuelCapacity:
                Audio.PlayClip(The.sound.upgradeSounds[0], 1);
                Var.boostLevel++;
                break;
            case UpgradeType.Earnings:
                Audio.PlayClip(The.sound.upgradeSounds[0], 1);
                Var.earningLevel++;
                break;
            case UpgradeType.OfflineEarnings:
                Audio.PlayClip(The.sound.upgradeSounds[0], 1);
                Var.offlinePointLevel++;
                break;
        }
        Vibration.Impact(2);

        // FindObjectsOfType returns only active buttons; each is refreshed because the new balance
        // can change which ones are affordable.
        foreach (UpgradeButton upgrade in FindObjectsOfType<UpgradeButton>())
        {
            upgrade.Refresh();
        }
        The.guiControl.primaryCurrencyText.text = Math.GetNumberWithSuffix(Var.totalScore, 2, false, Var.suffixSize);
        // The effect is spawned under the GUI root, moved to the level text, reparented to this
        // button, then activated.
        var effect = Instantiate<GameEffect>(upgradeEffect, The.guiControl.transform).transform;
        effect.position = levelText.transform.position;
        effect.parent = transform;
        effect.gameObject.SetActive(true);
        // Does something only while the free graphics are shown: it restores the normal look and
        // runs Refresh again.
        DisableFreeGraphics();
    }
}
