/*
 * Moves wheel transforms to follow wheel-collider suspension and tracks ground contact for the
 * referenced Airplane. While the plane's gearState is 2, Update sets each wheel's local x to its
 * suspension offset; otherwise it zeroes them. The summed offsets of the first two wheels set the
 * grounded flag and spawn tire smoke on a new touchdown. FixedUpdate moves the collider objects
 * between layers 2 and 10 to match the gear state.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class GearTest : MonoBehaviour
{
	public Airplane plane;
	public Transform[] wheel;
	public WheelCollider[] wCollider;
	public float[] susPosition;
	public Vector3 wPos;
	public Quaternion wQuat;
	public bool grounded;
	public GameObject tireSmoke;
	public GearTest()
	{
	}


	public virtual void Start()
	{
		int i = 0;
		for (; i < wCollider.Length; i++)
		{
			wCollider[i].motorTorque = 1f;
		}
	}


	public virtual void Update()
	{
		int i;
		GameObject smoke = null;
		if (plane.gearState == 2)
		{
			i = 0;
			for (; i < wCollider.Length; i++)
			{
				wCollider[i].GetWorldPose(out wPos, out wQuat);
				// The offset turns more negative as the suspension compresses: the pose's local y
				// is subtracted from the negative suspension distance. For example, distance 0.3
				// and pose y -0.1 give -0.2, and a fully extended pose at -0.3 gives 0.
				susPosition[i] = -wCollider[i].suspensionDistance - wCollider[i].transform.InverseTransformPoint(wPos).y;
				Vector3 localPosition = wheel[i].localPosition;
				localPosition.x = susPosition[i];
				wheel[i].localPosition = localPosition;
			}
		}
		else
		{
			i = 0;
			for (; i < wCollider.Length; i++)
			{
				susPosition[i] = 0f;
				Vector3 localPosition = wheel[i].localPosition;
				localPosition.x = 0f;
				wheel[i].localPosition = localPosition;
			}
		}
		// Touchdown means the first two offsets sum below -0.1. Smoke spawns only when grounded
		// was false before. susPosition and wheel need at least as many entries as wCollider, and
		// at least two.
		if (!(susPosition[0] + susPosition[1] >= -0.1f))
		{
			if (!grounded && tireSmoke != null)
			{
				smoke = UnityEngine.Object.Instantiate(
					tireSmoke,
					transform.position + plane.tireOffset[1] * transform.up + plane.tireOffset[2] * transform.forward,
					transform.rotation);
				smoke.transform.parent = transform;
			}
			grounded = true;
		}
		// Grounded clears only once the sum rises above -0.0001, so between the two thresholds the
		// previous state is kept.
		if (!(susPosition[0] + susPosition[1] <= -0.0001f))
		{
			grounded = false;
		}
	}


	public virtual void FixedUpdate()
	{
		int i;
		if (plane.gearState == 2)
		{
			i = 0;
			for (; i < wCollider.Length; i++)
			{
				if (wCollider[i].gameObject.layer == 2)
				{
					wCollider[i].gameObject.layer = 10;
				}
			}
		}
		else
		{
			i = 0;
			for (; i < wCollider.Length; i++)
			{
				if (wCollider[i].gameObject.layer == 10)
				{
					wCollider[i].gameObject.layer = 2;
				}
			}
		}
	}
}
