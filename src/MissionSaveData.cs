/*
 * Serializable snapshot of one mission row holding its challenge, target, completion flag and
 * reward; current progress is not stored.
 */
using System;

[Serializable]
public class MissionSaveData
{
    public ChallengeType challenge;
    public double challangeCompleteValue;
    public bool complete;
    public int reward;

    public MissionSaveData(ChallengeType challenge, double challangeCompleteValue, bool complete, int reward)
    {
        this.challenge = challenge;
        this.challangeCompleteValue = challangeCompleteValue;
        this.complete = complete;
        this.reward = reward;
    }
}
