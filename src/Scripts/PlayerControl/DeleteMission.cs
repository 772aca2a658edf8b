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
	}
}
