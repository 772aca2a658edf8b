/*
 * Holds per-language mission text assets set in the inspector; it has no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class GameLanguage : MonoBehaviour
{
  
  public TextAsset[] missionTexts;
	
	public virtual void Main ()
	{

	}
}
