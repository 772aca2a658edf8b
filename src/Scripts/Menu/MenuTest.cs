/*
 * Empty behaviour with no fields or logic beyond a parameterless constructor.
 */
using System;
using UnityEngine;



[Serializable]
public class MenuTest : MonoBehaviour
{
	public MenuTest()
	{
	}
}
