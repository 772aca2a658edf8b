/*
 * On Start, inserts objective indexFrom of missionFrom into mission at index insert, in an array
 * one longer. For example, insert 1 on [a, b] gives [a, x, b].
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class InsertMission : MonoBehaviour
{
	public int insert;
	public Mission mission;
	public Mission missionFrom;
	public int indexFrom;
	public InsertMission()
	{
	}


	public virtual void Start()
	{
		int i = 0;
		Objective[] objectives = new Objective[mission.objectives.Length + 1];
		for (; i < objectives.Length; i++)
		{
			objectives[i] = (i < insert) ? mission.objectives[i] : ((i == insert) ? missionFrom.objectives[indexFrom] : mission.objectives[i - 1]);
		}
		mission.objectives = objectives;
	}
}
