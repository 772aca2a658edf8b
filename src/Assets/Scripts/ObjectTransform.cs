/*
 * Each physics step either pins this object to the player's position or moves it by the fixed
 * offset mov.
 */
using UnityEngine;


[System.Serializable]
public class ObjectTransform : MonoBehaviour
{
	public GameControl GCtrl;

	public bool linkPlayer;

	public Vector3 mov;

	public Vector3 rot;

	public ObjectTransform()
	{
	}

	public virtual void Start()
	{
		// GCtrl is found once here, and linkPlayer needs it and its player.
		GCtrl = (GameControl)Object.FindObjectOfType(typeof(GameControl));
	}

	public virtual void Update()
	{
	}

	public virtual void FixedUpdate()
	{
		if (linkPlayer)
		{
			transform.position = GCtrl.player.transform.position;
		}
		else
		{
			transform.position += mov;
		}
	}
}
