/*
 * Serializable wrapper that holds the mission save array as a single object.
 */
using System;
using UnityEngine;
using Rennotra.Math;

[Serializable]
public class CurrentMissions
{
    public MissionSaveData[] missions;

    public CurrentMissions(MissionSaveData[] missions)
    {
        this.missions = missions;
    }
}
