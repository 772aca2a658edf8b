/*
 * Flies whole missions through the host. Play clicks through the menu into scene 2 and keeps the
 * GameControl in g. Campaign first opens a campaign-0 mission in the save. Fly, Until and Steer
 * then advance Engine frames while tilting the simulated phone toward the current objective. Each
 * test reads GameControl's state, HUD texts and the save after those frames. Anything that reloads
 * the scene, such as UIRetry or UIReplay, needs g refreshed with Find.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game scene: missions flown from the menu through the host, steered by tilting the phone.
public class GameTests : GameTest
{
	/// <summary>
	/// The GameControl of the running scene; Play sets it, and each retry or replay reassigns it
	/// because those load a new one.
	/// </summary>
	GameControl g;

	// Starts a game from the menu: the menu clicks, then ButtonStart and the fade into scene 2.
	GameControl Play(params string[] menu)
	{
		// The test waits 320 frames before the menu clicks and 370 after ButtonStart, by which
		// time scene index 2 must be running.
		Host(new[] { "frames 320" }.Concat(menu).Concat(new[] { "click ButtonStart", "frames 370" }).ToArray());
		Assert.Equal(2, Engine.SceneIndex);
		return g = Find<GameControl>();
	}

	// Campaign 0's mission, opened in the save: the menu offers the last open mission.
	GameControl Campaign(int mission)
	{
		// Running the menu first makes GameData.gameSave exist, so the mission can be opened
		// (state 0) before the campaign screen reads it.
		Host("frames 320");
		GameData.gameSave.campaignSave[0].missionState[mission] = 0;
		return Play("click ButtonCampaigns", "click ButtonCampaign 0", "click ButtonMission");
	}

	/// <summary>
	/// Both take the first objective of their type, so only the lead enemy of the first fight
	/// objective is ever aimed at.
	/// </summary>
	Transform Enemy => g.objectives.First(o => o.type == 1).enemy[0];
	Transform Waypoint => g.objectives.First(o => o.type == 0).waypoint;

	// Flies the campaign mission until done: the nose on the waypoint, then on the enemy with the gun on in range
	// (or on the point aim gives).
	void Fly(Func<bool> done, Func<Vector3> aim = null)
	{
		Until(done, () =>
		{
			// Type 1 objectives are fights; any other type is flown as a waypoint.
			bool fight = g.objectives[g.obj_index].type == 1;
			Vector3 at = aim?.Invoke() ?? (fight ? Enemy.position : Waypoint.position);
			// The gun is pressed only within 400 units of the point being aimed at.
			if (fight && (at - g.player.transform.position).magnitude < 400) g.UIGunDown();
			Steer(at);
		});
	}

	static void Until(Func<bool> done, Action each = null)
	{
		for (int i = 0; !done(); i++)
		{
			// After 3000 frames the test fails, so a goal the steering can't reach stops the test
			// instead of hanging it.
			Assert.True(i < 3000, "not done in time");
			each?.Invoke();
			// done is checked before each frame, so a goal already met runs no frames at all.
			Engine.Frame();
		}
	}

	// Shot down (or destroyed) by a hit that no armour takes.
	static void Kill(Component t, Component by) => t.GetComponent<Target>().Hit(100000, by.GetComponent<Target>());

	// The tilt that points the nose at a point: acc.y = 2·sign(j)·(|j|/1.8)^(1/1.4) gives the stick j.
	void Steer(Vector3 at)
	{
		// The target in the plane's own axes (x right, y up, z ahead), so the two Atan2 angles are
		// the yaw and pitch errors in radians.
		Vector3 l = g.player.transform.InverseTransformDirection(at - g.player.transform.position);
		// Each error is scaled by 3 into a stick value. Pitch is negated because pulling back, a
		// negative stick y, lifts the nose.
		Input.acceleration = new Vector3(Tilt(3 * (float)Math.Atan2(l.x, l.z)), 2 * Tilt(-3 * (float)Math.Atan2(l.y, l.z)), 0);
	}

	/// <summary>
	/// The stick is clamped to ±0.5 before the inverse curve. For j = 0.3 the tilt is
	/// (0.3/1.8)^(1/1.4) ≈ 0.28, and any j of 0.5 or more gives about 0.40.
	/// </summary>
	static float Tilt(float j) => Math.Sign(j) * (float)Math.Pow(Math.Min(Math.Abs(j), 0.5f) / 1.8f, 1 / 1.4f);

	/// <summary>
	/// Two decimals per channel, so colours compare without float noise.
	/// </summary>
	static string Rgb(Color c) => $"{c.r:0.00} {c.g:0.00} {c.b:0.00}";

	/// <summary>
	/// Uses activeInHierarchy, so an object whose parent is off counts as hidden.
	/// </summary>
	static bool On(Component c) => c.gameObject.activeInHierarchy;

	[Fact]
	public void CampaignMissionWonPaysRewardAndBonusAndOpensTheNext()
	{
		Campaign(7);
		// missionID[0] holds the mission the menu started, here the opened mission 7.
		Assert.Equal(7, g.missionID[0]);
		Assert.Equal(GameData.planeData[0].spec, g.player.spec);
		// 0.3^1.5 × 1200 ≈ 197.18, truncated to a fullblood of 197.
		Assert.Equal((int)(Mathf.Pow(0.3f, 1.5f) * 1200), g.player.fullblood);
		Assert.Equal(g.skies[g.mission.skyID].fogDensity, RenderSettings.fogDensity);
		// Mission 7 arms secondary weapon 2, and the HUD weapon counter shows 1.
		Assert.Equal(2, g.player.sec_weapon);
		Assert.Equal("1", g.ui_weapon.text);

		Fly(() => g.obj_index == 1);
		Assert.Equal("Control: Radio check. Do you read me?", g.ui_msg.text);
		Assert.True(On(g.ui_msgbox));
		Fly(() => g.obj_index == 2);
		Assert.Equal("Fly to the waypoint", g.textObjective.text);
		Assert.Equal("Max altitude", g.textInfo[0].text);
		Assert.Equal(Rgb(Color.yellow), Rgb(g.hud_targets[0].GetComponent<Image>().color));
		Fly(() => g.obj_index == 3);
		Assert.Equal("Shoot down the enemy fighter", g.textObjective.text);
		Assert.True(On(Enemy));
		Assert.Equal(Rgb(Color.red), Rgb(g.radar_targets[0].GetComponent<Image>().color));
		Assert.Same(g.radar, g.radar_targets[0].parent);
		// gameState 3 is a won mission, reached only once the enemy is down, as the next checks
		// show.
		Fly(() => g.gameState == 3);

		Assert.True(Enemy.GetComponent<Airplane>().isDead);
		Assert.Equal(1, g.planeKills);
		Assert.True(On(g.canvasResult) && !On(g.canvasControl));
		Assert.Equal("Mission complete!", g.textObjective.text);
		// Mission 7 pays 5,500 and, with the health untouched, a bonus of 2,750. Both are added to
		// the starting 20,000 funds.
		Assert.Equal("5,500", g.textReward.text);
		Assert.Equal("2,750", g.textBonus.text);
		GAMESAVE s = GameData.gameSave;
		Assert.Equal(20000 + 5500 + 2750, s.funds);
		Assert.Equal(new[] { 1, 0 }, s.campaignSave[0].missionState.Skip(7).Take(2));
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, s.sceneUnlock);
		Assert.Equal(1, s.missionCompletes);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionPassed"));
		// Reloading from storage proves the win was saved: 20,000 + 5,500 + 2,750 = 28,250.
		GameData.gameSave = null;
		GameData.LoadGame();
		Assert.Equal(28250, GameData.gameSave.funds);

		// The result panel appears only after more frames. ButtonFinish returns to the menu's
		// mission screen, menuID 10.
		Engine.Frames(120);
		Assert.True(On(g.ui_result));
		NoErrors(Host("click ButtonFinish", "frames 2"));
		Assert.Equal(1, Engine.SceneIndex);
		Assert.Equal(10, Find<MenuControl>().menuID);
		Assert.True(On(Find<MenuControl>().canvasMission));
	}

	[Fact]
	public void BonusFollowsTheHealthLeftAndTheLastMissionOpensNoOther()
	{
		Campaign(9);
		// Halving the health before the flight cuts the bonus on mission 9's 6,500 reward to
		// 1,616.
		g.player.blood = g.player.fullblood / 2;
		Fly(() => g.gameState == 3);
		Assert.Equal("6,500", g.textReward.text);
		Assert.Equal("1,616", g.textBonus.text);
		Assert.Equal(20000 + 6500 + 1616, GameData.gameSave.funds);
		Assert.Equal(1, GameData.gameSave.campaignSave[0].missionState[9]);
		// Mission 9 is the last of campaign 0's ten, so no mission is opened and sceneUnlock stays
		// as in a new game.
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, GameData.gameSave.sceneUnlock);
	}

	[Fact]
	public void FailShowsTheReasonAndRetryPaysFuelOrOpensTheFuelDialog()
	{
		Campaign(0);
		// Starting the mission took 1 fuel from the full tank of 20.
		Assert.Equal(19, GameData.gameSave.fuel);
		Engine.Frames(10);
		Kill(g.player, Enemy);
		Engine.Frames(2);
		Assert.Equal(4, g.gameState);
		Assert.True(On(g.canvasDead) && On(g.textFail) && !On(g.canvasControl));
		Assert.Equal("You were shot down.", g.ui_reason.text);
		Assert.Equal(1, GameData.gameSave.missionFails);
		Assert.Equal(1, GameData.gameSave.totalDeath);

		GameControl failed = g;
		// UIRetry reloads the scene and spends 1 more fuel, so the old GameControl is replaced by
		// a new one that is already flying (state 2).
		NoErrors(Host("click UIRetry", "frames 2"));
		Assert.Equal(18, GameData.gameSave.fuel);
		Assert.NotSame(failed, g = Find<GameControl>());
		Assert.Equal(2, g.gameState);

		// With no fuel and the refill time still ahead, the retry is refused and the fuel dialog
		// opens in the same scene.
		GameData.gameSave.fuel = 0;
		GameData.gameSave.fuelTime = DateTime.UtcNow.Ticks + GameData.fuelTicks;
		GameData.gameSave.diamonds = 3;
		Engine.Frames(10);
		Kill(g.player, Enemy);
		NoErrors(Host("frames 2", "click UIRetry", "frames 2"));
		Assert.Same(g, Find<GameControl>());
		Assert.True(On(g.dialog) && On(g.buttonDialFuel));
		Assert.Equal("Not enough fuel", g.dialogTitle.text);
		Assert.Equal("Retrying this mission needs 1 fuel. Wait for your tank to refill, or refill it now.", g.dialogDesc.text);
		Assert.DoesNotContain(g.dialog.GetComponentsInChildren<Transform>(), t => t.name == "Button-free");
		// 3 gold is too little for a refill. With 20 gold the refill costs 5 and fills the tank to
		// 20.
		Host("click ButtonRefill");
		Assert.Equal("Not enough gold", g.dialogTitle.text);
		Assert.True(On(g.buttonDialOK) && !On(g.buttonDialFuel));
		GameData.gameSave.diamonds = 20;
		Host("click ButtonRefill");
		Assert.Equal(20, GameData.gameSave.fuel);
		Assert.Equal(15, GameData.gameSave.diamonds);
		Assert.Equal("Your fuel tank is full.", g.dialogDesc.text);

		// AbortGame leaves for the menu's mission screen, as ButtonFinish does.
		NoErrors(Host("click AbortGame", "frames 2"));
		Assert.Equal(1, Engine.SceneIndex);
		Assert.Equal(10, Find<MenuControl>().menuID);
	}

	[Fact]
	public void CampaignFailsAboveTheAltitudeLimitWhenTimeIsUpAndWhenACriticalTargetIsLost()
	{
		Campaign(0);
		// The plane flies to the waypoint, then climbs steeply (600 up per 300 ahead) until the
		// mission fails, with the plane above 4,000 feet.
		Fly(() => g.gameState == 4, () => g.obj_index < 2 ? Waypoint.position : g.player.transform.position + new Vector3(0, 600, 300));
		Assert.Equal(2, g.obj_index);
		Assert.True(g.player.feet > 4000);
		Assert.Equal("You flew above the altitude limit.", g.ui_reason.text);

		Host("click UIRetry", "frames 2");
		g = Find<GameControl>();
		Fly(() => g.obj_index == 3);
		// Moving the objective's start 115 seconds back leaves only its last seconds. The clock
		// turns red and runs out within the next 300 frames.
		g.objectiveStartTime -= 115;
		Input.acceleration = Vector3.zero;
		Engine.Frames(30);
		Assert.StartsWith("<color=#FF0000C0>00:0", g.textInfo[1].text);
		Engine.Frames(300);
		Assert.Equal(4, g.gameState);
		Assert.Equal("Time is up.", g.ui_reason.text);

		Host("click UIRetry", "frames 2");
		g = Find<GameControl>();
		// A bare Target is made the mission's critical. Destroying it fails the mission and turns
		// the camera onto it.
		Target tanker = new GameObject("Tanker").AddComponent<Target>();
		g.mission.criticals = new[] { tanker };
		Fly(() => g.obj_index == 1);
		Assert.Equal(2, g.gameState);
		Kill(tanker, Enemy);
		Engine.Frames(2);
		Assert.Equal(4, g.gameState);
		Assert.Equal("The mission target was lost.", g.ui_reason.text);
		Assert.Same(tanker.transform, g.GameCam.target);
		// Three starts so far, each taking 1 fuel (20 − 3 = 17), and three fails counted.
		Assert.Equal(17, GameData.gameSave.fuel);
		Assert.Equal(3, GameData.gameSave.missionFails);

		// A critical target already gone (its slot empty) fails the mission the same way.
		Host("click UIRetry", "frames 2");
		g = Find<GameControl>();
		g.mission.criticals = new Target[1];
		Until(() => g.gameState == 4);
		Assert.Equal("The mission target was lost.", g.ui_reason.text);
	}

	/// <summary>
	/// Counts live scene objects carrying T, to see bullets and rockets appear and vanish.
	/// </summary>
	static int Count<T>() where T : Component => Engine.SceneObjects.Count(o => o.GetComponent<T>() != null);

	[Fact]
	public void InGameControlsFlyShootSwitchPauseAndCalibrate()
	{
		Campaign(0);
		Engine.Frames(100);
		// A throttle slide of 0.02 reads as 0, so very small settings snap to zero.
		Host("slide ui_throttle 0.3", "frames 2");
		Assert.Equal(0.3f, g.player.throttle);
		Host("slide ui_throttle 0.02", "frames 2");
		Assert.Equal(0, g.player.throttle);
		// A right tilt of 0.5 maps straight to stick x 0.5 and turns the nose right within 60
		// frames.
		Host("slide ui_throttle 1", "tilt 0.5 0 0", "frames 60");
		Assert.Equal(0.5f, g.player.joystick.x);
		Assert.True(g.player.transform.forward.x > 0.1f, "turned right");
		Host("tilt 0 0 0", "click UIGunDown", "frames 10");
		Assert.True(g.player.gunOn);
		Assert.True(Count<Bullet>() > 0);
		// Within 40 frames of releasing the gun, every bullet is gone.
		Host("click UIGunUp", "frames 40");
		Assert.False(g.player.gunOn);
		Assert.Equal(0, Count<Bullet>());

		Assert.False(On(g.ui_bomb));
		// After one UISwitch the secondary weapon is 1, which shows the bomb button. One UIBomb
		// press fires a single rocket and leaves 3 on the counter.
		Host("click UISwitch", "click UIBomb", "frames 2");
		Assert.Equal(1, g.player.sec_weapon);
		Assert.True(On(g.ui_bomb));
		Assert.Equal(1, Count<Rocket>());
		Assert.Equal("3", g.ui_weapon.text);
		// Three more switches reach weapon 4, which shows neither weapon button.
		Host("click UISwitch", "click UISwitch", "click UISwitch");
		Assert.Equal(4, g.player.sec_weapon);
		Assert.False(On(g.ui_bomb) || On(g.ui_gun));
		Host("click UIGear", "frames 2");
		Assert.Equal(2, g.player.gearState);
		Assert.Same(g.ui_gearIcon[1], g.ui_gear.sprite);

		// Escape pauses the game: 30 frames later the plane hasn't moved and the calibration panel
		// is up.
		Host("key Escape", "frames 2");
		Vector3 at = g.player.transform.position;
		Host("frames 30");
		Assert.Equal(10, g.gameState);
		Assert.True(On(g.canvasPause) && On(g.panelCalib) && !On(g.canvasControl));
		Assert.Equal(at, g.player.transform.position);
		// UICalibrate stores the current tilt as the zero point, in the player and in PlayerPrefs,
		// and resumes, so the plane moves again.
		Host("tilt 0 -0.6 -0.8", "click UICalibrate", "frames 2");
		Assert.Equal(new Vector2(-0.6f, -0.8f), g.player.calibrate);
		Assert.Equal(new[] { -0.6f, -0.8f }, new[] { PlayerPrefs.GetFloat("CalibX"), PlayerPrefs.GetFloat("CalibY") });
		Assert.True(g.gameState == 2 && On(g.canvasControl) && !On(g.canvasPause));
		Assert.NotEqual(at, g.player.transform.position);
		// After ResumeGame, time runs at scale 1 and one UICamera press sets camera mode 1.
		Host("key Escape", "frames 2", "click ResumeGame", "click UICamera", "frames 2");
		Assert.Equal(2, g.gameState);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, g.GameCam.UICamMode);

		// The Xwing (the fourth plane of free flight's hangar) lowers its gear too, to its landing centre of mass.
		Host("click AbortGame", "frames 2");
		Play("click ButtonSurvival 20", "click ButtonScene 0", "click ButtonRight", "click ButtonRight", "click ButtonRight");
		Assert.IsType<Xwing>(g.player);
		Host("click UIGear", "frames 2");
		Assert.Equal(2, g.player.gearState);
		Assert.Equal(g.player.CoMLand, g.player.GetComponent<Rigidbody>().centerOfMass);
	}

	[Fact]
	public void TouchControlSteersWithTheStickAndInvertY()
	{
		Host("frames 320");
		// ControlMode 1 in PlayerPrefs selects the touch stick; it is set before the mission
		// starts.
		PlayerPrefs.SetInt("ControlMode", 1);
		Campaign(0);
		Assert.True(On(g.ui_touchStick) && !On(g.panelCalib));
		Engine.Frames(100);
		// The touch at (300, 200) puts the nub 100 px right of its centre and the stick x at 1.1/3
		// ≈ 0.367.
		Host("touch 300 200", "frames 20");
		Assert.Equal(1.1f / 3, g.ui_touchStick.joystick.x, 3);
		Assert.Equal(100, g.ui_touchStick.nub.localPosition.x, 0);
		Assert.True(g.player.joystick.x > 0.4f);
		Host("untouch", "touch 200 300", "frames 20");
		Assert.True(g.player.joystick.y < -0.4f, "pulled back: nose up");
		// invertY 1 flips the same held pull into nose down.
		g.invertY = 1;
		Host("frames 20");
		Assert.True(g.player.joystick.y > 0.4f, "inverted: nose down");
		// Once the touch ends, the stick returns to zero within 60 frames.
		Host("untouch", "frames 60");
		Assert.Equal(0, g.player.joystick.x, 2);
	}

	/// <summary>
	/// In survival, objective 1 holds the current wave's enemies.
	/// </summary>
	Transform[] Wave => g.objectives[1].enemy;

	[Fact]
	public void SurvivalWavesCountKillsAndPayWhenThePlayerDies()
	{
		// Survival takes 3 fuel at the start (20 to 17) and flies with secondary weapon 0.
		Play("click ButtonSurvival 10", "click ButtonScene 0");
		Assert.Equal(17, GameData.gameSave.fuel);
		Assert.Equal(0, g.player.sec_weapon);
		for (int w = 1; w <= 2; w++)
		{
			// Each wave works the same way. Index 1 announces it with an inactive enemy, then a
			// countdown ends in " 1" and then "fight!". Index 2 activates the single Plane(w−1)
			// clone.
			Until(() => g.obj_index == 1);
			Assert.Equal("Wave " + w + " incoming!", g.ui_msg.text);
			Assert.Equal("Plane" + (w - 1) + "(Clone)", Wave.Single().name);
			Assert.False(Wave[0].gameObject.activeSelf);
			Until(() => g.ui_msg.text.EndsWith(" 1"));
			Until(() => g.ui_msg.text.EndsWith("!"));
			Assert.Equal("Wave " + w + ": fight!", g.ui_msg.text);
			Until(() => g.obj_index == 2);
			Assert.True(On(Wave[0]));
			Kill(Wave[0], g.player);
		}
		// The third wave is announced, and 2 frames later the info texts show wave 3 and 2 kills.
		Until(() => g.obj_index == 1);
		Engine.Frames(2);
		Assert.Equal(new[] { "Wave", "<color=#FFFFFFC0>3</color>", "Kills", "<color=#FFFFFFC0>2</color>" }, g.textInfo.Select(t => t.text));
		// Dying in survival shows the survival result instead of the death screen, with 2 waves, 2
		// kills and 800 paid. It records bests and totals but no mission fail.
		Kill(g.player, Wave[0]);
		Engine.Frames(2);
		Assert.True(On(g.canvasSurvival) && !On(g.canvasDead));
		Assert.Equal(new[] { "2", "2", "800" }, new[] { g.textSuvivalWaves.text, g.textSuvivalKills.text, g.textSuvivalReward.text });
		GAMESAVE s = GameData.gameSave;
		Assert.Equal(new long[] { 20800, 2, 2, 2, 2, 0 }, new long[] { s.funds, s.maxSurvivalWaves, s.maxSurvivalKills, s.totalSurvivalKills, s.planeKills, s.missionFails });
	}

	[Fact]
	public void SurvivalRepeatsTheLastTenWavesAndCapsTheReward()
	{
		Play("click ButtonSurvival 10", "click ButtonScene 0");
		Until(() => g.obj_index == 2);
		// Jumping to wave 39 with 999 kills: after the next wave, waveClamp drops back to 30 and
		// brings four Plane5 clones. From wave 50 it stays at 30 while the wave count runs on.
		g.wave = g.waveClamp = 39;
		g.planeKills = 999;
		Kill(Wave[0], g.player);
		Until(() => g.obj_index == 1);
		Assert.Equal(30, g.waveClamp);
		Assert.Equal(4, Wave.Length);
		Assert.All(Wave, e => Assert.Equal("Plane5(Clone)", e.name));
		Until(() => g.obj_index == 2);
		g.wave = 49;
		foreach (Transform e in Wave) Kill(e, g.player);
		Until(() => g.obj_index == 1);
		Assert.Equal(50, g.wave);
		Assert.Equal(30, g.waveClamp);
		Assert.Equal("Wave 51 incoming!", g.ui_msg.text);
		Kill(g.player, Wave[0]);
		Engine.Frames(2);
		// 999 + 1 + 4 kills make the 1,004 best, while the reward stops at 128,000.
		Assert.Equal("128,000", g.textSuvivalReward.text);
		Assert.Equal(20000 + 128000, GameData.gameSave.funds);
		Assert.Equal(1004, GameData.gameSave.maxSurvivalKills);
	}

	[Fact]
	public void FreeFlightTimesTheFlightWithoutWeaponsUntilLeavingTheArea()
	{
		// Free flight spends no fuel and has no weapons: secondary weapon 4 hides both buttons,
		// and UIGunDown fires nothing.
		Play("click ButtonSurvival 20", "click ButtonScene 0");
		Assert.Equal(20, GameData.gameSave.fuel);
		Assert.Equal(4, g.player.sec_weapon);
		Assert.False(On(g.ui_gun) || On(g.ui_bomb));
		Until(() => g.obj_index == 1);
		Assert.Equal("Free flight: fly anywhere you like.", g.textObjective.text);
		Assert.Equal("Flight time", g.textInfo[0].text);
		float start = g.gameStartTime;
		Host("click UIGunDown");
		// The flight clock counts from gameStartTime and shows 00:12 at 12.5 s, so seconds are
		// truncated.
		Until(() => Time.fixedTime - start >= 12.5f);
		Assert.Equal("<color=#FFFFFFC0>00:12</color>", g.textInfo[1].text);
		Assert.False(g.player.gunOn);
		Assert.Equal(0, Count<Bullet>());

		// At z 8100 the plane is outside the area. The end uses the death screen without the fail
		// text and counts no mission fail.
		g.player.transform.position = new Vector3(0, 1000, 8100);
		Engine.Frames(2);
		Assert.Equal(4, g.gameState);
		Assert.Equal("You left the mission area.", g.ui_reason.text);
		Assert.True(On(g.canvasDead) && !On(g.textFail));
		Assert.Equal(0, GameData.gameSave.missionFails);
	}

	[Fact]
	public void ReplayRepeatsTheRecordedFlightAndCountsNothing()
	{
		Campaign(0);
		// Player positions keyed by frame_i during the live flight, for a frame-by-frame check of
		// the replay.
		var path = new System.Collections.Generic.Dictionary<long, Vector3>();
		Fly(() => g.gameState == 4, () =>
		{
			path[g.frame_i] = g.player.transform.position;
			return g.obj_index < 2 ? Waypoint.position + new Vector3(-300, 0, 0) : g.player.transform.position + new Vector3(0, 600, 300);
		});
		long end = g.frame_i;
		Assert.Equal("You flew above the altitude limit.", g.ui_reason.text);

		// UIReplay writes Replay.dat and restarts the mission as a replay. The tilt given
		// afterwards shows that input is ignored, since the plane must stay within 0.01 of the
		// recorded path.
		NoErrors(Host("click UIReplay", "frames 2", "tilt 0.8 -1 0"));
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/Replay.dat"));
		g = Find<GameControl>();
		Assert.Equal(1, g.isReplay);
		Assert.True(On(g.canvasReplay) && !On(g.canvasControl));
		Until(() => g.gameState == 4, () =>
		{
			if (path.TryGetValue(g.frame_i, out Vector3 p)) Assert.True((p - g.player.transform.position).magnitude < 0.01f, "off the path at " + g.frame_i);
		});
		// The replay ends on the same frame with the same reason, yet the fail count and fuel stay
		// where the live flight left them.
		Assert.Equal(end, g.frame_i);
		Assert.Equal("You flew above the altitude limit.", g.ui_reason.text);
		Assert.Equal(1, GameData.gameSave.missionFails);
		Assert.Equal(19, GameData.gameSave.fuel);
		Host("click UIFinish", "frames 2");
		// UIFinish clears the Replay flag in PlayerPrefs.
		Assert.Equal(0, PlayerPrefs.GetInt("Replay"));
	}

	// The angle between where the camera looks and the point.
	static double Off(Camera cam, Vector3 at) =>
		Math.Acos(Math.Min(1, Vector3.Dot(cam.transform.forward, Vector3.Normalize(at - cam.transform.position)))) * 180 / Math.PI;

	[Fact]
	public void CameraViewsThirdAndFirstPersonCinematicCompleteFlybyTargetAndDeath()
	{
		Campaign(0);
		Camera cam = g.GameCam.GetComponent<Camera>();
		Transform p = g.player.transform;
		Engine.Frames(30);
		Vector3 rel = p.InverseTransformPoint(cam.transform.position);
		Assert.Equal(55, cam.fieldOfView);
		// The default is third person at fov 55, behind and above the plane and looking along its
		// nose.
		Assert.True(rel.z < -10 && rel.y > 1 && Vector3.Dot(cam.transform.forward, p.forward) > 0.95f, "third person: behind and above");
		// UICamera switches to the cockpit view: fov 25, one unit up and one back from the plane's
		// origin, same rotation. The next press returns to 55.
		Host("click UICamera", "frames 1");
		Assert.Equal(25, cam.fieldOfView);
		Assert.True((p.position + p.up - p.forward - cam.transform.position).magnitude < 0.01f, "first person: in the cockpit");
		Assert.True(Quaternion.Angle(p.rotation, cam.transform.rotation) < 0.1f);
		Host("click UICamera", "frames 1");
		Assert.Equal(55, cam.fieldOfView);

		Until(() => g.obj_index == 1);
		Transform shot = new GameObject("Shot").transform;
		shot.position = p.position + new Vector3(200, 100, 600);
		// A type 3 objective is a cinematic. Inserted as the third objective, it hides the
		// controls, shows the letterbox and its text, and frames the enemy from initTrans at fov
		// 40.
		Objective cine = new Objective { type = 3, countdown = 100, radius = 40, initTrans = shot, initVel = new Vector3(0, 0, 20), texts = "Bandit",
			msgs = new string[0], enemy = new[] { Enemy }, friendly = new Transform[0], targets = new Transform[0] };
		g.objectives = g.objectives.Take(2).Append(cine).Concat(g.objectives.Skip(2)).ToArray();
		Until(() => g.obj_index == 2);
		Engine.Frames(10);
		Assert.True(On(g.ui_letterH) && !On(g.canvasControl));
		Assert.Equal("Bandit", g.ui_msgCine.text);
		Assert.Equal(40, cam.fieldOfView);
		Assert.True(Off(cam, Enemy.position) < 1 && (cam.transform.position - shot.position).magnitude < 10, "cinematic: from the shot, on the enemy");
		// Once the cinematic's objective passes, the controls return with camera mode 0.
		Until(() => g.obj_index == 3);
		Engine.Frames(1);
		Assert.True(On(g.canvasControl) && !On(g.ui_letterH) && g.GameCam.CameraMode == 0);

		// Winning switches to a flyby on the player at fov 20. The replay then starts in UICamMode
		// 2 with the same flyby.
		Fly(() => g.gameState == 3);
		Engine.Frames(30);
		Assert.Equal(20, cam.fieldOfView);
		Assert.True(Off(cam, p.position) < 5, "mission complete: a flyby on the player");

		Host("click UIReplay", "frames 30");
		g = Find<GameControl>();
		cam = g.GameCam.GetComponent<Camera>();
		Assert.Equal(2, g.GameCam.UICamMode);
		Assert.Equal(20, cam.fieldOfView);
		Assert.True(Off(cam, g.player.transform.position) < 5, "flyby");
		// A hit of 1 from the enemy turns the replay camera onto the enemy at fov 40. UICamera
		// then goes to mode 3 (fov 30) and back to 55, and death turns the camera onto the wreck
		// at fov 40.
		g.player.Hit(1, Enemy.GetComponent<Target>());
		Engine.Frames(2);
		Assert.Equal(40, cam.fieldOfView);
		Assert.Same(Enemy, g.GameCam.bomb);
		Host("click UICamera", "frames 2");
		Assert.Equal(30, cam.fieldOfView);
		Assert.Equal(3, g.GameCam.UICamMode);
		Host("click UICamera", "frames 2");
		Assert.Equal(55, cam.fieldOfView);
		Kill(g.player, Enemy);
		Engine.Frames(30);
		Assert.Equal(40, cam.fieldOfView);
		Assert.True(Off(cam, g.player.transform.position) < 5, "death: on the wreck");
	}
}
