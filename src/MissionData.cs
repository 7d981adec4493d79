using UnityEngine;
[CreateAssetMenu(menuName="Mission data")]
public class MissionData : ScriptableObject
{
    /// <summary>
    /// For the three coin mission types, the target is scaled by the earnings multiplier when the
    /// mission is assigned.
    /// </summary>
    public ChallengeType misionType = ChallengeType.TotalFlips; //Type of mission
    public float challangeCompleteValue = 50f; //Target for mission
    public int reward = 10; //Reward secondary currency
}
