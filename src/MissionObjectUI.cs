/*
 * Shows one mission row: a description, an old/target progress count, a reward and a two-layer
 * progress bar, and it pays the reward when the target is first reached. SetNewMission or
 * LoadMission fills the challenge fields. Setup then snapshots the previous progress and reads
 * fresh progress, capped at the target, from Challenges.GetProgress. The bar is animated either at
 * once or later through AnimateBar. BarAnim grows maximumSlider from the old fraction to the new
 * one. When the target is crossed, it adds the reward to Var.secondCurrency and pointsGained,
 * starts the coin effect, logs an analytics event and swaps the sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MissionObjectUI : MonoBehaviour
{

	public Text missionDescription; //Description
	public Text completionPercent;
	public Text rewardText;
	public Image gemIcon;

	public ChallengeType challenge;
	[HideInInspector]
	public double challangeCompleteValue;
	[HideInInspector]
	public double challangeCurrentValue;
	/// <summary>
	/// Holds the progress shown before the latest Setup, so the bar can animate from it to
	/// challangeCurrentValue.
	/// </summary>
	[HideInInspector]
	public double challangeOldValue;

    /// <summary>
    /// Set when BarAnim pays out, or when Setup finds the old progress already at target; BarAnim
    /// checks it so a row pays only while it is false.
    /// </summary>
    [HideInInspector]
    public bool complete = false;
    public RectTransform distanceFillArea;
    public RectTransform distanceSlider;
    public RectTransform maximumSlider;

    [Header("graphics")]
    public Image frame;
    public Sprite completeFrameSprite;
    public Sprite inProgressFrameSprite;
    public Image endButton;
    public Sprite completeEndBtnSprite;
    public Sprite inProgressEndBtnSprite;
    public GameObject fillBar;
    public Sprite inProgressBarSprite;

    public GameObject inProgressObjects;
    public GameObject completedObjects;

    [HideInInspector]
    public int reward;

    private int missionNumber;

	public void Setup(int id, bool animate = true)
	{
        // Copying current to old before reading new progress exposes the gain; a second Setup with
        // no progress change gives old equal to current, so there is no sound and no fill.
        challangeOldValue = challangeCurrentValue;
        SetDistanceSlider((float)(challangeOldValue / challangeCompleteValue), distanceSlider);
        missionNumber = id;

        completionPercent.text = challangeOldValue.ToString("F0") + "/" + challangeCompleteValue.ToString("F0");
        rewardText.text = reward.ToString("F0");
        // Math.Min caps overshoot, e.g. target 50 with progress 73 stores 50.
        challangeCurrentValue = Math.Min(challangeCompleteValue, Challenges.GetProgress(challenge));
        // maximumSlider starts empty; BarAnim later sets it to the old fraction and grows it.
        SetDistanceSlider(0, maximumSlider);

        // Only the old progress decides completion here, so a target reached this session stays
        // incomplete until BarAnim pays it.
        if(challangeOldValue >= challangeCompleteValue)
            complete = true;

        if (animate)
                AnimateBar();

        SetCompletionState();

        missionDescription.text = Challenges.GetDescription(challenge, challangeCompleteValue);
	}

    public void AnimateBar()
    {
        completionPercent.text = challangeCurrentValue.ToString("F0") + "/" + challangeCompleteValue.ToString("F0");
           StartCoroutine(BarAnim((float)(challangeOldValue / challangeCompleteValue), Mathf.Clamp01((float)(challangeCurrentValue / challangeCompleteValue))));
      
    }

    IEnumerator BarAnim(float oldVal, float newVal)
    {
        SetDistanceSlider(oldVal, distanceSlider);
        SetDistanceSlider(oldVal, maximumSlider);

        // The pause before filling uses real time, while the loop below advances with
        // Time.deltaTime.
        yield return new WaitForSecondsRealtime(The.missionScreen.animTime);
        if (oldVal != newVal)
            Audio.PlayClip(The.sound.getCrown);
        float _t = 0;
        while(_t < 1)
        {
            var _progress = Mathf.Lerp(oldVal, newVal, The.missionScreen.curve.Evaluate(_t));
            SetDistanceSlider(_progress, maximumSlider);
            // _t runs from 0 to 1 over animTime seconds, e.g. about 15 frames for 0.25 s at 60
            // fps, and each frame samples curve to ease the lerp.
            _t += Time.deltaTime / The.missionScreen.animTime;
            yield return null;
        }

        // Reaching the target triggers payment, and complete blocks a second payment when the bar
        // animates again.
        if(challangeCurrentValue >= challangeCompleteValue && !complete)
        {
            complete = true;
            Var.secondCurrency += reward;
            The.missionScreen.pointsGained += reward;

            StartCoroutine(The.missionScreen.CoinFlyEffect(gemIcon.transform.position, reward));

            The.guiControl.UnhideCurrency();

            yield return new WaitForSeconds(2f);

            SetCompletionState();

            The.guiControl.HideCurrency();

            var _completeData = new Dictionary<string, object>
            {
                { "Set number", Var.missionsSeen },
                { "Mission number", missionNumber.ToString() },
                { "Mission objective", challenge.ToString() }
            };
            // Custom event carrying the set counter, the 1-based row number given to Setup and the
            // challenge name.
            Analytics.CustomEvent("mission_completed", _completeData);

            // Outside the main menu, each payout also checks whether every row is now complete.
            if(The.gameLogic.gameState != GameState.MainMenu)
                CheckAllComplete();
        }
    }

    private void SetDistanceSlider(float value, RectTransform slider)
    {
        // Maps 0..1 to a right offset running from minus the fill area's width up to 0; e.g. width
        // 300 and value 0.5 gives -150. Mathf.Lerp clamps values outside 0..1.
        slider.offsetMax = new Vector2(Mathf.Lerp(-distanceFillArea.rect.width, 0, value), 0);
    }

    void SetCompletionState()
    {
        if (complete)
        {
            frame.sprite = completeFrameSprite;
            endButton.sprite = completeEndBtnSprite;
            endButton.color = new Color(1, 1, 1, 0.25f);
        }
        else
        {
            frame.sprite = inProgressFrameSprite;
            endButton.sprite = inProgressEndBtnSprite;
            endButton.color = new Color(1, 1, 1, 0.5f);
        }

        completedObjects.SetActive(complete);
        inProgressObjects.SetActive(!complete);
        fillBar.SetActive(!complete);
    }

    private void CheckAllComplete()
    {
        bool allComplete = true;
        foreach(var m in The.missionScreen.missions)
        {
            if (!m.complete)
            {
                allComplete = false;
                break;
            }
        }

        // The effect's active flag acts as a guard, so the camera effect fires only while the
        // effect is inactive.
        if (allComplete && !The.missionScreen.allCompleteEffect.activeSelf)
        {
            The.missionScreen.allCompleteEffect.SetActive(true);
            The.gameCamera.FinishlineEffects();
        }
    }

    public void SetNewMission(MissionData mission)
    {
        challenge = mission.misionType;
        challangeCompleteValue = mission.challangeCompleteValue;
        // Coin challenges scale the target by the earnings multiplier (at least 1) and round it;
        // e.g. base 50 with multiplier 2.5 becomes 125.
        if(challenge == ChallengeType.CoinsFromFlips || challenge == ChallengeType.CoinsOnTrack || challenge == ChallengeType.CoinsTotal)
            challangeCompleteValue = Math.Round(Mathf.Max(1f,  Var.GetEarningsMultiplier(Var.earningLevel)) * (double)mission.challangeCompleteValue);
        challangeCurrentValue = 0;
        reward = mission.reward;
        complete = false;
    }

    public void LoadMission(MissionSaveData mission)
    {
        challenge = mission.challenge;
        challangeCompleteValue = mission.challangeCompleteValue;
        // Saved data carries only the target, so current progress always comes fresh from
        // Challenges, capped at the target.
        challangeCurrentValue = Math.Min( challangeCompleteValue, Challenges.GetProgress(challenge));
        complete = mission.complete;
        reward = mission.reward;
    }

}
