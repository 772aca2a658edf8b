/*
 * Runs the front-end menu scene. It shows one canvas at a time according to menuID, turns the
 * selected aircraft model in a hangar view, and lets the player buy planes, run timed upgrades,
 * pick campaign missions or maps, and start a run. Lasting progress lives in the static
 * GameData.gameSave, which purchases change and then save. The choices the flight scene needs are
 * handed over through PlayerPrefs and a Mission.dat file before a fade loads scene 2. Start
 * restores the last choices and reopens the menu the previous run asked for, and a return with
 * missionPassed set plays the reward sequence. Update animates the camera, counters, fade, map
 * snapping, credits and rewards, while UpdateTime turns elapsed UTC ticks into fuel refills and
 * finished builds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;
using EvneTix;
using EvneTix.ChannelAds.Common;

[System.Serializable]
public class MenuControl : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the first JSInterface whose init is 1. It serves the banner, rewarded-video
	/// and cloud-save calls, and it stays null when no initialised instance exists, so most uses
	/// test it first.
	/// </summary>
	public JSInterface jsInterface;
	/// <summary>
	/// Taken from the same GameObject as jsInterface in Awake, so it stays unset whenever
	/// jsInterface does.
	/// </summary>
	public MyIAPManager myIAP;
	public MenuMission menuMission;

	/// <summary>
	/// Indexed by plane ID. InitPlane instantiates airplanes[pID], so every ID in hangerPlanes and
	/// the saved PlaneID must be a valid index here.
	/// </summary>
	public Airplane[] airplanes;	// Prefabs

	// Game Info
	public float[] planePV;
	/// <summary>
	/// Plane now on show, set only through InitPlane. It indexes airplanes, GameData.planeData,
	/// gameSave.planeSave and planePV, where planePV holds each plane's performance value as last
	/// computed.
	/// </summary>
	public int planeID;
	/// <summary>
	/// Map index used by non-campaign modes; UpdateMap treats it as 0 to 5. It follows the map
	/// scroller as dragSnap times 5, and ButtonScene leaves it unchanged when given 6.
	/// </summary>
	public int mapID;
	/// <summary>
	/// Selected mission per campaign, indexed by gameMode 0, 1 or 2. All three are written to
	/// PlayerPrefs and Mission.dat when a run starts.
	/// </summary>
	public int[] missionID;
	/// <summary>
	/// Read from the MissionPassed pref. When it is nonzero, ButtonCampaign skips its automatic
	/// mission choice and starts the reward sequence. UpdateReward clears it once rewards are
	/// handed out.
	/// </summary>
	public int missionPassed;
	/// <summary>
	/// Count of missions in state 1 in the current campaign, taken when the completed badge
	/// appears. missionsPassed minus 1 is the key into the gold and scene reward tables.
	/// </summary>
	public int missionsPassed;
	/// <summary>
	/// Per-campaign completion, computed as the passed count times the integer 100 divided by the
	/// mission count. For example, 4 passed out of 10 gives 4 × 10 = 40.
	/// </summary>
	public int[] campaignPercent;
	public Text[] textPercent;
	/// <summary>
	/// Index into toggleSky; it is handed to the flight scene in PlayerPrefs and Mission.dat.
	/// </summary>
	public int skyID;
	/// <summary>
	/// Below 10 it is a campaign index. ButtonSurvival sets 10 or 20, and ButtonHanger sets 30.
	/// Fuel cost, the PV check and the hangar plane list all branch on these ranges.
	/// </summary>
	public int gameMode;

	// Menu System
	public int menuID; 
	/// <summary>
	/// menuID values used: 0 main, 1 campaign list, 2 and 3 map lists, 4 hangar opened from main, 5
	/// settings, 6 credits, 7 stats and 10 mission list. The hangars are 11, 21 and 31, with
	/// upgrade views 12, 22, 32 and 42. ButtonBack picks menuBackID from menuID, shows that canvas,
	/// then copies it into menuID.
	/// </summary>
	public int menuBackID;

	// Player Spec
	public int specID;
	/// <summary>
	/// Four final spec values, each the base spec plus upgrade stage times the per-stage bonus.
	/// ButtonStart fills them and passes them on in PlayerPrefs and Mission.dat.
	/// </summary>
	public float[] playerSpec;

	// Settings
	public int controlMode;				// 0:tilt, 1:touch
	public int invertY;				// 0:invert off, 1:invert on
	public Toggle[] toggleCMode;	// Control Mode 0:tilt, 1:touch
	public Toggle toggleInvertY;		// Control Invert Y  
	/// <summary>
	/// Applied straight to menu_music by BarVolume. It is written to PlayerPrefs only when settings
	/// are left through ButtonBack, together with the other settings.
	/// </summary>
	public float volume_music = 0.6f;		// music & sound volume
	public int IGM;					// 0:off, 1:on
	public int RPM = 1;					// 0:off, 1:on
	public Scrollbar barVolume;
	public Toggle toggleIGM;
	public Toggle toggleRPM;

	// UI & Canvas
	public int[] hangerPlanes;
	/// <summary>
	/// Position in hangerPlanes of the plane on show, where hangerPlanes lists the plane IDs of the
	/// current hangar. ButtonLeft and ButtonRight move it within that list, and UpdateHanger
	/// enlarges its dot.
	/// </summary>
	public int hanger_i;
	public Image hangerDot;
	public Image sceneDot;
	/// <summary>
	/// Hangar dots, one per hangerPlanes entry, destroyed and rebuilt by ButtonScene. UpdateHanger
	/// indexes dots with hangerPlanes positions, so both must stay the same length.
	/// </summary>
	public Image[] dots;
	/// <summary>
	/// Mission dots, rebuilt by ButtonCampaign with one per mission of the current campaign.
	/// UpdateMission indexes them by mission number.
	/// </summary>
	public Image[] dotsMission;
	/// <summary>
	/// Six map dots rebuilt by ButtonSurvival. UpdateMap assumes exactly six entries.
	/// </summary>
	public Image[] dotsScene;
	/// <summary>
	/// Shared dot sprites: 0 for locked or not owned, 1 for available or building, and 2 for
	/// passed, unlocked or owned, as UpdateMap, UpdateMission and UpdateHanger use them.
	/// </summary>
	public Sprite[] dotSprite;
	public Image[] imageScene;
	public Sprite picsLocked;
	public Sprite[] picsScene;
	public Sprite[] picsCampaign;
	/// <summary>
	/// The spawned menu model. InitPlane destroys the previous one before spawning the next, so it
	/// keeps at most one alive.
	/// </summary>
	public Airplane player;	
	public Transform initTrans;
	public Transform Orbit;
	/// <summary>
	/// Idle spin direction of the orbit. On the main menu it is 1 or -1 and follows the sign of the
	/// last drag; other menus set 0 so the drift dies out.
	/// </summary>
	int dir = 1;
	public Transform camPos;
	public Transform menuCam;
	/// <summary>
	/// Pointer position from the previous frame. Update subtracts it from the current position to
	/// get this frame's drag movement.
	/// </summary>
	public Vector2 lastXY;
	/// <summary>
	/// Smoothed orbit speed in degrees per frame: x turns the yaw and y the pitch of Orbit.
	/// </summary>
	public Vector2 orbitXY;
	public bool dragPlane;
	public Cubemap cubeMap;
	/// <summary>
	/// Pointer x when a mission-card drag begins. MissionDragEnd needs more than 10 pixels of
	/// travel either way to change mission.
	/// </summary>
	public float missionX;

	public Text textTitle;
	public Text textFund;
	public Text textDiamond;
	public Text textFuel;
	public Text textFuelDial;
	public Text[] textPrice;

	public Transform canvasMain;
	public Transform canvasHanger;
	public Transform canvasStore;	
	public Transform canvasScene;
	public Transform canvasCampaign;
	public Transform canvasMission;
	public Transform canvasSetting;
	public Transform canvasCredit;
	public Transform canvasStats;
	public Text textCredit;
	public Text textStats;

	public ScrollRect scrollDiamond;
	public ScrollRect scrollFund;
	public Transform scrollPack;
	public ScrollRect scrollScene;

	public Image fadeImage;
	/// <summary>
	/// fadeDir is -1 to fade out, 0 when idle, 1 to fade to black and then load the game, and 2 to
	/// fade to black and reverse. fadeCount counts frames, and the overlay alpha is fadeCount / 60
	/// clamped to 0..1.
	/// </summary>
	public int fadeDir;
	public int fadeCount;

	public Transform[] uiTutorial;
	public Transform menuLocked;
	public Transform menuUnlocked;
	public Transform imageCompleted;
	/// <summary>
	/// Stage of the post-mission reward sequence run by UpdateReward: 0 is idle, and 1 to 6 and -1
	/// are its stages. Escape does nothing while it is not 0.
	/// </summary>
	public int rewardState;
	/// <summary>
	/// Entries 0 and 1 slide to y 60 and -60 while the sequence runs and ease back to 0 at its end.
	/// Entries 2 and 3 are hidden meanwhile.
	/// </summary>
	public RectTransform[] rewardHide;
	public Image imageSceneUnlocked;
	public Text textRewardPercent;
	public Text textRewardGold;
	public Text textUnlockGold;
	public Image imageRewardCampaign;
	/// <summary>
	/// Set when credits follow a finished campaign. It makes the end of the credits lead to the
	/// campaign list instead of back to settings.
	/// </summary>
	public bool isEndCredit;

	public Transform menuPlane;			//Plane
	public Transform panelStart;		//StartPanel
	public Transform panelUpgrade;		//UpgradePanel
	public Transform panelTraining;		//TrainingPanel
	public Transform panelInfo;			//InfoPanel
	public Transform panelBuy;			//BuyPanel
	public Transform panelFinish;		//FinishPanel
	/// <summary>
	/// Placed at y -215 in the hangar and at y 200 in the upgrade view.
	/// </summary>
	public RectTransform panelSpec;		//USpec
	public Transform panelSceneLocked;
	public Transform panelSceneUnlocked;
	/// <summary>
	/// Index 0 goes with the start panel and index 1 with the upgrade panel shown when menuID is 4.
	/// Plane IDs 10, 11 and 12 get the disabled variant.
	/// </summary>
	public Transform[] upgradeEnabled;
	public Transform[] upgradeDisabled;
	public Text textFinishTime;

	public Transform menuUpgrade;		//FPlane
	public Text textModel;
	public Text textPV;
	public Text textMissionCost;
	public Text textMissionPV;

	public Text[] textUTime;			//FPanel0
	public Text[] textSpecStages;		//FPanel1
	public Text[] textBPrice;			//FPanel2
	public Text[] textUPrice;			//FPanel3~6
	public Text[] textUPriceGold;
	public Text textBFPrice;			//FPanel7
	public Text[] textUFPrice;
	public Text[] textUFinished;
	public Text textTime;

	public Transform dialog;			//Dialogs
	public Text dialogTitle;
	public Text dialogDesc;

	public Transform dialogStore;

	public Transform buttonDialBuy;		//DialogButtons
	public Transform buttonDialDiam;
	public Transform buttonDialFund;
	public Transform buttonDialFuel;
	public Transform buttonDialFuelFull;
	public Transform buttonDialQuit;
	public Transform buttonDialOK;
	public Transform buttonDialRate;
	public Transform buttonDialUnlock;
	public Transform buttonDialReward;

	public Transform[] buttonUpgradeBuy;
	public Transform[] buttonUpgradeBuyGold;
	public Transform[] buttonUpgradeFin;
	public Transform buttonLeft;
	public Transform buttonRight;

	public Toggle toggleDiamond;
	public Toggle toggleFund;
	public Toggle togglePack;
	public Toggle[] toggleSky;

	public Toggle[] toggleSettings;
	public Transform[] panelSettings;
	public Button[] buttonCloud;
	public Text textCloud;

	/// <summary>
	/// Spec bars drawn by their x scale. uiSpec shows the current value and uiDelta the value after
	/// the next upgrade, which is zeroed outside the upgrade views.
	/// </summary>
	public RectTransform[] uiSpec;
	public RectTransform[] uiDelta;

	// Top Up
	public long funds;
	/// <summary>
	/// funds, diamonds and fuel here are only the on-screen counters. UpdateNumbers moves them
	/// toward the saved values in GameData.gameSave every frame, so the save is the real balance.
	/// </summary>
	public long diamonds;
	public int fuel;

	/// <summary>
	/// Diamond price to finish the current plane's build at once. UpdateTime recomputes it from the
	/// time left, and ButtonBuyFin charges it.
	/// </summary>
	public long finishBD;
	/// <summary>
	/// Diamond price to finish each of the four upgrade slots at once. UpdateTime computes it the
	/// same way for the current plane, and ButtonUpgradeFin charges it.
	/// </summary>
	public long[] finishUD = new long[4];
	public long startTicks;
	/// <summary>
	/// Cycles from 0 to 29 in FixedUpdate. Update calls UpdateTime on frames when it reads 0.
	/// </summary>
	public int frameCount;
	/// <summary>
	/// Fixed steps spent in the current reward stage. FixedUpdate advances it only while
	/// rewardState is below 4, so stages 4, 5 and 6 wait until a dialog button sets it to 31.
	/// </summary>
	public int rewardCount;

	// Misc
	public bool dragScene;
	/// <summary>
	/// Target normalized scroll position of the map list, in steps of 0.2. Update eases the
	/// scroller toward it.
	/// </summary>
	public float dragSnap;
	/// <summary>
	/// Becomes 1 after a fling has moved one map and returns to 0 when the speed drops below 500,
	/// so a single fling moves only one step.
	/// </summary>
	public int dragState;
	public Transform splashImage;
	public Texture[] splashPics;
	public Text textTips;
	/// <summary>
	/// Next loading tip, wrapped to the tip count and stored in PlayerPrefs so tips rotate across
	/// runs.
	/// </summary>
	public int tips_i;

	public AudioSource menu_music;
	public AudioSource menu_sound;
	public AudioSource menu_sound2;
	public AudioClip[] sound_clips;
	/// <summary>
	/// Whether the counting sound is running for diamonds, funds or fuel. Diamonds and funds share
	/// menu_sound2, so it stops only when neither is still counting.
	/// </summary>
	public bool isDiamPlay;
	public bool isFundPlay;
	public bool isFuelPlay;

	public MenuText menuText;

	/// <summary>
	/// Holds the MenuControl that last ran Awake.
	/// </summary>
	public static MenuControl Instance;
	public virtual void Awake () {
		Instance = this;
		// The event is static, so OnDestroy removes this handler again and a destroyed menu is not
		// called.
		EvneTixManager.RewardVideoAd.OnAdFailedToLoad += OnRewardAdFailed;

		// Picks the first JSInterface with init equal to 1 and registers this menu on it.
		// gameControl is cleared so the bridge holds only this menu as its controller.
		JSInterface[] jsIFace = FindObjectsOfType(typeof(JSInterface)) as JSInterface[];
		foreach(JSInterface js in jsIFace)
		{
			if(js.init == 1)
			{
				jsInterface = js;
				// Register this GameControl
				js.menuControl = this;
				js.gameControl = null;
				myIAP = js.gameObject.GetComponent(typeof(MyIAPManager)) as MyIAPManager;
				break;
			}
		}

		// The save is loaded only when nothing is in memory yet; later scene loads reuse the
		// static data.
		if (GameData.gameSave == null) {
			GameData.Init ();
			GameData.LoadGame ();
		}

		// Players who have never started a mission see the first two tutorial hints.
		if (GameData.gameSave.missionStarts == 0) {
			uiTutorial [0].gameObject.SetActive (true);
			uiTutorial [1].gameObject.SetActive (true);
		}

		// ReflectionProbe
		Shader.SetGlobalColor ("GlobalColor", Color.white);
		Shader.SetGlobalTexture ("CubeMap", cubeMap);

		// Fade Out Screen
		this.fadeDir = -1;
		// Starts fully black at 60 of 60 and fades out over 60 frames through UpdateFade.
		this.fadeCount = 60;
		this.fadeImage.gameObject.SetActive (true);
		// The Modifier methods edit the prefab UI by child position, so they run before anything
		// else changes those hierarchies. ChangeUI then hides the free-fuel controls in the
		// dialog.
		Modifier ();
		Modifier1 ();
		Modifier2 ();
		Modifier4 ();
		ChangeUI ();
	}
	/// <summary>
	/// Hides the three entries that follow canvasMain itself in its RectTransform list.
	/// GetComponentsInChildren lists the root first in depth-first order and skips inactive objects
	/// by default, so the indices shift if the hierarchy or its active states change.
	/// </summary>
	public void Modifier(){


		RectTransform[] rt=canvasMain.gameObject.transform.GetComponentsInChildren<RectTransform>();
		rt [1].gameObject.SetActive (false);
	rt [2].gameObject.SetActive (false);
	rt [3].gameObject.SetActive (false);
	}
	//设置界面
	public void Modifier1(){
	
	
		// Hides three children of the settings canvas, chosen by fixed position in the same
		// depth-first list.
		RectTransform[] rt=canvasSetting.gameObject.transform.GetComponentsInChildren<RectTransform>();
		rt [14].gameObject.SetActive (false);
		rt [32].gameObject.SetActive (false);
		rt [34].gameObject.SetActive (false);
	}
	//基地界面
	public void Modifier2(){
		// Replaces the text and font size of one hangar label, found by fixed index.
		RectTransform[] rt=canvasHanger.gameObject.transform.GetComponentsInChildren<RectTransform>();
		rt [135].gameObject.GetComponent<Text> ().text = "性能";
		rt [135].gameObject.GetComponent<Text> ().fontSize  = 60;
	}
	public void Modifier3(){

	
	
	// Hides two children under the fuel dialog button, chosen by fixed index.
	RectTransform[] rt=buttonDialFuel.GetComponentsInChildren<RectTransform>();
	rt [11].gameObject.SetActive (false);
	rt [12].gameObject.SetActive (false);
	}
	//商店
	public void Modifier4(){
	// Writes fixed price labels into two rows of six store entries, each entry six places apart in
	// the child list.
	RectTransform[] rt=canvasStore.gameObject.transform.GetComponentsInChildren<RectTransform>();
	rt [23].gameObject.GetComponent<Text> ().text="￥6";
	rt [29].gameObject.GetComponent<Text> ().text="￥10";
	rt [35].gameObject.GetComponent<Text> ().text="￥15";
	rt [41].gameObject.GetComponent<Text> ().text="￥30";
	rt [47].gameObject.GetComponent<Text> ().text="￥60";
	rt [53].gameObject.GetComponent<Text> ().text="￥99";
		rt [64].gameObject.GetComponent<Text> ().text="￥6";
		rt [70].gameObject.GetComponent<Text> ().text="￥10";
		rt [76].gameObject.GetComponent<Text> ().text="￥15";
		rt [82].gameObject.GetComponent<Text> ().text="￥30";
		rt [88].gameObject.GetComponent<Text> ().text="￥60";
		rt [94].gameObject.GetComponent<Text> ().text="￥99";
		//领取按钮跳转到视频
		GetButton = rt [104].gameObject.GetComponent<Button> ();
		GetButton.onClick.AddListener (GetButtonOnClick);
		rt [105].gameObject.GetComponent<Text> ().text="领取";
		rt [106].gameObject.SetActive (false);
		rt [113].gameObject.SetActive (false);
	
	}


			/// <summary>
			/// Assigned only in Modifier4, so every handler that touches it relies on Modifier4
			/// having run in Awake.
			/// </summary>
			Button GetButton;

			/// <summary>
			/// Asks the ad manager to show a rewarded video.
			/// </summary>
			private void GetButtonOnClick(){
			Debug.Log("免费领取");
			  EvneTixManager.ShowRewardVideoAd();
	        }
	        /// <summary>
	        /// Shows GetButton again after 60 seconds. WaitForSeconds uses scaled time, so a time
	        /// scale of 0 holds it back.
	        /// </summary>
	        IEnumerator Timer()
	        {
	        	yield return new WaitForSeconds(1*60);
	        	GetButton.gameObject.SetActive(true);
	        }



	/// <summary>
	/// Runs after Awake. It restores the choices the flight scene or the last session left in
	/// PlayerPrefs, rebuilds the displays, then opens the screen named by MenuID.
	/// </summary>
	public virtual void Start () {
		// Each value keeps its Inspector default when its key is absent, as on a first launch.
		if (PlayerPrefs.HasKey ("GameMode")) 
		{
			gameMode = PlayerPrefs.GetInt ("GameMode");
		}
		if (PlayerPrefs.HasKey ("MapID")) 
		{
			mapID = PlayerPrefs.GetInt ("MapID");
		}
		if (PlayerPrefs.HasKey ("MissionID0")) 
		{
			missionID [0] = PlayerPrefs.GetInt ("MissionID0");
		}
		if (PlayerPrefs.HasKey ("MissionID1")) 
		{
			missionID [1] = PlayerPrefs.GetInt ("MissionID1");
		}
		if (PlayerPrefs.HasKey ("MissionID2")) 
		{
			missionID [2] = PlayerPrefs.GetInt ("MissionID2");
		}
		if (PlayerPrefs.HasKey ("MissionPassed")) 
		{
			missionPassed = PlayerPrefs.GetInt ("MissionPassed");
		}
		if (PlayerPrefs.HasKey ("SkyID")) 
		{
			skyID = PlayerPrefs.GetInt ("SkyID");
		}
		if (PlayerPrefs.HasKey ("MenuID")) 
		{
			menuID = PlayerPrefs.GetInt ("MenuID");
		}
		// Plane 0 is shown when no plane has been saved.
		int savedPlaneID = 0;
		if (PlayerPrefs.HasKey ("PlaneID")) 
		{
			savedPlaneID = PlayerPrefs.GetInt ("PlaneID");
		}
		// Settings
		if (PlayerPrefs.HasKey ("volume_music")) {
			volume_music = PlayerPrefs.GetFloat ("volume_music");
		}
		if (PlayerPrefs.HasKey ("IGM")) {
			IGM = PlayerPrefs.GetInt ("IGM");
		}
		if (PlayerPrefs.HasKey ("RPM")) {
			RPM = PlayerPrefs.GetInt ("RPM");
		}
		if (PlayerPrefs.HasKey ("tips_i")) {
			tips_i = PlayerPrefs.GetInt ("tips_i");
		}
		if (PlayerPrefs.HasKey ("ControlMode")) {
			controlMode = PlayerPrefs.GetInt ("ControlMode");
		}
		if (PlayerPrefs.HasKey ("InvertY")) {
			invertY = PlayerPrefs.GetInt ("InvertY");
		}

		// controlMode values other than 0 and 1 leave both toggles as they are.
		if (controlMode == 0) {
			toggleCMode [0].isOn = true;
		} else if (controlMode == 1) {
			toggleCMode [1].isOn = true;
		}

		if (invertY == 1) {
			toggleInvertY.isOn = true;
		} else {
			toggleInvertY.isOn = false;
		}
		barVolume.value = volume_music;
		menu_music.volume = volume_music;
		if (IGM == 1) {
			toggleIGM.isOn = true;
		} else {
			toggleIGM.isOn = false;
		}
		if (RPM == 1) {
			toggleRPM.isOn = true;
		} else {
			toggleRPM.isOn = false;
		}

		// Runs before the menu below is reopened, so the hangar panels and PV text already reflect
		// the restored gameMode and missionID.
		InitPlane (savedPlaneID);

		// The stored menu is used up here, so the next launch opens on the main menu unless MenuID
		// is written again.
		PlayerPrefs.SetInt ("MenuID", 0);
		// Same calculation as in ButtonCampaigns. It must run before ButtonCampaign below, which
		// reads campaignPercent[mID]. For example, 7 passed in a 20-mission campaign gives 7 × 5 =
		// 35.
		for (int i = 0; i < GameData.campaignData.Length; i++) {
			campaignPercent [i] = 0;
			for (int j = 0; j < GameData.gameSave.campaignSave [i].missionState.Length; j++) {
				if (GameData.gameSave.campaignSave [i].missionState [j] == 1) {
					campaignPercent [i]++;
				}
			} 
			campaignPercent [i] = campaignPercent [i] * (100 / GameData.gameSave.campaignSave [i].missionState.Length);
			textPercent [i].text = campaignPercent [i] + menuText.tarrDynamic [12];
		} 
		// Overall completion weighs campaign 0 at 20 % and campaigns 1 and 2 at 40 % each. For
		// example, 100, 50 and 0 give 20 + 20 + 0 = 40.
		GameData.gameSave.totalPercent = 0.2f * campaignPercent [0] + 0.4f * campaignPercent [1] + 0.4f * campaignPercent [2];

		// The counters start equal to the saved values, so nothing counts up on entry.
		funds = GameData.gameSave.funds;
		diamonds = GameData.gameSave.diamonds;
		fuel = GameData.gameSave.fuel;
		textFund.text = funds.ToString ("#,##0");
		textDiamond.text = diamonds.ToString ("#,##0");
		textFuel.text = fuel.ToString ("#,##0") + "/" + GameData.maxFuel.ToString ("#,##0");
		textFuelDial.text = "<color=brown><size=80>" + fuel.ToString ("#,##0") + "</size></color>/" + GameData.maxFuel.ToString ("#,##0");
		AudioListener.pause = false;
		Orbit.eulerAngles = new Vector3 (2, 150, Orbit.eulerAngles.z);
		camPos.localPosition = new Vector3 (camPos.localPosition.x, camPos.localPosition.y, -30);
		dir = 1;

		// Returns the map scroller to the saved map. The extra 0.2 starts it one step along, and
		// Update eases it back to dragSnap while a map list is open.
		dragSnap = mapID * 0.2f;
		scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
		scrollFund.horizontalNormalizedPosition = -2;
		scrollDiamond.horizontalNormalizedPosition = -2;

		HideAllMenu ();
		menu_music.Play ();
		// Reopens the screen stored in MenuID: 2 and 3 open the map lists, and 10 opens the
		// mission list of the restored gameMode. Any other value falls back to the main menu.
		if (menuID == 0) {
			canvasMain.gameObject.SetActive (true);
		} else if (menuID == 2){
			ButtonSurvival(10);
		} else if (menuID == 3){
			ButtonSurvival(20);
		} else if (menuID == 10){
			ButtonCampaign(gameMode);
		} else {
			menuID = 0;
			canvasMain.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// frameCount sets how often UpdateTime runs. rewardCount advances only on the mission list and
	/// only in reward stages below 4.
	/// </summary>
	public virtual void FixedUpdate () {	
		frameCount++;
		if (frameCount == 30) {
			frameCount = 0;
		}
		if (menuID == 10 && rewardState < 4) {
			rewardCount++;
		}
	}

	public virtual void Update () {

		// Back
		if (rewardState == 0 && Input.GetKeyUp (KeyCode.Escape)) {
			ButtonBack ();
		}
			
		// Resetting the reference on press makes the first drag frame measure from the press
		// point, not from an older pointer position.
		if (Input.GetMouseButtonDown (0)) {
			lastXY = Input.mousePosition;
		}

		if (dragPlane) {			

			// Moves orbitXY 80 % of the way toward a fifth of this frame's pointer movement. From
			// rest, a 50-pixel move gives 0.8 × 10 = 8 degrees of yaw.
			orbitXY += (Vector2)(0.8f * (0.2f * (Input.mousePosition - (Vector3)lastXY) - (Vector3)orbitXY));
			if (menuID == 0) {
				if (orbitXY.x > 0) {
					dir = 1;
				} else {
					dir = -1;
				}
			} else {
				dir = 0;
			}
		} else {
			// Without a drag, orbitXY closes 10 % of its gap each frame toward a drift of 10 ×
			// deltaTime × dir in x. The plane keeps turning slowly on the main menu and settles
			// elsewhere.
			orbitXY += 0.1f * (dir * Time.deltaTime * new Vector2 (10, 0) - orbitXY);
		}
		// Storing the position every frame makes the next frame's difference a per-frame movement.
		lastXY = Input.mousePosition;

		//Orbit Plane
		Orbit.position = new Vector3 (Orbit.position.x, Orbit.position.y + 0.02f * (player.GroundOffset.y - Orbit.position.y), Orbit.position.z);
		Orbit.eulerAngles = new Vector3 (Orbit.eulerAngles.x, Orbit.eulerAngles.y + orbitXY.x, Orbit.eulerAngles.z);
		// Vertical drag changes the pitch, which is clamped to 0..40 degrees.
		Orbit.eulerAngles = new Vector3 (Mathf.Clamp(Orbit.eulerAngles.x - orbitXY.y, 0, 40), Orbit.eulerAngles.y, Orbit.eulerAngles.z);
		// Satellite cam dist
		if (player.ThirdCam.z > -24) {
			camPos.localPosition = new Vector3 (camPos.localPosition.x, camPos.localPosition.y, camPos.localPosition.z + Time.deltaTime * (1.5f * player.ThirdCam.z - camPos.localPosition.z));
		} else {
			camPos.localPosition = new Vector3 (camPos.localPosition.x, camPos.localPosition.y, camPos.localPosition.z + Time.deltaTime * (-36.0f - camPos.localPosition.z));
		}
		menuCam.position = camPos.position;
		menuCam.LookAt (Orbit);
		// Outside the main menu and the credits, the view gets 1.5 degrees of extra pitch after
		// LookAt.
		if (menuID != 0 && menuID != 6) {
			menuCam.eulerAngles += new Vector3 (1.5f, 0, 0);
		}

		// Fires roughly once per 30 fixed steps, on whatever frames see frameCount at 0.
		if (frameCount == 0) {
			UpdateTime ();
		}
		UpdateNumbers ();
		UpdateFade ();

		if (menuID == 2 || menuID == 3) {
			// Runs only while the scroller sits inside 0..1 and is not being held. A fling faster
			// than 500 to the left moves one map forward, and one faster than 500 to the right
			// moves one map back.
			if (scrollScene.horizontalNormalizedPosition >= 0 && scrollScene.horizontalNormalizedPosition <= 1 && !dragScene) {
				if (dragState == 0) {
					if (dragSnap < 1.0f && scrollScene.velocity.x < -500) {
						dragSnap += 0.2f;
						dragState = 1;
						// mapID follows the snap point; for example, dragSnap 0.4 gives mapID 2.
						mapID = (int)(dragSnap * 5);
						UpdateMap ();
					} else if (dragSnap > 0 && scrollScene.velocity.x > 500) {
						dragSnap -= 0.2f;
						dragState = 1;
						mapID = (int)(dragSnap * 5);
						UpdateMap ();
					}
				} else if (dragState == 1) {
					if (Mathf.Abs (scrollScene.velocity.x) < 500) {
						dragState = 0; 
					}
				} 
				// Closes 8 × deltaTime of the gap to dragSnap each frame, so the list glides to
				// the chosen map.
				scrollScene.horizontalNormalizedPosition = scrollScene.horizontalNormalizedPosition + Time.deltaTime * 8 * (dragSnap - scrollScene.horizontalNormalizedPosition);
			}
		} 
		// Credit Scene
		else if (menuID == 6) {
			// Credits rise 60 units per second, reaching y 2150 after about 36 seconds from 0.
			textCredit.transform.localPosition = new Vector3 (textCredit.transform.localPosition.x, textCredit.transform.localPosition.y + Time.deltaTime * 60, textCredit.transform.localPosition.z);
			// Alpha rises 0.5 per second and is held at 0.78.
			if (textCredit.color.a < 0.78f) {
				textCredit.color = new Color (textCredit.color.r, textCredit.color.g, textCredit.color.b, textCredit.color.a + Time.deltaTime * 0.5f);
			} else {
				textCredit.color = new Color (textCredit.color.r, textCredit.color.g, textCredit.color.b, 0.78f);
			}

			if (textCredit.transform.localPosition.y > 2150.0f) {
				// After end-of-campaign credits the campaign list opens; otherwise ButtonBack
				// returns to settings.
				if (isEndCredit) {
					HideAllMenu ();
					ButtonCampaigns();
					isEndCredit = false;
				} else {
					ButtonBack ();
				}
			}
		} else if (menuID == 10) {
			UpdateReward ();
		}
	}

	/// <summary>
	/// Calls the Java method onExitGame on the current Unity player activity through the Android
	/// bridge; this works only in an Android build.
	/// </summary>
	public virtual void OnExitGame () {
		AndroidJavaClass unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject activity=unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"); 
		activity.Call("onExitGame");
	}

	/// <summary>
	/// Resets all six map dots, marks unlocked maps with sprite 2, enlarges the dot at mapID and
	/// shows the locked or unlocked panel for that map.
	/// </summary>
	public virtual void UpdateMap () {
		for (int i = 0; i < 6; i++) {
			dotsScene [i].transform.localScale = 1.0f * Vector3.one;
			if (GameData.gameSave.sceneUnlock [i] == 1) {
				dotsScene [i].sprite = dotSprite [2];
			} else {
				dotsScene [i].sprite = dotSprite [0];
			}
		}
		dotsScene [mapID].transform.localScale = 1.5f * Vector3.one;
		if (GameData.gameSave.sceneUnlock [mapID] == 1) {
			panelSceneLocked.gameObject.SetActive (false);
			panelSceneUnlocked.gameObject.SetActive (true);
		} else {
			panelSceneLocked.gameObject.SetActive (true);
			panelSceneUnlocked.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Called every frame from Update, so fade timings are counted in rendered frames.
	/// </summary>
	public virtual void UpdateFade () {
		// Fade!
		if (fadeDir == 0) {
			return;
		}
		if (fadeDir > 0) {
			fadeCount ++;
		} else {
			fadeCount --;
		}

		fadeImage.color = new Color (fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, Mathf.Clamp01(fadeCount / 60.0f));
		// Fading out ends at 0 and hides the overlay, and mode 2 turns around at full black.
		if (fadeDir == -1 && fadeCount == 0) {
			fadeDir = 0;
			fadeImage.gameObject.SetActive (false);
		} else if (fadeDir == 2 && fadeCount == 60) {
			fadeDir = -1;
		} else if (fadeDir == 1 && fadeCount == 60) {
			((RawImage)splashImage.GetComponent (typeof(RawImage))).texture = splashPics [GameData.gameSave.missionStarts % splashPics.Length];
			splashImage.gameObject.SetActive (true);
			textTips.text = menuText.tips [tips_i];
			tips_i++;
			if (tips_i > menuText.tips.Length - 1) {
				tips_i = 0;
			}
			PlayerPrefs.SetInt ("tips_i", tips_i);
		} else if (fadeDir == 1 && fadeCount == 60 + 300) {
			fadeDir = 0;
			SceneManager.LoadScene (2);
		}
	}

	public virtual void UpdateTime() {
		long h;

		long ticks_fuel = 0;

		DateTime dateTickNow = DateTime.UtcNow;
		// fuelTime holds the tick when the next unit of fuel is due. ticks_fuel is negative while
		// waiting, and the countdown shows fuelTime minus now.
		ticks_fuel = dateTickNow.Ticks - GameData.gameSave.fuelTime;
		TimeSpan t_fuel = new TimeSpan (-ticks_fuel);

		textTime.text = t_fuel.Hours.ToString("D2") + ":" + t_fuel.Minutes.ToString("D2") + ":" + t_fuel.Seconds.ToString("D2");
		// Once due, one unit plus one per whole extra period is added, and the leftover sets the
		// next due tick. With fuelTicks 100, fuelTime 1000 and now 1250: periods 2, fuel +3,
		// leftover 50, next due 1300.
		if (ticks_fuel > 0)
		{
			long periods = ticks_fuel / GameData.fuelTicks;
			GameData.gameSave.fuel += (int)(periods+1);
			ticks_fuel -= GameData.fuelTicks * periods;
			GameData.gameSave.fuelTime = DateTime.UtcNow.Ticks + GameData.fuelTicks - ticks_fuel;

			// At the cap the clock restarts a full period from now.
			if (GameData.gameSave.fuel > GameData.maxFuel) {
				GameData.gameSave.fuel = GameData.maxFuel;
				GameData.gameSave.fuelTime = DateTime.UtcNow.Ticks + GameData.fuelTicks;
			}
			GameData.SaveGame ();

			// If the fuel dialog is open at the cap, it switches to the full state; this is
			// skipped during a reward sequence.
			if (GameData.gameSave.fuel == GameData.maxFuel && rewardState == 0) {
				dialogDesc.text = menuText.tarrDynamic [19];
				textTime.gameObject.SetActive (false);
				buttonDialFuelFull.gameObject.SetActive (true);
				buttonDialFuel.gameObject.SetActive (false);
			}
		}

		for (long i = 0; i < GameData.planeData.Length; i++) {
			// Finish Time
			if (GameData.gameSave.planeSave [i].state == 2) {
				if (GameData.gameSave.planeSave [i].finishTime < DateTime.UtcNow.Ticks) {
					GameData.gameSave.planeSave [i].state = 1;
					GameData.gameSave.planeSave [i].finishTime = 0;

					// Hangar dots are refreshed only on the hangar screens 11, 21, 31 and 4.
					if (menuID == 11 || menuID == 21 || menuID == 31 || menuID == 4) {
						UpdateHanger ();
					}

					// When the finished plane is the one on show, its panels switch from the build
					// view to start or upgrade, as in InitPlane.
					if (i == planeID) {
						textFinishTime.text = "";
						if (menuID == 4) {
							panelStart.gameObject.SetActive (false);
							panelUpgrade.gameObject.SetActive (true);
							if(i == 10 || i == 11 || i == 12) {
								upgradeEnabled[1].gameObject.SetActive (false);
								upgradeDisabled[1].gameObject.SetActive (true);
							}else{
								upgradeEnabled[1].gameObject.SetActive (true);
								upgradeDisabled[1].gameObject.SetActive (false);
							}
						} else {
							panelStart.gameObject.SetActive (true);
							if(i == 10 || i == 11 || i == 12) {
								upgradeEnabled[0].gameObject.SetActive (false);
								upgradeDisabled[0].gameObject.SetActive (true);
							}else{
								upgradeEnabled[0].gameObject.SetActive (true);
								upgradeDisabled[0].gameObject.SetActive (false);
							}

							panelUpgrade.gameObject.SetActive (false);
						}
						panelTraining.gameObject.SetActive (false);
						panelBuy.gameObject.SetActive (false);
						panelFinish.gameObject.SetActive (false);
					}
					if (i == planeID) {
						ButtonSpecs ();
					}
					GameData.SaveGame ();
				} else {
					if (i == planeID) {
						// Hours use TotalHours, so a build longer than a day shows, for example,
						// 30:00:00.
						TimeSpan tfin = new TimeSpan (GameData.gameSave.planeSave [i].finishTime - DateTime.UtcNow.Ticks);
						h = (long)tfin.TotalHours;
						textFinishTime.text = menuText.tarrDynamic[16] + h.ToString("D2") + ":" + tfin.Minutes.ToString("D2") + ":" + tfin.Seconds.ToString("D2");

						// Finishing at once costs 2 × minutes^0.33 diamonds, at least 1. For
						// example, 60 minutes left gives 2 × 3.86 = 7.
						finishBD = (long)(2 * Mathf.Pow ((float)tfin.TotalMinutes, 0.33f));
						if (finishBD < 1) {
							finishBD = 1;
						}
						textBFPrice.text = finishBD.ToString ("#,##0");
					}
				}
			}

			// Each upgrade slot in state 2 is checked against its own end tick.
			for (long j = 0; j < GameData.gameSave.planeSave [i].upgradeState.Length; j++) {
				if (GameData.gameSave.planeSave [i].upgradeState [j] == 2) {
					// A finished upgrade returns to state 0 and its stage goes up by one.
					if (GameData.gameSave.planeSave [i].upgradeTime [j] < DateTime.UtcNow.Ticks) {
						GameData.gameSave.planeSave [i].upgradeState [j] = 0;
						GameData.gameSave.planeSave [i].upgradeStage [j]++;
						GameData.gameSave.planeSave [i].upgradeTime [j] = 0;
						if (i == planeID) {
							ButtonSpecs ();
						}
						GameData.SaveGame ();
					} else {
						if (i == planeID) {
							TimeSpan tupd = new TimeSpan  (GameData.gameSave.planeSave [i].upgradeTime [j] - DateTime.UtcNow.Ticks);
							h = (long)tupd.TotalHours;
							textUTime [j].text = menuText.tarrDynamic [18] + h.ToString ("D2") + ":" + tupd.Minutes.ToString ("D2") + ":" + tupd.Seconds.ToString ("D2");

							// Same pricing as the build finish, stored per slot for
							// ButtonUpgradeFin.
							finishUD [j] = (long)(2 * Mathf.Pow ((float)tupd.TotalMinutes, 0.33f));
							if (finishUD [j] < 1) {
								finishUD [j] = 1;
							}
							textUFPrice [j].text = finishUD [j].ToString ("#,##0");
						}
					}
				}
			}
		}
	}

	public virtual void UpdateNumbers() {
		if (funds != GameData.gameSave.funds) {
			// Funds move 5 % of the gap each frame and snap once within 20. From 0 toward 1000
			// they show 50, 97, 142 and so on.
			funds = (long)(funds + 0.05f * (GameData.gameSave.funds - funds));
			if (Mathf.Abs (GameData.gameSave.funds - funds) < 20) {
				funds = GameData.gameSave.funds;
			}
			textFund.text = funds.ToString ("#,##0");
			if (!isFundPlay) {
				menu_sound2.Play ();
				isFundPlay = true;
			}
		} else {
			if (isFundPlay) {
				if (!isDiamPlay) {
					menu_sound2.Stop ();
				}
				isFundPlay = false;
			}
		}

		if (diamonds != GameData.gameSave.diamonds) {
			// Diamonds ease by 5 % while more than 100 apart, then step by one per frame so small
			// rewards count visibly.
			if (Mathf.Abs (GameData.gameSave.diamonds - diamonds) > 100) {
				diamonds = (long)(diamonds + 0.05f * (GameData.gameSave.diamonds - diamonds));
			} else {
				if (diamonds < GameData.gameSave.diamonds) {
					diamonds++;
				} else if (diamonds > GameData.gameSave.diamonds) {
					diamonds--;
				}
			}
			textDiamond.text = diamonds.ToString ("#,##0");
			if (!isDiamPlay) {
				menu_sound2.Play ();
				isDiamPlay = true;
			}
		} else {
			if (isDiamPlay) {
				if (!isFundPlay) {
					menu_sound2.Stop ();
				}
				isDiamPlay = false;
			}
		}

		// Fuel moves one unit per frame, and the refill sound plays only when it rises.
		if (fuel != GameData.gameSave.fuel) {
			if (fuel < GameData.gameSave.fuel) {
				fuel++;
				if (!isFuelPlay) {
					PlaySound (3);
					isFuelPlay = true;
				}
			} else if (fuel > GameData.gameSave.fuel) {
				fuel--;
			}
			textFuel.text = fuel.ToString ("#,##0") + "/" + GameData.maxFuel.ToString ("#,##0");
			textFuelDial.text = "<color=brown><size=80>" + fuel.ToString ("#,##0") + "</size></color>/" + GameData.maxFuel.ToString ("#,##0");
		} else {
			if (isFuelPlay) {
				isFuelPlay = false;
			}
		}
	}

	/// <summary>
	/// A held drag pauses the snap logic in Update, and dragState is reset so the next fling can
	/// move a map.
	/// </summary>
	public virtual void SceneDragBegin () {
		dragScene = true; 
		dragState = 0;
	}

	public virtual void SceneDragEnd () {
		dragScene = false;
	}

	/// <summary>
	/// While set, Update turns pointer motion into orbit speed.
	/// </summary>
	public virtual void DragBegin () {
		dragPlane = true; 
	}

	public virtual void DragEnd () {
		dragPlane = false;
	}

	public virtual void MissionDragBegin () {
		missionX = Input.mousePosition.x;
	}

	/// <summary>
	/// A drag of more than 10 pixels to the right selects the previous mission, and to the left the
	/// next one. Shorter drags do nothing.
	/// </summary>
	public virtual void MissionDragEnd () {
		if (Input.mousePosition.x - missionX > 10) {
			ButtonMissionL ();
		} else if (Input.mousePosition.x - missionX < -10) {
			ButtonMissionR ();
		}
	}

	/// <summary>
	/// Swaps the menu model to plane pID and rebuilds the spec bars, the PV value, the panel for
	/// the plane's state and the mission info.
	/// </summary>
	public virtual void InitPlane (int pID) {
		Vector3 groundOffset;
		float offset;

		planeID = pID;
		// Instantiate Player Plane
		if (player != null) {
			Destroy (player.gameObject);
		}
		// Spawned as an AI-controlled menu model with its gear down. GroundOffset lifts it onto
		// the ground with x zeroed so it stays centred, and GroundOffset.x is added to its pitch.
		player = Instantiate (airplanes [pID], initTrans.position, initTrans.rotation) as Airplane;
		player.isAI = true;
		player.SetGearDown ();
		groundOffset = player.GroundOffset;
		groundOffset.x = 0;
		player.transform.position += groundOffset;
		// AI Plane
		player.transform.eulerAngles = new Vector3 (player.transform.eulerAngles.x + player.GroundOffset.x, player.transform.eulerAngles.y, player.transform.eulerAngles.z);
		player.isMenu = true;

		// Update Specs
		textModel.text = menuText.tarrModels[pID];
		// planePV is the sum of the four spec bar lengths times 25. Base specs 0.4, 0.5, 0.6 and
		// 0.5 with no upgrades give 2.0 × 25 = 50.
		planePV[pID] = 0;
		int usTotal = 0;
		for (int i = 0; i < 4; i++) {
			
			offset = GameData.gameSave.planeSave [pID].upgradeStage [i] * GameData.planeData[pID].plus[i];
			offset = GameData.planeData [pID].spec [i] + offset;
			this.uiSpec [i].localScale = new Vector3 (offset, this.uiSpec [i].localScale.y, this.uiSpec [i].localScale.z);
			planePV[pID] += this.uiSpec [i].localScale.x;

			this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
			// Each stage is shown out of 5, and usTotal sums the four stages for the x/20 text.
			textSpecStages [i].text = GameData.gameSave.planeSave [pID].upgradeStage[i].ToString () + "<size=30>/ 5</size>";
			usTotal += GameData.gameSave.planeSave [pID].upgradeStage [i];
		}
		planePV[pID] *= 25;

		// Campaign 0 shows the base specs without upgrades and only the training panel. planePV
		// above still includes upgrades.
		if (gameMode == 0) {
			for (int i = 0; i < 4; i++) {
				offset = GameData.planeData [pID].spec [i];
				this.uiSpec [i].localScale = new Vector3 (offset, this.uiSpec [i].localScale.y, this.uiSpec [i].localScale.z);
				this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
			}

			panelStart.gameObject.SetActive (false);
			panelUpgrade.gameObject.SetActive (false);
			panelTraining.gameObject.SetActive (true);
			panelBuy.gameObject.SetActive (false);
			panelFinish.gameObject.SetActive (false);
		}
		// Update Menus
		else if (GameData.gameSave.planeSave [pID].state == 1) {
			if (menuID == 4) {
				panelStart.gameObject.SetActive (false);
				panelUpgrade.gameObject.SetActive (true);
				if (pID == 10 || pID == 11 || pID == 12) {
					upgradeEnabled [1].gameObject.SetActive (false);
					upgradeDisabled [1].gameObject.SetActive (true);
				}else{
					upgradeEnabled [1].gameObject.SetActive (true);
					upgradeDisabled [1].gameObject.SetActive (false);
				}
			} else {
				panelStart.gameObject.SetActive (true);
				panelUpgrade.gameObject.SetActive (false);
				if (pID == 10 || pID == 11 || pID == 12) {
					upgradeEnabled [0].gameObject.SetActive (false);
					upgradeDisabled [0].gameObject.SetActive (true);
				} else {
					upgradeEnabled [0].gameObject.SetActive (true);
					upgradeDisabled [0].gameObject.SetActive (false);
				}


			}
			panelTraining.gameObject.SetActive (false);
			panelBuy.gameObject.SetActive (false);
			panelFinish.gameObject.SetActive (false);
			textUFinished [0].text = usTotal + "/20";
			textUFinished [1].text = textUFinished [0].text;
		} else if (GameData.gameSave.planeSave [pID].state == 0) {
			panelStart.gameObject.SetActive (false);
			panelUpgrade.gameObject.SetActive (false);
			panelTraining.gameObject.SetActive (false);
			textBPrice [0].text = GameData.planeData [pID].priceFund.ToString ("#,##0");
			textBPrice [1].text = GameData.planeData [pID].priceFund.ToString ("#,##0");
			panelBuy.gameObject.SetActive (true);
			panelFinish.gameObject.SetActive (false);
		} else if (GameData.gameSave.planeSave [pID].state == 2) {
			panelStart.gameObject.SetActive (false);
			panelUpgrade.gameObject.SetActive (false);
			panelTraining.gameObject.SetActive (false);
			panelBuy.gameObject.SetActive (false);
			panelFinish.gameObject.SetActive (true);
		}

		// Mission Info
		if (gameMode < 10) {
			panelInfo.gameObject.SetActive (true);
			textMissionCost.text = menuText.tarrDynamic[14] + "<b>" + GameData.campaignData [gameMode].missionData [missionID [gameMode]].fuel.ToString () + "</b>";
			if (planePV[pID] + 0.001f < GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV) {
				textPV.text = "<color=red>" + planePV[pID].ToString ("#,##0.0") + "</color>";
				textMissionPV.text = menuText.tarrDynamic[15] + "<color=red><b>" + GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV.ToString ("#,##0.0") + "</b></color>";
			} else {
				textPV.text = planePV[pID].ToString ("#,##0.0");
				textMissionPV.text = menuText.tarrDynamic[15] + "<b>" + GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV.ToString ("#,##0.0") + "</b>";
			}
		} else {
			textPV.text = planePV[pID].ToString ("#,##0.0");
			panelInfo.gameObject.SetActive (false);
		}

		// Refreshes the build countdown and finish price for the new plane at once instead of
		// waiting for the next cycle.
		UpdateTime ();
	}

	/// <summary>
	/// Setting the clip and calling Play restarts menu_sound, cutting off any clip still playing on
	/// it.
	/// </summary>
	public virtual void PlaySound (int clipIndex) {
		menu_sound.clip = sound_clips [clipIndex];
		menu_sound.Play();
	}

	/// <summary>
	/// Recomputes the percentages each time the list opens, and hides the first tutorial hints once
	/// any mission has been started.
	/// </summary>
	public virtual void ButtonCampaigns () {
		canvasMain.gameObject.SetActive (false);
		canvasCampaign.gameObject.SetActive (true);
		textTitle.text = menuText.tarrDynamic[0];
		menuID = 1;
		PlaySound (0);

		for (int i = 0; i < GameData.campaignData.Length; i++) {
			campaignPercent [i] = 0;
			for (int j = 0; j < GameData.gameSave.campaignSave [i].missionState.Length; j++) {
				if (GameData.gameSave.campaignSave [i].missionState [j] == 1) {
					campaignPercent [i]++;
				}
			} 
			campaignPercent [i] = campaignPercent [i] * (100 / GameData.gameSave.campaignSave [i].missionState.Length);
			textPercent [i].text = campaignPercent [i] + menuText.tarrDynamic [12];
		}
		if (GameData.gameSave.missionStarts != 0) {
			uiTutorial [0].gameObject.SetActive (false);
			uiTutorial [1].gameObject.SetActive (false);
		}
		Debug.Log("ButtonCampaigns");
	}

	/// <summary>
	/// 10 leads to menuID 2 and 20 to menuID 3. Other values keep the previous title, gameMode and
	/// menuID.
	/// </summary>
	public virtual void ButtonSurvival(int mode) {
		canvasMain.gameObject.SetActive (false);
		canvasScene.gameObject.SetActive (true);
		PlaySound (0);
		if (mode == 10) {
			textTitle.text = menuText.tarrDynamic[1];
			gameMode = 10;
			menuID = 2;
		} else if (mode == 20) {
			textTitle.text = menuText.tarrDynamic[2];
			gameMode = 20;
			menuID = 3;
		}

		dragSnap = mapID * 0.2f;
		scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;

		// Old dots are destroyed before six new ones are made, so repeated visits do not stack
		// them.
		for (int i = 0; i < dotsScene.Length; i++) {
			if (dotsScene [i] != null) {
				Destroy (dotsScene [i].gameObject);
			}
		}
		dotsScene = new Image [6];
		for (int i = 0; i < 6; i++) {
			dotsScene [i] = Instantiate (sceneDot)as Image;	
			dotsScene [i].transform.SetParent (canvasScene, false);
			// Six dots centred 40 units apart, at x = -100, -60, -20, 20, 60 and 100.
			int x = 20 * (i * 2 - 6 + 1);
			dotsScene [i].transform.localPosition = new Vector3 (x, dotsScene [i].transform.localPosition.y, dotsScene [i].transform.localPosition.z);

			// Locked maps show picsLocked instead of their picture.
			if (GameData.gameSave.sceneUnlock [i] == 1) {
				imageScene [i].sprite = picsScene [i];
			} else {
				imageScene [i].sprite = picsLocked;
			}

		}
		UpdateMap ();
		toggleSky [skyID].isOn = true;
		Debug.Log("ButtonSurvival");
	}

	/// <summary>
	/// Opens the free hangar with gameMode 30 and scene ID 6, which ButtonScene treats as no map
	/// choice; there menuID 0 becomes 4.
	/// </summary>
	public virtual void ButtonHanger() {
		gameMode = 30;
		canvasMain.gameObject.SetActive (false);
		PlaySound (0);
		ButtonScene (6);
		Debug.Log("ButtonHanger");
	}

	public virtual void ButtonSettings () {
		canvasMain.gameObject.SetActive (false);
		canvasSetting.gameObject.SetActive (true);
		textTitle.text = menuText.tarrDynamic[4];
		textCloud.text = "";
		menuID = 5;
		PlaySound (0);
		toggleSettings [0].isOn = true;
	}

	public virtual void ButtonCredit () {
		canvasSetting.gameObject.SetActive (false);
		canvasCredit.gameObject.SetActive (true);
		textTitle.text = menuText.tarrDynamic[6];
		menuID = 6;
		PlaySound (0);
		textCredit.transform.localPosition = new Vector3 (textCredit.transform.localPosition.x, 0, textCredit.transform.localPosition.z);
		textCredit.color = new Color (textCredit.color.r, textCredit.color.g, textCredit.color.b, 0);
	}

	/// <summary>
	/// Lines are appended in a fixed order that the labels beside textStats must match, and play
	/// time is shown as whole seconds.
	/// </summary>
	public virtual void ButtonStats () {
		canvasMain.gameObject.SetActive (false);
		canvasStats.gameObject.SetActive (true);
		textTitle.text = menuText.tarrDynamic[5];
		menuID = 7;
		PlaySound (0);
		if (jsInterface) {
			jsInterface.jsShowBanner ();
		}
		TimeSpan t = new TimeSpan (0, 0, (int)GameData.gameSave.totalPlayTime);
		textStats.text = GameData.gameSave.totalPercent.ToString ("#,##0.0") + "%\n";
		textStats.text += t.ToString () + "\n";
		textStats.text += GameData.gameSave.totalDistance.ToString ("#,##0.0") + " 千米\n";
		textStats.text += GameData.gameSave.missionCompletes.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.missionFails.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.missionStarts.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.planeKills.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.shipKills.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.carKills.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.buildingKills.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalDeath.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.maxSurvivalKills.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.maxSurvivalWaves.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalSurvivalKills.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalSurvivalWaves.ToString ("#,##0") + "\n";
		textStats.text += "G" + GameData.gameSave.totalFundsEarned.ToString ("#,##0") + "\n";
		textStats.text += "G" + GameData.gameSave.totalFundsSpent.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalGoldEarned.ToString ("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalGoldSpent.ToString ("#,##0") + "\n";
		Debug.Log("ButtonStats");
	}
	
	/// <summary>
	/// When the user is not signed in, only sign-in is attempted, and after success the
	/// achievements screen needs another tap.
	/// </summary>
	public virtual void ButtonAchievement () {
		PlaySound (0);
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		} else {
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}

	/// <summary>
	/// Same sign-in handling as ButtonAchievement, for the leaderboard screen.
	/// </summary>
	public virtual void ButtonLeaderboard () {
		PlaySound (0);
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		} else {
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}

	public virtual void ButtonFacebook () {
		PlaySound (0);
		Application.OpenURL("https://social.example/flightgame/");
	}

	public virtual void ButtonCampaign (int mID) {
		PlaySound (0);
		menuID = 10;
		gameMode = mID;
		canvasCampaign.gameObject.SetActive (false);
		canvasMission.gameObject.SetActive (true);
		uiTutorial [2].gameObject.SetActive (false);
		uiTutorial [3].gameObject.SetActive (false);
		if (mID == 0) {
			textTitle.text = menuText.tarrDynamic[7];
			if (GameData.gameSave.missionStarts == 0) {
				uiTutorial [2].gameObject.SetActive (true);
				uiTutorial [3].gameObject.SetActive (true);
			}
		} else if (mID == 1) {
			textTitle.text = menuText.tarrDynamic[8];
		} else  if (mID == 2) {
			textTitle.text = menuText.tarrDynamic[9];
		}

		// textPercent[3] is the mission-list copy of the percentage Start or ButtonCampaigns
		// computed.
		textPercent [3].text = campaignPercent [mID] + menuText.tarrDynamic [12];

		for (int i = 0; i < dotsMission.Length; i++) {
			if (dotsMission [i] != null) {
				Destroy (dotsMission [i].gameObject);
			}
		}
		// The dots are placed at x = 20 × (2i − n + 1), which centres n dots 40 apart; n = 5 gives
		// -80 to 80.
		dotsMission = new Image [GameData.campaignData [gameMode].missionData.Length];
		for (int i = 0; i < GameData.campaignData [gameMode].missionData.Length; i++) {
			dotsMission [i] = Instantiate (hangerDot)as Image;	
			dotsMission [i].transform.SetParent (canvasMission, false);
			int x = 20 * (i * 2 - GameData.campaignData [gameMode].missionData.Length + 1);
			dotsMission [i].transform.localPosition = new Vector3 (x, dotsMission [i].transform.localPosition.y, dotsMission [i].transform.localPosition.z);

			// With no reward pending, selection moves to the highest-index mission that is open
			// but not passed (state 0). States 1, 1, 0, -1, 0 select 4, and with none the old
			// choice stays.
			if (missionPassed == 0 && GameData.gameSave.campaignSave [gameMode].missionState [i] == 0) {
				missionID [gameMode] = i;
			}
		}

		// UpdateMission has to follow the rebuild because it indexes dotsMission.
		UpdateMission ();
		menuMission.InitMission ();

		// With a reward pending, the panels slide out to 60 and -60, the badge is hidden, and
		// stage 1 of UpdateReward begins.
		if (missionPassed != 0) {
			rewardHide [0].anchoredPosition = new Vector2 (rewardHide [0].anchoredPosition.x, 60);
			rewardHide [1].anchoredPosition = new Vector2 (rewardHide [1].anchoredPosition.x, -60);
			rewardHide [2].gameObject.SetActive (false);
			rewardHide [3].gameObject.SetActive (false);
			imageCompleted.gameObject.SetActive (false);
			rewardCount = 0;
			rewardState = 1;
			Debug.Log("ButtonCampaign");
		}
	}


	/// <summary>
	/// Steps the reward sequence: badge, then a gold reward, a map unlock or a milestone dialog,
	/// then the next mission and the return of the panels. Stage waits are counted in rewardCount
	/// fixed steps.
	/// </summary>
	public virtual void UpdateReward() {
		int i;
		int rewardKind;
		int rewardPercent = 0;
		int rewardGold = 0;
		switch (rewardState) {
		case 1: 		// state 1: show completed
			// After 45 steps the completed badge appears, and the passed missions are counted for
			// the reward lookup.
			if (rewardCount > 45) {
				imageCompleted.gameObject.SetActive (true);
				PlaySound (2);
				rewardCount = 0;
				rewardState = 2;
				missionsPassed = 0;
				for (i = 0; i < GameData.gameSave.campaignSave[gameMode].missionState.Length; i++) {
					if (GameData.gameSave.campaignSave [gameMode].missionState [i] == 1) {
						missionsPassed ++;
					}
				}
			}
			break;
		case 2: 		// state 2: next
			// Checks gold first, keyed by gameMode and missionsPassed − 1. A map unlock is looked
			// for here only when no gold matched; otherwise it waits for stage 4.
			if (rewardCount > 30) {
				rewardKind = -1;
				for (i = 0; i < GameData.goldReward.Length; i++) {
					if (GameData.goldReward [i].gameMode == gameMode && GameData.goldReward [i].missionID == missionsPassed - 1) {
						rewardPercent = GameData.goldReward [i].percent;
						rewardGold = GameData.goldReward [i].gold;
						imageRewardCampaign.sprite = picsCampaign[gameMode];
						rewardKind = 4;
						break;
					}
				}
				for (i = 0; rewardKind != 4 && i < GameData.sceneUnlock.Length; i++) {
					if (GameData.sceneUnlock [i].gameMode == gameMode && GameData.sceneUnlock [i].missionID == missionsPassed - 1 ) {
						GameData.gameSave.sceneUnlock [i] = 1;
						rewardKind = 5;
						break;
					}
				}
				// Gold is added to the save at once, and UpdateNumbers then counts the display up.
				if (rewardKind == 4) {
					GameData.gameSave.diamonds += rewardGold;
					GameData.gameSave.totalGoldEarned += rewardGold;
					dialogTitle.text = menuText.tarrDynamic[23];	
					textRewardPercent.text = rewardPercent.ToString () + menuText.tarrDynamic[24];
					textRewardGold.text = rewardGold.ToString ();
					dialogDesc.text = string.Empty;
					dialog.gameObject.SetActive (true);
					PlaySound (3);
					DialogButton (9);
					rewardCount = 0;
					rewardState = 4;
					// missionPassed is cleared here so reopening the list does not pay twice; the
					// other paths clear it in stage 3.
					missionPassed = 0;
					PlayerPrefs.SetInt ("MissionPassed", 0);
					GameData.SaveGame ();

				} else if (rewardKind == 5) {
					dialogTitle.text = menuText.tarrDynamic[25];
					// The break leaves i at the matching sceneUnlock entry, so it picks that map's
					// picture.
					imageSceneUnlocked.sprite = picsScene [i];
					dialogDesc.text = string.Empty;	
					dialog.gameObject.SetActive (true);
					PlaySound (3);
					DialogButton (8);
					rewardCount = 0;
					rewardState = 5;
					GameData.SaveGame ();
				} else if ((gameMode == 0 && missionsPassed == 5) || (gameMode == 1 && missionsPassed == 5) || (gameMode == 2 && missionsPassed == 5)) {
					dialogTitle.text = menuText.tarrDynamic[26];
					dialogDesc.text = menuText.tarrDynamic[27];
					dialog.gameObject.SetActive (true);
					PlaySound (0);
					DialogButton (7);
					rewardCount = 0;
					rewardState = 6;
				} else {
					// Without any reward, the next mission is selected and the panels return
					// through stage 3.
					ButtonMissionR ();
					rewardCount = 0;
					rewardState = 3;
				}
			}
			break;
		case 3: 		// state 3: hide
			// After 15 steps the panels ease toward y 0 at 5 × deltaTime of the gap. At 45 they
			// snap, the hidden parts reappear and the sequence ends.
			if (rewardCount > 15) {
				rewardHide [0].anchoredPosition = new Vector2 (rewardHide [0].anchoredPosition.x, rewardHide [0].anchoredPosition.y
					+ 5 * Time.deltaTime * (0 - rewardHide [0].anchoredPosition.y));
				rewardHide [1].anchoredPosition = new Vector2 (rewardHide [1].anchoredPosition.x, rewardHide [1].anchoredPosition.y
					+ 5 * Time.deltaTime * (0 - rewardHide [1].anchoredPosition.y));

			}			
			if (rewardCount > 45) {
				rewardHide [0].anchoredPosition = new Vector2 (rewardHide [0].anchoredPosition.x, 0);
				rewardHide [1].anchoredPosition = new Vector2 (rewardHide [1].anchoredPosition.x, 0);	
				rewardHide [2].gameObject.SetActive (true);
				rewardHide [3].gameObject.SetActive (true);
				rewardCount = 0;
				rewardState = 0;
				missionPassed = 0;
				PlayerPrefs.SetInt ("MissionPassed", 0);
				// Campaign 1 or 2 with 20 passed goes to the end credits, and campaign 0 with 10
				// passed returns to the campaign list.
				if ((gameMode == 1 && missionsPassed == 20) || (gameMode == 2 && missionsPassed == 20)) {
					HideAllMenu ();
					ButtonCredit ();
					isEndCredit = true;
				} else if ((gameMode == 0 && missionsPassed == 10)) {
					HideAllMenu ();
					ButtonCampaigns ();
				}
			}
			break;
		case 4:			// state 4: next
			// Reached after the gold dialog. rewardCount is frozen from this stage, so it moves on
			// only when a dialog button sets rewardCount to 31.
			if (rewardCount > 30) {
				rewardKind = -1;
				for (i = 0; i < GameData.sceneUnlock.Length; i++) {
					if (GameData.sceneUnlock [i].gameMode == gameMode && GameData.sceneUnlock [i].missionID == missionsPassed - 1) {
						GameData.gameSave.sceneUnlock [i] = 1;
						rewardKind = 5;
						break;
					}
				}
				if (rewardKind == 5) {
					dialogTitle.text = menuText.tarrDynamic[25];
					imageSceneUnlocked.sprite = picsScene [i];
					dialogDesc.text = string.Empty;
					dialog.gameObject.SetActive (true);
					PlaySound (3);
					DialogButton (8);
					rewardCount = 0;
					rewardState = 5;
					GameData.SaveGame ();
				} else {
					rewardCount = 0;
					rewardState = -1;
				}
			}
			break;
		case 5: 			// state 5: scene unlocked
			// Stages 5 and 6 also wait for a dialog button to set rewardCount to 31, then hand
			// over to stage -1.
			if (rewardCount > 30) {
				rewardCount = 0;
				rewardState = -1;
			}
			break;
		case 6: 			// state 6: survival unlocked
			if (rewardCount > 30) {
				rewardCount = 0;
				rewardState = -1;
			}
			break;
		case -1: 			// state -1: hide
			// Selects the next mission and brings the panels back through stage 3.
			if (rewardCount > 30) {
				ButtonMissionR ();
				rewardCount = 0;
				rewardState = 3;
			}
			break;
		}
	}

	/// <summary>
	/// Selection stops at the first mission. An interstitial ad request follows every press, even
	/// when the selection does not move.
	/// </summary>
	public virtual void ButtonMissionL() {
		PlaySound (0);
		if (missionID [gameMode] > 0) {
			missionID [gameMode] = missionID [gameMode] - 1;
		}
		UpdateMission ();
		EvneTixManager.ShowInterstitialAdsControl();
	}

	/// <summary>
	/// Selection stops at the last mission, and an interstitial request follows every press.
	/// </summary>
	public virtual void ButtonMissionR() {
		PlaySound (0);
		if (missionID [gameMode] < GameData.campaignData [gameMode].missionData.Length - 1) {
			missionID [gameMode] = missionID [gameMode] + 1;
		}
		UpdateMission ();
		EvneTixManager.ShowInterstitialAdsControl();
	}

	/// <summary>
	/// missionState -1 is locked and shows the unlock price, 0 is available, and 1 is passed.
	/// </summary>
	public virtual void UpdateMission() {
		for (int i = 0; i < GameData.campaignData [gameMode].missionData.Length; i++) {
			dotsMission [i].transform.localScale = 1.0f * Vector3.one;
			if (GameData.gameSave.campaignSave [gameMode].missionState [i] == -1) {
				dotsMission [i].sprite = dotSprite [0];
			} else if (GameData.gameSave.campaignSave [gameMode].missionState [i] == 1) {
				dotsMission [i].sprite = dotSprite [2];
			} else {
				dotsMission [i].sprite = dotSprite [1];
			}
		}
		dotsMission [missionID [gameMode]].transform.localScale = 1.5f * Vector3.one;
		if (GameData.gameSave.campaignSave [gameMode].missionState [missionID [gameMode]] >= 0) {
			menuLocked.gameObject.SetActive (false);
			menuUnlocked.gameObject.SetActive (true);
		} else {
			textUnlockGold.text = GameData.campaignData [gameMode].missionData [missionID [gameMode]].unlockGold.ToString ();
			menuLocked.gameObject.SetActive (true);
			menuUnlocked.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Sets menuID 11 before ButtonScene so it stays 11 there and the mission's own plane list is
	/// used.
	/// </summary>
	public virtual void ButtonMission () {
		PlaySound (0);
		menuID = 11;

		canvasMission.gameObject.SetActive (false);
		ButtonScene (missionID [gameMode]);
	}

	/// <summary>
	/// Unlocking costs unlockGold diamonds and sets the mission to state 0 (available).
	/// </summary>
	public virtual void ButtonUnlockMission (){
		if (GameData.gameSave.diamonds >= GameData.campaignData [gameMode].missionData [missionID [gameMode]].unlockGold) {
			PlaySound (0);
			GameData.gameSave.diamonds -= GameData.campaignData [gameMode].missionData [missionID [gameMode]].unlockGold;
			GameData.gameSave.totalGoldSpent += GameData.campaignData [gameMode].missionData [missionID [gameMode]].unlockGold;
			GameData.gameSave.campaignSave [gameMode].missionState [missionID [gameMode]] = 0;
			UpdateMission ();
			menuMission.InitMission ();
			GameData.SaveGame ();
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[28];	
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive (true);
			DialogButton (2);
		}
	}

	public virtual void ButtonScene (int sID) {
		PlaySound (0);
		// For campaigns sID is the mission; for other modes it is a map, except 6, which leaves
		// mapID unchanged.
		if (gameMode < 10) {
			missionID [gameMode] = sID;
		} else if (sID != 6) {
			mapID = sID;
		}
		// Panels Active
		for (int i = 0; i < 4; i++) {
			this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
		}
		menuPlane.gameObject.SetActive (true);
		panelSpec.localPosition = new Vector3 (panelSpec.localPosition.x, -215, panelSpec.localPosition.z);
		menuUpgrade.gameObject.SetActive (false);

		canvasScene.gameObject.SetActive (false);
		canvasHanger.gameObject.SetActive (true);
		textTitle.text = menuText.tarrDynamic[3];
		// Maps each list screen to its hangar: 2 to 21, 3 to 31 and 0 to 4. 11 stays as it is.
		if (menuID == 2) {
			menuID = 21;
		} else if (menuID == 3) {
			menuID = 31;
		} else if (menuID == 0) {
			menuID = 4;
		}

		// Instantiate Hanger Images
		for (int i = 0; i < dots.Length; i++) {
			if (dots [i] != null) {
				Destroy (dots [i].gameObject);
			}
		}
		// Fixed plane lists are used for hangars 21, 31 and 4, and the mission's own list
		// otherwise. Every entry must be a valid plane ID.
		if (menuID == 21) {
			hangerPlanes = new int[]{ 0, 2, 4, 13, 6, 8, 1, 3, 5, 7, 9 };
		} else if (menuID == 31 || menuID == 4) {
			hangerPlanes = new int[]{ 0, 2, 4, 13, 6, 8, 10, 12, 1, 3, 5, 7, 9, 11 };
		} else {
			hangerPlanes = GameData.campaignData [gameMode].missionData [missionID [gameMode]].hangerPlanes;
		}

		// From the main menu the current plane stays selected when it is in the list.
		if (menuID == 4) { 
			for (int i = 0; i < hangerPlanes.Length; i++) {
				if (planeID == hangerPlanes [i]) {
					hanger_i = i;
					break;
				}
			}
		} else if (menuID == 11 && gameMode > 0) {
			hanger_i = 0;
			for (int i = 0; i < hangerPlanes.Length; i++) {
				if (GameData.gameSave.planeSave [hangerPlanes [i]].state == 1) {
					hanger_i = i;
				}
			}
		} else {
			hanger_i = 0;
		}

		InitPlane(hangerPlanes [hanger_i]);

		// A one-plane list gets no dots and no arrows.
		if (hangerPlanes.Length > 1) {
			dots = new Image [hangerPlanes.Length];
			for (int i = 0; i < hangerPlanes.Length; i++) {
				dots [i] = Instantiate (hangerDot)as Image;	
				dots [i].transform.SetParent (menuPlane, false);
				int x = 20 * (i * 2 - hangerPlanes.Length + 1);
				dots [i].transform.localPosition = new Vector3 (x, dots [i].transform.localPosition.y, dots [i].transform.localPosition.z);
			} 
			UpdateHanger ();
			buttonLeft.gameObject.SetActive (true);
			buttonRight.gameObject.SetActive (true);
		} else {
			buttonLeft.gameObject.SetActive (false);
			buttonRight.gameObject.SetActive (false);
		}

		// Hanger Cam
		Orbit.eulerAngles = new Vector3 (5, 150, Orbit.eulerAngles.z);
		camPos.localPosition = new Vector3 (camPos.localPosition.x, camPos.localPosition.y, -30);
		Orbit.position = new Vector3 (Orbit.position.x, 2.0f, Orbit.position.z);
		dir = 0;
	}

	public virtual void ToggleSky (int sID) {
		PlaySound (0);
		skyID = sID;
	}

	/// <summary>
	/// Owned planes get sprite 2, planes still building sprite 1 and the rest sprite 0, and the
	/// current one is enlarged. Lists shorter than two have no dots.
	/// </summary>
	public virtual void UpdateHanger () {
		if (hangerPlanes.Length < 2) {
			return;
		}
		for (int i = 0; i < hangerPlanes.Length; i++) {
			dots [i].transform.localScale = 1.0f * Vector3.one;
			if (GameData.gameSave.planeSave [hangerPlanes [i]].state == 1) {
				dots [i].sprite = dotSprite [2];
			} else if (GameData.gameSave.planeSave [hangerPlanes [i]].state == 2) {
				dots [i].sprite = dotSprite [1];
			} else {
				dots [i].sprite = dotSprite [0];
			}
		}
		dots [hanger_i].transform.localScale = 1.5f * Vector3.one;
	}

	/// <summary>
	/// Stops at the first plane, and an interstitial request follows every press.
	/// </summary>
	public virtual void ButtonLeft () {
		PlaySound (0);
		if (hanger_i > 0) {
			hanger_i--;
			InitPlane (hangerPlanes [hanger_i]);
			UpdateHanger ();
		}
		EvneTixManager.ShowInterstitialAdsControl();
	}

	/// <summary>
	/// Stops at the last plane, and an interstitial request follows every press.
	/// </summary>
	public virtual void ButtonRight () {
		PlaySound (0);
		if (hanger_i < hangerPlanes.Length - 1) {
			hanger_i++;
			InitPlane (hangerPlanes [hanger_i]);
			UpdateHanger ();
		}
		EvneTixManager.ShowInterstitialAdsControl();
	}

	public virtual void ButtonStart () {
		// The PV check applies only to campaigns 1 and up; campaign 0 and the other modes skip it.
		if (gameMode > 0 && gameMode < 10) {
			PlaySound (1);
			if (planePV [planeID] + 0.001f < GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV) {
				dialogTitle.text = menuText.tarrDynamic[30];
				dialogDesc.text = menuText.tarrDynamic[31];
				dialog.gameObject.SetActive (true);
				DialogButton (6);
				return;
			}
		}
		int fuelCost;
		// A campaign run costs its mission's fuel, gameMode 20 is free, and the rest (10 and 30)
		// cost 3.
		if (gameMode < 10) {
			fuelCost = GameData.campaignData [gameMode].missionData [missionID [gameMode]].fuel;
		} else if (gameMode == 20) {
			fuelCost = 0;
		} else {
			fuelCost = 3;
		}
		if (GameData.gameSave.fuel >= fuelCost) {
			PlaySound (0);
			GameData.gameSave.fuel -= fuelCost;
			PlayerPrefs.SetInt ("GameMode", gameMode);
			PlayerPrefs.SetInt ("MapID", mapID);
			PlayerPrefs.SetInt ("MissionID0", missionID [0]);
			PlayerPrefs.SetInt ("MissionID1", missionID [1]);
			PlayerPrefs.SetInt ("MissionID2", missionID [2]);
			PlayerPrefs.SetInt ("SkyID", skyID);
			PlayerPrefs.SetInt ("PlaneID", planeID);
			// SecWeapon and the missionStarts count are set only for campaign runs.
			if (gameMode < 10) {
				PlayerPrefs.SetInt ("SecWeapon", GameData.campaignData [gameMode].missionData [missionID [gameMode]].sec_weapon);
				GameData.gameSave.missionStarts ++ ;
			}

			for (int i = 0; i < 4; i++) {
				float offset = GameData.gameSave.planeSave [planeID].upgradeStage [i] * GameData.planeData [planeID].plus [i];
				playerSpec [i] = GameData.planeData [planeID].spec [i] + offset;
			}
			PlayerPrefs.SetFloat ("playerSpec0", playerSpec [0]);
			PlayerPrefs.SetFloat ("playerSpec1", playerSpec [1]);
			PlayerPrefs.SetFloat ("playerSpec2", playerSpec [2]);
			PlayerPrefs.SetFloat ("playerSpec3", playerSpec [3]);
			// Replay 0 marks a fresh start; LoadMission sets 1.
			PlayerPrefs.SetInt ("Replay", 0);

			// The prefs and Mission.dat both get the choice before fade 1 starts, and UpdateFade
			// loads the game 360 frames later.
			SaveMission ();
			GameData.SaveGame ();
			fadeDir = 1;
			fadeCount = 0;
			fadeImage.gameObject.SetActive (true);
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[32];
			dialogDesc.text = menuText.tarrDynamic[33] + fuelCost.ToString ("#,##0") + menuText.tarrDynamic[34];
			dialog.gameObject.SetActive (true);
			// ChangeUI runs again before the fuel dialog so the free-fuel controls stay hidden.
			ChangeUI ();
			DialogButton (4);
		}
		Debug.Log("开始任务");
		// The interstitial request runs on both the start path and the shortage path.
		EvneTixManager.ShowInterstitialAds();
	}

	/// <summary>
	/// Layout: gameMode, mapID, skyID, planeID and the three mission IDs as 32-bit ints, then four
	/// 32-bit floats, 44 bytes in all. LoadMission reads them in the same order, and
	/// FileMode.Create replaces any earlier file.
	/// </summary>
	public virtual void SaveMission () {
		string filePath = Application.persistentDataPath+"/Mission.dat";
		FileStream fileStream = new FileStream (filePath, FileMode.Create, FileAccess.ReadWrite);
		BinaryWriter writer = new BinaryWriter (fileStream);
		writer.Write (gameMode);
		writer.Write (mapID);
		writer.Write (skyID);
		writer.Write (planeID);
		for (int i = 0; i < 3; i++) {
			writer.Write (missionID [i]);
		}
		for (int i = 0; i < 4; i++) {
			writer.Write (playerSpec [i]);
		}
		writer.Close ();
		fileStream.Close ();
	}

	/// <summary>
	/// Replays the last saved choice: it copies Mission.dat into the prefs with Replay 1 and starts
	/// the fade to the game. Mission.dat must exist, since FileMode.Open does not create it.
	/// </summary>
	public virtual void LoadMission () {
		string filePath = Application.persistentDataPath+"/Mission.dat";
		FileStream fileStream = new FileStream (filePath, FileMode.Open, FileAccess.Read);
		BinaryReader reader = new BinaryReader (fileStream);
		gameMode = reader.ReadInt32 ();
		mapID = reader.ReadInt32 ();
		skyID = reader.ReadInt32 ();
		planeID = reader.ReadInt32 ();
		for (int i = 0; i < 3; i++) {
			missionID [i] = reader.ReadInt32 ();
		}
		for (int i = 0; i < 4; i++) {
			playerSpec [i] = reader.ReadSingle ();
		}
		reader.Close ();
		fileStream.Close ();
		PlayerPrefs.SetInt ("GameMode", gameMode);
		PlayerPrefs.SetInt ("MapID", mapID);
		PlayerPrefs.SetInt ("MissionID0", missionID [0]);
		PlayerPrefs.SetInt ("MissionID1", missionID [1]);
		PlayerPrefs.SetInt ("MissionID2", missionID [2]);
		PlayerPrefs.SetInt ("SkyID", skyID);
		PlayerPrefs.SetInt ("PlaneID", planeID);
		PlayerPrefs.SetFloat ("playerSpec0", playerSpec [0]);
		PlayerPrefs.SetFloat ("playerSpec1", playerSpec [1]);
		PlayerPrefs.SetFloat ("playerSpec2", playerSpec [2]);
		PlayerPrefs.SetFloat ("playerSpec3", playerSpec [3]);
		PlayerPrefs.SetInt ("Replay", 1);
		fadeDir = 1;
		fadeCount = 0;
		fadeImage.gameObject.SetActive (true);
	}

	/// <summary>
	/// Moves each hangar to its upgrade view (11 to 12, 21 to 22, 31 to 32, 4 to 42). That happens
	/// before ButtonSpecs so the preview bars appear.
	/// </summary>
	public virtual void ButtonUpgrade () {
		PlaySound (0);
		textTitle.text = menuText.tarrDynamic[10];
		if (menuID == 11) {
			menuID = 12;
		} else if (menuID == 21) {
			menuID = 22;
		} else if (menuID == 31) {
			menuID = 32;
		} else if (menuID == 4) {
			menuID = 42;
		}
		ButtonSpecs ();
		menuPlane.gameObject.SetActive (false);
		menuUpgrade.gameObject.SetActive (true);

		panelSpec.localPosition = new Vector3 (panelSpec.localPosition.x, 200, panelSpec.localPosition.z);
	}

	/// <summary>
	/// Only checks funds and opens the confirm dialog; the purchase itself happens in
	/// ButtonDialBuy.
	/// </summary>
	public virtual void ButtonBuyPlane () {
		if (GameData.gameSave.funds >= GameData.planeData [planeID].priceFund) {
			PlaySound (0);
			dialogTitle.text = menuText.tarrDynamic[35];
			dialogDesc.text = menuText.tarrDynamic[36];
			dialog.gameObject.SetActive (true);
			DialogButton (1);
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[37];	
			dialogDesc.text = menuText.tarrDynamic[38];
			dialog.gameObject.SetActive (true);
			DialogButton (3);
		}
		Debug.Log("ButtonBuyPlane");
		EvneTixManager.ShowInterstitialAds();
	}

	/// <summary>
	/// Pays finishBD, as UpdateTime last computed it, to finish the current build at once, then
	/// shows the same panels as a build completed by time.
	/// </summary>
	public virtual void ButtonBuyFin () {
		if (GameData.gameSave.diamonds >= finishBD) {
			PlaySound (0);
			GameData.gameSave.diamonds -= finishBD;
			GameData.gameSave.totalGoldSpent += finishBD;
			GameData.gameSave.planeSave [planeID].state = 1;
			GameData.gameSave.planeSave [planeID].finishTime = 0;	
			if (menuID == 4) {
				panelStart.gameObject.SetActive (false);
				panelUpgrade.gameObject.SetActive (true);
				if(planeID == 10 || planeID == 11 || planeID == 12) {
					upgradeEnabled[1].gameObject.SetActive (false);
					upgradeDisabled[1].gameObject.SetActive (true);
				}else{
					upgradeEnabled[1].gameObject.SetActive (true);
					upgradeDisabled[1].gameObject.SetActive (false);
				}
			} else {
				panelStart.gameObject.SetActive (true);
				if(planeID == 10 || planeID == 11 || planeID == 12) {
					upgradeEnabled[0].gameObject.SetActive (false);
					upgradeDisabled[0].gameObject.SetActive (true);
				}else{
					upgradeEnabled[0].gameObject.SetActive (true);
					upgradeDisabled[0].gameObject.SetActive (false);
				}
				panelUpgrade.gameObject.SetActive (false);
			}
			panelTraining.gameObject.SetActive (false);
			panelBuy.gameObject.SetActive (false);
			panelFinish.gameObject.SetActive (false);
			UpdateHanger ();
			ButtonSpecs ();
			GameData.SaveGame ();
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive (true);
			DialogButton (2);
		}
		Debug.Log("ButtonBuyFin");
		EvneTixManager.ShowInterstitialAds();
	}

	/// <summary>
	/// Charges the plane's fund price and starts its build, with state 2 and finishTime set to now
	/// plus planeData.time in ticks. UpdateTime later turns it to state 1.
	/// </summary>
	public virtual void ButtonDialBuy () {
		PlaySound (0);
		dialog.gameObject.SetActive (false);

		// Update Funds
		GameData.gameSave.funds -= GameData.planeData [planeID].priceFund;
		GameData.gameSave.totalFundsSpent += GameData.planeData [planeID].priceFund;

		// State 2: Finishing, Update planeSave finishTime
		GameData.gameSave.planeSave [planeID].state = 2;
		GameData.gameSave.planeSave [planeID].finishTime = DateTime.UtcNow.Ticks + GameData.planeData [planeID].time;

		// Update Finish time Text
		TimeSpan t = new TimeSpan (GameData.planeData [planeID].time);
		// Shows the full build time until UpdateTime replaces it with the live countdown and
		// price.
		textFinishTime.text = t.Hours.ToString ("D2") + ":" + t.Minutes.ToString ("D2") + ":" + t.Seconds.ToString ("D2");
		panelFinish.gameObject.SetActive (true);

		panelStart.gameObject.SetActive (false);
		panelBuy.gameObject.SetActive (false);

		UpdateTime ();
		UpdateHanger ();

		GameData.SaveGame ();
		Debug.Log("ButtonDialBuy");
	}

	/// <summary>
	/// Redraws the current plane's spec bars, upgrade buttons and PV text from the save.
	/// </summary>
	public virtual void ButtonSpecs () {
		int usTotal = 0;
		planePV [planeID] = 0;
		for (int i = 0; i < 4; i++) {
			// lvl is the next stage to buy: stage 2 gives lvl 3, priced by upgradeData[2]. At
			// stage 5, lvl 6 is past the limit and every upgrade button hides.
			int lvl = 1 + GameData.gameSave.planeSave [planeID].upgradeStage [i];
			float offset = GameData.gameSave.planeSave [planeID].upgradeStage [i] * GameData.planeData [planeID].plus [i];
			this.uiSpec [i].localScale = new Vector3 (GameData.planeData [planeID].spec [i] + offset, this.uiSpec [i].localScale.y, this.uiSpec [i].localScale.z);
			planePV [planeID] += GameData.planeData [planeID].spec [i] + offset;

			float delta = 0;
			this.uiDelta [i].localScale = new Vector3 (delta, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
			textSpecStages [i].text = GameData.gameSave.planeSave [planeID].upgradeStage [i].ToString () + "<size=30>/ 5</size>";
			usTotal += GameData.gameSave.planeSave [planeID].upgradeStage [i];

			if (lvl <= 5) {
				if (GameData.gameSave.planeSave [planeID].upgradeState [i] == 0) {
					textUTime[i].text = menuText.tarrDynamic[17];
					offset = lvl * GameData.planeData [planeID].plus [i];
					// Preview bars appear only in the upgrade views 12, 22, 32 and 42.
					if (menuID == 12 || menuID == 22 || menuID == 32 || menuID == 42) {
						delta = GameData.planeData [planeID].spec [i] + offset;
						this.uiDelta [i].localScale = new Vector3 (delta, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
					}
					// A zero fund price means the stage is sold for diamonds instead.
					if (GameData.planeData [planeID].upgradeData [lvl - 1].priceFund != 0L) {
						textUPrice[i].text = GameData.planeData [planeID].upgradeData [lvl - 1].priceFund.ToString ("#,##0");
						buttonUpgradeBuy [i].gameObject.SetActive (true);
						buttonUpgradeBuyGold [i].gameObject.SetActive (false);
						buttonUpgradeFin [i].gameObject.SetActive (false);
					} else {
						textUPriceGold[i].text = GameData.planeData [planeID].upgradeData [lvl - 1].priceDiamond.ToString ("#,##0");
						buttonUpgradeBuy [i].gameObject.SetActive (false);
						buttonUpgradeBuyGold [i].gameObject.SetActive (true);
						buttonUpgradeFin [i].gameObject.SetActive (false);
					}
				} else if (GameData.gameSave.planeSave [planeID].upgradeState [i] == 2) {
					offset = lvl * GameData.planeData [planeID].plus [i];
					if (menuID == 12 || menuID == 22 || menuID == 32 || menuID == 42) {
						delta = GameData.planeData [planeID].spec [i] + offset;
						this.uiDelta [i].localScale = new Vector3 (delta, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
					}					
					buttonUpgradeBuy [i].gameObject.SetActive (false);
					buttonUpgradeBuyGold [i].gameObject.SetActive (false);
					buttonUpgradeFin [i].gameObject.SetActive (true);
				}
			} else {
				textUTime [i].text = "";
				buttonUpgradeBuy [i].gameObject.SetActive (false);
				buttonUpgradeBuyGold [i].gameObject.SetActive (false);
				buttonUpgradeFin [i].gameObject.SetActive (false);
			}
		}
		planePV [planeID] *= 25;

		// Mission Info
		if (gameMode < 10) {
			if (planePV [planeID] + 0.001f < GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV) {
				textPV.text = "<color=red>" + planePV [planeID].ToString ("#,##0.0") + "</color>";
				textMissionPV.text = menuText.tarrDynamic[15] + "<color=red><b>" + GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV.ToString ("#,##0.0") + "</b></color>";
			} else {
				textPV.text = planePV [planeID].ToString ("#,##0.0");
				textMissionPV.text = menuText.tarrDynamic[15] + "<b>" + GameData.campaignData [gameMode].missionData [missionID [gameMode]].PV.ToString ("#,##0.0") + "</b>";
			}
		} else {
			textPV.text = planePV [planeID].ToString ("#,##0.0");
		}

		// Refreshes the countdowns and finish prices for the current plane at once.
		UpdateTime ();

		textUFinished [0].text = usTotal + "/20";
		textUFinished [1].text = textUFinished [0].text;
	}

	/// <summary>
	/// Fund upgrades are timed: the slot goes to state 2, ends at now plus the stage's time, and
	/// UpdateTime raises the stage when it is due.
	/// </summary>
	public virtual void ButtonBuyUpgrade (int sID) {
		int uStage = GameData.gameSave.planeSave [planeID].upgradeStage [sID];
		if (GameData.gameSave.funds >= GameData.planeData [planeID].upgradeData [uStage].priceFund) {
			PlaySound (0);
			GameData.gameSave.funds -= GameData.planeData [planeID].upgradeData [uStage].priceFund;
			GameData.gameSave.totalFundsSpent += GameData.planeData [planeID].upgradeData [uStage].priceFund;
			GameData.gameSave.planeSave [planeID].upgradeState [sID] = 2;
			GameData.gameSave.planeSave [planeID].upgradeTime [sID] = DateTime.UtcNow.Ticks + GameData.planeData [planeID].upgradeData [uStage].time;
			ButtonSpecs ();
			GameData.SaveGame ();
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[37];	
			dialogDesc.text = menuText.tarrDynamic[38];
			dialog.gameObject.SetActive (true);
			DialogButton (3);
		}
		Debug.Log("ButtonBuyUpgrade");
		EvneTixManager.ShowInterstitialAds();
	}

	/// <summary>
	/// Diamond upgrades apply at once, with no timer.
	/// </summary>
	public virtual void ButtonBuyUpgradeGold (int sID) {
		int uStage = GameData.gameSave.planeSave [planeID].upgradeStage [sID];
		if (GameData.gameSave.diamonds >= GameData.planeData [planeID].upgradeData [uStage].priceDiamond) {
			PlaySound (0);
			GameData.gameSave.diamonds -= GameData.planeData [planeID].upgradeData [uStage].priceDiamond;
			GameData.gameSave.totalGoldSpent += GameData.planeData [planeID].upgradeData [uStage].priceDiamond;
			GameData.gameSave.planeSave [planeID].upgradeStage [sID] ++;
			ButtonSpecs ();
			GameData.SaveGame ();
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive (true);
			DialogButton (2);
		}

		Debug.Log("ButtonBuyUpgradeGold");
	}

	/// <summary>
	/// Pays finishUD for the slot to end a running upgrade at once, with the same result as
	/// UpdateTime finishing it.
	/// </summary>
	public virtual void ButtonUpgradeFin (int sID) {
		if (GameData.gameSave.diamonds >= finishUD [sID]) {
			PlaySound (0);
			GameData.gameSave.diamonds -= finishUD [sID];
			GameData.gameSave.totalGoldSpent += finishUD [sID];
			GameData.gameSave.planeSave [planeID].upgradeState [sID] = 0;
			GameData.gameSave.planeSave [planeID].upgradeStage [sID] ++;
			GameData.gameSave.planeSave [planeID].upgradeTime [sID] = 0;
			ButtonSpecs ();
			GameData.SaveGame ();
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive (true);
			DialogButton (2);
			Debug.Log("ButtonUpgradeFin");
		}
	}

	/// <summary>
	/// kind 1 uses template 43, 2 uses 44 and 3 uses 45, with the GG and CC placeholders replaced
	/// by the amounts. Other kinds are ignored.
	/// </summary>
	public virtual void ProductSuccess(int kind, long amountG, long amountC) {
		if (kind < 1 || kind > 3) {
			return;
		}
		PlaySound (0);
		dialogTitle.text = menuText.tarrDynamic[41];
		if (kind == 1) {
			dialogDesc.text = menuText.tarrDynamic[43].Replace ("GG", amountG.ToString ("#,##0"));
		} else if (kind == 2) {
			dialogDesc.text = menuText.tarrDynamic[44].Replace ("CC", amountC.ToString ("#,##0"));
		} else if (kind == 3) {
			dialogDesc.text = menuText.tarrDynamic[45].Replace ("GG", amountG.ToString ("#,##0"));
		}
		dialogDesc.text = dialogDesc.text.Replace ("CC", amountC.ToString ("#,##0"));
		dialog.gameObject.SetActive (true);
		DialogButton (6);
	}

	public virtual void ButtonFuel () {
		PlaySound (0);
		dialogTitle.text = menuText.tarrDynamic[32];
		dialogDesc.text = string.Empty;
		dialog.gameObject.SetActive (true);
		DialogButton (4);
	}

	/// <summary>
	/// Fills fuel to the cap for 5 diamonds and switches the open fuel dialog to its full state.
	/// </summary>
	public virtual void ButtonRefill () {
		if (GameData.gameSave.diamonds >= 5) {
			PlaySound (0);
			GameData.gameSave.diamonds -= 5;
			GameData.gameSave.totalGoldSpent += 5;
			GameData.gameSave.fuel = GameData.maxFuel;
			GameData.SaveGame ();

			dialogDesc.text = menuText.tarrDynamic[19];
			textTime.gameObject.SetActive (false);
			buttonDialFuelFull.gameObject.SetActive (true);
			buttonDialFuel.gameObject.SetActive (false);
		} else {
			PlaySound (1);
			dialogTitle.text = menuText.tarrDynamic[28];	
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive (true);
			DialogButton (2);
		}
	}

	/// <summary>
	/// Hides all ten dialog buttons, then shows one: 1 buy, 2 diamonds, 3 funds, 4 fuel or fuel
	/// full, 6 OK, 7 rate, 8 unlock and 9 reward. 5 shows none and calls the ad manager's exit
	/// routine.
	/// </summary>
	public virtual void DialogButton (int dial) {
		buttonDialBuy.gameObject.SetActive (false);
		buttonDialDiam.gameObject.SetActive (false);
		buttonDialFund.gameObject.SetActive (false);
		buttonDialFuel.gameObject.SetActive (false);
		buttonDialFuelFull.gameObject.SetActive (false);
		buttonDialQuit.gameObject.SetActive (false);
		buttonDialOK.gameObject.SetActive (false);
		buttonDialRate.gameObject.SetActive (false);
		buttonDialUnlock.gameObject.SetActive (false);
		buttonDialReward.gameObject.SetActive (false);

		if (dial == 1) {
			buttonDialBuy.gameObject.SetActive (true);
		} else if (dial == 2) {
			buttonDialDiam.gameObject.SetActive (true);
		} else if (dial == 3) {
			buttonDialFund.gameObject.SetActive (true);
		} else if (dial == 4) {
			// The stats banner is hidden while the fuel dialog is open.
			if(menuID == 7 && jsInterface){
				jsInterface.jsHideBanner();
			}
			if (GameData.gameSave.fuel == GameData.maxFuel) {
				dialogDesc.text = menuText.tarrDynamic[19];
				textTime.gameObject.SetActive (false);
				buttonDialFuelFull.gameObject.SetActive (true);
			} else {
				textTime.gameObject.SetActive (true);
				buttonDialFuel.gameObject.SetActive (true);
			}
		} else if (dial == 5) {
			EvneTixManager.OnExit();
			Debug.Log("退出游戏");
		}else if (dial == 6) {
			buttonDialOK.gameObject.SetActive (true);
		}else if (dial == 7) {
			buttonDialRate.gameObject.SetActive (true);
		}else if (dial == 8) {
			buttonDialUnlock.gameObject.SetActive (true);
		}else if (dial == 9) {
			buttonDialReward.gameObject.SetActive (true);
		}
	}

	public virtual void ButtonRate() {
		PlaySound (0);
		Application.OpenURL("market://details?id=com.EvvoLor.WOS");
		dialog.gameObject.SetActive (false);
		// During reward stages 4 and up, rewardCount is pushed past 30 so the sequence moves on.
		if (menuID == 10 && rewardState > 3) {
			rewardCount = 31;
		}
	}

	/// <summary>
	/// Saves before quitting so the last changes are kept.
	/// </summary>
	public virtual void ButtonYes () {
		PlaySound (0);
		GameData.SaveGame ();
		Application.Quit ();
	}

	public virtual void ButtonCancel () {
		PlaySound (0);
		dialog.gameObject.SetActive (false);
		// Closing a reward dialog moves the sequence on, and closing on the stats screen brings
		// the banner back.
		if (menuID == 10 && rewardState > 3) {
			rewardCount = 31;
		} else if (menuID == 7 && jsInterface) {
				jsInterface.jsShowBanner ();
		}
	}

	/// <summary>
	/// Closes an open dialog first; otherwise it hides every canvas and shows the screen menuBackID
	/// names for the current menuID.
	/// </summary>
	public virtual void ButtonBack() {
		PlaySound (0);

		// Dialog
		if (dialog.gameObject.activeSelf) {
			dialog.gameObject.SetActive (false);
			// When a dialog was open, Back only closes it, plus the reward or banner step, and
			// stays on the same screen.
			if (menuID == 10 && rewardState > 3) {
				rewardCount = 31;
				return;
			} else if (menuID == 7 && jsInterface) {
				jsInterface.jsShowBanner ();
				return;
			}
		} else {
			HideAllMenu ();

			// Back
			if (menuID == 0) {
				dialogTitle.text = menuText.tarrDynamic[48];
				dialogDesc.text = menuText.tarrDynamic[49];
				dialog.gameObject.SetActive (false);
				DialogButton (5);
			} else if (menuID != -1) {
				// Back ID
				if (menuID == 1) {
					menuBackID = 0;
				} else if (menuID == 2) {
					menuBackID = 0; 
				} else if (menuID == 3) {
					menuBackID = 0; 
				} else if (menuID == 4) {
					menuBackID = 0; 
				} else if (menuID == 5) {
					// Settings are written to PlayerPrefs only here, when settings are left
					// through Back.
					PlayerPrefs.SetInt ("ControlMode", controlMode);
					PlayerPrefs.SetInt ("InvertY", invertY);
					PlayerPrefs.SetFloat ("volume_music", volume_music);
					PlayerPrefs.SetInt ("IGM", IGM);
					PlayerPrefs.SetInt ("RPM", RPM);
					menuBackID = 0;
				} else if (menuID == 6) {
					// End-of-campaign credits go back to the campaign list, and credits opened
					// from settings go back to settings.
					if (isEndCredit) {
						menuBackID = 1;
						isEndCredit = false;
					} else {
						menuBackID = 5; 
					}
				} else if (menuID == 7) {
					menuBackID = 0; 
					if (jsInterface) {
						jsInterface.jsHideBanner ();
					}
				} else if (menuID == 10) {
					menuBackID = 1; 
				} else if (menuID == 11) {
					menuBackID = 10; 
				} else if (menuID == 21) {
					menuBackID = 2; 
				} else if (menuID == 31) {
					menuBackID = 3; 
				} else if (menuID == 12) {
					menuBackID = 11; 
				} else if (menuID == 22) {
					menuBackID = 21; 
				} else if (menuID == 32) {
					menuBackID = 31; 
				} else if (menuID == 42) {
					menuBackID = 4; 
				}
			}

			if (menuBackID == 0) {
				textTitle.text = string.Empty;
				canvasMain.gameObject.SetActive (true);
				// Leaving the credits keeps the current camera; other returns to main reset the
				// orbit and its spin.
				if (menuID != 6) {
					Orbit.eulerAngles = new Vector3 (2, 150, Orbit.eulerAngles.z);
					camPos.localPosition = new Vector3 (camPos.localPosition.x, camPos.localPosition.y, -30);
					dir = 1;
					orbitXY = Vector2.zero;
				}
			} else if (menuBackID == 1) {
				canvasCampaign.gameObject.SetActive (true);
				textTitle.text = menuText.tarrDynamic[0];
			} else if (menuBackID == 2) {
				canvasScene.gameObject.SetActive (true);
				// Re-centres the map list on the current map, the same way Start does.
				dragSnap = mapID * 0.2f;
				scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
				textTitle.text = menuText.tarrDynamic[1];
			} else if (menuBackID == 3) {
				canvasScene.gameObject.SetActive (true);
				dragSnap = mapID * 0.2f;
				scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
				textTitle.text = menuText.tarrDynamic[2];
			} else if (menuBackID == 5) {
				textTitle.text = menuText.tarrDynamic[4];
				canvasSetting.gameObject.SetActive (true);
			} else if (menuBackID == 6) {
				textTitle.text = menuText.tarrDynamic[6];
				canvasCredit.gameObject.SetActive (true);
			} else if (menuBackID == 7) {
				textTitle.text = menuText.tarrDynamic[5];
				canvasStats.gameObject.SetActive (true);
				if (jsInterface) {
					jsInterface.jsShowBanner ();
				}
			} else if (menuBackID == 10) {
				if (gameMode == 0) {
					textTitle.text = menuText.tarrDynamic[7];
				} else if (gameMode == 1) {
					textTitle.text = menuText.tarrDynamic[8];
				} else if (gameMode == 2) {
					textTitle.text = menuText.tarrDynamic[9];
				}
				canvasMission.gameObject.SetActive (true);
			} else if (menuBackID == 11) {
				// Hangars come back with the plane panel shown and the preview bars cleared.
				textTitle.text = menuText.tarrDynamic[3];
				for (int i = 0; i < 4; i++) {
					this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
				}
				menuPlane.gameObject.SetActive (true);
				menuUpgrade.gameObject.SetActive (false);
				canvasHanger.gameObject.SetActive (true);
				panelSpec.localPosition = new Vector3 (panelSpec.localPosition.x, -215, panelSpec.localPosition.z);
			} else if (menuBackID == 21) {
				textTitle.text = menuText.tarrDynamic[3];
				for (int i = 0; i < 4; i++) {
					this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
				}
				menuPlane.gameObject.SetActive (true);
				menuUpgrade.gameObject.SetActive (false);
				canvasHanger.gameObject.SetActive (true);
				panelSpec.localPosition = new Vector3 (panelSpec.localPosition.x, -215, panelSpec.localPosition.z);
			} else if (menuBackID == 31) {
				textTitle.text = menuText.tarrDynamic[3];
				for (int i = 0; i < 4; i++) {
					this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
				}
				menuPlane.gameObject.SetActive (true);
				menuUpgrade.gameObject.SetActive (false);
				canvasHanger.gameObject.SetActive (true);
				panelSpec.localPosition = new Vector3 (panelSpec.localPosition.x, -215, panelSpec.localPosition.z);
			} else if (menuBackID == 4) {
				textTitle.text = menuText.tarrDynamic[3];
				for (int i = 0; i < 4; i++) {
					this.uiDelta [i].localScale = new Vector3 (0, this.uiDelta [i].localScale.y, this.uiDelta [i].localScale.z);
				}
				menuPlane.gameObject.SetActive (true);
				menuUpgrade.gameObject.SetActive (false);
				canvasHanger.gameObject.SetActive (true);
				panelSpec.localPosition = new Vector3 (panelSpec.localPosition.x, -215, panelSpec.localPosition.z);
			} else if (menuBackID == 12) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive (true);
			} else if (menuBackID == 22) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive (true);
			} else if (menuBackID == 32) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive (true);
			} else if (menuBackID == 42) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive (true);
			}
			// The screen shown becomes the current menu.
			menuID = menuBackID;
		}
	}

	/// <summary>
	/// The list is reset to -2 on both show and hide, so it reopens at the same place.
	/// </summary>
	public virtual void ToggleDiamond (bool isOn) {
		PlaySound (0);
		if (isOn) {
			if (!scrollDiamond.gameObject.activeSelf) {
				scrollDiamond.gameObject.SetActive (true);
				scrollDiamond.horizontalNormalizedPosition = -2;
			}
		} else {
			scrollDiamond.horizontalNormalizedPosition = -2;
			scrollDiamond.gameObject.SetActive (false);
		}
		Debug.Log("ToggleFund");
	}

	public virtual void ToggleFund (bool isOn) {
		PlaySound (0);
		if (isOn) {
			if (!scrollFund.gameObject.activeSelf) {
				scrollFund.gameObject.SetActive (true);
				scrollFund.horizontalNormalizedPosition = -2;
			}
		} else {
			scrollFund.horizontalNormalizedPosition = -2;
			scrollFund.gameObject.SetActive (false);
		}
		Debug.Log("ToggleFund");
	}

	public virtual void TogglePack (bool isOn) {
		PlaySound (0);
		if (isOn) {
			scrollPack.gameObject.SetActive (true);
		} else {
			scrollPack.gameObject.SetActive (false);
		}
		Debug.Log("TogglePack");
	}

	public virtual void ToggleControl(bool isOn) {
		PlaySound (0);
		if (isOn) {
			panelSettings [0].gameObject.SetActive (true);
		} else {
			panelSettings [0].gameObject.SetActive (false);
		}
	}

	public virtual void ToggleAudio(bool isOn) {
		PlaySound (0);
		if (isOn) {
			panelSettings [1].gameObject.SetActive (true);
		} else {
			panelSettings [1].gameObject.SetActive (false);
		}
	}

	public virtual void ToggleCloud(bool isOn) {
		
	}
	/// <summary>
	/// Reacts only to being switched on; ToggleTouch sets the other mode.
	/// </summary>
	public virtual void ToggleTilt(bool isOn) {
		if (isOn) {
			controlMode = 0;
		} 
	}

	public virtual void ToggleTouch(bool isOn) {
		if (isOn) {
			controlMode = 1;
		} 
	}
	public virtual void ToggleInvertY(bool isOn) {
		if (isOn) {
			invertY = 1;
		} else {
			invertY = 0;
		}
	}

	/// <summary>
	/// Hides every canvas and the dialog but leaves menuID unchanged; callers set it afterwards.
	/// </summary>
	public virtual void HideAllMenu() {
		canvasMain.gameObject.SetActive (false);
		canvasScene.gameObject.SetActive (false);
		canvasHanger.gameObject.SetActive (false);
		canvasStore.gameObject.SetActive (false);
		canvasCampaign.gameObject.SetActive (false);
		canvasMission.gameObject.SetActive (false);
		canvasSetting.gameObject.SetActive (false);
		canvasCredit.gameObject.SetActive (false);
		canvasStats.gameObject.SetActive (false);
		dialog.gameObject.SetActive (false);
	}

	public virtual void ShowRewardedAd() {
		if (jsInterface) {
			jsInterface.jsShowReward();
		}
	}
	/// <summary>
	/// Adds one fuel up to the cap and saves, then updates the fuel dialog text, switching to the
	/// full button at the cap.
	/// </summary>
	public virtual void HandleReward() {
		if (GameData.gameSave.fuel < GameData.maxFuel) {
			GameData.gameSave.fuel ++;
			GameData.SaveGame ();
		}
		if (GameData.gameSave.fuel == GameData.maxFuel) {
			dialogDesc.text = menuText.tarrDynamic[20];
			textTime.gameObject.SetActive (false);
			buttonDialFuelFull.gameObject.SetActive (true);
			buttonDialFuel.gameObject.SetActive (false);
		} else {
			dialogDesc.text = menuText.tarrDynamic[21];
		}
	}

	public virtual void DialogNoFill () {
		dialogDesc.text = menuText.tarrDynamic[22];
		PlaySound (1);
	}

	public virtual void DialogFill () {
		dialogDesc.text = string.Empty;
	}

	/// <summary>
	/// Locks both cloud buttons and shows a status text before handing the save to jsInterface.
	/// When not signed in, only sign-in is attempted.
	/// </summary>
	public virtual void ButtonCloudSave () {
		PlaySound (0);
		if (Social.localUser.authenticated) {
			buttonCloud [0].interactable = false;
			buttonCloud [1].interactable = false;
			textCloud.text = menuText.tarrDynamic[50];
			jsInterface.jsSaveGame ();
		} else {
			Social.localUser.Authenticate((bool success) => {
			});
		}	
	}

	/// <summary>
	/// Same flow as ButtonCloudSave, handing the load to jsInterface.
	/// </summary>
	public virtual void ButtonCloudLoad () {
		PlaySound (0);
		if (Social.localUser.authenticated) {
			buttonCloud [0].interactable = false;
			buttonCloud [1].interactable = false;
			textCloud.text = menuText.tarrDynamic[50];
			jsInterface.jsLoadGame ();
		} else {
			Social.localUser.Authenticate((bool success) => {
			});
		}	
	}

	public virtual void ButtonCloudSaveUI () {
		PlaySound (0);
		jsInterface.jsCloudSaveUI ();
	}

	/// <summary>
	/// Applies the slider value to the music at once, and ButtonBack saves it.
	/// </summary>
	public virtual void BarVolume() {   
		this.volume_music = barVolume.value;
		menu_music.volume = volume_music;
	}

	public virtual void ToggleIGM(bool isOn) {
		if (isOn) {
			IGM = 1;
		} else {
			IGM = 0;
		}
	}

	public virtual void ToggleRPM(bool isOn) {
		if (isOn) {
			RPM = 1;
		} else {
			RPM = 0;
		}
	}

	public virtual void Main(){}

	/// <summary>
	/// Pairs with the subscription in Awake.
	/// </summary>
	public virtual void OnDestroy () {
		EvneTixManager.RewardVideoAd.OnAdFailedToLoad -= OnRewardAdFailed;
	}

	/// <summary>
	/// When a rewarded ad fails to load, the free button hides and Timer shows it again 60 seconds
	/// later.
	/// </summary>
	private void OnRewardAdFailed (object sender, AdFailedToLoadEventArgs args) {
		StartCoroutine (Timer ());
		GetButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides dialog children by name: the video icon, the label with that exact text and the free
	/// button. GetComponentsInChildren skips inactive children by default, so only those active at
	/// the call are hidden.
	/// </summary>
	private void ChangeUI () {
		RectTransform[] rt = dialog.gameObject.transform.GetComponentsInChildren<RectTransform> ();
		for (int i = 0; i < rt.Length; i++) {
			if (rt [i].gameObject.name == "icon-video") {
				rt [i].gameObject.SetActive (false);
			}
			if (rt [i].GetComponent<Text> () != null && rt [i].gameObject.name == "Label" && rt [i].GetComponent<Text> ().text == "FREE  FUEL") {
				rt [i].gameObject.SetActive (false);
			}
			if (rt [i].gameObject.name == "Button-free") {
				rt [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Hides the free button and starts the 60-second Timer that shows it again.
	/// </summary>
	public void HideFreeGetButton () {
		Debug.Log ("隐藏按钮");
		GetButton.gameObject.SetActive (false);
		StartCoroutine (Timer ());
	}
}
