/*
 * Unlocks ship skins whose challenge goals are met, and turns challenge types into text and
 * progress numbers. Awake registers the instance as The.challanges, and Start creates
 * unlockedShips, which both check methods append to. Both checks scan The.gameLogic.shipSkins,
 * skip ships that are already bought and call the shop's UnlockSkin. The day-streak check compares
 * Var.daysInARow and shows the unlock popups, while the game-over check compares the GetProgress
 * counters. The static helpers read and reset the counters stored in Var.
 */
using UnityEngine;
using System.Collections.Generic;
using Rennotra.Math;

public class Challenges : MonoBehaviour
{
    /// <summary>
    /// Skins unlocked in this session. This class never clears the list, so later checks also see
    /// earlier entries.
    /// </summary>
    public List<ShipSkin> unlockedShips;

    void Awake()
    {
        The.challanges = this;
    }

    // Use this for initialization
    void Start()
    {
        // The check methods need Start to have run, because the list is created only here.
        unlockedShips = new List<ShipSkin>();
    }

    public void CheckPlaysDaysCompleteChallenges()
    {
        // Nothing unlocks before the tutorial is completed.
        if (Var.tutorialCompleted == false)
            return;

        foreach (ShipSkin skin in The.gameLogic.shipSkins)
        {
            // Example: a skin with challengeValue 7 unlocks once Var.daysInARow reaches 7, unless
            // its name is already in Var.boughtShips.
            if (Var.boughtShips.Contains(skin.name) == false && skin.challengeType == ChallengeType.PlayDaysInARow && Var.daysInARow >= skin.challengeValue)
            {
                The.guiControl.shopMenu.UnlockSkin(skin);

                The.guiControl.mainScreen.shopExclamationMark.SetActive(true);
                unlockedShips.Add(skin);
            }
        }

        // The popups fire when unlockedShips has any entry, including entries added earlier by
        // CheckGameOverChallanges.
        if (unlockedShips.Count > 0)
        {
            The.guiControl.ShowUnlockedBoat();
            The.guiControl.ShowCallengeComplete();
        }
    }

    public void CheckGameOverChallanges()
    {
        if (Var.tutorialCompleted == false)
            return;

        foreach (ShipSkin skin in The.gameLogic.shipSkins)
        {
            // Only counter challenges are met here: GetProgress gives 0 for the kinds with no
            // counter (None, the social kinds, days in a row). The popups come at ResetGame.
            double progress = GetProgress(skin.challengeType);
            // Example: a skin that needs 10 wins unlocks when Var.timesWon reaches 10. A zero
            // counter never unlocks a skin, even one whose challengeValue is 0.
            if (Var.boughtShips.Contains(skin.name) == false && progress > 0 && progress >= skin.challengeValue)
            {
                The.guiControl.shopMenu.UnlockSkin(skin);

                The.guiControl.mainScreen.shopExclamationMark.SetActive(true);
                unlockedShips.Add(skin);
            }
        }
    }

    public static string GetDescription(ChallengeType type, double val)
    {
        // A type without a case below keeps the text "Free".
        string description = "Free";

        switch (type)
        {
            case ChallengeType.Wins:
                // val is joined with default double formatting, so 10 gives "Win 10 races".
                description = "Win " + val + " races";
                break;
            case ChallengeType.TotalFlips:
                description = "Do " + val + " flips";
                break;
            case ChallengeType.CoinsTotal:
                description = "Earn " + val + " coins";
                break;
            case ChallengeType.CoinsOnTrack:
                description = "Collect " + val + " coins on the track";
                break;
            case ChallengeType.CoinsFromFlips:
                description = "Get " + val + " coins from flips";
                break;
            case ChallengeType.DoubleFlips:
                description = "Do " + val + " double flips";
                break;
            case ChallengeType.TripleFlips:
                description = "Do " + val + " triple flips";
                break;
            case ChallengeType.Jumps:
                description = "Do " + val + " jumps";
                break;
            case ChallengeType.WaveJumps:
                description = "Do " + val + " jumps on waves";
                break;
            case ChallengeType.RampJumps:
                description = "Do " + val + " jumps on ramps";
                break;
            case ChallengeType.OvertakeOpponents:
                description = "Pass " + val + " opponents";
                break;
            case ChallengeType.BumpOpponents:
                description = "Bump into " + val + " opponents";
                break;
            case ChallengeType.CollectXLuckyFinds:
                description = "Collect " + val + " Lucky Finds";
                break;
            // The social kinds ignore val.
            case ChallengeType.Instagram:
                description = "Follow us on Instagram to unlock this ship!";
                break;
            case ChallengeType.Facebook:
                description = "Like us on Facebook to unlock this ship!";
                break;
            case ChallengeType.Twitter:
                description = "Follow us on Twitter to unlock this ship!";
                break;
            case ChallengeType.None:
                description = string.Empty;
                break;
            case ChallengeType.PlayDaysInARow:
                // Adds the current streak on a second line. For example, a goal of 7 and a streak
                // of 3 give "Play the game 7 days in a row." followed by "Current: 3".
                description = "Play the game " + val + " days in a row.\nCurrent: " + Var.daysInARow;
                break;
            case ChallengeType.GetCrownsXTimes:
                description = "Get the crown " + val + " times";
                break;
            case ChallengeType.ReachFinishXTimes:
                description = "Reach finish line " + val + " times";
                break;
            case ChallengeType.CrashOutXTimes:
                description = "Crash out " + val + " times";
                break;
        }

        return description;
    }

    /// <summary>
    /// Maps each counter-based type to its running total in Var, widened to double.
    /// </summary>
    public static double GetProgress(ChallengeType type)
    {
        switch (type)
        {
            case ChallengeType.Wins:
                return Var.timesWon;
            case ChallengeType.TotalFlips:
                return Var.flipCount;
            case ChallengeType.CoinsTotal:
                return Var.coinsEarned;
            case ChallengeType.CoinsOnTrack:
                return Var.coinsCollectedOnTrack;
            case ChallengeType.CoinsFromFlips:
                return Var.coinsFromFlips;
            case ChallengeType.DoubleFlips:
                return Var.doubleFlips;
            case ChallengeType.TripleFlips:
                return Var.tripleFlips;
            case ChallengeType.Jumps:
                return Var.jumps;
            case ChallengeType.WaveJumps:
                return Var.waveJumps;
            case ChallengeType.RampJumps:
                return Var.rampJumps;
            case ChallengeType.OvertakeOpponents:
                return Var.overtakes;
            case ChallengeType.BumpOpponents:
                return Var.timesBumpedOppenent;
            case ChallengeType.CollectXLuckyFinds:
                return Var.luckyFindCount;
            case ChallengeType.GetCrownsXTimes:
                return Var.crownRecievedTimes;
            case ChallengeType.ReachFinishXTimes:
                return Var.timesFinished;
            case ChallengeType.CrashOutXTimes:
                return Var.timesCrashed;
            default:
                return 0;
        }
    }

    //Set challanges back to default and save them
    public static void ResetChallenges()
    {
        // Zeroes every counter that GetProgress reads, plus secondCurrencyRecievedDaily.
        // Var.daysInARow and Var.boughtShips are left as they are, so streak progress and bought
        // ships remain.
        Var.crownRecievedTimes = 0;
        Var.secondCurrencyRecievedDaily = 0;
        Var.flipCount = 0;
        Var.timesWon = 0;
        Var.timesFinished = 0;
        Var.timesCrashed = 0;
        Var.coinsEarned = 0;
        Var.coinsCollectedOnTrack = 0;
        Var.coinsFromFlips = 0;
        Var.doubleFlips = 0;
        Var.tripleFlips = 0;
        Var.jumps = 0;
        Var.waveJumps = 0;
        Var.rampJumps = 0;
        Var.overtakes = 0;
        Var.timesBumpedOppenent = 0;
        Var.luckyFindCount = 0;
    }
}
