/*
 * Runs one play session of the flight game. Awake reads saved settings, loads the mission prefab,
 * sky and player airplane, and sets up the first objective; Start then switches to play.
 * FixedUpdate runs a state machine over the mission's objectives array: obj_index selects the
 * current objective, ObjInit(index) prepares it, completion moves obj_index, and failures go
 * through MissionFail. Update and OnGUI redraw the HUD markers, radar, crosshair and gauges from
 * the parallel targets, hud_targets and radar_targets arrays that InitHUD rebuilds. Button
 * handlers pause, retry, refill fuel or leave the scene, saving progress through GameData first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameControl : MonoBehaviour {

  /// <summary>
  /// Awake indexes this by mode: entries below 3 by campaign gameMode, 3 for mode 20, 4 for mode
  /// 10, and 5 for alternate versions of campaign 0's first two missions. The chosen name is
  /// appended to "Missions/" for Resources.Load.
  /// </summary>
  public MAPSTRINGS[] mapStrings;
  /// <summary>
  /// When true, Awake loads no mission prefab and uses whichever Mission object is already in the
  /// scene.
  /// </summary>
  public bool isTest;
  public JSInterface jsInterface; //Interface between Android / iOS and Unity
  public Sky[] skies;
  public Airplane[] airplanes;
  public Mission mission;
  /// <summary>
  /// Holds one mission index per campaign. Awake fills entries 0 to 2 from PlayerPrefs and reads
  /// missionID[gameMode] whenever gameMode is below 10.
  /// </summary>
  public int[] missionID;
  /// <summary>
  /// Fuel that UIRetry deducts. Awake takes it from the campaign mission data, sets it to 0 for
  /// mode 20 and to 3 for any other mode of 10 or above.
  /// </summary>
  public int fuelcost;
  public Sky sky;
  /// <summary>
  /// Values below 10 index GameData.campaignData. Mode 10 spawns repeating waves and scores kills.
  /// Mode 20 shows elapsed time and costs no fuel.
  /// </summary>
  public int gameMode;
  public int mapID;
  /// <summary>
  /// Read only in modes 10 and 20. Campaign missions take their sky from mission.skyID instead.
  /// </summary>
  public int skyID;

  //Player
  public int playerID;
  public Airplane player;
  /// <summary>
  /// Loaded from the keys playerSpec0 to playerSpec3 and passed to player.InitSpec in that order,
  /// so the array needs at least four entries.
  /// </summary>
  public float[] playerSpec; //0 elevator 1 aileron 2 rudder 3 brake

  /// <summary>
  /// Copied to the player and to every plane spawned for a wave.
  /// </summary>
  public bool isArcade = true;
  public int controlMode; //0 Touch 1 Movement
  public int invertY;
  /// <summary>
  /// Neutral device tilt handed to the player. It defaults to (-0.7071, -0.7071) when CalibX was
  /// never saved, and UICalibrate overwrites it from the accelerometer's y and z.
  /// </summary>
  public Vector2 calibrate;

  /// <summary>
  /// Objectives are evaluated only in state 2. State 3 counts down resultCount, and PauseTime
  /// toggles between 2 and 10. Update refreshes the fuel timer every 60 frames in any state above
  /// 2.
  /// </summary>
  public int gameState; //1 Ready, 2 Play, 3 Clear, 4 Fail, 10 Pause
  /// <summary>
  /// Index into objectives. It rises by one when an objective completes, and a type 6 objective
  /// lowers it by one to replay the wave spawner before it.
  /// </summary>
  public int obj_index;
  public Objective[] objectives; //for gameplay, use within game only
  /// <summary>
  /// ObjInit sets this to 1 for type 11 objectives and for type 0 objectives whose gearState is 1.
  /// A type 11 objective completes in state 1 when every enemy is gone and in state 2 when every
  /// friendly is gone.
  /// </summary>
  public int bossState; //boss state for ai boss
  public SurvivalWave[] survivalWaves;
  /// <summary>
  /// Number of waves cleared in mode 10; the HUD shows wave + 1.
  /// </summary>
  public int wave;
  /// <summary>
  /// Index into survivalWaves for the current wave. It equals wave until the list runs out, then
  /// cycles through the last mission.waveRepeat entries.
  /// </summary>
  public int waveClamp;

  //bind to controls
  public CameraControl GameCam;
  public Transform GUI_cross;
  public Transform mark;
  public TouchStick ui_touchStick;
  public Slider ui_throttle;
  public Button ui_gun;
  public Button ui_bomb;
  public Image ui_circle;
  /// <summary>
  /// Indexed by player.sec_weapon, which runs from 0 to 4, to choose the secondary-weapon button
  /// sprite.
  /// </summary>
  public Sprite[] ui_icon;
  public Text ui_speed;
  public Text ui_alt;
  public Text ui_weapon;
  public Image ui_gear;
  public Sprite[] ui_gearIcon;
  /// <summary>
  /// OnGUI sets ui_blood's x scale to the player's blood/fullblood ratio.
  /// </summary>
  public RectTransform ui_blood, ui_eblood;
  public RectTransform ui_stall;
  public Transform ui_msgbox;
  public Text ui_msg;
  public Text ui_msgCine;
  public Text ui_reason;
  /// <summary>
  /// Each image is set to full alpha by InitBH and faded by UpdateBH.
  /// </summary>
  public Image[] ui_BH;
  /// <summary>
  /// ui_letterH and ui_letterL are shown only while a type 3 or 13 cinematic objective runs.
  /// </summary>
  public Transform ui_letterH;
  public Transform ui_letterL;
  public Transform ui_result;

  public Text[] textInfo;
  public Text textObjective;
  public Text textMissionTime;
  public Text textDistance;
  public Text textBonus;
  public Text textReward;
  public Text textSuvivalTime;
  public Text textSuvivalWaves;
  public Text textSuvivalKills;
  public Text textSuvivalReward;

  /// <summary>
  /// Cycles from 0 to 59 in Update. Once-per-cycle work runs when it wraps back to 0.
  /// </summary>
  public int frameCount;
  /// <summary>
  /// Fixed steps left on the current message or timed objective. FixedUpdate hides the message text
  /// when it reaches 2 and the box when it reaches 1. Objective types 3, 4 and 13 act at 1, and
  /// types 5, 7, 9, 20 and 100 act at 0.
  /// </summary>
  public int msgCountdown;
  /// <summary>
  /// Rises as msgCountdown falls. FixedUpdate shows the message text when it equals 1, and ObjInit
  /// resets it to 1.
  /// </summary>
  public int msgCountUp;

  //for gameplay, use within game only
  public Transform[] targets;
  public Transform hud_target_pb;
  /// <summary>
  /// Kept parallel to targets and radar_targets: slot i of each array belongs to the same object.
  /// InitHUD rebuilds all three together for the current objective.
  /// </summary>
  public Transform[] hud_targets;
  /// <summary>
  /// UpdateHUD uses index 0 for markers pinned to the screen edge, 1 for near targets, 2 for
  /// targets beyond 2000 units, and 3 for WP targets beyond 2000 units.
  /// </summary>
  public Sprite[] hud_sprites;
  public Transform radar;
  public Transform radar_target_pb;
  public Transform[] radar_targets;
  /// <summary>
  /// InitHUD uses index 0 for WP and bombR tags, 1 for Land, 2 for air tags, 3 for ship tags and 4
  /// for dot tags.
  /// </summary>
  public Sprite[] radar_sprites;

  //UI Canvas
  public RectTransform canvasControl;
  public RectTransform canvasReplay;
  public RectTransform canvasResult;
  public RectTransform canvasDead;
  public RectTransform canvasSurvival;
  public RectTransform textFail;
  public RectTransform canvasPause;
  //UI Panel
  public RectTransform panelCalib;
  public RectTransform panelTop;
  //UI Mask
  public Image fadeImage;
  /// <summary>
  /// fadeImage's alpha is fadeCount / 60. UpdateFade moves fadeCount by one per call and stops at 0
  /// or 60.
  /// </summary>
  public int fadeDir; //1 fadeIn 0 disable -1 fadeOut
  public int fadeCount; //0 to 60
  //UI set for Dialog
  public Transform dialog;
  public Text dialogTitle;
  public Text dialogDesc;

  public Text textDebug;
  public Text textTime;
  public Text textFuelDial;
  public Transform buttonDialFuel;
  public Transform buttonDialFuelFull;
  public Transform buttonDialOK;
  /// <summary>
  /// Volume for the background music when play starts. Start does not play the music at all when
  /// this is 0.
  /// </summary>
  public float volume_music = 1.0f;
  /// <summary>
  /// Music plays in live play only when IGM is 1, and in replays only when RPM is 1.
  /// </summary>
  public int IGM = 0;
  public int RPM = 1;
  /// <summary>
  /// Start picks one clip by missionStarts modulo the clip count, so successive missions rotate
  /// through the list.
  /// </summary>
  public AudioClip[] B;
  /// <summary>
  /// MissionFail plays C[1] once; clearing a mission in ObjInit plays C[0].
  /// </summary>
  public AudioClip[] C;
  public AudioSource BGM;
  public AudioSource sndDialog;

  /// <summary>
  /// Shared loop counter for Update, FixedUpdate, UpdateLock, InitHUD, ObjInit and others. A method
  /// that loops with it must never be called from inside another method's loop over it, or that
  /// loop's position would be overwritten.
  /// </summary>
  int i;
  /// <summary>
  /// Position of the next message in a type 4 objective's msgs array; ObjInit resets it to 0.
  /// </summary>
  int msg_i;

  Vector3 viewPos;
  Vector3 viewPosLead;
  float targetDist;

  float leadTime;
  Vector3 leadPos;
  Vector3 localPos;
  float localEZ;
  /// <summary>
  /// UpdateLock recomputes this each fixed step: true when a live AirR target's predicted position
  /// lies within 1 degree of the player's heading.
  /// </summary>
  public bool gunLock;
  public Quaternion lockRotation;

  Vector3 dir;

  /// <summary>
  /// Suffix for F10 screenshots, raised after each capture so files are not overwritten.
  /// </summary>
  int updatecount = 0;
  /// <summary>
  /// Set to 90 on mission clear. In state 3 it counts down each fixed step and shows the result
  /// panel when it reaches 1.
  /// </summary>
  public int resultCount;
  /// <summary>
  /// Taken from the PlayerPrefs key "Replay", which UIReplay sets to 1. While nonzero, stats are
  /// not saved, message boxes stay hidden and the replay canvas replaces the controls.
  /// </summary>
  public int isReplay;
  /// <summary>
  /// Counts FixedUpdate calls since the scene started.
  /// </summary>
  public long frame_i;

  public float gameStartTime;
  public float gameEndTime;
  /// <summary>
  /// Time.fixedTime when the current objective's timer began. ObjInit leaves it untouched when an
  /// objective inherits the previous limit.
  /// </summary>
  public float objectiveStartTime;
  public int planeKills;
  /// <summary>
  /// Divided by 30000 before it is displayed or added to totalDistance, and reset to 0 whenever the
  /// scene is left.
  /// </summary>
  public double distance;

  public GameText gameText;

	// Use this for initialization
	public virtual void Awake () {

    // Registers this controller with the native bridge, when one exists, and clears its menu link
    // so bridge callbacks reach the game scene.
    jsInterface = FindObjectOfType(typeof(JSInterface)) as JSInterface;
    if (jsInterface) {
      jsInterface.menuControl = null;
      jsInterface.gameControl = this;
    }

    // Loads the save only if nothing is loaded yet, so starting this scene directly still has
    // GameData.
    if (GameData.gameSave == null) {
      GameData.Init();
      GameData.LoadGame();
    }

    // Each setting is read only when its key exists; otherwise the value set in the inspector
    // stays.
    if (PlayerPrefs.HasKey("GameMode")) {
      gameMode = PlayerPrefs.GetInt("GameMode");
    }

    if (PlayerPrefs.HasKey("MapID")) {
      mapID = PlayerPrefs.GetInt("MapID");
    }

    if (PlayerPrefs.HasKey("MissionID0")) {
      missionID[0] = PlayerPrefs.GetInt("MissionID0");
    }
    if (PlayerPrefs.HasKey("MissionID1")) {
      missionID[1] = PlayerPrefs.GetInt("MissionID1");
    }
    if (PlayerPrefs.HasKey("MissionID2")) {
      missionID[2] = PlayerPrefs.GetInt("MissionID2");
    }

    if (PlayerPrefs.HasKey("SkyID")) {
      skyID = PlayerPrefs.GetInt("SkyID");
    }

    if (PlayerPrefs.HasKey("ControlMode")) {
      controlMode = PlayerPrefs.GetInt("ControlMode");
    }

    if (PlayerPrefs.HasKey("InvertY")) {
      invertY = PlayerPrefs.GetInt("InvertY");
    }

    // Campaign modes charge the mission's own fuel value, for example missionData[2].fuel for
    // missionID[0] = 2 in mode 0.
    if (gameMode < 10) {
      fuelcost = GameData.campaignData[gameMode].missionData[missionID[gameMode]].fuel;
    }
    else if (gameMode == 20) {
      fuelcost = 0;
    }
    else {
      fuelcost = 3;
    }

    gameText.Init();

    // Picks the mission prefab. With touch controls (controlMode 1), missions 0 and 1 of campaign
    // 0 load alternate prefabs from mapStrings[5].
    if (!isTest) {
      if (gameMode == 20) {
        Instantiate (Resources.Load("Missions/" + mapStrings[3].names[mapID]));
      }
      else if (gameMode == 10) {
        Instantiate (Resources.Load("Missions/" + mapStrings[4].names[mapID]));
      }
      else if (gameMode == 0 && missionID[0] == 0 && controlMode == 1) {
        Instantiate (Resources.Load("Missions/" + mapStrings[5].names[0]));
      }
      else if (gameMode == 0 && missionID[0] == 1 && controlMode == 1) {
        Instantiate (Resources.Load("Missions/" + mapStrings[5].names[1]));
      }
      else if (gameMode < 10) {
        Instantiate (Resources.Load("Missions/" + mapStrings[gameMode].names[missionID[gameMode]]));
      }
    }
    // A Mission must exist in the scene at this point. Its texts are localized through gameText
    // before Init, and objectives and survivalWaves are read only after Init.
    mission = FindObjectOfType(typeof(Mission)) as Mission;
    mission.texts = gameText.FindText (mission.texts);
    mission.Init ();

    objectives = mission.objectives;
    survivalWaves = mission.survivalWaves;

    // Modes 10 and 20 use the player's chosen sky; campaign missions use the sky the mission
    // names.
    if (gameMode == 10 || gameMode == 20) {
      sky = Instantiate(skies[skyID]);
    }
    else {
      sky = Instantiate(skies[mission.skyID]);
    }

    // Copies the sky's fog and ambient settings into the renderer and global shader values. The
    // camera background uses the fog colour so the far view blends into the fog.
    RenderSettings.fogMode = sky.fogMode;
    RenderSettings.fogColor = sky.fogColor;
    RenderSettings.fogDensity = sky.fogDensity;
    RenderSettings.ambientLight = sky.ambientLight;
    GameCam.GetComponent<Camera>().backgroundColor = sky.fogColor;
    Shader.SetGlobalColor("GlobalColor", sky.globalColor);
    Shader.SetGlobalTexture("CubeMap", sky.cubeMap);
    Shader.SetGlobalTexture("FogMap", sky.fogMap);

    if (PlayerPrefs.HasKey("PlaneID")) {
      playerID = PlayerPrefs.GetInt("PlaneID");
    }

    // The player spawns at the first objective's initTrans, so objectives must never be empty.
    player = Instantiate(airplanes[playerID].gameObject, objectives[0].initTrans.position, objectives[0].initTrans.rotation).GetComponent<Airplane>();
    player.isAI = false;
    // Marks this plane as the player with type -1 and moves its collision objects to layer 0.
    // There must be at least two collision objects; a third is optional.
    player.type = -1;
    player.GCtrl = this;
    player.collisions[0].gameObject.layer = 0;
    player.collisions[1].gameObject.layer = 0;
    if (player.collisions.Length > 2) {
      player.collisions[2].gameObject.layer = 0;
    }
    player.isArcade = isArcade;
    // Mode 10 starts with secondary weapon 0 and mode 20 with 4; campaign missions use the
    // mission's value.
    if (gameMode == 10) {
      player.sec_weapon = 0;
    }
    else if (gameMode == 20) {
      player.sec_weapon = 4;
    }
    else {
      player.sec_weapon = mission.sec_weapon;
    }

    if (PlayerPrefs.HasKey("CalibX")) {
      calibrate.x = PlayerPrefs.GetFloat("CalibX");
      calibrate.y = PlayerPrefs.GetFloat("CalibY");
    }
    else {
      calibrate = new Vector2(-0.7071f, -0.7071f);
    }
    player.calibrate = calibrate;

    // Each axis is overridden only when saved. The four values feed InitSpec as elevator, aileron,
    // rudder and brake.
    if (PlayerPrefs.HasKey("playerSpec0")) {
      playerSpec[0] = PlayerPrefs.GetFloat("playerSpec0");
    }
    if (PlayerPrefs.HasKey("playerSpec1")) {
      playerSpec[1] = PlayerPrefs.GetFloat("playerSpec1");
    }
    if (PlayerPrefs.HasKey("playerSpec2")) {
      playerSpec[2] = PlayerPrefs.GetFloat("playerSpec2");
    }
    if (PlayerPrefs.HasKey("playerSpec3")) {
      playerSpec[3] = PlayerPrefs.GetFloat("playerSpec3");
    }
    player.InitSpec(playerSpec[0], playerSpec[1], playerSpec[2], playerSpec[3]);

    // GetInt returns 0 when the key is missing, so a scene without a saved flag is live play.
    isReplay = PlayerPrefs.GetInt("Replay");
    
    if (PlayerPrefs.HasKey("volume_music")) {
      volume_music = PlayerPrefs.GetFloat("volume_music");
    }
    if (PlayerPrefs.HasKey("IGM")) {
      IGM = PlayerPrefs.GetInt("IGM");
    }
    if (PlayerPrefs.HasKey("RPM")) {
      RPM = PlayerPrefs.GetInt("RPM");
    }

    // Points the game camera at the player and takes the mission's home camera settings.
    GameCam.target = player.transform;
    GameCam.ThirdCam = player.ThirdCam;
    GameCam.FPCam = player.FPCam;
    GameCam.homeCam = mission.homeCam;
    GameCam.compCamDir = mission.compCamDir;
    // Sets up the first objective's timers, texts and HUD markers before Start runs.
    ObjInit(0);


    // Weapons 0 and 4 hide the secondary button, and 4 also hides the gun button. Weapon 1 shows
    // the rocket count; the others show "1".
    ui_bomb.GetComponent<Image>().sprite = ui_icon[player.sec_weapon];
    if (player.sec_weapon == 0 || player.sec_weapon == 4) {
      ui_weapon.text = string.Empty;
      ui_bomb.gameObject.SetActive(false);
      if (player.sec_weapon == 4) {
        ui_gun.gameObject.SetActive(false);
      }
    }
    else if (player.sec_weapon == 1) {
      ui_weapon.text = player.rocketAmmo.ToString();
    }
    else {
      ui_weapon.text = "1";
    }

    // The player's waypoint list holds only the spawn transform.
    player.waypoint = new Transform[1];
    player.waypoint[0] = objectives[0].initTrans;
    canvasControl.gameObject.SetActive(false);
    canvasReplay.gameObject.SetActive(false);
    // Stays in the Ready state until Start switches to 2. Time and audio are unpaused in case the
    // previous scene left them paused.
    gameState = 1;
    Time.timeScale = 1;
    AudioListener.pause = false;

    // Touch layout applies only to controlMode 1.
    if (controlMode == 1) {
      TouchInit();
    }

    // Runs after the touch layout and before the dialog is cleaned up.
    Modifier();

    ChangeUI();
	}

  /// <summary>
  /// Replaces the text of three HUD labels by position. GetComponentsInChildren includes the object
  /// itself at index 0, so indices 2 and 5 of the parent's list and index 1 of the stall
  /// indicator's list depend on the prefab's child order.
  /// </summary>
  public void Modifier() {
    RectTransform[] parentText = ui_stall.gameObject.transform.parent.gameObject.transform.GetComponentsInChildren<RectTransform>();
    RectTransform[] childText = ui_stall.gameObject.transform.GetComponentsInChildren<RectTransform>();

    parentText[2].gameObject.GetComponent<Text>().text = "速度";
    parentText[5].gameObject.GetComponent<Text>().text = "高度";
    childText[1].gameObject.GetComponent<Text>().text = "失速";
  }

  /// <summary>
  /// Moves the controls for touch play. The throttle slider, scaled to 0.8, is anchored to the
  /// right edge, spanning x from -135 to -15 and y from 30 to 390. The gun button and gear icon
  /// shift to fit beside it. The touch stick is shown and the calibration panel hidden.
  /// </summary>
  public virtual void TouchInit () {
    Vector3 throttleScale = ui_throttle.transform.localScale;
    throttleScale.x = 0.8f;
    throttleScale.y = 0.8f;
    ui_throttle.transform.localScale = throttleScale;

    RectTransform throttleRect = (RectTransform)ui_throttle.GetComponent(typeof(RectTransform));
    RectTransform gunRect = (RectTransform)ui_gun.GetComponent(typeof(RectTransform));
    Vector2 temp;

    temp = throttleRect.anchorMin;
    temp.x = 1;
    throttleRect.anchorMin = temp;
    temp = throttleRect.anchorMax;
    temp.x = 1;
    throttleRect.anchorMax = temp;
    temp = throttleRect.pivot;
    temp.x = 1;
    throttleRect.pivot = temp;

    temp = throttleRect.offsetMin;
    temp.x = -135;
    throttleRect.offsetMin = temp;
    temp = throttleRect.offsetMax;
    temp.x = -15;
    throttleRect.offsetMax = temp;
    temp = throttleRect.offsetMin;
    temp.y = 30;
    throttleRect.offsetMin = temp;
    temp = throttleRect.offsetMax;
    temp.y = 390;
    throttleRect.offsetMax = temp;

    temp = gunRect.offsetMin;
    temp.x = -325;
    gunRect.offsetMin = temp;
    temp = gunRect.offsetMax;
    temp.x = -135;
    gunRect.offsetMax = temp;
    temp = gunRect.offsetMin;
    temp.y = 142;
    gunRect.offsetMin = temp;
    temp = gunRect.offsetMax;
    temp.y = 332;
    gunRect.offsetMax = temp;

    temp = ui_gear.rectTransform.anchorMin;
    temp.x = 1;
    ui_gear.rectTransform.anchorMin = temp;
    temp = ui_gear.rectTransform.anchorMax;
    temp.x = 1;
    ui_gear.rectTransform.anchorMax = temp;
    temp = ui_gear.rectTransform.offsetMin;
    temp.x = -460;
    ui_gear.rectTransform.offsetMin = temp;
    temp = ui_gear.rectTransform.offsetMax;
    temp.x = -340;
    ui_gear.rectTransform.offsetMax = temp;

    ui_touchStick.gameObject.SetActive(true);        
    panelCalib.gameObject.SetActive(false);
  }

	// Use this for initialization
	public virtual void Start () {

    // Replay sessions use the replay canvas with UI camera mode 2; live play uses the control
    // canvas with mode 0.
    GameCam.CameraMode = 0;
    if (isReplay != 0) {
      canvasControl.gameObject.SetActive(false);
      canvasReplay.gameObject.SetActive(true);
      GameCam.UICamMode = 2;
    }
    else {
      canvasControl.gameObject.SetActive(true);
      canvasReplay.gameObject.SetActive(false);
      GameCam.UICamMode = 0;
    }

    // Play begins here; every end, pause and top panel is hidden.
    gameState = 2;
    canvasPause.gameObject.SetActive(false);
    canvasResult.gameObject.SetActive(false);
    canvasSurvival.gameObject.SetActive(false);
    canvasDead.gameObject.SetActive(false);
    panelTop.gameObject.SetActive(false);

    // Starts fully covered: fadeCount falls from 60 to 0, one step per Update, and then the image
    // is hidden.
    fadeDir = -1;
    fadeCount = 60;

    gameStartTime = Time.fixedTime;
    planeKills = 0;
    distance = 0;

    // && binds tighter than ||, so music plays for a replay with RPM 1 or for live play with IGM
    // 1.
    if (isReplay != 0 && RPM == 1 || isReplay == 0 && IGM == 1) {
      BGM.volume = volume_music;
      BGM.loop = true;
      // For example, missionStarts 7 with three clips selects B[1].
      BGM.clip = B[(int)(GameData.gameSave.missionStarts % B.Length)];
      if (volume_music > 0) {
        BGM.Play();
      }
    }
	}

	// Update is called once per frame
	public virtual void Update () {

  // Wraps every 60 frames and gates the fuel timer refresh below.
  frameCount++;
  if (frameCount == 60) {
    frameCount = 0;
  }

  // F10 saves numbered screenshots on Windows only, for example capture/Screenshot00003.png under
  // the persistent data path.
  if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
    if (Input.GetKeyDown(KeyCode.F10)) {
      string fileName = Application.persistentDataPath + "/capture/Screenshot" + string.Format("{0:D5}", updatecount) + ".png";
      Application.CaptureScreenshot(fileName);
      updatecount++;
    }
  }

  // Escape pauses only during play, and never during a type 3 cinematic.
  if (gameState == 2 && objectives[obj_index].type != 3) {
    if (Input.GetKeyUp(KeyCode.Escape)) {
      PauseGame();
    }
  }

  // InitHUD makes targets and radar_targets the same length as hud_targets, so i is valid for all
  // three.
  for(i=0; i < hud_targets.Length; i++) {
    UpdateHUD(hud_targets[i], targets[i]);
    UpdateRadar(radar_targets[i], targets[i]);
  }

  // The radar turns with the player's heading, so markers placed in world directions stay aligned
  // with the player.
  float player_y = player.transform.localEulerAngles.y;
  Vector3 radarAngles = radar.localEulerAngles;

  radarAngles.z = player_y;
  radar.localEulerAngles = radarAngles;

  UpdateFade();

  // Places the crosshair where a point 200 units ahead of the plane falls on screen. Viewport
  // coordinates are shifted to be centred on the canvas: viewPos.x 0.75 on a 1280-wide canvas
  // gives x 320. In other camera or replay modes the crosshair stays centred.
  if (isReplay == 0 && GameCam.CameraMode == 0 && GameCam.UICamMode == 0) {

    viewPos = GameCam.GetComponent<Camera>().WorldToViewportPoint(player.transform.position + 200 * player.transform.forward);
    localPos.x = canvasControl.sizeDelta.x * (viewPos.x - 0.5f);
    localPos.y = canvasControl.sizeDelta.y * (viewPos.y - 0.5f);
    localPos.z = 0;
    GUI_cross.localPosition = localPos;

  }
  else {
    GUI_cross.localPosition = Vector3.zero;
  }

  // Once every 60 frames after play has ended or paused, the fuel timer and dialog are refreshed.
  if (frameCount == 0) {
    if (gameState > 2) {
      UpdateTime();
    }
  }

	}

  /// <summary>
  /// Moves fadeCount one step toward 0 or 60 and sets the image alpha to fadeCount / 60, so 30
  /// gives 0.5. A fade-out hides the image at 0; a fade-in leaves it opaque at 60. A direction of 0
  /// does nothing.
  /// </summary>
  public virtual void UpdateFade() {

    if (fadeDir == 0) {
    }
    else {
      if (fadeDir > 0) {
        fadeCount++;
      }
      else {
        fadeCount--;
      }

      float _fade = fadeCount / 60.0f;
      Color _uiColor = fadeImage.color;
      _uiColor.a = _fade;
      fadeImage.color = _uiColor;

      if (fadeDir == -1 && fadeCount == 0) {
        fadeDir = 0;
        fadeImage.gameObject.SetActive(false);
      }
      else if (fadeDir == 1 && fadeCount == 60) {
        fadeDir = 0;
      }
    }
  }

  /// <summary>
  /// Looks for a target to lock the gun on. Only non-null, live targets tagged AirR within 300
  /// units count, and each needs a Target component and a Rigidbody. The aim point leads the target
  /// by distance × 0.001 seconds of its velocity, so one 200 units away is led by 0.2 s. The target
  /// whose lead point is closest in angle to the player's heading, and under 1 degree, wins. A lock
  /// sets lockRotation and turns the crosshair red.
  /// </summary>
  public virtual void UpdateLock () {

    Quaternion leadRotation;
    float leadAngle;
    float minAngle = 1.0f;
    gunLock = false;
    ((Image)GUI_cross.GetComponent(typeof(Image))).color = Color.white;

    for(i=0; i < targets.Length; i++) {
      if (targets[i] == null) {
        continue;
      }
      if (targets[i].tag != "AirR") {
        continue;
      }
      if (((Target)targets[i].GetComponent(typeof(Target))).isDead) {
        continue;
      }
      targetDist = (targets[i].position - player.transform.position).magnitude;
      if (targetDist >= 300) {
        continue;
      }
      leadTime = targetDist * 0.001f;
      leadPos = targets[i].position + leadTime * targets[i].GetComponent<Rigidbody>().velocity;
      leadRotation = Quaternion.LookRotation(leadPos - player.transform.position, player.transform.up);
      leadAngle = Quaternion.Angle(player.transform.rotation, leadRotation);
      if (leadAngle >= minAngle) {
        continue;
      }
      gunLock = true;
      lockRotation = leadRotation;
      minAngle = leadAngle;
      ((Image)GUI_cross.GetComponent(typeof(Image))).color = Color.red;
    }
  }

	/// <summary>
	/// Each fixed step updates the timer and counter texts and the message timing, then evaluates
	/// the current objective while gameState is 2. Failure checks come first and return early;
	/// otherwise the objective type decides whether to advance obj_index through ObjInit. Only one
	/// objective changes per step.
	/// </summary>
	public virtual void FixedUpdate () {
    int count;
    float objTime;
    int objHealth;

    if (objectives[obj_index].timeLimit > 0) {
      // The +1 makes a fresh 60-second limit show 01:00 instead of 00:59, because DisplayTime
      // drops fractions: 61 - 0.02 = 60.98 gives 01:00. The timer turns red below 30 seconds.
      objTime = objectives[obj_index].timeLimit + 1 - (Time.fixedTime - objectiveStartTime);
      textInfo[3].text = string.Empty;
      if (objTime < 30) {
        textInfo[1].text = "<color=#FF0000C0>" + DisplayTime(objTime) + "</color>";
      }
      else {
        textInfo[1].text = "<color=#FFFFFFC0>" + DisplayTime(objTime) + "</color>";
      }
    }
    else if (gameMode == 10) {
      // Mode 10 shows the wave number and kill count; mode 20 shows elapsed time.
      textInfo[1].text = "<color=#FFFFFFC0>" + (wave + 1) + "</color>";
      textInfo[3].text = "<color=#FFFFFFC0>" + planeKills + "</color>";
    }
    else if (gameMode == 20) {
      textInfo[1].text = "<color=#FFFFFFC0>" + DisplayTime(Time.fixedTime - gameStartTime) + "</color>";
      textInfo[3].text = string.Empty;
    }
    else {
      textInfo[1].text = string.Empty;
      textInfo[3].text = string.Empty;
    }

    // The message text appears on the first step after msgCountUp is reset to 1.
    if (msgCountUp == 1) {
      ui_msg.gameObject.SetActive(true);
    }

    if (msgCountdown == 1) {
      ui_msgbox.gameObject.SetActive(false);
    }
    else if (msgCountdown == 2) {
      ui_msg.gameObject.SetActive(false);
    }

    // msgCountdown stops at 0, so the checks for 0 below keep succeeding until ObjInit sets a new
    // value.
    if (msgCountdown > 0) {
      msgCountdown--;
      msgCountUp++;
    }

    UpdateBH();
    UpdateLock();

    if (gameState == 1) {

    }
    else if (gameState == 2) {

      // Failures are checked in a fixed order: player death, the mission time limit, the objective
      // time limit, then the altitude ceiling or critical units. The first one found ends the
      // step.
      if (player.isDead) {
        MissionFail(gameText.tarrDynamic[0]);
        return;
      }

      if (mission.timeLimit > 0 && Time.fixedTime - gameStartTime > mission.timeLimit) {
        MissionFail(gameText.tarrDynamic[1]);
        return;
      }

      if (objectives[obj_index].timeLimit > 0 && Time.fixedTime - objectiveStartTime > objectives[obj_index].timeLimit) {
        MissionFail(gameText.tarrDynamic[1]);
        return;
      }

      // For type 0, a nonzero initVel.y is a ceiling in feet. It is shown in red, and flying above
      // it fails the mission.
      if (objectives[obj_index].type == 0 && objectives[obj_index].initVel.y != 0) {
        textInfo[1].text = "<color=#FF0000C0>" + objectives[obj_index].initVel.y + " ft</color>";
        if (player.feet > objectives[obj_index].initVel.y) {
          MissionFail(gameText.tarrDynamic[2]);
          return;
        }
      }
      else {
        // A critical unit that is destroyed (null) or dead fails the mission. For a dead one, the
        // camera first turns to it at its deathCamZ distance. The mission's own failText replaces
        // the default message when it is set.
        for(i=0; i < mission.criticals.Length; i++) {
          if (mission.criticals[i] == null) {
            if (mission.failText == string.Empty) {
              MissionFail(gameText.tarrDynamic[3]);
            }
            else {
              MissionFail(mission.failText);
            }
            return;
          }
          if (((Target)mission.criticals[i].GetComponent(typeof(Target))).isDead) {
            GameCam.target = mission.criticals[i].transform;
            GameCam.ThirdCam.z = mission.criticals[i].deathCamZ;
            if (mission.failText == string.Empty) {
              MissionFail(gameText.tarrDynamic[3]);
            }
            else {
              MissionFail(mission.failText);
            }
            return;
          }
        }
      }

      // Type 0 is a reach-the-waypoint objective. A bombR waypoint is moved each step to a point
      // 1200 units from initTrans, horizontally toward the player.
      if (objectives[obj_index].type == 0) {
        if (objectives[obj_index].waypoint.tag == "bombR" && objectives[obj_index].initTrans != null) {
          Vector3 toPlayer = (player.transform.position - objectives[obj_index].initTrans.position);
          toPlayer.y = 0;
          toPlayer.Normalize();
          objectives[obj_index].waypoint.position = objectives[obj_index].initTrans.position + toPlayer * 1200;
        }

        // Distance is measured to the waypoint from the first enemy when there is one, otherwise
        // from the player, and shown divided by 1000 with one decimal.
        if (objectives[obj_index].enemy.Length > 0) {
          dir = objectives[obj_index].enemy[0].position - objectives[obj_index].waypoint.position;
        }
        else {
          dir = player.transform.position - objectives[obj_index].waypoint.position;
        }
        float distObj = dir.magnitude * 0.001f;
        textInfo[3].text = "<color=#FFFFFFC0>" + distObj.ToString("#,##0.0") + " 千米</color>";

        if (objectives[obj_index].waypoint.tag == "WP" || objectives[obj_index].waypoint.tag == "bombR") {
          objectives[obj_index].waypoint.LookAt(GameCam.transform, Vector3.up);
        }
        // Reaching within radius hides WP and bombR waypoints, clears bossState and advances.
        if (dir.magnitude < objectives[obj_index].radius) {
          if (objectives[obj_index].waypoint.tag == "WP" || objectives[obj_index].waypoint.tag == "bombR") {
            objectives[obj_index].waypoint.gameObject.SetActive(false);
          }
          bossState = 0;
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 1) {
        // Type 1 counts live enemies and completes when at most gearState remain, so 5 enemies
        // with gearState 1 complete when 1 is left. Null or dead enemies are not counted.
        count = 0;
        for(i=0; i < objectives[obj_index].enemy.Length; i++) {
          if (objectives[obj_index].enemy[i] == null) {
            continue;
          }
          if (((Target)objectives[obj_index].enemy[i].GetComponent(typeof(Target))).isDead) {
            continue;
          }
          count++;
        }

        // With a timer running the count goes in the lower slot, because the upper one holds the
        // time.
        if (objectives[obj_index].timeLimit > 0) {
          textInfo[3].text = "<color=#FF0000C0>" + count + "/" + objectives[obj_index].enemy.Length + "</color>";
        }
        else {
          textInfo[1].text = "<color=#FF0000C0>" + count + "/" + objectives[obj_index].enemy.Length + "</color>";
        }

        if (count <= objectives[obj_index].gearState) {
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 2) {
        // Type 2 fails when fewer than gearState friendlies are alive, using msgs[1] as the reason
        // when present. It completes once no enemy is alive.
        objHealth = 0;
        for(i=0; i < objectives[obj_index].friendly.Length; i++) {
          if (objectives[obj_index].friendly[i] == null) {
            continue;
          }
          if (((Target)objectives[obj_index].friendly[i].GetComponent(typeof(Target))).isDead) {
            continue;
          }
          objHealth++;
        }
        if (objHealth < objectives[obj_index].gearState) {
          if (objectives[obj_index].msgs.Length > 1) {
            MissionFail(objectives[obj_index].msgs[1]);
          }
          else {
            MissionFail(gameText.tarrDynamic[3]);
          }
          return;
        }
        count = 0;
        for(i=0; i < objectives[obj_index].enemy.Length; i++) {
          if (objectives[obj_index].enemy[i] == null) {
            continue;
          }
          if (((Target)objectives[obj_index].enemy[i].GetComponent(typeof(Target))).isDead) {
            continue;
          }
          count++;
        }

        textInfo[1].text = "<color=#00FF00C0>" + objHealth + "/" + objectives[obj_index].friendly.Length + "</color>";
        textInfo[3].text = "<color=#FF0000C0>" + count + "/" + objectives[obj_index].enemy.Length + "</color>";

        if (count == 0) {
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 11) {
        // Type 11 completes in bossState 1 once every enemy is null or dead, or in bossState 2
        // once every friendly is. In any other state it never advances here.
        if (bossState == 1) {
          count = 1;
          for(i=0; i < objectives[obj_index].enemy.Length; i++) {
            if (objectives[obj_index].enemy[i] == null) {
              continue;
            }
            if (((Target)objectives[obj_index].enemy[i].GetComponent(typeof(Target))).isDead) {
              continue;
            }
            count = 0;
            break;
          }
          if (count == 1) {
            bossState = 0;
            obj_index++;
            ObjInit(obj_index);
          }
        }
        else if (bossState == 2) {
          count = 1;
          for(i=0; i < objectives[obj_index].friendly.Length; i++) {
            if (objectives[obj_index].friendly[i] == null) {
              continue;
            }
            if (((Target)objectives[obj_index].friendly[i].GetComponent(typeof(Target))).isDead) {
              continue;
            }
            count = 0;
            break;
          }
          if (count == 1) {
            obj_index++;
            ObjInit(obj_index);
          }
        }
      }
      else if (objectives[obj_index].type == 3) {
        // Type 3 is a cinematic that ends when msgCountdown reaches 1. It restores the player
        // camera and controls. With gearState 1 or 2 it reactivates the hidden player at knots /
        // 1.94 along its heading (194 knots gives 100), restarts the engine sound and clears gun
        // input. Player gear state 1 or -1 calls SetGearUp; any other calls SetGearDown.
        if (msgCountdown == 1) {
          GameCam.CameraMode = 0;
          GameCam.target = player.transform;
          GameCam.CamSet = false;
          if (isReplay == 0) {
            canvasControl.gameObject.SetActive(true);
          }
          else {
            canvasReplay.gameObject.SetActive(true);
          }
          ui_letterH.gameObject.SetActive(false);
          ui_letterL.gameObject.SetActive(false);
          if (objectives[obj_index].gearState == 1 || objectives[obj_index].gearState == 2) {
            player.gameObject.SetActive(true);
            player.GetComponent<Rigidbody>().velocity = player.knots / 1.94f * player.transform.forward;
            player.EAudio.Play();
            player.gunOn = false;
            player.gunOnTouch = false;
            player.gunOnPC = false;
            if (player.gearState == 1 || player.gearState == -1) {
              player.SetGearUp();
            }
            else {
              player.SetGearDown();
            }
          }
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 13) {
        // Type 13 ends when msgCountdown reaches 1 and gives the camera back to the player's
        // third-person view.
        if (msgCountdown == 1) {
          GameCam.CameraMode = 0;
          GameCam.target = player.transform;
          GameCam.ThirdCam = player.ThirdCam;
          GameCam.CamSet = false;
          GameCam.TargetCamCount = 0;
          if (isReplay == 0) {
            canvasControl.gameObject.SetActive(true);
          }
          else {
            canvasReplay.gameObject.SetActive(true);
          }
          ui_letterH.gameObject.SetActive(false);
          ui_letterL.gameObject.SetActive(false);
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 4) {
        // Type 4 shows msgs one at a time, each for countdown fixed steps, and the first appears
        // only after the first countdown runs out. An empty entry hides the box for its turn.
        // After the last entry, the objective advances.
        if (msgCountdown == 1) {
          if (msg_i >= objectives[obj_index].msgs.Length) {
            ui_msgbox.gameObject.SetActive(false);
            obj_index++;
            ObjInit(obj_index);
          }
          else {
            ui_msg.text = objectives[obj_index].msgs[msg_i].Replace("\\n", "\n");
            if (objectives[obj_index].msgs[msg_i] != string.Empty) {
              if (isReplay == 0) {
                ui_msgbox.gameObject.SetActive(true);
                sndDialog.Play();
              }
            }
            else {
              ui_msgbox.gameObject.SetActive(false);
            }
            msgCountdown = objectives[obj_index].countdown;
            msgCountUp = 1;
            msg_i++;
          }
        }
      }
      else if (objectives[obj_index].type == 5) {
        // Types 5, 9 and 100 are waits that advance once msgCountdown reaches 0.
        if (msgCountdown == 0) {
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 6) {
        // Type 6 waits until no enemy of the wave is alive, then counts the wave and steps
        // obj_index back one. The objective before it must be the type 7 spawner. With 10 waves
        // and waveRepeat 4, clamp is 6: wave 10 maps to 6, 13 to 9 and 14 back to 6.
        count = 1;
        for(i=0; i < objectives[obj_index].enemy.Length; i++) {
          if (objectives[obj_index].enemy[i] == null) {
            continue;
          }
          if (((Target)objectives[obj_index].enemy[i].GetComponent(typeof(Target))).isDead) {
            continue;
          }
          count = 0;
          break;
        }
        if (count == 1) {
          wave++;
          if (wave < survivalWaves.Length) {
            waveClamp = wave;
          }
          else {
            int clamp = survivalWaves.Length - mission.waveRepeat;
            waveClamp = (wave - clamp) % mission.waveRepeat + clamp;
          }
          obj_index--;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 7) {
        // Type 7 updates the wave announcement at 120, 90, 60 and 30 steps left, and advances at 0
        // to the type 6 objective, which activates the spawned planes.
        if (msgCountdown == 120) {
          ui_msg.text = gameText.tarrDynamic[4]+(wave + 1)+gameText.tarrDynamic[6];
        }
        else if (msgCountdown == 90) {
          ui_msg.text = gameText.tarrDynamic[4]+(wave + 1)+gameText.tarrDynamic[7];
        }
        else if (msgCountdown == 60) {
          ui_msg.text = gameText.tarrDynamic[4]+(wave + 1)+gameText.tarrDynamic[8];
        }
        else if (msgCountdown == 30) {
          ui_msg.text = gameText.tarrDynamic[4]+(wave + 1)+gameText.tarrDynamic[9];
        }
        else if (msgCountdown == 0) {
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 8) {
      }
      else if (objectives[obj_index].type == 9) {
        if (msgCountdown == 0) {
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 10) {
        // Type 10 completes only when the player is within radius of the waypoint and moving under
        // 1 knot.
        dir = player.transform.position - objectives[obj_index].waypoint.position;
        float distObj = dir.magnitude * 0.001f;
        textInfo[3].text = "<color=#FFFFFFC0>" + distObj.ToString("#,##0.0") + " 千米</color>";

        if (dir.magnitude < objectives[obj_index].radius) {
          if (player.knots < 1) {
            obj_index++;
            ObjInit(obj_index);
          }
        }
      }
      else if (objectives[obj_index].type == 20) {
        // Type 20 hides its enemies when its countdown ends, except in replays.
        if (msgCountdown == 0) {
          if (isReplay == 0) {
            for(i=0; i < objectives[obj_index].enemy.Length; i++) {
              objectives[obj_index].enemy[i].gameObject.SetActive(false);
            }
          }
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 100) {
        if (msgCountdown == 0) {
          obj_index++;
          ObjInit(obj_index);
        }
      }
      else if (objectives[obj_index].type == 101) {
      }
    }
    else if (gameState == 3) {
      // After a clear, the result panel appears when resultCount reaches 1, so 90 steps after the
      // clear.
      if (resultCount > 0) {
        if (resultCount == 1) {
          ui_result.gameObject.SetActive(true);
          sndDialog.Play();
        }
        resultCount--;
      }
    }
    else if (gameState == 4) {
    }
    else if (gameState == 10) {
    }

    frame_i++;
	}

  /// <summary>
  /// Fails the mission with fixed message index 35 of the dynamic texts.
  /// </summary>
  public virtual void MissionFailOut() {  
    MissionFail(gameText.tarrDynamic[35]);
  }

  /// <summary>
  /// Ends play as a failure. The first objective's initTrans moves to the player's position, raised
  /// to at least y 1000 (a player at y 350 gives 1000) and given z scale 100, as on a clear. The
  /// clock is stopped, the reason shown, the death or wave-result canvas opened, the camera put
  /// into a cinematic mode and the failure music played. Stats are saved only in live play.
  /// </summary>
  public virtual void MissionFail(string msg) {

    objectives[0].initTrans.position = player.transform.position;
    if (objectives[0].initTrans.position.y < 1000) {
      Vector3 tempPos = objectives[0].initTrans.position;
      tempPos.y = 1000;
      objectives[0].initTrans.position = tempPos;
    }

    Vector3 tempScale = objectives[0].initTrans.localScale;
    tempScale.z = 100;
    objectives[0].initTrans.localScale = tempScale;

    // Refreshes the fuel timer before the end screens appear.
    UpdateTime();
    gameState = 4;
    gameEndTime = Time.fixedTime - gameStartTime;
    ui_reason.text = msg;
    canvasControl.gameObject.SetActive(false);
    canvasReplay.gameObject.SetActive(false);

    long reward = 0;
    if (gameMode == 10) {
      // The wave-mode reward is the whole part of kills^1.3 times 400, capped at 128000. 10 kills
      // give 19 × 400 = 7600, and the cap applies from 85 kills.
      long score  = (long)Mathf.Pow(planeKills, 1.3f);
      reward = score * 400; 
      reward = (long)Mathf.Clamp(reward, 0, 128000);

      canvasSurvival.gameObject.SetActive(true);
      // DisplayTime gives mm:ss; the "00:" prefix pads it with an hours field.
      textSuvivalTime.text = "00:" + DisplayTime(gameEndTime);
      textSuvivalWaves.text = wave.ToString("#,##0");
      textSuvivalKills.text = planeKills.ToString("#,##0");
      textSuvivalReward.text = reward.ToString("#,##0");
    }
    else {
      canvasDead.gameObject.SetActive(true);
      // Mode 20 hides the failure text on the death canvas.
      if (gameMode == 20) {
        textFail.gameObject.SetActive(false);
      }
      else {
        textFail.gameObject.SetActive(true);
      }
    }

    panelTop.gameObject.SetActive(true);
    ui_msgbox.gameObject.SetActive(false);
    GameCam.CameraMode = 1;
    GameCam.CineCamMode = 2;
    GameCam.CamSet = false;

    BGM.volume = 0.75f;
    BGM.loop = false;
    BGM.clip = C[1];
    BGM.Play();

    // Replays leave the save untouched. Campaign modes count a failure; mode 10 banks the reward
    // and updates the wave and kill records.
    if (isReplay == 0) {
      //count total play time
      GameData.gameSave.totalPlayTime += gameEndTime;

      if (gameMode < 10) {
        GameData.gameSave.missionFails++;
      }
      else if (gameMode == 10) {
        GameData.gameSave.funds += reward;
        GameData.gameSave.totalFundsEarned += reward;
        if (wave > GameData.gameSave.maxSurvivalWaves) {
          GameData.gameSave.maxSurvivalWaves = wave;
        }
        if (planeKills > GameData.gameSave.maxSurvivalKills) {
          GameData.gameSave.maxSurvivalKills = planeKills;
        }
        GameData.gameSave.totalSurvivalWaves += wave;
        GameData.gameSave.totalSurvivalKills += planeKills;
      }

      if (player.isDead) {
        GameData.gameSave.totalDeath++;
      }

      GameData.SaveGame();
    }
  }

  /// <summary>
  /// Refreshes speed, altitude and the health bar. The stall warning has a gap between its
  /// thresholds: it appears above height 4 under 60 knots and hides below height 4 or above 70
  /// knots. At 65 knots it keeps its current state, so it does not flicker.
  /// </summary>
  public virtual void OnGUI() {

  ui_speed.text = player.knots.ToString();
  ui_alt.text = player.feet.ToString();

  float hpRatio = 1.0f * player.blood / player.fullblood;
  Vector3 bloodScale = ui_blood.localScale;
  bloodScale.x = hpRatio;
  ui_blood.localScale = bloodScale;

  if (player.height > 4 && player.knots < 60 && ui_stall.gameObject.activeSelf == false) {
    ui_stall.gameObject.SetActive(true);
  }
  else if (player.height < 4 || player.knots > 70) {
    if (ui_stall.gameObject.activeSelf == true) {
      ui_stall.gameObject.SetActive(false);
    }
  }

  }

	/// <summary>
	/// Cycles the UI camera mode through 0 to 1 in live play and 0 to 3 in replays. The crosshair
	/// is visible in mode 1, and also in mode 0 during live play.
	/// </summary>
	public virtual void UICamera () {

    GameCam.CamSet = false;
    GameCam.UICamMode++;
    if (isReplay == 0 && GameCam.UICamMode == 2) {
      GameCam.UICamMode = 0;
    }
    else if (isReplay != 0 && GameCam.UICamMode == 4) {
      GameCam.UICamMode = 0;
    }

    if (GameCam.UICamMode == 1) {
      ((Behaviour)GUI_cross.GetComponent(typeof(Image))).enabled = true;
    }
    else if (isReplay == 0 && GameCam.UICamMode == 0) {
      ((Behaviour)GUI_cross.GetComponent(typeof(Image))).enabled = true;
    }
    else {
      ((Behaviour)GUI_cross.GetComponent(typeof(Image))).enabled = false;
    }
	}

	public virtual void UIThrottle (float throttle) {
	}

	/// <summary>
	/// Cycles the secondary weapon 0 to 4 and wraps, then rebuilds the weapon buttons as Awake
	/// does. The bomb mark is shown only for weapon 3 in live play against a non-air first enemy in
	/// a type 1 or 11 objective.
	/// </summary>
	public virtual void UISwitch () {

    if (player.sec_weapon == 4) {
      player.sec_weapon = 0;
    }
    else {
      player.sec_weapon++;
    }
    ui_bomb.GetComponent<Image>().sprite = ui_icon[player.sec_weapon];
    ui_gun.gameObject.SetActive(true);
    ui_bomb.gameObject.SetActive(true);
    if (player.sec_weapon == 0 || player.sec_weapon == 4) {
      ui_weapon.text = string.Empty;
      ui_bomb.gameObject.SetActive(false);
      if (player.sec_weapon == 4) {
        ui_gun.gameObject.SetActive(false);
      }
    }
    else if (player.sec_weapon == 1) {
      ui_weapon.text = player.rocketAmmo.ToString();
    }
    else {
      ui_weapon.text = "1";
    }

    if (objectives[obj_index].enemy.Length > 0 && objectives[obj_index].enemy[0] != null) {
      if (player.sec_weapon == 3 && isReplay == 0 && objectives[obj_index].enemy[0].tag != "AirR") {
        if (objectives[obj_index].type == 1 || objectives[obj_index].type == 11) {
          mark.gameObject.SetActive(true);
        }
        else {
          mark.gameObject.SetActive(false);
        }
      }
      else {
        mark.gameObject.SetActive(false);
      }
    }
    else {
      mark.gameObject.SetActive(false);
    }

	}

	/// <summary>
	/// Holds the touch gun input until UIGunUp clears it.
	/// </summary>
	public virtual void UIGunDown () {

    player.gunOnTouch = true;
	}

	public virtual void UIGunUp () {

    player.gunOnTouch = false;	
	}

	/// <summary>
	/// Sets a drop request on the player.
	/// </summary>
	public virtual void UIBomb () {

    player.bombdrop = true;	
	}

	public virtual void UIGear () {

    player.gearMove = true;	
	}

	/// <summary>
	/// Saves the current device tilt (accelerometer y and z) as the neutral position, persists it
	/// and unpauses through ResumeGame.
	/// </summary>
	public virtual void UICalibrate () {

    calibrate.x = Input.acceleration.y;
    calibrate.y = Input.acceleration.z;

    PlayerPrefs.SetFloat("CalibX", calibrate.x);
    PlayerPrefs.SetFloat("CalibY", calibrate.y);

    player.calibrate = calibrate;

    ResumeGame();
    	
	}

  /// <summary>
  /// Returns to the menu scene, index 1. The replay flag is cleared and MenuID is set from the
  /// mode: 10 for campaigns, 2 for mode 10, 3 for mode 20. The fade image is made opaque to cover
  /// loading. Distance is banked only in live play, then the save and achievements are updated.
  /// </summary>
  public virtual void UIFinish () {
    PlayerPrefs.SetInt ("Replay", 0);
    Color fadeColor = fadeImage.color;
    fadeColor.a = 1.0f;
    fadeImage.color = fadeColor;
    fadeImage.gameObject.SetActive(true);
    if (jsInterface) { jsInterface.jsHideBanner (); }
    if (jsInterface) { jsInterface.jsShowInterstitial (); }
    if (gameMode < 10) {
      PlayerPrefs.SetInt("MenuID", 10);
    }
    else if (gameMode == 10) {
      PlayerPrefs.SetInt("MenuID", 2);
    }
    else if (gameMode == 20) {
      PlayerPrefs.SetInt("MenuID", 3);
    }

    if (isReplay == 0) {
      GameData.gameSave.totalDistance += distance / 30000;
    }
    distance = 0;
    GameData.SaveGame();

    AchievementLeaderboard();

    SceneManager.LoadScene(1);

  }

  /// <summary>
  /// Reloads scene index 2 with the replay flag set to 1. The recording is saved only from live
  /// play, so replaying a replay reuses the existing one.
  /// </summary>
  public virtual void UIReplay () {
    if (isReplay == 0) {
      player.SaveReplay();
    }
    PlayerPrefs.SetInt ("Replay", 1);
    Color fadeColor = fadeImage.color;
    fadeColor.a = 1.0f;
    fadeImage.color = fadeColor;
    fadeImage.gameObject.SetActive(true);
    if (jsInterface) { jsInterface.jsHideBanner (); }
    if (jsInterface) { jsInterface.jsShowInterstitial (); }

    if (isReplay == 0) {
      GameData.gameSave.totalDistance += distance / 30000;
    }
    distance = 0;
    GameData.SaveGame();

    AchievementLeaderboard();

    SceneManager.LoadScene(2);

  }

  /// <summary>
  /// Starting again costs fuelcost fuel. With too little, for example fuel 2 against a cost of 3,
  /// the refill dialog opens with the cost in its text and nothing is deducted. Otherwise distance
  /// is banked, time restored and scene 2 reloaded as live play.
  /// </summary>
  public virtual void UIRetry () {

    if (GameData.gameSave.fuel >= fuelcost) {
      GameData.gameSave.fuel -= fuelcost;
    }
    else {
      dialogTitle.text = gameText.tarrDynamic[10];
      dialogDesc.text = gameText.tarrDynamic[11]+fuelcost.ToString("#,##0")+gameText.tarrDynamic[12];
      if (jsInterface) { jsInterface.jsHideBanner (); }
      UpdateTime();
      dialog.gameObject.SetActive(true);
      ChangeUI();
      panelTop.gameObject.SetActive(true);
      DialogButton(4);
      return;
    }

    if (isReplay == 0) {
      GameData.gameSave.totalDistance += distance / 30000;
    }
    distance = 0;
    GameData.SaveGame();

    Time.timeScale = 1;
    PlayerPrefs.SetInt ("Replay", 0);
    Color fadeColor = fadeImage.color;
    fadeColor.a = 1.0f;
    fadeImage.color = fadeColor;
    fadeImage.gameObject.SetActive(true);
    if (jsInterface) { jsInterface.jsHideBanner (); }
    if (jsInterface) { jsInterface.jsShowInterstitial (); }

    AchievementLeaderboard();

    SceneManager.LoadScene(2);
  }

  /// <summary>
  /// Hides all three dialog buttons, then shows the ones the dialog needs. Dial 4 shows the
  /// full-fuel button and text when fuel is at maximum, or the refill button and timer otherwise;
  /// dial 6 shows only OK. Any other value leaves all three hidden.
  /// </summary>
  public virtual void DialogButton (int dial) {

    buttonDialFuel.gameObject.SetActive(false);
    buttonDialFuelFull.gameObject.SetActive(false);
    buttonDialOK.gameObject.SetActive(false);

    if (dial == 4) {
      if (jsInterface) { jsInterface.jsHideBanner (); }
      if (GameData.gameSave.fuel == GameData.maxFuel) {
        dialogDesc.text = gameText.tarrDynamic[14];
        textTime.gameObject.SetActive(false);
        buttonDialFuelFull.gameObject.SetActive(true);
      }
      else {
        textTime.gameObject.SetActive(true);
        buttonDialFuel.gameObject.SetActive(true);
      }
    }
    else if (dial == 6) {
      buttonDialOK.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Destroys the previous objective's markers and builds new ones for the current objective's
  /// targets. Null targets leave null slots, which UpdateHUD and UpdateRadar skip. In each marker
  /// prefab, child 0 and child 1 are the damage and health bars and child 2 is the lead indicator,
  /// kept only for AirR. Tags ending in R are red, G green and W yellow.
  /// </summary>
  public virtual void InitHUD() {

    for(i=0; i < hud_targets.Length; i++) {
      if (hud_targets[i] != null) {
        Destroy(hud_targets[i].gameObject);
      }
      if (radar_targets[i] != null) {
        Destroy(radar_targets[i].gameObject);
      }
    }
    targets = new Transform[objectives[obj_index].targets.Length];
    hud_targets = new Transform[objectives[obj_index].targets.Length];
    radar_targets = new Transform[objectives[obj_index].targets.Length];

    for(i=0; i < objectives[obj_index].targets.Length; i++) {
      if (objectives[obj_index].targets[i] == null) {
        continue;
      }
      targets[i] = objectives[obj_index].targets[i];
      hud_targets[i] = Instantiate(hud_target_pb);
      hud_targets[i].SetParent(canvasControl, false);
      radar_targets[i] = Instantiate(radar_target_pb);
      radar_targets[i].SetParent(radar, false);

      if (targets[i].tag != "AirR") {
        Destroy(hud_targets[i].transform.GetChild(2).gameObject);
      }
      if (targets[i].tag == "WP") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = Color.yellow;
        hud_targets[i].transform.GetChild(0).gameObject.SetActive(false);
        hud_targets[i].transform.GetChild(1).gameObject.SetActive(false);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[0];
      }
      else if (targets[i].tag == "Land") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        hud_targets[i].transform.GetChild(0).gameObject.SetActive(false);
        hud_targets[i].transform.GetChild(1).gameObject.SetActive(false);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = new Color(0, 1, 0, 1);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[1];
      }
      else if (targets[i].tag == "AirR") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(2).GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.red;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[2];
      }
      else if (targets[i].tag == "ShipR") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.red;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[3];
      }
      else if (targets[i].tag == "DotR") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = new Color(1, 0.25f, 0.25f, 0.66f);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.red;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[4];
      }
      else if (targets[i].tag == "AirG") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = new Color(0, 1, 0, 1);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[2];
      }
      else if (targets[i].tag == "ShipG") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = new Color(0, 1, 0, 1);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[3];
      }
      else if (targets[i].tag == "DotG") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = new Color(0.25f, 1, 0.25f, 0.66f);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = new Color(0, 1, 0, 1);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[4];
      }
      else if (targets[i].tag == "bombR") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = new Color(1, 0, 0, 0.66f);
        hud_targets[i].transform.GetChild(0).gameObject.SetActive(false);
        hud_targets[i].transform.GetChild(1).gameObject.SetActive(false);
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.red;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[0];
      }
      else if (targets[i].tag == "ShipW") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[3];
      }
      else if (targets[i].tag == "DotW") {
        ((Image)hud_targets[i].GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)hud_targets[i].transform.GetChild(1).GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).color = Color.yellow;
        ((Image)radar_targets[i].GetComponent(typeof(Image))).sprite = radar_sprites[4];
      }
    }
  }

	/// <summary>
	/// Prepares objective index for play: timer, message countdown, info labels and the bomb mark,
	/// then type-specific setup of units, camera and fades, and finally InitHUD. Every caller sets
	/// obj_index first, because InitHUD reads objectives[obj_index].
	/// </summary>
	public virtual void ObjInit (int index) {
    int j;
    Vector3 groundOffset;
    Vector3 localVel;

		// A timeLimit of -1 inherits the previous objective's limit and keeps objectiveStartTime,
		// so one clock runs across both. An objective with 120 followed by one with -1 shares the
		// same 120 seconds. Index 0 must not use -1.
		if (objectives[index].timeLimit == -1) {
			objectives[index].timeLimit = objectives[index - 1].timeLimit;
		}
		else {
			objectiveStartTime = Time.fixedTime;
		}

    msgCountdown = objectives[index].countdown;
    msgCountUp = 1;

    // Chooses the label captions for the timer and counter slots. Type-specific code below may
    // override them.
    if (objectives[index].timeLimit > 0) {
      textInfo[0].text = gameText.tarrDynamic[16];
      textInfo[2].text = string.Empty;
    }
    else if (gameMode == 10) {
      textInfo[0].text = gameText.tarrDynamic[17];
      textInfo[2].text = gameText.tarrDynamic[18];
    }
    else if (gameMode == 20) {
      textInfo[0].text = gameText.tarrDynamic[19];
      textInfo[2].text = string.Empty;
    }
    else {
      textInfo[0].text = string.Empty;
      textInfo[2].text = string.Empty;
    }

    // Cinematic text goes to its own label. Other objectives open the message box only when they
    // have text and only in live play.
    if (objectives[index].type == 3) {
      ui_msgCine.text = objectives[index].texts.Replace("\\n", "\n");
    }
    else if (objectives[index].texts != string.Empty) {
      ui_msg.text = objectives[index].texts.Replace("\\n", "\n");
      if (isReplay == 0) {
        ui_msgbox.gameObject.SetActive(true);
        sndDialog.Play();
      }
    }

    // Same bomb-mark rule as UISwitch, applied to the new objective.
    if (objectives[index].enemy.Length > 0 && objectives[index].enemy[0] != null) {
      if (player.sec_weapon == 3 && isReplay == 0 && objectives[index].enemy[0].tag != "AirR") {
        if (objectives[index].type == 1 || objectives[index].type == 11) {
          mark.gameObject.SetActive(true);
        }
        else {
          mark.gameObject.SetActive(false);
        }
      }
      else {
        mark.gameObject.SetActive(false);
      }
    }
    else {
      mark.gameObject.SetActive(false);
    }

		if (objectives[index].type == 0) {
      textInfo[2].text = gameText.tarrDynamic[20];
      if (objectives[index].initVel.y != 0) {
        textInfo[0].text = gameText.tarrDynamic[21];
      }

      if (objectives[index].msgs.Length > 0) {
        textObjective.text = objectives[index].msgs[0];
      }
      else {
        textObjective.text = gameText.tarrDynamic[24];
      }

      objectives[index].waypoint.gameObject.SetActive(true);
      // A type 0 objective with gearState 1 arms bossState.
      if (objectives[index].gearState == 1) {
        bossState = 1;
      }
		}
    else if (objectives[index].type == 1) {

      // Type 1 activates inactive enemies, resetting airplanes with InitSpec first. Friendlies are
      // sent to AI state 3 and given the player as their enemy when they have none, so every
      // friendly must be non-null with an Airplane component. Targets are then activated.
      if (objectives[index].timeLimit > 0) {
        textInfo[2].text = gameText.tarrDynamic[22];
      }
      else {
        textInfo[0].text = gameText.tarrDynamic[22];
      }

      if (objectives[index].msgs.Length > 0) {
        textObjective.text = objectives[index].msgs[0];
      }
      else {
        textObjective.text = gameText.tarrDynamic[25];
      }

      for(i=0; i < objectives[index].enemy.Length; i++) {
        if (objectives[index].enemy[i] != null) {
          if (objectives[index].enemy[i].gameObject.activeSelf == false) {
            if (objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null) {
              ((Airplane)objectives[index].enemy[i].GetComponent(typeof(Airplane))).InitSpec();
              objectives[index].enemy[i].gameObject.SetActive(true);
            }
            else {
              objectives[index].enemy[i].gameObject.SetActive(true);
            }
          }
        }
      }
      for(i=0; i < objectives[index].friendly.Length; i++) {
        if (((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).enemy == null) {
          ((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).enemy = player.transform;
        }
        ((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).ai_state = 3;
      }
      for(i=0; i < objectives[index].targets.Length; i++) {
        if (objectives[index].targets[i] != null) {
          objectives[index].targets[i].gameObject.SetActive(true);
        }
      }
    }
    else if (objectives[index].type == 2) {
      // Type 2 resets and activates every enemy, so the enemy array must contain no nulls.
      // Friendlies that are present are reset and activated too.
      textInfo[0].text = gameText.tarrDynamic[23];
      textInfo[2].text = gameText.tarrDynamic[22];

      if (objectives[index].msgs.Length > 0) {
        textObjective.text = objectives[index].msgs[0];
      }
      else {
        textObjective.text = gameText.tarrDynamic[26];
      }

      for(i=0; i < objectives[index].enemy.Length; i++) {
        if (objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null) {
          ((Airplane)objectives[index].enemy[i].GetComponent(typeof(Airplane))).InitSpec();
        }
        objectives[index].enemy[i].gameObject.SetActive(true);
      }
      for(i=0; i < objectives[index].friendly.Length; i++) {
        if (objectives[index].friendly[i] != null) {
          if (objectives[index].friendly[i].GetComponent(typeof(Airplane)) != null) {
            ((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).InitSpec();
          }
          objectives[index].friendly[i].gameObject.SetActive(true);
        }
      }
		}
    else if (objectives[index].type == 11) {

      // Type 11 arms the boss check and makes every enemy vulnerable again.
      bossState = 1;

      if (objectives[index].msgs.Length > 0) {
        textObjective.text = objectives[index].msgs[0];
      }
      else {
        textObjective.text = gameText.tarrDynamic[27];
      }

      for(i=0; i < objectives[index].enemy.Length; i++) {
        if (objectives[index].enemy[i].GetComponent(typeof(Target)) != null) {
          ((Target)objectives[index].enemy[i].GetComponent(typeof(Target))).isInvincible = false;
        }
        if (objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null) {
          ((Airplane)objectives[index].enemy[i].GetComponent(typeof(Airplane))).InitSpec();
        }
        objectives[index].enemy[i].gameObject.SetActive(true);
      }
      for(i=0; i < objectives[index].friendly.Length; i++) {
        if (objectives[index].friendly[i].GetComponent(typeof(Airplane)) != null) {
          ((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).InitSpec();
        }
        objectives[index].friendly[i].gameObject.SetActive(true);
      }
    }
    else if (objectives[index].type == 3) {
      // Type 3 starts a cinematic. The objective's radius sets the camera field of view, initTrans
      // sets where the camera goes, and initVel sets its flight speed. With gearState 2, initVel
      // is taken along the target's axes: (0,0,10) moves 10 along its forward direction.
      // Friendlies and the controls are hidden, and gearState 1 or 2 also hides the player. Unless
      // it follows a type 3 or 11, the view starts covered and clears.
      ui_msgbox.gameObject.SetActive(false);
      textObjective.text = gameText.tarrDynamic[28];
      GameCam.CameraMode = 1;
      GameCam.CineCamMode = 0;
      GameCam.TargetCamCount = 0;
      GameCam.bomb = null;
      if (objectives[index].enemy.Length > 0) {
        GameCam.target = objectives[index].enemy[0];
      }
      else {
        GameCam.target = player.transform;
      }
      GameCam.GetComponent<Camera>().fieldOfView = objectives[index].radius;
      GameCam.CamSet = false;
      GameCam.newTargetPosition = objectives[index].initTrans.position;
      if (objectives[index].gearState == 2) {
        localVel = objectives[index].initVel;
        GameCam.FlyVel = localVel.x * GameCam.target.right + localVel.y * GameCam.target.up + localVel.z * GameCam.target.forward;
      }
      else {
        GameCam.FlyVel = objectives[index].initVel;
      }
      for(i=0; i < objectives[index].enemy.Length; i++) {
        if (objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null) {
          ((Airplane)objectives[index].enemy[i].GetComponent(typeof(Airplane))).InitSpec();
        }
        objectives[index].enemy[i].gameObject.SetActive(true);
      }
      for(i=0; i < objectives[index].friendly.Length; i++) {
        if (objectives[index].friendly[i] != null) {
          objectives[index].friendly[i].gameObject.SetActive(false);
        }
      }
      canvasControl.gameObject.SetActive(false);
      canvasReplay.gameObject.SetActive(false);
      ui_letterH.gameObject.SetActive(true);
      ui_letterL.gameObject.SetActive(true);
      if (objectives[index].gearState == 1 || objectives[index].gearState == 2) {
        player.gameObject.SetActive(false);
      }
      if (objectives[index - 1].type == 11) {
      }
      else if (objectives[index - 1].type != 3) {
        fadeImage.gameObject.SetActive(true);
        fadeDir = -1;
        fadeCount = 60;
      }
    }
    else if (objectives[index].type == 13) {
      // Type 13 follows enemy[0] with its third-person camera and puts it in AI state 6, or does
      // the same with the player when there is no enemy.
      ui_msgbox.gameObject.SetActive(false);
      textObjective.text = gameText.tarrDynamic[28];
      GameCam.CameraMode = 1;
      GameCam.CineCamMode = 3;
      GameCam.TargetCamCount = 0;
      GameCam.bomb = null;
      if (objectives[index].enemy.Length > 0) {
        GameCam.target = objectives[index].enemy[0];
        GameCam.ThirdCam = ((Airplane)objectives[index].enemy[0].GetComponent(typeof(Airplane))).ThirdCam;
        ((Airplane)objectives[index].enemy[0].GetComponent(typeof(Airplane))).ai_state = 6;
      }
      else {
        GameCam.target = player.transform;
        GameCam.ThirdCam = player.ThirdCam;
        player.ai_state = 6;
      }
      GameCam.CamSet = false;
      canvasControl.gameObject.SetActive(false);
      canvasReplay.gameObject.SetActive(false);
      ui_letterH.gameObject.SetActive(true);
      ui_letterL.gameObject.SetActive(true);
    }
    else if (objectives[index].type == 4) {
      textObjective.text = gameText.tarrDynamic[28];
      // Restarts the message sequence at the first entry.
      msg_i = 0;
    }
    else if (objectives[index].type == 5) {
      // Type 5 hides its enemies when gearState is 0. When gearState is 1 it re-enables them,
      // through ReEnable for airplanes.
      textObjective.text = gameText.tarrDynamic[28];
      for(i=0; i < objectives[index].enemy.Length; i++) {
        if (objectives[index].gearState == 0) {
          if (objectives[index].enemy[i] != null) {
            objectives[index].enemy[i].gameObject.SetActive(false);
          }
        }
        else if (objectives[index].gearState == 1) {
          if (objectives[index].enemy[i] != null) {
            if (objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null) {
              ((Airplane)objectives[index].enemy[i].GetComponent(typeof(Airplane))).ReEnable ();
            }
            else {
              objectives[index].enemy[i].gameObject.SetActive(true);
            }
          }
        }
      }
    }
    else if (objectives[index].type == 6) {
      // Type 6 takes over the enemies spawned by the preceding type 7 objective, makes them this
      // objective's HUD targets and activates them.
      textObjective.text = gameText.tarrDynamic[29];
      objectives[index].enemy = objectives[index - 1].enemy;
      objectives[index].targets = objectives[index].enemy;
      for(i=0; i < objectives[index].enemy.Length; i++) {
        objectives[index].enemy[i].gameObject.SetActive(true);
      }
    }
    else if (objectives[index].type == 7) {
      // Type 7 spawns the next wave from survivalWaves[waveClamp]. planeID picks the prefab and
      // transID the spawn point in mission.enemyTrans. Strength 0 gives AI state 2 and -1 a turret
      // in state 2; any other value s gives state 3 with strengths s and 0.7s. Chase distances are
      // staggered 80, 120, 160 and so on. Planes start inactive.
      textObjective.text = gameText.tarrDynamic[29];
      ui_msg.text = gameText.tarrDynamic[4]+(wave + 1)+gameText.tarrDynamic[5];
      objectives[index].enemy = new Transform[survivalWaves[waveClamp].enemyCount];
      for(i=0; i < survivalWaves[waveClamp].enemyCount; i++) {
        Airplane ai_plane = Instantiate(airplanes[survivalWaves[waveClamp].planeID[i]].gameObject, mission.enemyTrans[survivalWaves[waveClamp].transID[i]].position, mission.enemyTrans[survivalWaves[waveClamp].transID[i]].rotation).GetComponent<Airplane>();
        ai_plane.isAI = true;
        if (survivalWaves[waveClamp].ai_strenth[i] == 0) {
          ai_plane.ai_state = 2;
          ai_plane.isTurret = false;
        }
        else if (survivalWaves[waveClamp].ai_strenth[i] == -1) {
          ai_plane.ai_state = 2;
          ai_plane.isTurret = true;
        }
        else {
          ai_plane.ai_state = 3;
          ai_plane.ai_strenthR = survivalWaves[waveClamp].ai_strenth[i];
          ai_plane.ai_strenthP = survivalWaves[waveClamp].ai_strenth[i] * 0.7f;
        }
        ai_plane.chaseDistance = i * 40 + 80;
        ai_plane.waypoint = new Transform[1];
        ai_plane.waypoint[0] = mission.enemyTrans[survivalWaves[waveClamp].transID[i]];
        ai_plane.InitSpec (survivalWaves[waveClamp].planeSpec[i], survivalWaves[waveClamp].planeSpec[i], survivalWaves[waveClamp].planeSpec[i], survivalWaves[waveClamp].planeSpec[i]);
        ai_plane.GCtrl = this;
        ai_plane.isArcade = isArcade;
        ai_plane.transform.tag = "AirR";
        ai_plane.gameObject.SetActive(false);
        objectives[index].enemy[i] = ai_plane.transform;
      }
    }
    else if (objectives[index].type == 8) {
      textObjective.text = gameText.tarrDynamic[30];
    }
    else if (objectives[index].type == 9) {
      // Type 9 sends friendlies to AI state 3 and enemies to state 4, so both lists need Airplane
      // components. gearState -1 clears the cover and 1 fades it in to opaque.
      textObjective.text = gameText.tarrDynamic[28];
      for(i=0; i < objectives[index].friendly.Length; i++) {
        if (((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).enemy == null) {
          ((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).enemy = player.transform;
        }
        ((Airplane)objectives[index].friendly[i].GetComponent(typeof(Airplane))).ai_state = 3;
      }
      for(i=0; i < objectives[index].enemy.Length; i++) {
        ((Airplane)objectives[index].enemy[i].GetComponent(typeof(Airplane))).ai_state = 4;
      }
      if (objectives[index].gearState == -1) {
        fadeImage.gameObject.SetActive(true);
        fadeDir = -1;
        fadeCount = 60;
      }
      else if (objectives[index].gearState == 1) {
        fadeImage.gameObject.SetActive(true);
        fadeDir = 1;
        fadeCount = 0;
      }
    }
    else if (objectives[index].type == 10) {
      // Type 10 shows the waypoint distance, which FixedUpdate updates.
      textInfo[2].text = gameText.tarrDynamic[20];
      if (objectives[index].msgs.Length > 0) {
        textObjective.text = objectives[index].msgs[0];
      }
      else {
        textObjective.text = gameText.tarrDynamic[31];
      }
    }
    else if (objectives[index].type == 20) {
      // Type 20 shows its enemies during its countdown, in live play only.
      textObjective.text = gameText.tarrDynamic[28];
      if (isReplay == 0) {
        for(i=0; i < objectives[index].enemy.Length; i++) {
          objectives[index].enemy[i].gameObject.SetActive(true);
        }
      }
    }
    else if (objectives[index].type == 100) {
      // Type 100 places the player at initTrans with initVel.z speed along its heading and sets
      // the throttle. gearState 1 raises the gear. gearState 2 lowers it and shifts the plane by
      // GroundOffset: y upward, z forward and x added to pitch. Every index except 0, which Start
      // already fades, begins covered.
      textObjective.text = gameText.tarrDynamic[28];
      player.transform.position = objectives[index].initTrans.position;
      player.transform.rotation = objectives[index].initTrans.rotation;
      player.GetComponent<Rigidbody>().velocity = objectives[index].initVel.z * player.transform.forward;
      player.throttle = objectives[index].throttle;
      ui_throttle.value = objectives[index].throttle;
      if (objectives[index].gearState == 1) {
        player.SetGearUp();
      }
      else if (objectives[index].gearState == 2) {
        groundOffset = player.GroundOffset;
        player.SetGearDown();
        player.transform.position += (groundOffset.y * Vector3.up + groundOffset.z * player.transform.forward);
        float pitch = player.transform.eulerAngles.x + player.GroundOffset.x;
        Vector3 angles = player.transform.eulerAngles;
        angles.x = pitch;
        player.transform.eulerAngles = angles;
      }
      if (index != 0) {
        fadeImage.gameObject.SetActive(true);
        fadeDir = -1;
        fadeCount = 60;
      }
    }
    else if (objectives[index].type == 101) {
      // Type 101 clears the mission. The stopped clock and distance fill the result panel.
      UpdateTime();
      ui_msgbox.gameObject.SetActive(false);
      textObjective.text = gameText.tarrDynamic[32];
      
      gameEndTime = Time.fixedTime - gameStartTime;
      textMissionTime.text = "00:" + DisplayTime(gameEndTime);
      textDistance.text = (distance / 30000).ToString("#,##0.0") + " 千米";
      canvasControl.gameObject.SetActive(false);
      canvasReplay.gameObject.SetActive(false);
      canvasResult.gameObject.SetActive(true);
      panelTop.gameObject.SetActive(true);
      long rewardCampaign = GameData.campaignData[gameMode].missionData[missionID[gameMode]].rewardFund;
      // Bonus = bonusMul × reward × remaining health ratio, so a reward of 1000, bonusMul 0.5 and
      // health 80/100 give about 400.
      long rewardBonus = (long)(GameData.campaignData[gameMode].missionData[missionID[gameMode]].bonusMul * rewardCampaign * player.blood / player.fullblood);
      textReward.text = rewardCampaign.ToString("#,##0");
      textBonus.text = rewardBonus.ToString("#,##0");

      if (isReplay == 0) {
        // First clear only: the mission is marked 1, MissionPassed is flagged, the next mission
        // unlocks if it was -1, and the first matching scene unlock is granted.
        if (GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]] != 1) {
          GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]] = 1;
          PlayerPrefs.SetInt ("MissionPassed", 1);
          if (missionID[gameMode] < GameData.campaignData[gameMode].missionData.Length - 1) {
            if (GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode] + 1] == -1) {
              GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode] + 1] = 0;
            }
          }

          for(i=0; i < GameData.sceneUnlock.Length; i++) {
            if (GameData.sceneUnlock[i].gameMode == gameMode && GameData.sceneUnlock[i].missionID == missionID[gameMode]) {
              GameData.gameSave.sceneUnlock[i] = 1;
              break;
            }
          }
        }

        // Rewards are paid on every live clear, including repeats.
        GameData.gameSave.funds += rewardCampaign + rewardBonus;
        GameData.gameSave.totalFundsEarned += rewardCampaign + rewardBonus;
        GameData.gameSave.missionCompletes++;
        GameData.gameSave.totalPlayTime += gameEndTime;
        GameData.SaveGame();
      }

      // Switches to the result camera and state 3, and moves the first objective's initTrans to
      // the end point raised to at least y 1000, as MissionFail does. The result panel then
      // appears 90 fixed steps later.
      GameCam.CameraMode = 1;
      GameCam.CineCamMode = 1;
      GameCam.CamSet = false;
      gameState = 3;
      objectives[0].initTrans.position = player.transform.position;

      if (objectives[0].initTrans.position.y < 1000) {
        Vector3 tempPos = objectives[0].initTrans.position;
        tempPos.y = 1000;
        objectives[0].initTrans.position = tempPos;
      }

      Vector3 tempScale = objectives[0].initTrans.localScale;
      tempScale.z = 100;
      objectives[0].initTrans.localScale = tempScale;

      BGM.volume = 0.75f;
      BGM.loop = false;
      BGM.clip = C[0];
      BGM.Play();

      resultCount = 90;
    }

    // Runs after the type-specific setup, so targets assigned above, such as type 6's enemies, get
    // markers.
    InitHUD();

    // Boss enemies of a type 11 objective get markers 1.5 times larger, matched to target slots by
    // reference.
    if (objectives[index].type == 11) {
      for(i=0; i < objectives[index].enemy.Length; i++) {
        for(j=0; j < targets.Length; j++) {
          if (objectives[index].enemy[i] == targets[j]) {
            hud_targets[j].localScale = new Vector3(1.5f, 1.5f, 1);
          }
        }
      }
    }
  }

  /// <summary>
  /// Moves one radar blip. A null blip is skipped, and a target that is gone destroys its blip. A
  /// dead target hides the blip and a live one shows it again. The world offset is scaled by 0.025
  /// with z used as radar y, so a target 2000 units ahead sits at (0, 50). Blips past radius 96,
  /// which is 3840 world units, are pinned to the rim.
  /// </summary>
  public virtual void UpdateRadar(Transform radarObj, Transform target) {

    if (radarObj == null) {
      return;
    }

    if (target == null) {
      Destroy(radarObj.gameObject);
      return;
    }

    if (target.GetComponent(typeof(Target)) == null) {
    }
    else {
      if (((Target)target.GetComponent(typeof(Target))).isDead) {
        if (radarObj.gameObject.activeSelf) {
          radarObj.gameObject.SetActive(false);
        }
        return;
      }
      else if (!((Target)target.GetComponent(typeof(Target))).isDead && !radarObj.gameObject.activeSelf) {
        radarObj.gameObject.SetActive(true);
      }
    }

    localPos = 0.025f * (target.position - player.transform.position);
    localPos.y = localPos.z;
    localPos.z = 0;

    if (localPos.magnitude < 96) {
      radarObj.localPosition = localPos;
    }
    else {
      radarObj.localPosition = localPos.normalized * 96;
    }

    float heading = -target.localEulerAngles.y;
    Vector3 angles = radarObj.localEulerAngles;

    angles.z = heading;
    radarObj.localEulerAngles = angles;                  
	}

  /// <summary>
  /// Positions one HUD marker for its target. Missing and dead targets are handled as in
  /// UpdateRadar. Markers that are off screen or behind the camera are pinned to the edge. Far
  /// targets get a distance sprite; near ones show health bars and, for AirR, a lead indicator.
  /// </summary>
  public virtual void UpdateHUD(Transform hudObj, Transform target) {

    if (hudObj == null) {
      return;
    }

    if (target == null) {
      Destroy(hudObj.gameObject);
      return;
    }

    if (target.GetComponent(typeof(Target)) == null) {
    }
    else {
      if (((Target)target.GetComponent(typeof(Target))).isDead) {
        if (hudObj.gameObject.activeSelf) {
          hudObj.gameObject.SetActive(false);
        }
        return;
      }
      else if (!((Target)target.GetComponent(typeof(Target))).isDead && !hudObj.gameObject.activeSelf) {
        hudObj.gameObject.SetActive(true);
      }
    }

    // Viewport coordinates are shifted to canvas units centred on the screen, as for the
    // crosshair.
    viewPos = GameCam.GetComponent<Camera>().WorldToViewportPoint(target.position);
    localPos.x = canvasControl.sizeDelta.x * (viewPos.x - 0.5f);
    localPos.y = canvasControl.sizeDelta.y * (viewPos.y - 0.5f);
    localPos.z = 0;

    // Targets more than 280 canvas units from centre, or behind the camera, are pinned to a circle
    // of radius 280. Behind the camera the projection is mirrored, so the direction is flipped.
    // The marker is turned to point outward: localEZ is measured from straight up and negated on
    // the right, so (280, 0) gives -90.
    if (localPos.magnitude > 280 || viewPos.z < 0) {
      localPos = 280 * Vector3.Normalize(localPos);
      if (viewPos.z < 0) {
        localPos *= -1;
      }
      localPos.z = 0;
      localEZ = Vector2.Angle(new Vector2(localPos.x, localPos.y), new Vector2( 0, 1));
      if (localPos.x > 0) {
        localEZ *= -1;
      }
      hudObj.localPosition = localPos;

      Vector3 angles = hudObj.localEulerAngles;

      angles.z = localEZ;
      hudObj.localEulerAngles = angles;

      ((Image)hudObj.GetComponent(typeof(Image))).sprite = hud_sprites[0];
      Color colour = ((Image)hudObj.GetComponent(typeof(Image))).color;

      colour.a = 0.66f;
      ((Image)hudObj.GetComponent(typeof(Image))).color = colour;

      hudObj.transform.GetChild(0).gameObject.SetActive(false);
      hudObj.transform.GetChild(1).gameObject.SetActive(false);

      if (target.tag == "AirR") {
        hudObj.transform.GetChild(2).gameObject.SetActive(false);
      }
    }
    else {
      localPos.z = 0;
      hudObj.localPosition = localPos;

      targetDist = (target.position - player.transform.position).magnitude;
      // Non-Land targets beyond 2000 units get a tilted distance sprite with its bars and lead
      // indicator hidden.
      if (targetDist > 2000 && target.tag != "Land") {
        Vector3 angles = hudObj.localEulerAngles;

        angles.z = 45;
        hudObj.localEulerAngles = angles;

        if (target.tag == "WP") {
          ((Image)hudObj.GetComponent(typeof(Image))).sprite = hud_sprites[3];
        }
        else {
          ((Image)hudObj.GetComponent(typeof(Image))).sprite = hud_sprites[2];
        }
        Color colour = ((Image)hudObj.GetComponent(typeof(Image))).color;

        colour.a = 0.66f;
        ((Image)hudObj.GetComponent(typeof(Image))).color = colour;

        hudObj.transform.GetChild(0).gameObject.SetActive(false);
        hudObj.transform.GetChild(1).gameObject.SetActive(false);

        if (target.tag == "AirR") {
          hudObj.transform.GetChild(2).gameObject.SetActive(false);
        }
      }
      else {
        Vector3 angles = hudObj.localEulerAngles;

        angles.z = 0;
        hudObj.localEulerAngles = angles;

        ((Image)hudObj.GetComponent(typeof(Image))).sprite = hud_sprites[1];

        // Near markers fade as the target closes: alpha is 0 at 300 units, 0.25 at 400 and reaches
        // 0.66 at about 564.
        float alpha = Mathf.Clamp((targetDist - 300) * 0.0025f, 0, 0.66f);
        Color colour = ((Image)hudObj.GetComponent(typeof(Image))).color;

        colour.a = alpha;
        ((Image)hudObj.GetComponent(typeof(Image))).color = colour;

        if (target.GetComponent(typeof(Target)) != null) {
          hudObj.transform.GetChild(0).gameObject.SetActive(true);
          hudObj.transform.GetChild(1).gameObject.SetActive(true);
          // Child 1's width is the health ratio and child 0 fills the rest, so 30/100 health gives
          // 0.3 and 0.7.
          float healthRatio = 1.0f * ((Target)target.GetComponent(typeof(Target))).blood / ((Target)target.GetComponent(typeof(Target))).fullblood;
          Vector3 healthScale = hudObj.transform.GetChild(1).localScale;
          healthScale.x = healthRatio;
          hudObj.transform.GetChild(1).localScale = healthScale;
          float damageRatio = 1 - hudObj.transform.GetChild(1).localScale.x;
          Vector3 damageScale = hudObj.transform.GetChild(0).localScale;
          damageScale.x = damageRatio;
          hudObj.transform.GetChild(0).localScale = damageScale;
        }

        if (target.tag == "AirR") {
          // Uses the same lead time as UpdateLock. Beyond 1000 units, where the lead exceeds 1
          // second, the indicator is hidden. Otherwise it is placed at the lead point's screen
          // offset from the target, in canvas units.
          leadTime = targetDist * 0.001f;
          if (leadTime > 1.0f) {
            hudObj.transform.GetChild(2).gameObject.SetActive(false);
            return;
          }
          leadPos = target.position + leadTime * target.GetComponent<Rigidbody>().velocity;
          viewPosLead = GameCam.GetComponent<Camera>().WorldToViewportPoint(leadPos);
          viewPosLead -= viewPos;
          hudObj.transform.GetChild(2).gameObject.SetActive(true);
          float leadX = canvasControl.sizeDelta.x * viewPosLead.x;
          Vector3 leadLocal = hudObj.transform.GetChild(2).localPosition;
          leadLocal.x = leadX;
          hudObj.transform.GetChild(2).localPosition = leadLocal;
          float leadY = canvasControl.sizeDelta.y * viewPosLead.y;
          leadLocal = hudObj.transform.GetChild(2).localPosition;
          leadLocal.y = leadY;
          hudObj.transform.GetChild(2).localPosition = leadLocal;
        }
      }
    }
  }

  /// <summary>
  /// Shows image index at full alpha; UpdateBH then fades it out.
  /// </summary>
  public virtual void InitBH(int index) {
    ui_BH[index].gameObject.SetActive(true);
    Color colour = ui_BH[index].color;

    colour.a = 1.0f;
    ui_BH[index].color = colour;
  }

  /// <summary>
  /// Lowers each visible image's alpha by 0.01 per fixed step, so one shown at full alpha
  /// disappears after 100 steps. Clamp01 makes the value land on exactly 0, which then deactivates
  /// the image.
  /// </summary>
  public virtual void UpdateBH () {

    for(i=0; i < ui_BH.Length; i++) {
      if (ui_BH[i].color.a == 0) {
        continue;
      }

      float f = Mathf.Clamp01(ui_BH[i].color.a - 0.01f);
      Color c = ui_BH[i].color;
      c.a = f;
      ui_BH[i].color = c;

      if (ui_BH[i].color.a == 0) {
        ui_BH[i].gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Refreshes the fuel timer and enters state 10 with the pause canvas shown. Time scale 0 stops
  /// FixedUpdate and physics, and all audio is paused.
  /// </summary>
  public virtual void PauseGame() {
    UpdateTime();
    gameState = 10;
    canvasControl.gameObject.SetActive(false);
    canvasReplay.gameObject.SetActive(false);
    canvasPause.gameObject.SetActive(true);
    ui_msgbox.gameObject.SetActive(false);
    
    Time.timeScale = 0;
    AudioListener.pause = true;

    if (jsInterface) {
      jsInterface.jsShowBanner ();
    }
  }

  /// <summary>
  /// Restores play, time and audio. In live play the message box reappears only if its countdown
  /// has more than one step left.
  /// </summary>
  public virtual void ResumeGame() {
    Time.timeScale = 1;
    AudioListener.pause = false;
    gameState = 2;
    canvasPause.gameObject.SetActive(false);
    if (isReplay != 0) {
      canvasControl.gameObject.SetActive(false);
      canvasReplay.gameObject.SetActive(true);
    }
    else {
      canvasControl.gameObject.SetActive(true);
      canvasReplay.gameObject.SetActive(false);
      if (msgCountdown > 1) {
        ui_msgbox.gameObject.SetActive(true);
      }
    }

    if (jsInterface) {
      jsInterface.jsHideBanner ();
    }
  }

  /// <summary>
  /// Toggles between play and pause without changing any canvas; other states are left alone.
  /// </summary>
  public virtual void PauseTime () {
    if (gameState == 2) {
      gameState = 10;
      Time.timeScale = 0;
      AudioListener.pause = true;
    }
    else if (gameState == 10) {
      Time.timeScale = 1;
      AudioListener.pause = false;
      gameState = 2;
    }
  }

  /// <summary>
  /// Leaves to the menu like UIFinish, but restores time scale 1 first and leaves the replay flag
  /// unchanged.
  /// </summary>
  public virtual void AbortGame() {

    Time.timeScale = 1;

    Color fadeColor = fadeImage.color;
    fadeColor.a = 1.0f;
    fadeImage.color = fadeColor;
    fadeImage.gameObject.SetActive(true);
    if (jsInterface) { jsInterface.jsHideBanner (); }
    if (jsInterface) { jsInterface.jsShowInterstitial (); }
    if (gameMode < 10) {
      PlayerPrefs.SetInt("MenuID", 10);
    }
    else if (gameMode == 10) {
      PlayerPrefs.SetInt("MenuID", 2);
    }
    else if (gameMode == 20) {
      PlayerPrefs.SetInt("MenuID", 3);
    }

    if (isReplay == 0) {
      GameData.gameSave.totalDistance += distance / 30000;
    }
    distance = 0;
    GameData.SaveGame();

    AchievementLeaderboard();

    SceneManager.LoadScene(1);

  }

  /// <summary>
  /// Formats seconds as mm:ss with fractions dropped, so 125.7 gives 02:05. Above 60 minutes it
  /// returns "--:--".
  /// </summary>
  public virtual string DisplayTime(float ss_f) {
    int mm;
    int ss;
    mm = (int)(ss_f / 60);
    ss_f -= mm * 60;
    ss = (int)(ss_f / 1);
    ss_f -= ss;

    return mm <= 60 ? string.Format("{0:D2}", mm) + ":" + string.Format("{0:D2}", ss) : "--:--"; 
  }

  /// <summary>
  /// Closes the dialog. While paused it also hides the top panel and brings back the banner that
  /// PauseGame shows.
  /// </summary>
  public virtual void ButtonCancel () {
    dialog.gameObject.SetActive(false);
    if (gameState == 10) {
      panelTop.gameObject.SetActive(false);
      if (jsInterface) {
        jsInterface.jsShowBanner ();
      }
    }
  }

  /// <summary>
  /// Buys a full tank for 5 diamonds and switches the dialog to its full-fuel state. Without enough
  /// diamonds a notice opens with only an OK button.
  /// </summary>
  public virtual void ButtonRefill () {
    if (GameData.gameSave.diamonds >= 5) {
      GameData.gameSave.diamonds -= 5;
      GameData.gameSave.totalGoldSpent += 5;
      GameData.gameSave.fuel = GameData.maxFuel;
      GameData.SaveGame();
      dialogDesc.text = gameText.tarrDynamic[14];
      textTime.gameObject.SetActive(false);
      buttonDialFuelFull.gameObject.SetActive(true);
      buttonDialFuel.gameObject.SetActive(false);
    }
    else {
      dialogTitle.text = gameText.tarrDynamic[33];
      dialogDesc.text = gameText.tarrDynamic[34];
      dialog.gameObject.SetActive(true);
      DialogButton(6);
    }
  }

  /// <summary>
  /// Asks the native bridge for a rewarded ad; HandleReward receives the result.
  /// </summary>
  public virtual void ShowRewardedAd () {
    if (jsInterface) { jsInterface.jsShowReward (); }
  }

  /// <summary>
  /// Adds one fuel up to the maximum and updates the dialog for the new amount.
  /// </summary>
  public virtual void HandleReward () {
    if (GameData.gameSave.fuel < GameData.maxFuel) {
      GameData.gameSave.fuel++;
      GameData.SaveGame();
    }
    if (GameData.gameSave.fuel == GameData.maxFuel) {
      dialogDesc.text = gameText.tarrDynamic[14];
      textTime.gameObject.SetActive(false);
      buttonDialFuelFull.gameObject.SetActive(true);
      buttonDialFuel.gameObject.SetActive(false);
    }
    else {
      dialogDesc.text = gameText.tarrDynamic[11]+fuelcost.ToString("#,##0")+gameText.tarrDynamic[12]+gameText.tarrDynamic[13];
    }
  }

  public virtual void DialogNoFill () {
    dialogDesc.text = gameText.tarrDynamic[15];
    sndDialog.Play();
  }

  public virtual void DialogFill () {
    dialogDesc.text = gameText.tarrDynamic[11]+fuelcost.ToString("#,##0")+gameText.tarrDynamic[12];
  }

  /// <summary>
  /// Tops up fuel from elapsed time. fuelTime is the tick when the next unit is due. Being overdue
  /// earns that unit plus one per full fuelTicks period, and the leftover carries into the next due
  /// time. With fuelTicks 10 and 25 ticks overdue, fuel rises by 3 and the next unit is due in 5
  /// ticks. At the cap, the next unit is due a full period from now.
  /// </summary>
  public virtual void UpdateFuel () {
    long intervals;
    long ticksPast;

    ticksPast = System.DateTime.UtcNow.Ticks - GameData.gameSave.fuelTime;

    if (ticksPast > 0) {
      intervals = ticksPast / GameData.fuelTicks;
      GameData.gameSave.fuel += (int)(intervals + 1);
      ticksPast -= (GameData.fuelTicks * intervals);
      GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks - ticksPast;
      if (GameData.gameSave.fuel > GameData.maxFuel) {
        GameData.gameSave.fuel = GameData.maxFuel;
        GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks;
      }
    }
  }

  /// <summary>
  /// Shows the time left until the next fuel unit as HH:MM:SS and applies regeneration with the
  /// same rules as UpdateFuel. It saves when fuel was added and switches the dialog to its full
  /// state at the cap. The fuel count label is refreshed every call.
  /// </summary>
  public virtual void UpdateTime () {
    long intervals;
    long ticksPast;

    System.TimeSpan neededTime;

    ticksPast = System.DateTime.UtcNow.Ticks - GameData.gameSave.fuelTime;
    neededTime = new System.TimeSpan(-ticksPast);
    textTime.text = neededTime.Hours.ToString("D2") + ":" + neededTime.Minutes.ToString("D2") + ":" + neededTime.Seconds.ToString("D2");

    if (ticksPast > 0) {
      intervals = ticksPast / GameData.fuelTicks;
      GameData.gameSave.fuel += (int)(intervals + 1);
      ticksPast -= (GameData.fuelTicks * intervals);
      GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks - ticksPast;
      if (GameData.gameSave.fuel > GameData.maxFuel) {
        GameData.gameSave.fuel = GameData.maxFuel;
        GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks;
      }
      GameData.SaveGame();
      if (GameData.gameSave.fuel == GameData.maxFuel) {
        dialogDesc.text = gameText.tarrDynamic[14];
        textTime.gameObject.SetActive(false);
        buttonDialFuelFull.gameObject.SetActive(true);
        buttonDialFuel.gameObject.SetActive(false);
      }
    }
    textFuelDial.text = "<color=brown><size=80>" + GameData.gameSave.fuel.ToString("#,##0") + "</size></color>/" + GameData.maxFuel.ToString("#,##0");
  }

  /// <summary>
  /// Reports achievements and leaderboard scores only in live play with a signed-in user. Each of
  /// campaigns 0 to 2 counts as cleared when every missionState is 1. Kill and mission totals
  /// unlock tiered achievements, and four totals go to leaderboards, with distance truncated to
  /// whole units.
  /// </summary>
  public virtual void AchievementLeaderboard() {

    if (isReplay == 0 && Social.localUser.authenticated) {
      bool allCleared = true;
      for(i=0; i < GameData.gameSave.campaignSave[0].missionState.Length; i++) {
        if (GameData.gameSave.campaignSave[0].missionState[i] != 1) {
          allCleared = false;
          break;
        }
      }
      if (allCleared) {
        Social.ReportProgress("ACHIEVEMENT_CAMPAIGN_1_ID", 100.0f, (bool success) => {
        });
      }

      allCleared = true;
      for(i=0; i < GameData.gameSave.campaignSave[1].missionState.Length; i++) {
        if (GameData.gameSave.campaignSave[1].missionState[i] != 1) {
          allCleared = false;
          break;
        }
      }
      if (allCleared) {
        Social.ReportProgress("ACHIEVEMENT_CAMPAIGN_2_ID", 100.0f, (bool success) => {
        });
      }

      allCleared = true;
      for(i=0; i < GameData.gameSave.campaignSave[2].missionState.Length; i++) {
        if (GameData.gameSave.campaignSave[2].missionState[i] != 1) {
          allCleared = false;
          break;
        }
      }
      if (allCleared) {
        Social.ReportProgress("ACHIEVEMENT_CAMPAIGN_3_ID", 100.0f, (bool success) => {
        });
      }

      if (GameData.gameSave.planeKills > 0) {
        Social.ReportProgress("ACHIEVEMENT_KILLS_1_ID", 100.0f, (bool success) => {
        });
      }
      if (GameData.gameSave.planeKills >= 10) {
        Social.ReportProgress("ACHIEVEMENT_KILLS_10_ID", 100.0f, (bool success) => {
        });
      }
      if (GameData.gameSave.planeKills >= 100) {
        Social.ReportProgress("ACHIEVEMENT_KILLS_100_ID", 100.0f, (bool success) => {
        });
      }
      if (GameData.gameSave.planeKills >= 1000) {
        Social.ReportProgress("ACHIEVEMENT_KILLS_1000_ID", 100.0f, (bool success) => {
        });
      }

      if (GameData.gameSave.missionCompletes > 0) {
        Social.ReportProgress("ACHIEVEMENT_MISSIONS_1_ID", 100.0f, (bool success) => {
        });
      }
      if (GameData.gameSave.missionCompletes >= 10) {
        Social.ReportProgress("ACHIEVEMENT_MISSIONS_10_ID", 100.0f, (bool success) => {
        });
      }
      if (GameData.gameSave.missionCompletes >= 100) {
        Social.ReportProgress("ACHIEVEMENT_MISSIONS_100_ID", 100.0f, (bool success) => {
        });
      }
      if (GameData.gameSave.missionCompletes >= 500) {
        Social.ReportProgress("ACHIEVEMENT_MISSIONS_500_ID", 100.0f, (bool success) => {
        });
      }

      Social.ReportScore(GameData.gameSave.missionCompletes, "LEADERBOARD_MISSIONS_ID", (bool success) => {
      });
      Social.ReportScore(GameData.gameSave.planeKills, "LEADERBOARD_KILLS_ID", (bool success) => {
      });
      Social.ReportScore(GameData.gameSave.maxSurvivalKills, "LEADERBOARD_SURVIVAL_KILLS_ID", (bool success) => {
      });
      Social.ReportScore((long)GameData.gameSave.totalDistance, "LEADERBOARD_DISTANCE_ID", (bool success) => {
      });
    }
  }

  private void ChangeUI() {
    // Hides the video icon, the free-fuel button and its label among the dialog's active children;
    // GetComponentsInChildren skips inactive ones by default. Awake and UIRetry call this before
    // the dialog is used.
    RectTransform[] comps = dialog.gameObject.transform.GetComponentsInChildren<RectTransform>();
    for (int i = 0; i < comps.Length; ++i) {
      if(comps[i].gameObject.name == "icon-video") {
        comps[i].gameObject.SetActive(false);
      }
      if(comps[i].GetComponent<Text> () != null && comps[i].gameObject.name == "Label" && comps[i].GetComponent<Text> ().text == "FREE  FUEL") {
        comps[i].gameObject.SetActive(false);
      }
      if(comps[i].gameObject.name == "Button-free") {
        comps[i].gameObject.SetActive(false);
      }
    }
  }
}
