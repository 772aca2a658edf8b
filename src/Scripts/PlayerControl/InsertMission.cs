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
	}
}
