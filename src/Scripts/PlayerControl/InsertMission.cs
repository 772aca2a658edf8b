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
		int num;
		num = 0;
		Objective[] array = new Objective[mission.objectives.Length + 1];
		for (; num < array.Length; num++)
		{
			array[num] = (num < insert) ? mission.objectives[num] : ((num == insert) ? missionFrom.objectives[indexFrom] : mission.objectives[num - 1]);
		}
		mission.objectives = array;
	}
}
