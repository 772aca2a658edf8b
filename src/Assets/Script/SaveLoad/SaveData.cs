/*
 * Serializable plain data for a player's saved progress: currencies, fuel with a timestamp,
 * per-plane and per-campaign records, scene unlocks and an ads flag. It also holds lifetime totals
 * for kills, deaths, missions, survival waves, play time, distance, money and gold flows, and
 * overall percent. There is no logic here.
 */
using UnityEngine;
using System;

[Serializable]
public class GAMESAVE : object{
	
	public long funds;
	public long diamonds;
	public int fuel;
	public long fuelTime;
	public PLANESAVE[] planeSave;
	public CAMPAIGNSAVE[] campaignSave;
	public int[] sceneUnlock;
	public bool isAds;
	
	// total kills
	public long planeKills;
	public long shipKills;
	public long carKills;
	public long buildingKills;
	public long totalDeath;
	// total mission
	public long missionStarts;
	public long missionCompletes;
	public long missionFails;
	// survival waves
	public long maxSurvivalWaves;
	public long maxSurvivalKills;
	public long totalSurvivalWaves;
	public long totalSurvivalKills;
	// total play time
	public double totalPlayTime;
	public double totalDistance;
	
	// money
	public long totalFundsEarned;
	public long totalFundsBuy;
	public long totalFundsSpent;
	
	// gold
	public long totalGoldEarned;
	public long totalGoldBuy;
	public long totalGoldSpent;
	
	// game progress
	public float totalPercent;
	
	/// <summary>
	/// Sets nothing itself, so numbers start at zero, the flag false and the arrays null.
	/// </summary>
	public GAMESAVE() : base() {}
}
