using System;
using Boo.Lang.Runtime;
using UnityEngine;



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
		int num;
		num = 0;
		int num2;
		num2 = 0;
		if (mission == null)
		{
			return;
		}
		num = 0;
		for (; num < targetsA.Length; num++)
		{
			ReplaceTarget(targetsA[num], targetsB[num]);
			if ((Airplane)targetsA[num].GetComponent(typeof(Airplane)) != null)
			{
				ReplacePlane((Airplane)targetsA[num].GetComponent(typeof(Airplane)), (Airplane)targetsB[num].GetComponent(typeof(Airplane)));
			}
			else if ((TargetShip)targetsA[num].GetComponent(typeof(TargetShip)) != null)
			{
				ReplaceShip((TargetShip)targetsA[num].GetComponent(typeof(TargetShip)), (TargetShip)targetsB[num].GetComponent(typeof(TargetShip)));
			}
		}
	}


	public virtual void ReplaceTarget(Target targetA, Target targetB)
	{
		int num;
		num = 0;
		int num2;
		num2 = 0;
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
		num2 = 0;
		for (; num2 < mission.objectives.Length; num2++)
		{
			num = 0;
			for (; num < mission.objectives[num2].enemy.Length; num++)
			{
				if (mission.objectives[num2].enemy[num] == targetA.transform)
				{
					mission.objectives[num2].enemy[num] = targetB.transform;
				}
			}
			num = 0;
			for (; num < mission.objectives[num2].friendly.Length; num++)
			{
				if (mission.objectives[num2].friendly[num] == targetA.transform)
				{
					mission.objectives[num2].friendly[num] = targetB.transform;
				}
			}
			num = 0;
			for (; num < mission.objectives[num2].targets.Length; num++)
			{
				if (mission.objectives[num2].targets[num] == targetA.transform)
				{
					mission.objectives[num2].targets[num] = targetB.transform;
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
		int num;
		num = 0;
		int num2;
		num2 = 0;
		planeB.EPitch = planeA.EPitch;
		planeB.grounded = planeA.grounded;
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
		num = 0;
		for (; num < targetsA.Length; num++)
		{
			if (planeA.enemy == targetsA[num].transform)
			{
				planeB.enemy = targetsB[num].transform;
			}
		}
		planeB.waypoint = new Transform[planeA.waypoint.Length];
		num2 = 0;
		for (; num2 < planeB.waypoint.Length; num2++)
		{
			planeB.waypoint[num2] = planeA.waypoint[num2];
			num = 0;
			for (; num < targetsA.Length; num++)
			{
				if (planeB.waypoint[num2] == targetsA[num].transform)
				{
					planeB.waypoint[num2] = targetsB[num].transform;
				}
			}
		}
	}
}
