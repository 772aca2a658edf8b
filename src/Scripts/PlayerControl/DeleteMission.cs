/*
 * On Start, removes the objective at index position by building an array one shorter and shifting
 * later entries down by one.
 */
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
		int i = 0;
		Objective[] objectives = new Objective[mission.objectives.Length - 1];
		for (; i < objectives.Length; i++)
		{
			objectives[i] = mission.objectives[(i < position) ? i : (i + 1)];
		}
		mission.objectives = objectives;
	}
}
