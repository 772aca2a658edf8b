/*
 * Spins the object around Axis at 1500 degrees per second in the negative direction.
 */
using UnityEngine;


[System.Serializable]
public class Rotate : MonoBehaviour
{
	public Vector3 Axis;

	public Rotate()
	{
		Axis = Vector3.up;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(-1500f * Axis * Time.deltaTime);
	}
}
