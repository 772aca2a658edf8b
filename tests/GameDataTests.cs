/*
 * Checks GameData's save and tables without any scene. Init fills the tables and LoadGame creates
 * or reloads gameSave, so each test calls Init before LoadGame. The tests pin the new-game layout,
 * the round trips through storage and bytes, and the ranges the game code reads the tables with.
 */
using System;
using System.Linq;
using Xunit;

public class GameDataTests : GameTest
{
	[Fact]
	public void NewGameStartsWithPlaneZeroAndFirstMissions()
	{
		GameData.Init();
		GameData.LoadGame();
		GAMESAVE s = GameData.gameSave;
		Assert.Equal(GameData.maxFuel, s.fuel);
		// Plane 0 starts owned (state 1) and the other thirteen at 0, so there are fourteen plane
		// slots.
		Assert.Equal(new[] { 1 }.Concat(Enumerable.Repeat(0, 13)), s.planeSave.Select(p => p.state));
		Assert.All(s.planeSave, p => Assert.Equal(4, p.upgradeStage.Length));
		Assert.All(s.campaignSave, c => Assert.Equal(new[] { 0 }.Concat(Enumerable.Repeat(-1, c.missionState.Length - 1)), c.missionState));
		Assert.Equal(new[] { 10, 20, 20 }, s.campaignSave.Select(c => c.missionState.Length));
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, s.sceneUnlock);
	}

	[Fact]
	public void SaveLoadAndBytesKeepEveryFigure()
	{
		GameData.Init();
		GameData.LoadGame();
		GameData.gameSave.funds = 12345;
		GameData.gameSave.planeSave[3].upgradeTime[2] = 99;
		GameData.gameSave.campaignSave[1].missionState[4] = 2;
		GameData.gameSave.totalDistance = 1.5;
		GameData.SaveGame();
		byte[] saved = GameData.GameSaveToBytes();
		// Clearing gameSave makes LoadGame read the stored copy instead of keeping the one in
		// memory, so equal bytes prove the round trip.
		GameData.gameSave = null;
		GameData.LoadGame();
		Assert.Equal(saved, GameData.GameSaveToBytes());
		Assert.Equal(99, GameData.gameSave.planeSave[3].upgradeTime[2]);

		GameData.gameSave.funds = 0;
		GameData.BytesToGameSave(saved);
		Assert.Equal(12345, GameData.gameSave.funds);
		Assert.Equal(2, GameData.gameSave.campaignSave[1].missionState[4]);
	}

	[Fact]
	public void TablesFitHowTheCodeReadsThem()
	{
		GameData.Init();
		Assert.Equal(14, GameData.planeData.Length);
		foreach (CAMPAIGNDATA c in GameData.campaignData)
			foreach (MISSIONDATA m in c.missionData)
			{
				Assert.InRange(m.fuel, 1, GameData.maxFuel);
				Assert.InRange(m.sec_weapon, 0, 4);	// the weapons UISwitch cycles
				// A hangar plane's best PV is 25 times the sum of each spec plus four times its
				// plus. The 0.01 of slack absorbs float rounding.
				float bestPV = m.hangerPlanes.Max(id => 25 * GameData.planeData[id].spec.Zip(GameData.planeData[id].plus, (s, p) => s + 4 * p).Sum());
				Assert.True(bestPV + 0.01f >= m.PV, "a mission's PV is reachable by an upgraded plane of its hangar");
			}
		Assert.All(new[] { 10, 11, 12 }, id => Assert.Equal(long.MaxValue, GameData.planeData[id].upgradeData[0].priceFund));
	}
}
