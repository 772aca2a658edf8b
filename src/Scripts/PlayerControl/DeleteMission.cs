using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class DeleteMission : MonoBehaviour
{
	public int position;
	public Mission mission;
	public DeleteMission()
	{
	}
	public virtual void Start()
	{
		int num;
		num = 0;
		Objective[] array = new Objective[mission.objectives.Length - 1];
		for (; num < array.Length; num++)
		{
			array[num] = mission.objectives[(num < position) ? num : (num + 1)];
		}
		mission.objectives = array;
	}
}
