/*
 * Holds a scene's objectives and its fog density, which defaults to 8E-05.
 */
using UnityEngine;



[System.Serializable]
public class Objectives : MonoBehaviour
{
	public float fogDensity;

	public Objective[] objectives;

	public Objectives()
	{
		fogDensity = 8E-05f;
	}
}
