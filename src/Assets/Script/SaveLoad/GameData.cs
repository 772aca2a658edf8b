/*
 * Holds the game's fixed tables and the player's save as shared static state. Init fills the
 * plane, campaign, gold-reward and map-unlock tables. LoadGame must follow it, because a new save
 * sizes its plane, campaign and map arrays from those tables. The save travels as JSON with fields
 * included and is kept in game.sav under the persistent data path. GameSaveToBytes and
 * BytesToGameSave carry the same JSON as bytes, and the latter also writes the file at once.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.Json;

public static class GameData {

	public static GAMESAVE gameSave;
	public static CAMPAIGNDATA[] campaignData;
	public static PLANEDATA[] planeData;
	public static GOLDREWARD[] goldReward;
	public static SCENEUNLOCK[] sceneUnlock;
	public static int maxFuel = 20;
	public static long fuelTicks = 10 * TimeSpan.TicksPerMinute;	// one fuel comes back every 10 minutes

	/// <summary>
	/// IncludeFields makes System.Text.Json read and write public fields, which it skips by
	/// default.
	/// </summary>
	static JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public static void Init () {
		// Planes by id: price (funds), minutes to build, specs (power, agility, armor, firepower), funds of the first upgrade.
		// PV = 25 x sum of the specs; an upgrade stage adds 0.04 to each spec (PV +4), five stages.
		planeData = new PLANEDATA[14];
		planeData [0] = NewPlane (0, 0, new float[]{ 0.30f, 0.30f, 0.30f, 0.30f }, 2000);				// PV 30, owned at start
		planeData [1] = NewPlane (15000, 10, new float[]{ 0.34f, 0.30f, 0.32f, 0.32f }, 2500);			// 32
		planeData [2] = NewPlane (25000, 20, new float[]{ 0.36f, 0.38f, 0.34f, 0.36f }, 3000);			// 36
		planeData [3] = NewPlane (40000, 30, new float[]{ 0.42f, 0.36f, 0.40f, 0.42f }, 4000);			// 40
		planeData [4] = NewPlane (60000, 45, new float[]{ 0.44f, 0.46f, 0.42f, 0.44f }, 5000);			// 44
		planeData [5] = NewPlane (100000, 90, new float[]{ 0.52f, 0.46f, 0.52f, 0.50f }, 8000);			// 50
		planeData [6] = NewPlane (130000, 120, new float[]{ 0.54f, 0.56f, 0.52f, 0.54f }, 10000);		// 54
		planeData [7] = NewPlane (170000, 180, new float[]{ 0.60f, 0.54f, 0.58f, 0.60f }, 13000);		// 58
		planeData [8] = NewPlane (220000, 240, new float[]{ 0.62f, 0.64f, 0.60f, 0.62f }, 16000);		// 62
		planeData [9] = NewPlane (280000, 300, new float[]{ 0.68f, 0.62f, 0.66f, 0.68f }, 20000);		// 66
		planeData [10] = NewPlane (400000, 360, new float[]{ 0.80f, 0.82f, 0.78f, 0.80f }, 0);			// 80, no upgrade
		planeData [11] = NewPlane (500000, 420, new float[]{ 0.86f, 0.82f, 0.86f, 0.86f }, 0);			// 85, no upgrade
		planeData [12] = NewPlane (600000, 480, new float[]{ 0.90f, 0.92f, 0.88f, 0.90f }, 0);			// 90, no upgrade
		planeData [13] = NewPlane (80000, 60, new float[]{ 0.50f, 0.48f, 0.46f, 0.48f }, 6000);			// 48

		// Campaigns: hangar planes by part of the campaign, PV, secondary weapon (as the mission texts say: 0 guns, 1 rockets, 2 torpedo, 3 bombs), fuel by half, first reward and its step, first unlock price
		campaignData = new CAMPAIGNDATA[3];
		// With two hangar groups over ten missions, mission i takes group i*2/10: missions 0 to 4
		// offer plane 0, and missions 5 to 9 offer planes 0, 1 and 2. Rewards run 2000, 2500 and
		// on up to 6500 funds.
		campaignData [0] = NewCampaign (new int[][]{ new int[]{ 0 }, new int[]{ 0, 1, 2 } },
			new float[]{ 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
			new int[]{ 0, 0, 0, 0, 0, 1, 3, 2, 0, 1 }, new int[]{ 1 }, 2000, 500, 5);
		// Fuel {2, 3} splits the twenty missions in halves: missions 0 to 9 take 2 fuel and
		// missions 10 to 19 take 3. Each of the five hangar groups covers four missions.
		campaignData [1] = NewCampaign (new int[][]{ new int[]{ 0, 2, 4 }, new int[]{ 0, 2, 4, 13, 6 }, new int[]{ 2, 4, 13, 6, 8 }, new int[]{ 4, 13, 6, 8, 10 }, new int[]{ 6, 8, 10, 12 } },
			new float[]{ 30, 32, 34, 36, 38, 40, 42, 44, 46, 48, 50, 52, 55, 58, 61, 64, 68, 72, 76, 80 },
			new int[]{ 0, 0, 0, 2, 1, 1, 3, 0, 1, 0, 0, 3, 1, 2, 0, 1, 2, 1, 2, 0 }, new int[]{ 2, 3 }, 5000, 1500, 10);
		campaignData [2] = NewCampaign (new int[][]{ new int[]{ 0, 1, 3 }, new int[]{ 0, 1, 3, 5 }, new int[]{ 1, 3, 5, 7 }, new int[]{ 3, 5, 7, 9 }, new int[]{ 5, 7, 9, 11 } },
			new float[]{ 30, 33, 36, 39, 42, 44, 46, 48, 50, 52, 55, 58, 60, 63, 66, 70, 72, 75, 78, 82 },
			new int[]{ 0, 1, 1, 3, 0, 3, 1, 0, 0, 3, 1, 1, 3, 0, 1, 0, 1, 3, 0, 0 }, new int[]{ 3, 4 }, 6000, 2000, 15);

		// Gold for a campaign's 10th and 20th mission passed (missionID = missions passed - 1)
		goldReward = new GOLDREWARD[5];
		goldReward [0] = NewGoldReward (0, 9, 100, 20);
		goldReward [1] = NewGoldReward (1, 9, 50, 30);
		// Rewards are matched by campaign and missionID, so passing campaign 1's twentieth
		// mission, missionID 19, gives 60 gold.
		goldReward [2] = NewGoldReward (1, 19, 100, 60);
		goldReward [3] = NewGoldReward (2, 9, 50, 30);
		goldReward [4] = NewGoldReward (2, 19, 100, 60);

		// The six maps of survival and free flight: the first is open from the start, the others open by a campaign mission
		sceneUnlock = new SCENEUNLOCK[6];
		sceneUnlock [0] = NewSceneUnlock (-1, -1);
		// Map 1 opens with campaign 0's mission 7, and map 4 opens with campaign 1's mission 14.
		sceneUnlock [1] = NewSceneUnlock (0, 7);
		sceneUnlock [2] = NewSceneUnlock (1, 6);
		sceneUnlock [3] = NewSceneUnlock (2, 6);
		sceneUnlock [4] = NewSceneUnlock (1, 14);
		sceneUnlock [5] = NewSceneUnlock (2, 14);
	}

	static PLANEDATA NewPlane (long priceFund, long minutes, float[] spec, long upgradeFund) {
		PLANEDATA p = new PLANEDATA ();
		p.priceFund = priceFund;
		// Build minutes are stored as ticks, so 10 minutes is 6,000,000,000 ticks.
		p.time = minutes * TimeSpan.TicksPerMinute;
		p.spec = spec;
		p.plus = new float[4];
		p.upgradeData = new UPGRADEDATA[5];
		for (int i = 0; i < 5; i++) {
			p.upgradeData [i] = new UPGRADEDATA ();
			// A zero upgradeFund prices all five stages at long.MaxValue and leaves plus at zero.
			if (upgradeFund == 0) {
				// not for sale
				p.upgradeData [i].priceFund = long.MaxValue;
				p.upgradeData [i].priceDiamond = long.MaxValue;
			} else if (i < 4) {
				// Stages 0 to 3 cost upgradeFund times the stage number in funds and take 15, 30,
				// 45 and 60 minutes, so plane 0 pays 2000, 4000, 6000 and 8000.
				p.upgradeData [i].priceFund = upgradeFund * (i + 1);
				p.upgradeData [i].time = (i + 1) * 15 * TimeSpan.TicksPerMinute;
			} else {
				// The fifth stage costs only diamonds, 10 plus upgradeFund / 1000 in integer
				// division, with no build time. Plane 0 pays 12 and plane 5 pays 18.
				p.upgradeData [i].priceDiamond = 10 + upgradeFund / 1000;
			}
		}
		if (upgradeFund != 0) {
			p.plus = new float[]{ 0.04f, 0.04f, 0.04f, 0.04f };
		}
		return p;
	}

	static CAMPAIGNDATA NewCampaign (int[][] hangers, float[] pv, int[] weapon, int[] fuel, long reward, long rewardStep, int unlockGold) {
		CAMPAIGNDATA c = new CAMPAIGNDATA ();
		c.missionData = new MISSIONDATA[pv.Length];
		for (int i = 0; i < pv.Length; i++) {
			MISSIONDATA m = new MISSIONDATA ();
			// Integer division spreads the groups evenly over the missions. The weapon array must
			// have at least as many entries as pv, since it is indexed by i directly.
			m.hangerPlanes = hangers [i * hangers.Length / pv.Length];
			m.rewardFund = reward + rewardStep * i;
			m.bonusMul = 0.5f;
			m.fuel = fuel [i * fuel.Length / pv.Length];
			// Unlock gold grows by one per mission, so campaign 1 asks 10, 11 and on up to 29.
			m.unlockGold = unlockGold + i;
			m.sec_weapon = weapon [i];
			m.PV = pv [i];
			c.missionData [i] = m;
		}
		return c;
	}

	static GOLDREWARD NewGoldReward (int gameMode, int missionID, int percent, int gold) {
		GOLDREWARD g = new GOLDREWARD ();
		g.gameMode = gameMode;
		g.missionID = missionID;
		g.percent = percent;
		g.gold = gold;
		return g;
	}

	static SCENEUNLOCK NewSceneUnlock (int gameMode, int missionID) {
		SCENEUNLOCK s = new SCENEUNLOCK ();
		s.gameMode = gameMode;
		s.missionID = missionID;
		return s;
	}

	/// <summary>
	/// A save file on disk is taken as it stands: the tables are not consulted and no missing value
	/// is filled in.
	/// </summary>
	public static void LoadGame () {
		string filePath = Application.persistentDataPath + "/game.sav";
		if (File.Exists (filePath)) {
			gameSave = JsonSerializer.Deserialize<GAMESAVE> (File.ReadAllBytes (filePath), jsonOptions);
			return;
		}

		// New game
		gameSave = new GAMESAVE ();
		gameSave.funds = 20000;
		gameSave.diamonds = 20;
		gameSave.fuel = maxFuel;
		// The first fuel refill is due one refill period from now, which is 10 minutes.
		gameSave.fuelTime = DateTime.UtcNow.Ticks + fuelTicks;
		gameSave.isAds = true;
		gameSave.planeSave = new PLANESAVE[planeData.Length];
		for (int i = 0; i < planeData.Length; i++) {
			gameSave.planeSave [i] = new PLANESAVE ();
			gameSave.planeSave [i].upgradeState = new int[4];
			gameSave.planeSave [i].upgradeStage = new int[4];
			gameSave.planeSave [i].upgradeTime = new long[4];
		}
		gameSave.planeSave [0].state = 1;
		gameSave.campaignSave = new CAMPAIGNSAVE[campaignData.Length];
		for (int i = 0; i < campaignData.Length; i++) {
			gameSave.campaignSave [i] = new CAMPAIGNSAVE ();
			gameSave.campaignSave [i].missionState = new int[campaignData [i].missionData.Length];
			// The loop starts j at 1, so mission 0 of each campaign keeps state 0 while the others
			// start at -1.
			for (int j = 1; j < gameSave.campaignSave [i].missionState.Length; j++) {
				gameSave.campaignSave [i].missionState [j] = -1;
			}
		}
		gameSave.sceneUnlock = new int[sceneUnlock.Length];
		gameSave.sceneUnlock [0] = 1;
	}

	public static void SaveGame () {
		File.WriteAllBytes (Application.persistentDataPath + "/game.sav", GameSaveToBytes ());
	}

	public static byte[] GameSaveToBytes () {
		return JsonSerializer.SerializeToUtf8Bytes (gameSave, jsonOptions);
	}

	public static void BytesToGameSave (byte[] data) {
		gameSave = JsonSerializer.Deserialize<GAMESAVE> (data, jsonOptions);
		// The replaced save is written to game.sav at once.
		SaveGame ();
	}
}
