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
		int num;
		num = 0;
		for (; num < wCollider.Length; num++)
		{
			wCollider[num].motorTorque = 1f;
		}
	}


	public virtual void Update()
	{
		int num;
		num = 0;
		GameObject o = null;
		if (plane.gearState == 2)
		{
			num = 0;
			for (; num < wCollider.Length; num++)
			{
				wCollider[num].GetWorldPose(out wPos, out wQuat);
				susPosition[num] = -wCollider[num].suspensionDistance - wCollider[num].transform.InverseTransformPoint(wPos).y;
				float x = susPosition[num];
				Vector3 localPosition = wheel[num].localPosition;
				localPosition.x = x;
				wheel[num].localPosition = localPosition;
			}
		}
		else
		{
			num = 0;
			for (; num < wCollider.Length; num++)
			{
				susPosition[num] = 0f;
				int num2 = 0;
				Vector3 localPosition = wheel[num].localPosition;
				float x = num2;
				localPosition.x = x;
				wheel[num].localPosition = localPosition;
			}
		}
		if (!(susPosition[0] + susPosition[1] >= -0.1f))
		{
			if (!grounded && tireSmoke != null)
			{
				o = (GameObject)UnityEngine.Object.Instantiate(
					tireSmoke,
					transform.position + plane.tireOffset[1] * transform.up + plane.tireOffset[2] * transform.forward,
					transform.rotation);
				o.transform.parent = transform;
			}
			grounded = true;
		}
		if (!(susPosition[0] + susPosition[1] <= -0.0001f))
		{
			grounded = false;
		}
	}


	public virtual void FixedUpdate()
	{
		int num;
		num = 0;
		if (plane.gearState == 2)
		{
			num = 0;
			for (; num < wCollider.Length; num++)
			{
				if (wCollider[num].gameObject.layer == 2)
				{
					wCollider[num].gameObject.layer = 10;
				}
			}
		}
		else
		{
			num = 0;
			for (; num < wCollider.Length; num++)
			{
				if (wCollider[num].gameObject.layer == 10)
				{
					wCollider[num].gameObject.layer = 2;
				}
			}
		}
	}
}
