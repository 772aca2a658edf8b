/*
 * Sets the object's local rotation from the device gyroscope every frame. The gyroscope is enabled
 * on Awake with an update interval of about 75 Hz. Its attitude is applied with y and z swapped
 * and w negated.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class VRCam : MonoBehaviour
{
	public VRCam()
	{
	}
	public virtual void Awake()
	{
		Input.gyro.enabled = true;
		Input.gyro.updateInterval = 0.0133f;
	}


	public virtual void Update()
	{
		transform.localRotation = VRCam.GyroToUnity(Input.gyro.attitude);
	}


	private static Quaternion GyroToUnity(Quaternion q)
	{
		return new Quaternion(q.x, q.z, q.y, -q.w);
	}


	public virtual void OnGUI()
	{
	}
}
