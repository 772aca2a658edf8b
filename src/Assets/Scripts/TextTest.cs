/*
 * Awake builds the session: a map chosen by gameMode, any Car hidden, the Mission localized and
 * initialized, and a sky's fog, ambient and shader globals applied. FixedUpdate then treats
 * msgCountdown as a per-step timer and calls ObjInit on the next obj_index when the current
 * objective's type says it is done.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class CAMPAIGNMAPS {

	public Transform[] maps;
}

[System.Serializable]
public class TextTest : MonoBehaviour {

	public int gameMode;
	public int[] missionID;
	public int lang_i;
	public Sky[] skies;
	public CAMPAIGNMAPS[] campaignMaps;
	public Transform[] mapsSV;
	public Transform[] mapsFF;
	public Mission mission;
	public Sky sky;
	public int mapID;
	public int skyID;
	public int gameState;
	public int obj_index;
	public Objective[] objectives;
	public SurvivalWave[] survivalWaves;
	public int wave;
	public int waveClamp;
	public CameraControl GameCam;
	public Transform ui_msgbox;
	public Text ui_msg;
	public Text ui_msgCine;
	public Transform ui_letterH;
	public Transform ui_letterL;
	public int frameCount;
	public int msgCountdown;
	public int msgCountUp;
	public AudioSource sndDialog;
	public int msg_i;
	public int isReplay;
	public GameText gameText;

	/// <summary>
	/// Modes 20 and 10 pick from mapsFF and mapsSV by mapID; below 10, gameMode indexes both
	/// campaignMaps and missionID; other values instantiate no map.
	/// </summary>
	public virtual void Awake () {
		if (gameMode == 20) {
			Instantiate(mapsFF[mapID]);
		}
		else if (gameMode == 10) {
			Instantiate(mapsSV[mapID]);
		}
		else if (gameMode < 10) {
			Instantiate(campaignMaps[gameMode].maps[missionID[gameMode]]);
		}
		Car player = (Car)FindObjectOfType(typeof(Car));
		if (player != null) {
			player.gameObject.SetActive(false);
		}
		// The lookup comes after the map is instantiated, so a Mission inside the map prefab can
		// be found; lang_i reaches gameText before FindText runs.
		mission = (Mission)FindObjectOfType(typeof(Mission));
		gameText.lang_i = lang_i;
		mission.texts = gameText.FindText(mission.texts);
		mission.Init();
		objectives = mission.objectives;
		survivalWaves = mission.survivalWaves;
		if ((gameMode == 10) || (gameMode == 20)) {
			sky = (Sky)Instantiate(skies[skyID]);
		}
		else {
			sky = (Sky)Instantiate(skies[mission.skyID]);
		}
		RenderSettings.fogMode = sky.fogMode;
		RenderSettings.fogColor = sky.fogColor;
		RenderSettings.fogDensity = sky.fogDensity;
		RenderSettings.ambientLight = sky.ambientLight;
		GameCam.GetComponent<Camera>().backgroundColor = sky.fogColor;
		Shader.SetGlobalColor("GlobalColor", sky.globalColor);
		Shader.SetGlobalTexture("CubeMap", sky.cubeMap);
		Shader.SetGlobalTexture("FogMap", sky.fogMap);
	}

	public virtual void Update () {
		frameCount++;
		if (frameCount == 60) {
			frameCount = 0;
		}
	}

	/// <summary>
	/// These checks run before the decrement: msgCountUp of 1, set by ObjInit, re-shows ui_msg;
	/// from countdown 3, one step only decrements, the next hides ui_msg, the next hides the box
	/// and leaves 0.
	/// </summary>
	public virtual void FixedUpdate () {
		if (msgCountUp == 1) {
			ui_msg.gameObject.SetActive(true);
		}
		if (msgCountdown == 1) {
			ui_msgbox.gameObject.SetActive(false);
		}
		else if (msgCountdown == 2) {
			ui_msg.gameObject.SetActive(false);
		}
		if (msgCountdown > 0) {
			msgCountdown--;
			msgCountUp++;
		}
		// Type checks see the decremented value, so type 3 hides ui_letterH and ui_letterL and
		// moves on at 1, one step before the default case at 0.
		if (objectives[obj_index].type == 3) {
			if (msgCountdown == 1) {
				ui_letterH.gameObject.SetActive(false);
				ui_letterL.gameObject.SetActive(false);
				obj_index++;
				ObjInit(obj_index);
			}
		}
		else if (objectives[obj_index].type == 4) {
			// Each time the timer reaches 1, the next msgs entry is shown and the timer restarts
			// from the objective's countdown; an empty entry hides the box, and once msg_i passes
			// the last entry the objective ends.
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
		else if (objectives[obj_index].type == 7) {
			// Text changes every 30 steps; since the first step after ObjInit already decrements,
			// a countdown above 120 is needed to show all four lines before advancing at 0.
			if (msgCountdown == 120) {
				ui_msg.text = ((("Wave " + (wave + 1).ToString()) + " starts in 4..."));
			}
			else if (msgCountdown == 90) {
				ui_msg.text = ((("Wave " + (wave + 1).ToString()) + " starts in 3..."));
			}
			else if (msgCountdown == 60) {
				ui_msg.text = ((("Wave " + (wave + 1).ToString()) + " starts in 2..."));
			}
			else if (msgCountdown == 30) {
				ui_msg.text = ((("Wave " + (wave + 1).ToString()) + " starts in 1..."));
			}
			else if (msgCountdown == 0) {
				obj_index++;
				ObjInit(obj_index);
			}
		}
		else if (objectives[obj_index].type == 101) {
		}
		else if (msgCountdown == 0) {
			// Advancing past the last objective would index beyond the array, so the list needs to
			// end in a step that holds, such as type 101.
			obj_index++;
			ObjInit(obj_index);
		}
	}

	/// <summary>
	/// Type 3 text goes to ui_msgCine without sound; other nonempty text opens the box with the
	/// dialog sound unless isReplay is nonzero. Literal backslash-n pairs become line breaks.
	/// </summary>
	public virtual void ObjInit (int index) {
		msgCountdown = objectives[index].countdown;
		msgCountUp = 1;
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
		if (objectives[index].type == 4) {
			msg_i = 0;
		}
	}

	public virtual void Main () {
	}
}
