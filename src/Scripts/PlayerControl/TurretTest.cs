/*
 * Steers the object's local pitch and yaw from keyboard axes in the editor or from device tilt
 * elsewhere, keeping both within limits. FixedUpdate smooths the input into joystick and advances
 * the angles from lastEuler. It then clamps the angles and sets the Rigidbody's angular velocity
 * for the axes that were not clamped. Finally it removes roll against the parent's up and stores
 * the angles for the next step. FixedUpdate_BAK is a torque-driven variant, and OnGUI shows the
 * local angles.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class TurretTest : MonoBehaviour
{
	public Vector3 joystick;
	private Vector3 temp_acc;
	public float limitUp;
	public float limitDown;
	public float limitLeft;
	public float limitRight;
	public float turnRate;
	public Vector3 lastEuler;
	public Airplane enemy;
	public TurretTest()
	{
		joystick = Vector3.zero;
		temp_acc = Vector3.zero;
		// Pitch limits are Euler degrees that wrap at 360: 300 allows up to 60 degrees nose up and
		// 60 allows 60 degrees nose down. Yaw is kept between 10 and 170.
		limitUp = 300f;
		limitDown = 60f;
		limitLeft = 10f;
		limitRight = 170f;
		turnRate = 1f;
		lastEuler = Vector3.zero;
	}


	public virtual void Start()
	{
		lastEuler = transform.localEulerAngles;
	}


	public virtual void FixedUpdate()
	{
		Vector3 yaw = new Vector3(0f, joystick.x, 0f);
		Vector3 pitch = new Vector3(joystick.y, 0f, 0f);
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			temp_acc.x = 0.5f * Input.GetAxis("Horizontal");
			temp_acc.y = 0.5f * Input.GetAxis("Vertical");
			temp_acc.z = 0.25f * Input.GetAxis("Rudder");
			// Each step moves joystick 60% of the way toward the new input, which smooths it.
			joystick += 0.6f * (temp_acc - joystick);
		}
		else
		{
			temp_acc = Input.acceleration;
			// Pitch input is half the difference between device y and z acceleration. Both axes
			// then pass through a signed power curve of 1.4, where 0.5 becomes about 0.38, and are
			// scaled by 1.8.
			temp_acc.y = 0.5f * (Input.acceleration.y - Input.acceleration.z);
			if (!(temp_acc.x <= 0f))
			{
				temp_acc.x = Mathf.Pow(temp_acc.x, 1.4f);
			}
			else
			{
				temp_acc.x = -Mathf.Pow(-temp_acc.x, 1.4f);
			}
			if (!(temp_acc.y <= 0f))
			{
				temp_acc.y = Mathf.Pow(temp_acc.y, 1.4f);
			}
			else
			{
				temp_acc.y = -Mathf.Pow(-temp_acc.y, 1.4f);
			}
			temp_acc *= 1.8f;
			joystick += 0.6f * (temp_acc - joystick);
			joystick.z = 0.5f * joystick.x;
		}
		// Angles are integrated from lastEuler, so the value stored on the previous step drives
		// this one. For example, joystick y 0.5 at turnRate 1 adds about 0.96 degrees of pitch.
		transform.localEulerAngles = lastEuler + 1.911f * turnRate * new Vector3(joystick.y, joystick.x, 0f);
		Vector3 localEulerAngles = transform.localEulerAngles;
		// Only the 270–360 band is tested against limitUp and only 0–90 against limitDown, so a
		// wrapped angle is clamped on the correct side. A clamped axis also zeroes its
		// angular-velocity term.
		if (localEulerAngles.x > 270f && localEulerAngles.x < limitUp)
		{
			localEulerAngles.x = limitUp;
			transform.localEulerAngles = localEulerAngles;
			pitch = Vector3.zero;
		}
		else if (localEulerAngles.x < 90f && localEulerAngles.x > limitDown)
		{
			localEulerAngles.x = limitDown;
			transform.localEulerAngles = localEulerAngles;
			pitch = Vector3.zero;
		}
		localEulerAngles = transform.localEulerAngles;
		if (localEulerAngles.y < limitLeft)
		{
			localEulerAngles.y = limitLeft;
			transform.localEulerAngles = localEulerAngles;
			yaw = Vector3.zero;
		}
		else if (localEulerAngles.y > limitRight)
		{
			localEulerAngles.y = limitRight;
			transform.localEulerAngles = localEulerAngles;
			yaw = Vector3.zero;
		}
		// Yaw is taken in the parent's frame when a parent exists, and pitch in the object's own
		// frame.
		GetComponent<Rigidbody>().angularVelocity = turnRate * ((transform.parent ? transform.parent.TransformDirection(yaw) : yaw) + transform.TransformDirection(pitch));
		// Rebuilding the rotation from forward and an up vector removes any roll that the two
		// rotations accumulated.
		if (transform.parent)
		{
			transform.rotation = Quaternion.LookRotation(transform.forward, transform.parent.up);
		}
		else
		{
			transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
		}
		lastEuler = transform.localEulerAngles;
	}


	/// <summary>
	/// A keyboard-only variant with a slower 0.3 filter. It applies pitch as relative torque and
	/// damps yaw, and snaps pitch to 300 degrees whenever it falls between 270 and 300.
	/// </summary>
	public virtual void FixedUpdate_BAK()
	{
		temp_acc.x = 0.5f * Input.GetAxis("Horizontal");
		temp_acc.y = 0.5f * Input.GetAxis("Vertical");
		temp_acc.z = 0.25f * Input.GetAxis("Rudder");
		joystick += 0.3f * (temp_acc - joystick);
		transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
		Vector3 torque = 0.3f * new Vector3(joystick.y, 0f, 0f);
		GetComponent<Rigidbody>().AddRelativeTorque(torque * GetComponent<Rigidbody>().mass);
		torque = 0.3f * new Vector3(0f, joystick.x, 0f);
		torque -= 0.1f * GetComponent<Rigidbody>().angularVelocity;
		if (!(transform.rotation.eulerAngles.x <= 270f))
		{
			if (!(transform.rotation.eulerAngles.x >= 300f))
			{
				Quaternion rotation = transform.rotation;
				Vector3 eulerAngles = rotation.eulerAngles;
				eulerAngles.x = 300f;
				rotation.eulerAngles = eulerAngles;
				transform.rotation = rotation;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				torque = Vector3.zero;
			}
		}
		GetComponent<Rigidbody>().AddTorque(torque * GetComponent<Rigidbody>().mass);
	}


	public virtual void OnGUI()
	{
		GUILayout.Label(RuntimeServices.op_Addition("EulerAngles: ", transform.localEulerAngles));
	}
}
