// Scene 2, the game: GameControl and GameText, the camera, the sea, the HUD, the pause, result, fail and survival screens and the fuel dialog.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the whole game scene in one call: a GameControl object carrying GameText and its audio
/// sources, the sea collider, the camera, and one Canvas holding the flight HUD, the touch controls
/// and the overlay screens. Each object made is either handed to a GameControl field or wired to
/// one of its methods as a button's onClick. Static labels go through Build.Label, which appends to
/// Build.labels, and that list becomes GameText.uiTexts at the end. The order of the Label and Btn
/// calls therefore decides which line of the static text each label receives.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// A panel is an Image's RectTransform, left inactive when on is false.
	/// </summary>
	static RectTransform Panel(string name, Transform parent, bool on = true)
	{
		RectTransform p = Image(name, parent).rectTransform;
		p.gameObject.SetActive(on);
		return p;
	}

	static TextAsset Asset(string path) => (TextAsset)Resources.Load(path);

	public static void Build()
	{
		// Reset before any Label or Btn call; otherwise labels left from another scene would lead
		// the list and shift every index of uiTexts.
		labels = new List<Text>();
		GameObject ctrl = Go("GameControl");
		GameControl g = ctrl.AddComponent<GameControl>();
		GameText text = g.gameText = ctrl.AddComponent<GameText>();
		g.BGM = ctrl.AddComponent<AudioSource>();
		g.sndDialog = ctrl.AddComponent<AudioSource>();
		g.B = Clips(3);
		g.C = Clips(2);
		// Each entry holds the very name arrays that Missions.Register registers under, so these
		// names match registered mission paths.
		g.mapStrings = Many(6, i => new MAPSTRINGS { names = Missions.Names[i] });
		g.skies = Prefabs.Skies;
		g.airplanes = Prefabs.Planes;
		g.missionID = new int[3];
		g.playerSpec = new[] { 0.3f, 0.3f, 0.3f, 0.3f };
		g.targets = g.hud_targets = g.radar_targets = new Transform[0];
		g.hud_target_pb = Prefabs.HudTarget;
		g.radar_target_pb = Prefabs.RadarTarget;
		g.hud_sprites = Sprites(4);
		g.radar_sprites = Sprites(5);
		g.ui_icon = Sprites(6);
		g.ui_gearIcon = Sprites(2);

		// The sea (water, layer 4): heights, shadows, splashes and torpedoes.
		BoxCollider sea = Go<BoxCollider>("Sea");
		sea.tag = "water";
		sea.gameObject.layer = 4;
		// A height of 10 with its centre at y -5 puts the top face at y 0 (-5 + 10 / 2), so the
		// sea surface lies at height zero across the whole box.
		sea.size = new Vector3(200000, 10, 200000);
		sea.center = new Vector3(0, -5, 0);
		g.mark = Go("Mark").transform;

		Camera cam = Go<Camera>("Main Camera");
		g.GameCam = cam.gameObject.AddComponent<CameraControl>();
		g.GameCam.GCtrl = g;
		g.GameCam.rotateCam = Go("RotateCam").transform;

		// The canvas sits at the screen's centre, so that UI world positions are pixels (TouchStick).
		RectTransform canvas = Canvas("Canvas");
		// 640, 360 is half of the 1280 by 720 given to CanvasControl below.
		canvas.position = new Vector3(640, 360, 0);

		// Speed and altitude: GameControl.Modifier relabels [2] and [5] of this panel and [1] of ui_stall.
		RectTransform flight = Ui("PanelFlight", canvas);
		// Counting PanelFlight as [0] in creation order gives SpeedBox [1], SpeedLabel [2], Speed
		// [3], AltBox [4] and AltLabel [5], so adding an object before AltLabel moves the indices
		// Modifier uses.
		RectTransform box = Ui("SpeedBox", flight);
		Label("SpeedLabel", box);
		g.ui_speed = Text("Speed", box);
		box = Ui("AltBox", flight);
		Label("AltLabel", box);
		g.ui_alt = Text("Alt", box);
		g.ui_stall = Image("Stall", flight).rectTransform;
		Label("StallLabel", g.ui_stall);

		RectTransform control = g.canvasControl = Ui("CanvasControl", canvas);
		control.sizeDelta = new Vector2(1280, 720);
		g.GUI_cross = Image("Cross", control).transform;
		g.radar = Image("Radar", control).transform;
		g.ui_touchStick = Ui<TouchStick>("TouchStick", control);
		g.ui_touchStick.nub = Ui("Nub", g.ui_touchStick.transform);
		// The stick sits 440 left of and 160 below the canvas centre, is 300 square, and starts
		// inactive.
		RectTransform stick = (RectTransform)g.ui_touchStick.transform;
		stick.localPosition = new Vector3(-440, -160, 0);
		stick.sizeDelta = new Vector2(300, 300);
		Off(g.ui_touchStick);
		g.ui_throttle = Slider("Throttle", control, 0.8f);
		g.ui_gun = Button("ButtonGun", control);
		g.ui_bomb = Button("ButtonBomb", control, null, g.UIBomb);
		// The reload ring and the ammo count are children of the bomb button, with the ring's
		// Image disabled at the start.
		g.ui_circle = Image("Reload", g.ui_bomb.transform);
		g.ui_circle.enabled = false;
		g.ui_weapon = Text("Ammo", g.ui_bomb.transform);
		Button("ButtonSwitch", control, null, g.UISwitch);
		// ui_gear keeps the Image that Build.Button adds, not the Button itself.
		g.ui_gear = Button("ButtonGear", control, null, g.UIGear).GetComponent<Image>();
		Button("ButtonCamera", control, null, g.UICamera);
		Button("ButtonPause", control, null, g.PauseGame);
		g.ui_blood = Image("Health", control).rectTransform;
		g.ui_eblood = Image("EnemyHealth", control).rectTransform;
		g.textInfo = Many(4, i => Text("Info" + i, control));
		g.textObjective = Text("Objective", control);
		g.ui_BH = Many(6, i =>
		{
			Image h = Image("HitFlash" + i, control);
			h.color = new Color(1, 0, 0, 0);
			return Off(h);
		});

		g.ui_msgbox = Panel("MsgBox", canvas, false);
		g.ui_msg = Text("Msg", g.ui_msgbox);
		g.ui_letterH = Panel("LetterboxTop", canvas, false);
		g.ui_letterL = Panel("LetterboxBottom", canvas, false);
		// The cinematic message is a child of the bottom letterbox, so it is inactive whenever
		// that bar is.
		g.ui_msgCine = Text("MsgCine", g.ui_letterL);

		RectTransform replay = g.canvasReplay = Ui("CanvasReplay", canvas);
		Label("ReplayTitle", replay);
		Btn("ButtonReplayCamera", replay, g.UICamera);
		Btn("ButtonExit", replay, g.UIFinish);

		RectTransform pause = g.canvasPause = Ui("CanvasPause", canvas);
		Label("PauseTitle", pause);
		Btn("ButtonResume", pause, g.ResumeGame);
		Btn("ButtonAbort", pause, g.AbortGame);
		g.panelCalib = Ui("PanelCalib", pause);
		Label("CalibHint", g.panelCalib);
		Btn("ButtonCalibrate", g.panelCalib, g.UICalibrate);

		RectTransform result = g.canvasResult = Ui("CanvasResult", canvas);
		Label("ResultTitle", result);
		Label("TimeLabel", result);
		g.textMissionTime = Text("MissionTime", result);
		Label("DistanceLabel", result);
		g.textDistance = Text("Distance", result);
		Label("RewardLabel", result);
		g.textReward = Text("Reward", result);
		Label("BonusLabel", result);
		g.textBonus = Text("Bonus", result);
		// The result buttons sit in their own inactive panel, hidden even while CanvasResult is
		// shown.
		g.ui_result = Panel("Buttons", result, false);
		Btn("ButtonFinish", g.ui_result, g.UIFinish);
		Btn("ButtonReplay", g.ui_result, g.UIReplay);

		RectTransform dead = g.canvasDead = Ui("CanvasDead", canvas);
		Label("DeadTitle", dead);
		// FailTitle is both a static label, taking its text from the static file, and textFail,
		// which keeps only its RectTransform.
		g.textFail = Label("FailTitle", dead).rectTransform;
		g.ui_reason = Text("Reason", dead);
		Btn("ButtonRetry", dead, g.UIRetry);
		Btn("ButtonAbort", dead, g.AbortGame);
		Btn("ButtonReplay", dead, g.UIReplay);

		RectTransform survival = g.canvasSurvival = Ui("CanvasSurvival", canvas);
		Label("SurvivalTitle", survival);
		Label("TimeLabel", survival);
		g.textSuvivalTime = Text("SurvivalTime", survival);
		Label("WavesLabel", survival);
		g.textSuvivalWaves = Text("Waves", survival);
		Label("KillsLabel", survival);
		g.textSuvivalKills = Text("Kills", survival);
		Label("RewardLabel", survival);
		g.textSuvivalReward = Text("Reward", survival);
		Btn("ButtonFinish", survival, g.UIFinish);
		Btn("ButtonReplay", survival, g.UIReplay);

		g.panelTop = Panel("PanelTop", canvas);

		// The fuel dialog; ChangeUI looks under it for icon-video, Button-free and the "FREE  FUEL" Label.
		g.dialog = Panel("Dialog", canvas, false);
		g.dialogTitle = Text("Title", g.dialog);
		g.dialogDesc = Text("Desc", g.dialog);
		g.textFuelDial = Text("Fuel", g.dialog);
		Label("NextFuelLabel", g.dialog);
		g.textTime = Text("Time", g.dialog);
		g.buttonDialFuel = Btn("ButtonRefill", g.dialog, g.ButtonRefill).transform;
		// This button is made with Button, not Btn, so its label keeps the fixed text and takes no
		// place in uiTexts.
		Button free = Button("Button-free", g.dialog, null, g.ShowRewardedAd);
		Image("icon-video", free.transform);
		Text("Label", free.transform, "FREE  FUEL");
		g.buttonDialFuelFull = Btn("ButtonFull", g.dialog, g.ButtonCancel).transform;
		g.buttonDialOK = Btn("ButtonOK", g.dialog, g.ButtonCancel).transform;
		Btn("ButtonCancel", g.dialog, g.ButtonCancel);

		// Made after every other canvas child, so it draws over them; it starts fully opaque
		// black.
		g.fadeImage = Image("Fade", canvas);
		g.fadeImage.color = new Color(0, 0, 0, 1);

		text.txtStatic = new[] { Asset("Texts/game_static"), null, null, null };
		text.txtDynamic = new[] { Asset("Texts/game_dynamic"), null, null, null };
		// Language 0 gets three mission files through Missions.Text(0..2), and the other three
		// languages get empty arrays.
		text.missionLangs = Many(4, i => new MissionLangugage { missionTexts = i == 0 ? Many(3, Missions.Text) : new TextAsset[0] });
		// Taken after the last Label call, so the array holds every static label in creation
		// order.
		text.uiTexts = labels.ToArray();
	}
}
