/*
 * Serializable wave settings: one count and four arrays, no behavior.
 */
using UnityEngine;
using System;

[Serializable]
public class SurvivalWave {
	
	public int enemyCount;
	public int[] planeID;
	public int[] transID;
	public float[] planeSpec;
	public float[] ai_strenth;
	
}
