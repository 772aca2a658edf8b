/*
 * Applies a constant torque about the object's own up axis, scaled by the Airplane's agilAdjust,
 * minus damping proportional to angular velocity, so the spin settles at a steady rate. Start also
 * calls the Airplane's SetGearUp.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class AgilTest : MonoBehaviour
{
	public Vector3 addTorq;
	public Vector3 angV;
	public float angVMag;
	public float agilAdjust;
	public AgilTest()
	{
		addTorq = Vector3.zero;
		agilAdjust = 1f;
	}


	public virtual void Start()
	{
		agilAdjust = ((Airplane)transform.GetComponent(typeof(Airplane))).agilAdjust;
		((Airplane)transform.GetComponent(typeof(Airplane))).SetGearUp();
	}


	public virtual void FixedUpdate()
	{
		angV = GetComponent<Rigidbody>().angularVelocity;
		angVMag = angV.magnitude;
		addTorq = agilAdjust * 10f * transform.up;
		addTorq -= 3f * angV;
		GetComponent<Rigidbody>().AddTorque(addTorq * GetComponent<Rigidbody>().mass);
	}
}
