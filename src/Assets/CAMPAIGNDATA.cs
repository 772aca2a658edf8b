/*
 * Plain serializable containers for campaign settings: per-mission data in a list, saved
 * per-mission state integers, and a game mode with mission ID pair.
 */
using UnityEngine;
[System.Serializable]
public class CAMPAIGNDATA
{
    public MISSIONDATA[] missionData;
}
[System.Serializable]
public class MISSIONDATA
{
    public string descript;
    public int[] hangerPlanes;
    public long rewardFund;
    public float bonusMul;
    public int fuel;
    public int unlockGold;
    public int sec_weapon;
    public float PV;
}
[System.Serializable]
public class CAMPAIGNSAVE
{
    public int[] missionState;
}
[System.Serializable]
public class SCENEUNLOCK
{
    public int gameMode;
    public int missionID;
}
