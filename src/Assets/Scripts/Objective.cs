using UnityEngine;
using System;

[Serializable]
public class Objective {

	public int type;		// () type of this objective
	public string texts;	// () most important text to be displayed
	public string[] msgs;	// () subsidary texts to be displayed on Radio Chat Box
	
	public Transform waypoint; // () the waypoint used for this objective
	public float radius;	// () radius need to approach the waypoint
	public int countdown;	// () how long time you need to stay at the target
	
	public Transform[] enemy; // () enemies appearance
	public Transform[] friendly; // () firendly aircrafts appearance
	
	public Transform[] targets; // () targets to be destoryed
	
	// for plane specific settings
	public Transform initTrans;	// () initial position
	public Vector3 initVel;		// () initial speed
	public float throttle;		// () initial throttle
	public int gearState;		// () initial gear state
	public float timeLimit;		// () time limit
	
	/// <summary>
	/// Only countdown gets a default here, 120. Every other field starts at zero or null.
	/// </summary>
	public Objective () {
	
		countdown = 120;
	}

}
