/*
 * Serializable data records: per-plane save state with per-upgrade progress arrays, and per-plane
 * prices, time, spec and plus values with upgrade costs. Gold rewards are keyed by game mode and
 * mission.
 */
using System;
using UnityEngine;

[Serializable]
public class PLANESAVE
{
  public int state;
  public long finishTime;
  public int[] upgradeState;
  public int[] upgradeStage;
  public long[] upgradeTime;
}

[Serializable]
public class PLANEDATA
{
  public long priceFund;
  public long priceDiamond;
  public long time;
  public float[] spec;
  public float[] plus;
  public UPGRADEDATA[] upgradeData;
}

[Serializable]
public class GOLDREWARD
{
  public int gameMode;
  public int missionID;
  public int percent;
  public int gold;
}

[Serializable]
public class UPGRADEDATA
{
  public long priceFund;
  public long priceDiamond;
  public long time;
}
