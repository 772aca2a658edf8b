// Scene 1, the menu: the objects MenuControl, MenuText, MenuMission, MissionPics and NumberDisplay use, wired as the scene would be.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the menu scene: a MenuControl object with MenuText and audio sources, the orbiting camera
/// around the hangar plane, and one Canvas holding the menu screens, the store and the shared
/// dialog. Each object is stored in a MenuControl, MenuMission, MissionPics or NumberDisplay field,
/// or wired to a handler. Static labels are collected through Build.labels into MenuText.menuTexts
/// in creation order. Some handlers reach objects by their index among a screen's RectTransforms,
/// so PadTo inserts blank frames to hold chosen objects at fixed indices. Because of this, the
/// creation order under each screen matters.
/// </summary>
public static class MenuScene
{
	static Toggle Tog(string name, Transform parent)
	{
		// Each toggle gets one static Label child, so it adds two objects to its screen's count
		// and one entry to menuTexts.
		Toggle t = Toggle(name, parent);
		Label("Label", t.transform);
		return t;
	}

	// Blank frames under parent until root's active subtree holds index RectTransforms: the next one made is root's [index]
	// (MenuControl's Modifiers reach the scene's objects by these indices).
	static void PadTo(Transform root, Transform parent, int index)
	{
		// GetComponentsInChildren counts root itself and skips inactive objects. So n is the index
		// the next active object gets, as long as parent is the last branch of root's tree, which
		// holds for each call here.
		int n = root.GetComponentsInChildren<RectTransform>().Length;
		// When n equals index, no frames are needed; when n is past index, the target slot already
		// belongs to an earlier object.
		if (n > index) throw new InvalidOperationException(root.name + " holds " + n + " objects before its [" + index + "]");
		for (; n < index; n++) Ui("Frame", parent);
	}

	static Image Dot(string name)
	{
		// Made as a root with no parent before being passed to Engine.MakePrefab.
		Image dot = Image(name, null);
		Engine.MakePrefab(dot.gameObject);
		return dot;
	}

	public static void Build()
	{
		// Reset before any Label, Tog or Btn call; otherwise labels left from another scene would
		// lead menuTexts and shift its order.
		labels = new List<Text>();
		// Made first, so that it is woken first: its Awake loads the save that MenuText and NumberDisplay read.
		GameObject ctrl = Go("MenuControl");
		MenuControl m = ctrl.AddComponent<MenuControl>();
		MenuText menuText = ctrl.AddComponent<MenuText>();
		m.menuText = menuText;
		m.menu_music = ctrl.AddComponent<AudioSource>();
		m.menu_sound = ctrl.AddComponent<AudioSource>();
		m.menu_sound2 = ctrl.AddComponent<AudioSource>();
		m.sound_clips = Clips(4);

		m.airplanes = Prefabs.Planes;
		m.planePV = new float[14];
		m.missionID = new int[3];
		m.campaignPercent = new int[3];
		m.playerSpec = new float[4];
		m.dots = new Image[0];
		m.dotsMission = new Image[0];
		m.dotsScene = new Image[0];
		m.dotSprite = Sprites(3);
		m.picsLocked = new Sprite();
		m.picsScene = Sprites(6);
		m.picsCampaign = Sprites(3);
		m.hangerDot = Dot("HangerDot");
		m.sceneDot = Dot("SceneDot");
		m.cubeMap = new Cubemap();

		// The plane on show, the orbit and the camera around it.
		m.menuCam = Go<Camera>("MenuCamera").transform;
		m.initTrans = Go("PlanePosition").transform;
		m.Orbit = Go("Orbit").transform;
		// Orbit is a root at (0, 2, 0) and CamPos sits 30 behind it, so the camera point starts at
		// world (0, 2, -30).
		m.Orbit.position = new Vector3(0, 2, 0);
		m.camPos = Go("CamPos", m.Orbit).transform;
		m.camPos.localPosition = new Vector3(0, 0, -30);

		RectTransform canvas = Canvas("Canvas");
		// Shared by the store button and by the dialog's gold and funds buttons. It reads m.dialog
		// only when clicked, so the dialog made further down is in place by then.
		UnityAction openStore = () =>
		{
			m.dialog.gameObject.SetActive(false);
			m.canvasStore.gameObject.SetActive(true);
		};

		// Top bar
		RectTransform top = Ui("Top", canvas);
		m.textTitle = Text("Title", top);
		m.textFund = Text("Value", Image("Funds", top).transform);
		m.textDiamond = Text("Value", Image("Gold", top).transform);
		m.textFuel = Text("Value", Button("ButtonFuel", top, null, m.ButtonFuel).transform);
		Button("ButtonStore", top, null, openStore);
		Button("ButtonBack", top, null, m.ButtonBack);

		// Main screen: Modifier hides its [1], [2], [3], the buttons of the social services.
		m.canvasMain = Ui("CanvasMain", canvas);
		// Build.Button adds no child when no label is given, so Facebook, Achievement and
		// Leaderboard are CanvasMain's [1], [2] and [3]; anything created before them would move
		// those indices.
		Button("ButtonFacebook", m.canvasMain, null, m.ButtonFacebook);
		Button("ButtonAchievement", m.canvasMain, null, m.ButtonAchievement);
		Button("ButtonLeaderboard", m.canvasMain, null, m.ButtonLeaderboard);
		Btn("ButtonCampaigns", m.canvasMain, m.ButtonCampaigns);
		// 10 and 20 are the survival and free flight game modes the missions are built with.
		Btn("ButtonSurvival", m.canvasMain, () => m.ButtonSurvival(10));
		Btn("ButtonFreeFlight", m.canvasMain, () => m.ButtonSurvival(20));
		Btn("ButtonHanger", m.canvasMain, m.ButtonHanger);
		Btn("ButtonSettings", m.canvasMain, m.ButtonSettings);
		Btn("ButtonStats", m.canvasMain, m.ButtonStats);
		// There are four tutorial objects: [0] and [1] here, [2] and [3] on the mission screen,
		// all made inactive.
		m.uiTutorial = new Transform[4];
		m.uiTutorial[0] = Off(Image("TutorialArrow", m.canvasMain)).transform;
		m.uiTutorial[1] = Off(Label("TutorialHint", m.canvasMain)).transform;

		// Campaigns
		m.canvasCampaign = Ui("CanvasCampaign", canvas);
		// Slots 0 to 2 belong to the campaign buttons, and slot 3 to the mission screen's top
		// panel.
		m.textPercent = new Text[4];
		for (int i = 0; i < 3; i++)
		{
			// The loop variable is copied because a for loop's variable is shared by all
			// iterations; without c, every button would call ButtonCampaign(3).
			int c = i;
			Button b = Btn("ButtonCampaign" + i, m.canvasCampaign, () => m.ButtonCampaign(c));
			b.GetComponent<Image>().sprite = m.picsCampaign[i];
			m.textPercent[i] = Text("Percent", b.transform);
		}

		// Missions of a campaign: MenuMission's two pages, MissionPics' picture, the reward panels.
		m.canvasMission = Ui("CanvasMission", canvas);
		// Both components sit on the mission canvas, and the chained assignments give them the
		// same MenuControl, locked sprite, picture arrays and MissionPic image.
		MenuMission mm = m.canvasMission.gameObject.AddComponent<MenuMission>();
		MissionPics mp = m.canvasMission.gameObject.AddComponent<MissionPics>();
		m.menuMission = mm;
		mm.menuCtrl = mp.menuCtrl = m;
		mm.menuText = menuText;
		mm.picsLocked = mp.picsLocked = new Sprite();
		// 10, 20 and 20 pictures match the mission counts of Missions.Names[0] to [2].
		mm.picsTrain = mp.picsTrain = Sprites(10);
		mm.picsCamp01 = mp.picsCamp01 = Sprites(20);
		mm.picsCamp02 = mp.picsCamp02 = Sprites(20);
		mm.missionPic = mp.missionPic = Image("MissionPic", m.canvasMission);
		// rewardHide gathers the top panel, the bottom panel, and the left and right page buttons.
		m.rewardHide = new RectTransform[4];
		m.rewardHide[0] = Ui("PanelTop", m.canvasMission);
		m.textPercent[3] = Text("Percent", m.rewardHide[0]);
		Transform pages = Ui("Pages", m.canvasMission);
		mm.pages = new Transform[2];
		mm.textMissionTitle = new Text[2];
		mm.textMissionDescp = new Text[2];
		mm.textMissionReward = new Text[2];
		mm.textMissionCost = new Text[2];
		mm.textMissionPV = new Text[2];
		mm.PicsMission = new Image[2];
		mm.imageCompleted = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			// Both pages get the same children in the same order.
			Transform page = mm.pages[i] = Ui("Page" + i, pages);
			mm.textMissionTitle[i] = Text("Title", page);
			mm.PicsMission[i] = Image("Picture", page);
			mm.imageCompleted[i] = Image("Completed", page).transform;
			mm.textMissionDescp[i] = Text("Description", page);
			Label("RewardLabel", page);
			mm.textMissionReward[i] = Text("Reward", page);
			mm.textMissionCost[i] = Text("Cost", page);
			mm.textMissionPV[i] = Text("PV", page);
		}
		m.rewardHide[1] = Ui("PanelBottom", m.canvasMission);
		m.menuUnlocked = Btn("ButtonMission", m.rewardHide[1], m.ButtonMission).transform;
		m.menuLocked = Ui("Locked", m.rewardHide[1]);
		Label("LockedLabel", m.menuLocked);
		m.textUnlockGold = Text("Gold", Btn("ButtonUnlockMission", m.menuLocked, m.ButtonUnlockMission).transform);
		m.rewardHide[2] = Button("ButtonMissionL", m.canvasMission, null, m.ButtonMissionL).GetComponent<RectTransform>();
		m.rewardHide[3] = Button("ButtonMissionR", m.canvasMission, null, m.ButtonMissionR).GetComponent<RectTransform>();
		m.imageCompleted = Off(Image("Completed", m.canvasMission)).transform;
		m.uiTutorial[2] = Off(Image("TutorialArrow", m.canvasMission)).transform;
		m.uiTutorial[3] = Off(Label("TutorialHint", m.canvasMission)).transform;

		// Maps of survival and free flight
		m.canvasScene = Ui("CanvasScene", canvas);
		m.scrollScene = ScrollRect("ScrollScene", m.canvasScene);
		Transform maps = Ui("Content", m.scrollScene.transform);
		// Six map buttons, one per name of Missions.Names[3] and [4]; s is copied for the same
		// reason as c above.
		m.imageScene = Many(6, i => { int s = i; return Button("Map" + i, maps, null, () => m.ButtonScene(s)).GetComponent<Image>(); });
		m.panelSceneLocked = Ui("Locked", m.canvasScene);
		Label("Label", m.panelSceneLocked);
		m.panelSceneUnlocked = Ui("Unlocked", m.canvasScene);
		Label("Label", m.panelSceneUnlocked);
		m.toggleSky = Many(3, i => Tog("ToggleSky" + i, m.canvasScene));

		// Hangar: the plane, its panels, its specs, the upgrades.
		m.canvasHanger = Ui("CanvasHanger", canvas);
		m.menuPlane = Ui("MenuPlane", m.canvasHanger);
		m.buttonLeft = Button("ButtonLeft", m.menuPlane, null, m.ButtonLeft).transform;
		m.buttonRight = Button("ButtonRight", m.menuPlane, null, m.ButtonRight).transform;
		m.textModel = Text("Model", m.menuPlane);
		Label("PVLabel", m.menuPlane);
		m.textPV = Text("PV", m.menuPlane);
		m.upgradeEnabled = new Transform[2];
		m.upgradeDisabled = new Transform[2];
		m.textUFinished = new Text[2];
		m.panelStart = Ui("PanelStart", m.menuPlane);
		Btn("ButtonStart", m.panelStart, m.ButtonStart);
		m.panelUpgrade = Ui("PanelUpgrade", m.menuPlane);
		for (int i = 0; i < 2; i++)
		{
			// Row 0 goes in the start panel and row 1 in the upgrade panel, each with its own
			// upgrade button, Stages text and disabled panel.
			Transform panel = i == 0 ? m.panelStart : m.panelUpgrade;
			m.upgradeEnabled[i] = Btn("ButtonUpgrade", panel, m.ButtonUpgrade).transform;
			m.textUFinished[i] = Text("Stages", m.upgradeEnabled[i]);
			m.upgradeDisabled[i] = Ui("UpgradeDisabled", panel);
			Label("Label", m.upgradeDisabled[i]);
		}
		m.panelTraining = Ui("PanelTraining", m.menuPlane);
		Label("Label", m.panelTraining);
		Btn("ButtonStart", m.panelTraining, m.ButtonStart);
		m.panelInfo = Ui("PanelInfo", m.menuPlane);
		m.textMissionCost = Text("Cost", m.panelInfo);
		m.textMissionPV = Text("PV", m.panelInfo);
		m.panelBuy = Ui("PanelBuy", m.menuPlane);
		m.textBPrice = new Text[2];
		m.textBPrice[0] = Text("Price", m.panelBuy);
		// textBPrice[0] is the panel's price and [1] the one on the buy button.
		m.textBPrice[1] = Text("Price", Btn("ButtonBuyPlane", m.panelBuy, m.ButtonBuyPlane).transform);
		m.panelFinish = Ui("PanelFinish", m.menuPlane);
		m.textFinishTime = Text("Time", m.panelFinish);
		m.textBFPrice = Text("Gold", Btn("ButtonBuyFin", m.panelFinish, m.ButtonBuyFin).transform);

		m.menuUpgrade = Ui("MenuUpgrade", m.canvasHanger);
		m.textUTime = new Text[4];
		m.textUPrice = new Text[4];
		m.textUPriceGold = new Text[4];
		m.textUFPrice = new Text[4];
		m.buttonUpgradeBuy = new Transform[4];
		m.buttonUpgradeBuyGold = new Transform[4];
		m.buttonUpgradeFin = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// There are four rows, one per playerSpec entry; s is copied so that each row's three
			// buttons pass their own index.
			int s = i;
			Transform row = Ui("Upgrade" + i, m.menuUpgrade);
			m.textUTime[i] = Text("Time", row);
			m.buttonUpgradeBuy[i] = Button("ButtonBuyUpgrade", row, null, () => m.ButtonBuyUpgrade(s)).transform;
			m.textUPrice[i] = Text("Price", m.buttonUpgradeBuy[i]);
			m.buttonUpgradeBuyGold[i] = Button("ButtonBuyUpgradeGold", row, null, () => m.ButtonBuyUpgradeGold(s)).transform;
			m.textUPriceGold[i] = Text("Price", m.buttonUpgradeBuyGold[i]);
			m.buttonUpgradeFin[i] = Button("ButtonUpgradeFin", row, null, () => m.ButtonUpgradeFin(s)).transform;
			m.textUFPrice[i] = Text("Price", m.buttonUpgradeFin[i]);
		}

		// Modifier2 writes the spec panel's title, the hangar's [135].
		m.panelSpec = Ui("PanelSpec", m.canvasHanger);
		m.uiSpec = new RectTransform[4];
		m.uiDelta = new RectTransform[4];
		m.textSpecStages = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			Transform row = Ui("Spec" + i, m.panelSpec);
			Label("Label", row);
			m.uiDelta[i] = Image("Delta", row).rectTransform;
			m.uiSpec[i] = Image("Bar", row).rectTransform;
			m.textSpecStages[i] = Text("Stages", row);
		}
		// panelSpec is the hangar's last branch, so the frames go there and the title lands on
		// [135].
		PadTo(m.canvasHanger, m.panelSpec, 135);
		// A Text rather than a Label, which keeps it out of menuTexts.
		Text("Title", m.panelSpec);

		// Store: price labels at [23] to [53] (gold) and [64] to [94] (funds), each product 6 objects; the packs 7 objects each,
		// the first one's button [104] (Modifier4 makes it the free reward button) and label [105], the other two [106] and [113].
		m.canvasStore = Ui("CanvasStore", canvas);
		m.toggleDiamond = Tog("ToggleDiamond", m.canvasStore);
		m.toggleFund = Tog("ToggleFund", m.canvasStore);
		m.togglePack = Tog("TogglePack", m.canvasStore);
		Btn("ButtonClose", m.canvasStore, () => m.canvasStore.gameObject.SetActive(false));
		NumberDisplay nd = Ui<NumberDisplay>("Numbers", m.canvasStore);
		nd.textFund = Text("Funds", nd.transform);
		nd.textDiamond = Text("Gold", nd.transform);
		nd.textFuel = Text("Fuel", nd.transform);
		// Gold amounts by item: 0 to 5 are gold products, 6 to 11 are zeros for the funds products
		// (which get no Gold text), and 12 to 14 are packs.
		long[] gold = { 20, 50, 150, 400, 1000, 3000, 0, 0, 0, 0, 0, 0, 30, 100, 250 };
		m.textPrice = new Text[15];
		Transform content = null;
		for (int i = 0; i < 15; i++)
		{
			// A new section starts at items 0, 6 and 12.
			if (i % 6 == 0)
			{
				Transform scroll = i == 0 ? (m.scrollDiamond = ScrollRect("ScrollDiamond", m.canvasStore)).transform
					: i == 6 ? (m.scrollFund = ScrollRect("ScrollFund", m.canvasStore)).transform
					: m.scrollPack = Ui("ScrollPack", m.canvasStore);
				content = Ui("Content", scroll);
				// Padding to 18 puts Product0 at [18], followed by Icon, Gold, Badge and the
				// button, so its Price is [23]. The funds section works the same way with Funds in
				// Gold's place, and the packs carry both texts, one more object each.
				PadTo(m.canvasStore, content, i == 0 ? 18 : i == 6 ? 59 : 99);
			}
			Transform item = Ui("Product" + i, content);
			Image("Icon", item);
			if (gold[i] > 0) Text("Gold", item, gold[i].ToString("#,##0"));
			// Funds are 1000 times gold: item 6 shows 1000 × gold[0] = 20,000, and pack 12 shows
			// 1000 × gold[12] = 30,000.
			if (i >= 6) Text("Funds", item, (i < 12 ? 1000 * gold[i - 6] : 1000 * gold[i]).ToString("#,##0"));
			Image("Badge", item);
			int p = i;
			UnityAction buy = null;
			// Items 0 to 11 pass their index to JSInterface.instance.jsProductReceived; pack
			// buttons get no listener.
			if (i < 12) buy = () => JSInterface.instance.jsProductReceived(p);
			m.textPrice[i] = Text("Price", Button(i < 12 ? "ButtonBuyProduct" : "ButtonBuyPack", item, null, buy).transform);
		}

		// Settings: Modifier1 hides its [14], [32] and [34], the buttons of the social services.
		m.canvasSetting = Ui("CanvasSetting", canvas);
		m.toggleSettings = new Toggle[] { Tog("ToggleControl", m.canvasSetting), Tog("ToggleAudio", m.canvasSetting) };
		Btn("ButtonCredit", m.canvasSetting, m.ButtonCredit);
		// The two toggles with their labels, plus ButtonCredit and its label, make 7 objects
		// counting the screen, so 7 frames put ButtonFacebook at [14].
		PadTo(m.canvasSetting, m.canvasSetting, 14);
		Button("ButtonFacebook", m.canvasSetting, null, m.ButtonFacebook);
		m.panelSettings = new Transform[2];
		m.panelSettings[0] = Ui("PanelControl", m.canvasSetting);
		m.toggleCMode = new Toggle[] { Tog("ToggleTilt", m.panelSettings[0]), Tog("ToggleTouch", m.panelSettings[0]) };
		m.toggleInvertY = Tog("ToggleInvertY", m.panelSettings[0]);
		m.panelSettings[1] = Ui("PanelAudio", m.canvasSetting);
		Label("VolumeLabel", m.panelSettings[1]);
		m.barVolume = Scrollbar("BarVolume", m.panelSettings[1]);
		m.toggleIGM = Tog("ToggleIGM", m.panelSettings[1]);
		m.toggleRPM = Tog("ToggleRPM", m.panelSettings[1]);
		// Achievement lands on [32], its Icon on [33] and Leaderboard on [34].
		PadTo(m.canvasSetting, m.canvasSetting, 32);
		Image("Icon", Button("ButtonAchievement", m.canvasSetting, null, m.ButtonAchievement).transform);
		Image("Icon", Button("ButtonLeaderboard", m.canvasSetting, null, m.ButtonLeaderboard).transform);
		Transform cloud = Ui("PanelCloud", m.canvasSetting);
		m.buttonCloud = new Button[] { Btn("ButtonCloudSave", cloud, m.ButtonCloudSave), Btn("ButtonCloudLoad", cloud, m.ButtonCloudLoad) };
		Btn("ButtonCloudSaveUI", cloud, m.ButtonCloudSaveUI);
		m.textCloud = Text("Status", cloud);

		// Credits and statistics
		m.canvasCredit = Ui("CanvasCredit", canvas);
		// Credits is a Label, so its text is a line of the static file.
		m.textCredit = Label("Credits", m.canvasCredit);
		m.canvasStats = Ui("CanvasStats", canvas);
		Label("Labels", m.canvasStats);
		m.textStats = Text("Values", m.canvasStats);

		// Dialog: ChangeUI hides the free fuel video button (Button-free, its icon-video and its Label "FREE  FUEL").
		m.dialog = Ui("Dialog", canvas);
		m.dialogTitle = Text("Title", m.dialog);
		m.dialogDesc = Text("Description", m.dialog);
		// The gold and funds buttons both open the store through openStore, which closes this
		// dialog.
		m.buttonDialBuy = Btn("ButtonDialBuy", m.dialog, m.ButtonDialBuy).transform;
		m.buttonDialDiam = Btn("ButtonDialDiam", m.dialog, openStore).transform;
		m.buttonDialFund = Btn("ButtonDialFund", m.dialog, openStore).transform;
		m.buttonDialFuel = Ui("Fuel", m.dialog);
		m.textFuelDial = Text("Fuel", m.buttonDialFuel);
		m.textTime = Text("Time", m.buttonDialFuel);
		Image("Gold", Btn("ButtonRefill", m.buttonDialFuel, m.ButtonRefill).transform);
		// Built with Button, not Btn, so the label keeps its fixed text and adds nothing to
		// menuTexts.
		Button free = Button("Button-free", m.buttonDialFuel, null, m.ShowRewardedAd);
		Image("icon-video", free.transform);
		Text("Label", free.transform, "FREE  FUEL");
		// The fuel-full button, the cancel buttons and the OK buttons all run ButtonCancel.
		m.buttonDialFuelFull = Btn("ButtonFuelFull", m.dialog, m.ButtonCancel).transform;
		m.buttonDialQuit = Ui("Quit", m.dialog);
		Btn("ButtonYes", m.buttonDialQuit, m.ButtonYes);
		Btn("ButtonCancel", m.buttonDialQuit, m.ButtonCancel);
		m.buttonDialOK = Btn("ButtonOK", m.dialog, m.ButtonCancel).transform;
		m.buttonDialRate = Ui("Rate", m.dialog);
		Btn("ButtonRate", m.buttonDialRate, m.ButtonRate);
		Btn("ButtonCancel", m.buttonDialRate, m.ButtonCancel);
		m.buttonDialUnlock = Ui("Unlock", m.dialog);
		m.imageSceneUnlocked = Image("Map", m.buttonDialUnlock);
		Btn("ButtonOK", m.buttonDialUnlock, m.ButtonCancel);
		m.buttonDialReward = Ui("Reward", m.dialog);
		m.imageRewardCampaign = Image("Campaign", m.buttonDialReward);
		m.textRewardPercent = Text("Percent", m.buttonDialReward);
		m.textRewardGold = Text("Gold", m.buttonDialReward);
		Btn("ButtonOK", m.buttonDialReward, m.ButtonCancel);

		// Fade, and the loading picture with a tip shown before the game scene loads.
		m.fadeImage = Image("Fade", canvas);
		// Made after every screen, so it draws on top; it starts opaque black.
		m.fadeImage.color = new Color(0, 0, 0, 1);
		// The loading picture starts inactive, with the tip text inside it.
		m.splashImage = Off(RawImage("Loading", canvas)).transform;
		m.splashPics = Textures(3);
		m.textTips = Text("Tip", m.splashImage);

		// Taken after the last Label call, so every static label is in it, in creation order.
		menuText.menuTexts = labels.ToArray();
		menuText.txtStatic = Texts("menu_static");
		menuText.txtDynamic = Texts("menu_dynamic");
		menuText.txtAssTips = Texts("menu_tips");
		menuText.txtModels = Texts("menu_models");
		menuText.txtMissions = Texts("menu_missions");
	}

	// A text asset in four languages, English only.
	static TextAsset[] Texts(string name)
	{
		// Only slot 0 is loaded; the other three languages stay null.
		return new TextAsset[] { (TextAsset)Resources.Load("Texts/" + name), null, null, null };
	}
}
