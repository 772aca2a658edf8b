using UnityEngine;
using System;

[Serializable]
public class Mission : MonoBehaviour {
	
	// for mission
	public int skyID;			// which sky to be used in this mission
	public int gameMode;
	public int playerID;		// player's plane
	public int sec_weapon;	// secondary weapon
	
	public TextAsset texts;
	public string[] textarr;
	public Objective[] objectives;

	public SurvivalWave[] survivalWaves;
	public int waveRepeat;
    

    // for scales and gauges
    public Transform[] enemyTrans;
	public Transform homeCam;
	public int compCamDir = 1;

	// for non-destroy targets
	public Target[] criticals;
	
	// time limit
	public float timeLimit = 0;
	
	// display if the mission is fail
	public string failText = "";
	
	/// <summary>
	/// Rebuilds textarr from the texts asset, one entry per line.
	/// </summary>
	public virtual void Init () {
		
		// get all texts
		foreach (string s in textarr) {
			Debug.Log("文本 "+s);
		}
		if (texts) {
			textarr = texts.text.Split("\n"[0]);
			
			// distribute texts
			int textC = 0;
			
			for (int i=0; i<objectives.Length; i++) {
				
				objectives[i].texts = textarr[textC];
				textC ++;
				for (int j=0; j<objectives[i].msgs.Length; j++) {
					
					objectives[i].msgs[j] = textarr[textC];
					textC ++;
					
				}
			}	
			
			// An optional non-empty line after those becomes failText. Otherwise the inspector
			// value stays.
			if (textC < textarr.Length && textarr[textC] != string.Empty) {
				failText = textarr[textC];
			}
		}
	}
}
