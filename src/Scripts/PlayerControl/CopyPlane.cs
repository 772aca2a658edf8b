/*
 * Mirrors each target in targetsA onto the target at the same index in targetsB, and points
 * mission references at the B copies. On every Update, ReplaceTarget copies active state, pose,
 * tag and health fields, and swaps matching transforms in each objective's enemy, friendly and
 * targets arrays. When the A target has an Airplane or TargetShip, the matching component fields
 * are copied as well, with enemy and waypoint references remapped through the same index pairing.
 * targetsB must be at least as long as targetsA and hold the same component types.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;



/// <summary>
/// ExecuteInEditMode lets Update run in the editor as well as in play mode.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class CopyPlane : MonoBehaviour
{
	public Mission mission;
	public Target[] targetsA;
	public Target[] targetsB;
	public CopyPlane()
	{
	}


	public virtual void Update()
	{
		int i;
		// Without a mission nothing is copied, because ReplaceTarget edits the mission's
		// objectives.
		if (mission == null)
		{
			return;
		}
		i = 0;
		for (; i < targetsA.Length; i++)
		{
			ReplaceTarget(targetsA[i], targetsB[i]);
			// Airplane takes precedence, so a target with both components gets only the plane
			// fields.
			if ((Airplane)targetsA[i].GetComponent(typeof(Airplane)) != null)
			{
				ReplacePlane((Airplane)targetsA[i].GetComponent(typeof(Airplane)), (Airplane)targetsB[i].GetComponent(typeof(Airplane)));
			}
			else if ((TargetShip)targetsA[i].GetComponent(typeof(TargetShip)) != null)
			{
				ReplaceShip((TargetShip)targetsA[i].GetComponent(typeof(TargetShip)), (TargetShip)targetsB[i].GetComponent(typeof(TargetShip)));
			}
		}
	}


	public virtual void ReplaceTarget(Target targetA, Target targetB)
	{
		int j;
		int i;
		if (targetA.gameObject.activeSelf)
		{
			targetB.gameObject.SetActive(true);
		}
		else
		{
			targetB.gameObject.SetActive(false);
		}
		targetB.transform.position = targetA.transform.position;
		targetB.transform.rotation = targetA.transform.rotation;
		targetB.tag = targetA.tag;
		targetB.type = targetA.type;
		targetB.fullblood = targetA.fullblood;
		targetB.blood = targetA.blood;
		targetB.isDead = targetA.isDead;
		targetB.isInvincible = targetA.isInvincible;
		targetB.isTurret = targetA.isTurret;
		i = 0;
		for (; i < mission.objectives.Length; i++)
		{
			j = 0;
			for (; j < mission.objectives[i].enemy.Length; j++)
			{
				// Once swapped, the objectives already hold targetB, so later runs find no A
				// transforms to replace.
				if (mission.objectives[i].enemy[j] == targetA.transform)
				{
					mission.objectives[i].enemy[j] = targetB.transform;
				}
			}
			j = 0;
			for (; j < mission.objectives[i].friendly.Length; j++)
			{
				if (mission.objectives[i].friendly[j] == targetA.transform)
				{
					mission.objectives[i].friendly[j] = targetB.transform;
				}
			}
			j = 0;
			for (; j < mission.objectives[i].targets.Length; j++)
			{
				if (mission.objectives[i].targets[j] == targetA.transform)
				{
					mission.objectives[i].targets[j] = targetB.transform;
				}
			}
		}
	}


	public virtual void ReplaceShip(TargetShip shipA, TargetShip shipB)
	{
		shipB.isKinematic = shipA.isKinematic;
		shipB.addForce = shipA.addForce;
		shipB.addTorq = shipA.addTorq;
		shipB.deadTorq = shipA.deadTorq;
	}


	public virtual void ReplacePlane(Airplane planeA, Airplane planeB)
	{
		int j;
		int i;
		planeB.EPitch = planeA.EPitch;
		planeB.grounded = planeA.grounded;
		// Only the first four spec entries are copied, so both spec arrays need at least four.
		planeB.spec[0] = planeA.spec[0];
		planeB.spec[1] = planeA.spec[1];
		planeB.spec[2] = planeA.spec[2];
		planeB.spec[3] = planeA.spec[3];
		planeB.ai_state = planeA.ai_state;
		planeB.next_state = planeA.next_state;
		planeB.sub_state = planeA.sub_state;
		planeB.ai_strenthR = planeA.ai_strenthR;
		planeB.ai_strenthP = planeA.ai_strenthP;
		planeB.ai_initSpeed = planeA.ai_initSpeed;
		planeB.enemy = planeA.enemy;
		planeB.rebornPoint = planeA.rebornPoint;
		planeB.wp_i = planeA.wp_i;
		planeB.leader = planeA.leader;
		planeB.chaseDistance = planeA.chaseDistance;
		planeB.breakVector = planeA.breakVector;
		planeB.kamikaze = planeA.kamikaze;
		planeB.takeoffDelay = planeA.takeoffDelay;
		planeB.bombingCount = planeA.bombingCount;
		planeB.rebornCount = planeA.rebornCount;
		planeB.sec_weapon = planeA.sec_weapon;
		j = 0;
		for (; j < targetsA.Length; j++)
		{
			// enemy was copied unchanged above. It is redirected here only if it is one of the A
			// targets; an enemy outside targetsA stays as it is.
			if (planeA.enemy == targetsA[j].transform)
			{
				planeB.enemy = targetsB[j].transform;
			}
		}
		// A new array is built, so planeB does not share planeA's waypoint array. Each waypoint
		// that is an A target is redirected to its B partner.
		planeB.waypoint = new Transform[planeA.waypoint.Length];
		i = 0;
		for (; i < planeB.waypoint.Length; i++)
		{
			planeB.waypoint[i] = planeA.waypoint[i];
			j = 0;
			for (; j < targetsA.Length; j++)
			{
				if (planeB.waypoint[i] == targetsA[j].transform)
				{
					planeB.waypoint[i] = targetsB[j].transform;
				}
			}
		}
	}
}
