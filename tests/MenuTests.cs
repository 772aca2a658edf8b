/*
 * Drives the menu scene through the host with scripted commands (frames, clicks, keys, touches,
 * sliders) and checks its canvases, texts, PlayerPrefs, GameData save and written files. Each test
 * reaches the menu through Menu, or through ReturnFromWin to rebuild the state left after a won
 * mission. Tests then change GameData.gameSave between host calls so that the next commands see
 * those values. Host output is joined into one string so a single NoErrors call at the end covers
 * every step. Several tests reload scenes with Engine.LoadScene to show what a reload keeps
 * through PlayerPrefs and save files.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The splash and the menu as the host runs them: screens, campaign browsing, starting a mission, settings, statistics, rewards.
public class MenuTests : GameTest
{
	/// <summary>
	/// Looked up again on each use, so after a scene reload it returns the new MenuControl; tests
	/// that reload reassign their local m from it.
	/// </summary>
	static MenuControl M => Find<MenuControl>();

	/// <summary>
	/// activeSelf reads only the object's own flag, not whether a parent is inactive.
	/// </summary>
	static bool On(Component c) => c.gameObject.activeSelf;

	// Starts the host, waits for the menu and runs the commands.
	string Menu(params string[] commands) => Host(new[] { "frames 361" }.Concat(commands).ToArray());

	/// <summary>
	/// The caller disposes the reader with using, so the file handle is closed before the test goes
	/// on.
	/// </summary>
	static BinaryReader MissionDat() => new BinaryReader(File.OpenRead(Application.persistentDataPath + "/Mission.dat"));

	[Fact]
	public void SplashAdvancesPictureStartsAdsAndLoadsMenu()
	{
		// After 300 frames the splash shows its first picture with the fade finished (alpha 0) but
		// is still in scene 0. The next frame loads scene 1, so reaching the menu takes 301
		// frames, which the 361 of Menu cover.
		string o = Host("frames 300");
		Splash s = Find<Splash>();
		Assert.Same(s.splashPics[0], s.splash.texture);
		// splash_i already holds the index for the next launch: 1 after picture 0 was shown.
		Assert.Equal(1, PlayerPrefs.GetInt("splash_i"));
		// AndroidStandIns records the platform calls and ad states: during the splash, ad 1 is
		// shown and ad 2 is only loaded.
		Assert.Contains("ChannelControl.checkPay", AndroidStandIns.Calls);
		Assert.Equal("shown", AndroidStandIns.Ads["1"]);
		Assert.Equal("loaded", AndroidStandIns.Ads["2"]);
		Assert.Equal(0, s.fadeImage.color.a);
		Assert.Equal(0, Engine.SceneIndex);
		o += Host("frames 1");
		Assert.Equal(1, Engine.SceneIndex);
		Assert.True(On(M.canvasMain));

		// The next launches show the next pictures, then the first again.
		foreach ((int shown, int next) in new[] { (1, 2), (2, 0) })
		{
			// Engine.Reset starts a new launch, but PlayerPrefs carry over, which is what lets
			// splash_i advance from launch to launch; after index 2 it wraps back to 0.
			Engine.Reset();
			o += Host("frames 1");
			s = Find<Splash>();
			Assert.Same(s.splashPics[shown], s.splash.texture);
			Assert.Equal(next, PlayerPrefs.GetInt("splash_i"));
		}

		// The splash loaded again brings a second JSInterface: it goes, and the kept one stays the instance.
		JSInterface js = JSInterface.instance;
		// js is taken before the reload, so Assert.Same checks that the JSInterface from the first
		// load survived the scene change and the new copy did not replace it.
		Engine.LoadScene(0);
		o += Host("frames 1");
		Assert.Same(js, JSInterface.instance);
		Assert.Single(Object.FindObjectsOfType(typeof(JSInterface)));
		NoErrors(o);
	}

	[Fact]
	public void MenuScreensOpenAndBackOrEscapeReturns()
	{
		string o = Menu();
		// Each tuple holds the button, the canvas it opens, the title and the menuID it sets. Both
		// survival buttons open canvasScene and differ only in title and id (2 and 3); id 6 is not
		// here because credits are reached from settings.
		MenuControl m = M;
		(string click, Transform canvas, string title, int id)[] screens =
		{
			("ButtonCampaigns", m.canvasCampaign, "Campaigns", 1),
			("ButtonSurvival 10", m.canvasScene, "Survival", 2),
			("ButtonSurvival 20", m.canvasScene, "Free Flight", 3),
			("ButtonHanger", m.canvasHanger, "Hangar", 4),
			("ButtonSettings", m.canvasSetting, "Settings", 5),
			("ButtonStats", m.canvasStats, "Statistics", 7),
		};
		// The flag flips after each screen, so screens are left alternately by Escape (with 2
		// frames) and by ButtonBack.
		bool escape = false;
		foreach (var s in screens)
		{
			o += Host("click " + s.click, "frames 2");
			Assert.True(On(s.canvas), s.click);
			Assert.False(On(m.canvasMain));
			Assert.Equal(s.title, m.textTitle.text);
			Assert.Equal(s.id, m.menuID);
			o += escape ? Host("key Escape", "frames 2") : Host("click ButtonBack");
			escape = !escape;
			Assert.True(On(m.canvasMain), s.click);
			Assert.False(On(s.canvas));
			// Both return paths set menuID back to 0 and empty the title, whichever screen was
			// open.
			Assert.Equal(0, m.menuID);
			Assert.Equal("", m.textTitle.text);
		}
		// The maps' dots: the first map is open, the others locked.
		Assert.Equal(new[] { 2, 0, 0, 0, 0, 0 }, m.dotsScene.Select(d => System.Array.IndexOf(m.dotSprite, d.sprite)));

		// On the main screen Escape asks the channel SDK's exit dialog, which quits.
		o += Host("key Escape", "frames 2");
		// "the game quit" is the host's output when the application quits, reached through the
		// exit dialog.
		Assert.Contains("the game quit", o);
		NoErrors(o);
	}

	[Fact]
	public void CreditsScrollFromSettingsAndReturn()
	{
		// Credits are menuID 6 and are opened from settings (5); Escape from credits goes back to
		// settings, not to the main screen.
		string o = Menu("click ButtonSettings", "click ButtonCredit");
		MenuControl m = M;
		Assert.True(On(m.canvasCredit));
		Assert.False(On(m.canvasSetting));
		Assert.Equal("Credits", m.textTitle.text);
		Assert.Equal(6, m.menuID);
		// Opening the credits puts the text at y 0 and alpha 0. Sixty frames move it to about y
		// 60, roughly one unit a frame, and fade it to about half.
		Assert.Equal(0, m.textCredit.transform.localPosition.y);
		Assert.Equal(0, m.textCredit.color.a);
		o += Host("frames 60");
		Assert.InRange(m.textCredit.transform.localPosition.y, 55, 65);
		Assert.InRange(m.textCredit.color.a, 0.4f, 0.6f);
		o += Host("key Escape", "frames 2");
		Assert.Equal(5, m.menuID);
		Assert.True(On(m.canvasSetting));
		Assert.False(On(m.canvasCredit));

		// Opened again, the text starts over; at its end the settings come back.
		o += Host("click ButtonCredit");
		Assert.Equal(0, m.textCredit.transform.localPosition.y);
		// Placing the text at y 2140 puts it at the end of its scroll; within 15 frames the menu
		// returns to settings by itself.
		m.textCredit.transform.localPosition = new Vector3(0, 2140, 0);
		o += Host("frames 15");
		Assert.Equal(5, m.menuID);
		Assert.True(On(m.canvasSetting));
		NoErrors(o);
	}

	[Fact]
	public void CampaignAndMissionBrowsing()
	{
		string o = Menu();
		// missionState codes used throughout: 1 passed, 0 open, -1 locked. Four passed missions
		// out of campaign 1's 20 (the length of dotsMission) show as 20%.
		int[] state = GameData.gameSave.campaignSave[1].missionState;
		for (int i = 0; i < 4; i++) state[i] = 1;
		state[4] = 0;
		o += Host("click ButtonCampaigns");
		MenuControl m = M;
		Assert.Equal(new[] { "0%", "20%", "0%" }, m.textPercent.Take(3).Select(t => t.text));

		// A campaign opens on its first open mission: index 4 here, titled "Mission 5". The dot
		// sprites follow the states (index 2 for passed, 1 for open, 0 for locked), and the
		// current mission's dot is scaled to 1.5.
		o += Host("click ButtonCampaign 1", "frames 30");
		MenuMission mm = m.menuMission;
		MissionPics mp = m.canvasMission.GetComponent<MissionPics>();
		Assert.Equal(10, m.menuID);
		Assert.Equal("Island Storm", m.textTitle.text);
		Assert.Equal("20%", m.textPercent[3].text);
		Assert.Equal(4, m.missionID[1]);
		Assert.Equal(new[] { 2, 2, 2, 2, 1 }.Concat(Enumerable.Repeat(0, 15)), m.dotsMission.Select(d => System.Array.IndexOf(m.dotSprite, d.sprite)));
		Assert.Equal(1.5f, m.dotsMission[4].transform.localScale.x);
		Assert.Equal("Mission 5", mm.textMissionTitle[0].text);
		// Campaign 1's descriptions are tarrMissions[10 + mission index]: 14 for index 4, 13 for
		// index 3 and 11 for index 1 in the unlock test.
		Assert.Equal(m.menuText.tarrMissions[14], mm.textMissionDescp[0].text);
		Assert.Equal("11,000", mm.textMissionReward[0].text);
		Assert.Equal("Fuel cost: <b>2</b>", mm.textMissionCost[0].text);
		Assert.Equal("Required PV: <b>38.0</b>", mm.textMissionPV[0].text);
		Assert.False(On(mm.imageCompleted[0]));
		Assert.Same(mp.picsCamp01[4], mp.missionPic.sprite);
		Assert.True(On(m.menuUnlocked));

		// Left: the passed mission before, with its completed stamp.
		o += Host("click ButtonMissionL", "frames 60");
		Assert.Equal(3, m.missionID[1]);
		Assert.Equal("Mission 4", mm.textMissionTitle[0].text);
		Assert.Equal(m.menuText.tarrMissions[13], mm.textMissionDescp[0].text);
		Assert.True(On(mm.imageCompleted[0]));
		// After 60 frames the page slide has ended back at x 0, and the enlarged dot has moved
		// from 4 to 3.
		Assert.Equal(0, mm.pages[0].localPosition.x);
		Assert.Equal(1.5f, m.dotsMission[3].transform.localScale.x);
		Assert.Equal(1f, m.dotsMission[4].transform.localScale.x);
		Assert.Same(mp.picsCamp01[3], mp.missionPic.sprite);

		// A drag to the left goes right; at the first mission, left stays.
		o += Host("touch 800 300", "click MissionDragBegin", "touch 600 300", "click MissionDragEnd", "untouch", "frames 60");
		Assert.Equal(4, m.missionID[1]);
		Assert.Equal("Mission 5", mm.textMissionTitle[0].text);
		// Setting missionID directly puts the view on the first mission, so the click shows the
		// index does not go below 0.
		m.missionID[1] = 0;
		o += Host("click ButtonMissionL");
		Assert.Equal(0, m.missionID[1]);
		NoErrors(o);
	}

	[Fact]
	public void LockedMissionShowsItsUnlockPrice()
	{
		// On a fresh save, ButtonMissionR moves from index 0 to index 1, which is locked. The
		// unlock panel replaces the start panel with a price of 11 gold and the tarrDynamic[51]
		// description, and the locked picture appears both on the page and as the mission picture.
		string o = Menu("click ButtonCampaign 1", "click ButtonMissionR", "frames 60");
		MenuControl m = M;
		MenuMission mm = m.menuMission;
		Assert.Equal(1, m.missionID[1]);
		Assert.True(On(m.menuLocked));
		Assert.False(On(m.menuUnlocked));
		Assert.Equal("11", m.textUnlockGold.text);
		Assert.Equal("Mission 2", mm.textMissionTitle[0].text);
		Assert.Equal(m.menuText.tarrDynamic[51], mm.textMissionDescp[0].text);
		Assert.StartsWith("Locked", mm.textMissionDescp[0].text);
		Assert.Same(mm.picsLocked, mm.PicsMission[0].sprite);
		Assert.Same(mm.picsLocked, m.canvasMission.GetComponent<MissionPics>().missionPic.sprite);
		Assert.Same(m.dotSprite[0], m.dotsMission[1].sprite);
		NoErrors(o);
	}

	[Fact]
	public void UnlockMissionWithGold()
	{
		// The fresh save holds 20 gold. Unlocking spends 11, leaving 9, adds 11 to totalGoldSpent
		// and moves the state from -1 to 0. The LoadGame afterwards shows the change was written
		// to the save file as well as kept in memory.
		string o = Menu("click ButtonCampaign 1", "click ButtonMissionR", "click ButtonUnlockMission", "frames 60");
		MenuControl m = M;
		Assert.Equal(9, GameData.gameSave.diamonds);
		Assert.Equal(11, GameData.gameSave.totalGoldSpent);
		Assert.Equal(0, GameData.gameSave.campaignSave[1].missionState[1]);
		Assert.True(On(m.menuUnlocked));
		Assert.False(On(m.menuLocked));
		Assert.False(On(m.dialog));
		Assert.Equal(m.menuText.tarrMissions[11], m.menuMission.textMissionDescp[0].text);
		Assert.Same(m.dotSprite[1], m.dotsMission[1].sprite);
		Assert.Equal("9", m.textDiamond.text);
		GameData.LoadGame();
		Assert.Equal(0, GameData.gameSave.campaignSave[1].missionState[1]);
		Assert.Equal(9, GameData.gameSave.diamonds);
		NoErrors(o);
	}

	[Fact]
	public void UnlockWithoutEnoughGoldOpensTheDialog()
	{
		string o = Menu("click ButtonCampaign 1", "click ButtonMissionR");
		// With 10 gold, one short of the 11 price, nothing is spent and the state stays -1. The
		// dialog offers the gold button, not the fuel one.
		GameData.gameSave.diamonds = 10;
		o += Host("click ButtonUnlockMission");
		MenuControl m = M;
		Assert.True(On(m.dialog));
		Assert.Equal("Not enough gold", m.dialogTitle.text);
		Assert.True(On(m.buttonDialDiam));
		Assert.False(On(m.buttonDialFuel));
		Assert.Equal(10, GameData.gameSave.diamonds);
		Assert.Equal(-1, GameData.gameSave.campaignSave[1].missionState[1]);
		Assert.True(On(m.menuLocked));
		NoErrors(o);
	}

	[Fact]
	public void StartMissionSavesChoicesFadesWithTipAndLoadsGame()
	{
		string o = Menu();
		// Map 3 and plane 2 are marked unlocked in the save so that the clicks can select them;
		// the single ButtonRight ends on plane 2.
		GameData.gameSave.sceneUnlock[3] = 1;
		GameData.gameSave.planeSave[2].state = 1;
		o += Host("click ButtonSurvival 10", "click ToggleSky 2", "click ButtonScene 3", "click ButtonRight", "click ButtonStart");
		MenuControl m = M;
		// menuID 21 marks a start in progress. Survival takes 3 fuel here (20 to 17) and does not
		// count in missionStarts, unlike a campaign start in the next test.
		Assert.Equal(21, m.menuID);
		Assert.Equal(17, GameData.gameSave.fuel);
		Assert.Equal(0, GameData.gameSave.missionStarts);
		// The choices go both to PlayerPrefs and to Mission.dat, which holds them as four Int32
		// values in the same order; 12 bytes later comes a float equal to playerSpec0.
		Assert.Equal(new[] { 10, 3, 2, 2 }, new[] { "GameMode", "MapID", "SkyID", "PlaneID" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(0.36f, PlayerPrefs.GetFloat("playerSpec0"));
		Assert.Equal(0, PlayerPrefs.GetInt("Replay"));
		using (BinaryReader r = MissionDat())
		{
			Assert.Equal(new[] { 10, 3, 2, 2 }, Enumerable.Range(0, 4).Select(i => r.ReadInt32()));
			r.ReadBytes(12);
			Assert.Equal(0.36f, r.ReadSingle());
		}
		GameData.LoadGame();
		Assert.Equal(17, GameData.gameSave.fuel);

		// Sixty frames into the fade, the loading picture is up with tip 0, and tips_i already
		// points to the next tip. It takes 301 more frames before scene 2, the game, loads with
		// the chosen mode and no replay.
		o += Host("frames 60");
		Assert.True(On(m.splashImage));
		Assert.Equal(m.menuText.tips[0], m.textTips.text);
		Assert.Equal(1, PlayerPrefs.GetInt("tips_i"));
		Assert.Equal(1, Engine.SceneIndex);
		o += Host("frames 301");
		Assert.Equal(2, Engine.SceneIndex);
		GameControl g = Find<GameControl>();
		Assert.Equal(10, g.gameMode);
		Assert.Equal(0, g.isReplay);
		NoErrors(o);
	}

	[Fact]
	public void LoadMissionReplaysTheSavedMission()
	{
		// Campaign mission 1 played, then its replay saved (Replay.dat), then back to the menu.
		string o = Menu("click ButtonCampaign 1", "click ButtonMission", "click ButtonStart");
		// A campaign start takes 2 fuel (20 to 18) and counts in missionStarts.
		Assert.Equal(18, GameData.gameSave.fuel);
		Assert.Equal(1, GameData.gameSave.missionStarts);
		Assert.Equal(0, PlayerPrefs.GetInt("SecWeapon"));
		// These commands play the mission, save a replay from the game's UI and finish back to the
		// menu in scene 1.
		o += Host("frames 361", "frames 120", "click UIReplay", "frames 5", "click UIFinish", "frames 5");
		Assert.Equal(1, Engine.SceneIndex);
		Assert.True(File.Exists(Application.persistentDataPath + "/Replay.dat"));

		// Two back clicks leave the mission and campaign screens. Free flight with sky 1 is then
		// chosen, but LoadMission replaces the mode and sky with the replay's own (campaign 1, sky
		// 0) and sets Replay to 1 without taking fuel.
		o += Host("click ButtonBack", "click ButtonBack", "click ButtonSurvival 20", "click ToggleSky 1", "click LoadMission");
		MenuControl m = M;
		Assert.Equal(1, m.gameMode);
		Assert.Equal(0, m.skyID);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { "GameMode", "SkyID", "Replay" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(18, GameData.gameSave.fuel);
		o += Host("frames 361");
		Assert.Equal(2, Engine.SceneIndex);
		GameControl g = Find<GameControl>();
		Assert.Equal(1, g.isReplay);
		Assert.Equal(1, g.gameMode);
		Assert.True(On(g.canvasReplay));
		NoErrors(o);
	}

	[Fact]
	public void PlaneBelowMissionPVCannotStart()
	{
		string o = Menu();
		// Mission index 1 is opened in the save, so the start is refused only because the plane is
		// too weak. Plane 0's PV of 30.0 shows in red, and no fuel is spent, no Mission.dat is
		// written and no fade starts (fadeDir 0).
		GameData.gameSave.campaignSave[1].missionState[1] = 0;
		o += Host("click ButtonCampaign 1", "click ButtonMission", "click ButtonStart");
		MenuControl m = M;
		Assert.Equal(1, m.missionID[1]);
		Assert.Equal(0, m.planeID);
		Assert.Equal("<color=red>30.0</color>", m.textPV.text);
		Assert.True(On(m.dialog));
		Assert.Equal("Plane too weak", m.dialogTitle.text);
		Assert.True(On(m.buttonDialOK));
		Assert.Equal(20, GameData.gameSave.fuel);
		Assert.False(File.Exists(Application.persistentDataPath + "/Mission.dat"));
		Assert.Equal(0, m.fadeDir);
		NoErrors(o);
	}

	[Fact]
	public void NotEnoughFuelOpensTheFuelDialog()
	{
		string o = Menu();
		// One fuel against a cost of 2: the dialog text states the cost, and the fuel button has
		// no child named Button-free.
		GameData.gameSave.fuel = 1;
		o += Host("click ButtonCampaign 1", "click ButtonMission", "click ButtonStart");
		MenuControl m = M;
		Assert.True(On(m.dialog));
		Assert.Equal("Fuel", m.dialogTitle.text);
		Assert.Equal("This flight needs 2 fuel. Wait for your tank to refill, or refill it now.", m.dialogDesc.text);
		Assert.True(On(m.buttonDialFuel));
		Assert.DoesNotContain(m.buttonDialFuel.GetComponentsInChildren<RectTransform>(), r => r.name == "Button-free");
		Assert.Equal(1, GameData.gameSave.fuel);
		Assert.False(File.Exists(Application.persistentDataPath + "/Mission.dat"));
		Assert.Equal(0, m.fadeDir);
		NoErrors(o);
	}

	[Fact]
	public void SettingsAreSavedOnBackAndReadByMenuAndGame()
	{
		// Settings reach PlayerPrefs only when the screen is left. After the clicks the music
		// already plays at volume 0.25, yet ControlMode stays unset until ButtonBack. With
		// ToggleTouch on and ToggleControl off, control mode 1 is saved and panelSettings[1] is
		// shown.
		string o = Menu("click ButtonSettings", "click ToggleTouch true", "click ToggleInvertY true", "click ToggleAudio true", "click ToggleControl false",
			"slide barVolume 0.25", "click BarVolume", "click ToggleIGM true", "click ToggleRPM false");
		MenuControl m = M;
		Assert.True(On(m.panelSettings[1]));
		Assert.False(On(m.panelSettings[0]));
		Assert.Equal(0.25f, m.menu_music.volume);
		Assert.False(PlayerPrefs.HasKey("ControlMode"));
		o += Host("click ButtonBack");
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { "ControlMode", "InvertY", "IGM", "RPM" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("volume_music"));

		// Reloading scene 1 shows that the menu reads the saved values back into its toggles and
		// slider; the game scene then applies control mode, inverted Y, music volume and RPM from
		// the same keys.
		Engine.LoadScene(1);
		o += Host("frames 1");
		m = M;
		Assert.True(m.toggleCMode[1].isOn);
		Assert.True(m.toggleInvertY.isOn);
		Assert.Equal(0.25f, m.barVolume.value);
		Assert.Equal(0.25f, m.menu_music.volume);
		Assert.True(m.toggleIGM.isOn);
		Assert.False(m.toggleRPM.isOn);

		o += Host("click ButtonSurvival 20", "click ButtonScene 0", "click ButtonStart", "frames 361");
		GameControl g = Find<GameControl>();
		Assert.Equal(1, g.controlMode);
		Assert.Equal(1, g.invertY);
		Assert.Equal(0.25f, g.BGM.volume);
		Assert.True(g.BGM.isPlaying);
		Assert.Equal(0, g.RPM);
		NoErrors(o);
	}

	[Fact]
	public void StatisticsShowTheSaveFigures()
	{
		// Init and LoadGame run before the host starts, so the figures set here are in the save
		// the menu reads.
		GameData.Init();
		GameData.LoadGame();
		GAMESAVE s = GameData.gameSave;
		for (int i = 0; i < 5; i++) s.campaignSave[0].missionState[i] = 1;
		s.totalPlayTime = 3725;
		s.totalDistance = 12.34;
		s.missionCompletes = 5;
		s.missionStarts = 8;
		s.planeKills = 1234;
		s.maxSurvivalWaves = 3;
		s.totalFundsEarned = 56789;
		s.totalGoldSpent = 15;
		string o = Menu("click ButtonStats");
		MenuControl m = M;
		Assert.True(On(m.canvasStats));
		Assert.Equal("Statistics", m.textTitle.text);
		// One line per figure: 3725 s is shown as 01:02:05, the distance 12.34 as 12.3 with its
		// unit, counts with thousands separators and funds with a G prefix. The stats screen shows
		// ad 1, and leaving the screen hides it.
		Assert.Equal("10.0%\n01:02:05\n12.3 千米\n5\n0\n8\n1,234\n0\n0\n0\n0\n0\n3\n0\n0\nG56,789\nG0\n0\n15\n", m.textStats.text);
		Assert.Equal("shown", AndroidStandIns.Ads["1"]);
		o += Host("click ButtonBack");
		Assert.Equal("hidden", AndroidStandIns.Ads["1"]);
		NoErrors(o);
	}

	// The menu as GameControl leaves it after campaign c's mission passed-1 was won (passed missions done).
	string ReturnFromWin(int c, int passed)
	{
		// Runs 302 frames to pass the splash, then writes a save in which missions before passed
		// are done, mission passed is open and the rest are locked. It also sets the PlayerPrefs
		// GameControl would leave (screen 10, the campaign as GameMode, the won mission as
		// MissionID, MissionPassed 1) and reloads scene 1. For example, passed 10 gives ten 1s, a
		// 0 and nine -1s, with MissionID1 set to 9.
		string o = Host("frames 302");
		int[] state = GameData.gameSave.campaignSave[c].missionState;
		for (int i = 0; i < state.Length; i++) state[i] = i < passed ? 1 : i == passed ? 0 : -1;
		GameData.SaveGame();
		PlayerPrefs.SetInt("MenuID", 10);
		PlayerPrefs.SetInt("GameMode", c);
		PlayerPrefs.SetInt("MissionID" + c, passed - 1);
		PlayerPrefs.SetInt("MissionPassed", 1);
		Engine.LoadScene(1);
		return o + Host("frames 1");
	}

	[Fact]
	public void WonMissionShowsStampGoldRewardThenNextMission()
	{
		// The menu opens on the won mission, index 9, with the stamp not yet shown; Escape during
		// this sequence does not leave screen 10.
		string o = ReturnFromWin(1, 10);
		MenuControl m = M;
		Assert.Equal(10, m.menuID);
		Assert.Equal(9, m.missionID[1]);
		Assert.False(On(m.rewardHide[2]));
		Assert.False(On(m.imageCompleted));
		o += Host("key Escape", "frames 60");
		Assert.Equal(10, m.menuID);
		Assert.True(On(m.imageCompleted));
		// Reaching 50% of campaign 1 gives 30 gold, taking the save from 20 to 50, and clears
		// MissionPassed so that a later reload does not repeat the reward. The dialog waits for a
		// click and is still open 100 frames later.
		o += Host("frames 40");
		Assert.True(On(m.dialog));
		Assert.True(On(m.buttonDialReward));
		Assert.Equal("Campaign reward", m.dialogTitle.text);
		Assert.Equal("50% complete", m.textRewardPercent.text);
		Assert.Equal("30", m.textRewardGold.text);
		Assert.Same(m.picsCampaign[1], m.imageRewardCampaign.sprite);
		Assert.Equal(50, GameData.gameSave.diamonds);
		Assert.Equal(0, PlayerPrefs.GetInt("MissionPassed"));
		o += Host("frames 100");
		Assert.True(On(m.dialog));
		// Closing the dialog moves on to the next mission, index 10, sets rewardState back to 0
		// and shows the hidden reward parts again.
		o += Host("click ButtonCancel", "frames 100");
		Assert.Equal(10, m.missionID[1]);
		Assert.Equal(0, m.rewardState);
		Assert.True(On(m.rewardHide[2]));
		Assert.Equal(0, m.rewardHide[0].anchoredPosition.y);
		Assert.Equal("Mission 11", m.menuMission.textMissionTitle[0].text);
		Assert.Equal(10, m.menuID);
		GameData.LoadGame();
		Assert.Equal(50, GameData.gameSave.diamonds);
		NoErrors(o);
	}

	[Fact]
	public void WonMissionUnlocksMapOrSurvivalWithRateDialog()
	{
		// Campaign 1's 7th mission opens map 2.
		string o = ReturnFromWin(1, 7);
		MenuControl m = M;
		// The dialog shown is the map unlock, and sceneUnlock[2] is already saved as 1 when it
		// appears.
		o += Host("frames 100");
		Assert.True(On(m.buttonDialUnlock));
		Assert.Equal("New map unlocked!", m.dialogTitle.text);
		Assert.Same(m.picsScene[2], m.imageSceneUnlocked.sprite);
		Assert.Equal(1, GameData.gameSave.sceneUnlock[2]);
		o += Host("click ButtonCancel", "frames 100");
		Assert.Equal(7, m.missionID[1]);
		Assert.Equal(0, m.rewardState);

		// The 5th mission: survival is open, and the game asks for a rating.
		o += ReturnFromWin(2, 5);
		m = M;
		o += Host("frames 100");
		Assert.True(On(m.buttonDialRate));
		Assert.Equal("Survival unlocked!", m.dialogTitle.text);
		// ButtonRate opens the store page, recorded in Application.lastURL, and closes the dialog.
		o += Host("click ButtonRate", "frames 100");
		Assert.Equal("market://details?id=com.EvvoLor.WOS", Application.lastURL);
		Assert.False(On(m.dialog));
		Assert.Equal(5, m.missionID[2]);
		Assert.Equal(0, m.rewardState);

		// A mission that gives gold and opens a map (campaign 1's 10th, given map 4): the gold, then the map.
		o += ReturnFromWin(1, 10);
		// Setting sceneUnlock[4].missionID to 9 after the reload ties map 4 to the won mission.
		// The gold dialog comes first, and map 4 is marked unlocked only when its own dialog
		// follows.
		GameData.sceneUnlock[4].missionID = 9;
		m = M;
		o += Host("frames 100");
		Assert.True(On(m.buttonDialReward));
		Assert.Equal("30", m.textRewardGold.text);
		Assert.Equal(0, GameData.gameSave.sceneUnlock[4]);
		o += Host("click ButtonCancel", "frames 40");
		Assert.True(On(m.buttonDialUnlock));
		Assert.Same(m.picsScene[4], m.imageSceneUnlocked.sprite);
		Assert.Equal(1, GameData.gameSave.sceneUnlock[4]);
		NoErrors(o);
	}

	[Fact]
	public void LastCampaignMissionRollsTheCreditsThenCampaigns()
	{
		// After the last mission of campaign 2, the reward reads 100% and the save ends at 80
		// gold. Closing the dialog rolls the credits as the ending (isEndCredit); at their end the
		// menu goes to the campaigns screen (1) instead of settings, and campaign 2 shows 100%.
		string o = ReturnFromWin(2, 20);
		MenuControl m = M;
		o += Host("frames 100");
		Assert.Equal("100% complete", m.textRewardPercent.text);
		Assert.Equal(80, GameData.gameSave.diamonds);
		o += Host("click ButtonCancel", "frames 100");
		Assert.Equal(6, m.menuID);
		Assert.True(m.isEndCredit);
		Assert.True(On(m.canvasCredit));
		Assert.False(On(m.canvasMission));
		m.textCredit.transform.localPosition = new Vector3(0, 2140, 0);
		o += Host("frames 15");
		Assert.Equal(1, m.menuID);
		Assert.True(On(m.canvasCampaign));
		Assert.False(On(m.canvasCredit));
		Assert.Equal("100%", m.textPercent[2].text);
		NoErrors(o);
	}
}
