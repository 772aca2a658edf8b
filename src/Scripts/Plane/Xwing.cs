/*
 * Runs the per-physics-step flight model of an aircraft on top of Airplane's shared state.
 * FixedUpdate reads input through UpdateControl and advances gear transitions. It builds a local
 * acceleration and a world torque whose scale depends on speed, gear state and ground contact, and
 * applies both to the Rigidbody. Afterwards it handles the hook pull, death below y 0, finishing
 * gear animations, gun and secondary-weapon firing, trail alpha and engine pitch. Gear states 1
 * and 2 are settled values; -1 and -2 mark transitions still in progress.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class Xwing : Airplane
{
	public int gun_i;
	public Xwing()
	{
	}


	public override void FixedUpdate()
	{
		// Menu instances skip all physics, input and firing.
		if (isMenu)
		{
			return;
		}
		//**********************************	MAIN CONTROL		*********************************//
		UpdateControl();
		//*****************************	IMPORTANT STATE SETUP	******************************//
		if (isDead)
		{
			// A dead plane always has zero stick and throttle. Below y 0 its Rigidbody drag rises
			// to 10, and a dead AI plane below y -5 is destroyed.
			if (transform.position.y < -5 && isAI)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			if (transform.position.y < 0)
			{
				joystick = Vector3.zero;
				throttle = 0;
				GetComponent<Rigidbody>().drag = 10f;
				GetComponent<Rigidbody>().angularDrag = 0.5f;
			}
			else
			{
				joystick = Vector3.zero;
				throttle = 0;
			}
		}
		// gearMove is a one-shot request. From state 2 it plays Takeoff, moves to -1, enables the
		// first collision set and restores CoM. From state 1 it plays Land and moves to -2. In a
		// transitional state the request is simply dropped.
		if (gearMove)
		{
			if (gearState == 2)
			{
				anim.Play("Takeoff");
				gearState = -1;
				collisions[0].enabled = true;
				collisions[1].enabled = false;
				GetComponent<Rigidbody>().centerOfMass = CoM;
			}
			else if (gearState == 1)
			{
				anim.Play("Land");
				gearState = -2;
			}

			gearMove = false;
		}
		// bulletCount cycles 0, 1, 2, so at most one bullet fires every third step.
		if (++bulletCount > 2)
		{
			bulletCount = 0;
		}
		relativeSpeed = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		// Forward speed is scaled by 1.94 and height by 3.28, and both are truncated to int.
		knots = (int)(1.94f * relativeSpeed.z);
		feet = (int)(transform.position.y * 3.28f);
		//*********************************	AERO FACTOR	******************************//
		aeroFactor = Mathf.Clamp01(aeroF_1 * (relativeSpeed.z - aeroF_2));
		//**********************************	ADD FORCE	*********************************//
		joystick.x = Mathf.Clamp(joystick.x, -0.5f, 0.5f);
		joystick.y = Mathf.Clamp(joystick.y, -0.5f, 0.5f);
		// The base force opposes local velocity, scaled by aeroF_3 and by aeroFactor. aeroFactor
		// is a 0..1 ramp of aeroF_1 times forward speed above aeroF_2; with 0.1 and 5 it is 0 at
		// speed 5 and 1 from speed 15.
		addForce = -aeroF_3 * aeroFactor * relativeSpeed;
		// In state 2, stick y pushes along z and throttle lifts straight up, opposed by vertical
		// velocity. In other states, throttle gives forward thrust and lift grows with aeroFactor.
		if (gearState == 2)
		{
			addForce.z = addForce.z + joystick.y;
			GetComponent<Rigidbody>().AddForce(Vector3.up * (aeroPower * throttle - 0.05f * GetComponent<Rigidbody>().velocity.y), ForceMode.Acceleration);
		}
		else
		{
			addForce.z = 2f * aeroPower * throttle;
			addForce.y = addForce.y + aeroFactor * aeroNoFlap;
		}
		// On the ground in state 2, sideways slip is damped. With zero throttle a small brake
		// applies, and it becomes proportional below forward speed 0.5 so the plane stops instead
		// of reversing.
		if (grounded && gearState == 2)
		{
			addForce.x = -0.9f * relativeSpeed.x;
			if (throttle == 0)
			{
				addForce.z = -0.05f;
				if (!(Mathf.Abs(relativeSpeed.z) >= 0.5f))
				{
					addForce.z = -1f * relativeSpeed.z;
				}
			}
		}
		//************************************	ADD TORQUE	********************************//
		if (!isDead)
		{
			// cross_ff grows with pitch away from level and cross_rr with bank. Scaled by
			// aeroLevelP and aeroLevelR, they give levelling torques.
			cross_fu = Vector3.Cross(Vector3.up, transform.forward);
			cross_ur = Vector3.Cross(cross_fu, Vector3.up);
			cross_ff = Vector3.Cross(transform.forward, cross_ur);
			cross_rr = Vector3.Cross(transform.right, cross_fu);
			if (gearState == 2)
			{
				// In state 2, pitch is halved and reversed, and yaw acts around world up at four
				// times strength.
				addTorq = -0.5f * aeroPitch * (joystick.y * transform.right);
				addTorq += 1f * aeroRow * (-joystick.x * transform.forward);
				addTorq += 4f * aeroYaw * joystick.x * Vector3.up;
				addTorq += 2f * (aeroLevelP * cross_ff + aeroLevelR * cross_rr);
			}
			else
			{
				addTorq = aeroPitch * (joystick.y * transform.right);
				addTorq += aeroRow * (-joystick.x * transform.forward);
				addTorq += aeroYaw * joystick.x * transform.up;
				addTorq += 2f * (aeroLevelP * cross_ff + aeroLevelR * cross_rr);
			}
		}
		else
		{
			gunOn = false;
			// A dead plane loses its guns and gets a torque that drops the nose while spinning
			// about the forward axis.
			addTorq = aeroDead * Vector3.Cross(-transform.forward, Vector3.up);
			addTorq -= 5f * aeroDead * transform.forward;
		}
		// Damping is added before scaling. In the air the whole torque fades with aeroFactor at
		// low speed; on the ground in state 2 it is cut to a tenth.
		addTorq -= aeroDrag * GetComponent<Rigidbody>().angularVelocity;
		if (gearState != 2)
		{
			addTorq *= aeroFactor;
		}
		else if (grounded)
		{
			addTorq *= 0.1f;
		}
		// This term is added after scaling and turns the nose toward the direction of travel.
		addTorq += 0.006f * Vector3.Cross(transform.forward, GetComponent<Rigidbody>().velocity);
		if (grounded)
		{
			// Ground steering yaws about world up, with strength capped at forward speed 10. Extra
			// damping resists spinning.
			addTorq += 0.1f * Mathf.Clamp(relativeSpeed.z, 0f, 10f) * joystick.x * Vector3.up;
			addTorq -= 1f * GetComponent<Rigidbody>().angularVelocity;
		}
		//*********************************	FORCE AND TORQUE	****************************//
		GetComponent<Rigidbody>().AddRelativeForce(addForce, ForceMode.Acceleration);
		// Torque is scaled by mass and aeroMult. The force uses Acceleration mode, so mass does
		// not change its effect.
		GetComponent<Rigidbody>().AddTorque(addTorq * aeroMult * GetComponent<Rigidbody>().mass);
		//***************************************	AIRHOOK	*************************************//

		if (isHooked)
		{
			// The hook pulls only while forward speed is between 0.5 and 50; outside that range
			// the hook releases.
			if (!(Mathf.Abs(relativeSpeed.z) <= 0.5f) && !(Mathf.Abs(relativeSpeed.z) >= 50f))
			{
				GetComponent<Rigidbody>().AddForceAtPosition((hookPos - Hook.position) * 0.02f, Hook.position, ForceMode.Acceleration);
			}
			else
			{
				isHooked = false;
			}
		}
		//********************************	BOTTOM UP CHECK		*********************************//
		if (transform.position.y < 0)
		{
			isDead = true;
		}

		// Player planes wait for the gear animation to stop before settling, while AI planes
		// settle on the next step. Settling into 2 switches to the second collision set and
		// CoMLand.
		if (!isAI)
		{
			if (!anim.isPlaying && gearState == -1)
			{
				gearState = 1;
			}
			else if (!anim.isPlaying && gearState == -2)
			{
				gearState = 2;
				collisions[0].enabled = false;
				collisions[1].enabled = true;
				GetComponent<Rigidbody>().centerOfMass = CoMLand;
			}
		}
		else
		{
			if (gearState == -1)
			{
				gearState = 1;
			}
			else if (gearState == -2)
			{
				gearState = 2;
				collisions[0].enabled = false;
				collisions[1].enabled = true;
				GetComponent<Rigidbody>().centerOfMass = CoMLand;
			}
		}
		// Gun audio starts and stops when gunOn changes. Starting resets bulletCount so the first
		// bullet fires on the same step.
		if (gunOn && !gunOnLast)
		{
			bulletCount = 0;
			GAudio.Play();
		}
		if (!gunOn && gunOnLast)
		{
			GAudio.Stop();
		}
		gunOnLast = gunOn;
		if (gunOn && bulletCount == 0)
		{
			// Bullets take the Gun muzzles in turn, wrapping back to index 0.
			iBullet = UnityEngine.Object.Instantiate<Bullet>(bullet, Gun[gun_i].position, transform.rotation);
			iBullet.strength = bStrength;
			iBullet.self = this;
			gun_i++;
			if (gun_i == Gun.Length)
			{
				gun_i = 0;
			}
		}
		// bombdrop is one-shot. sec_weapon 0, 1 and 2 spawn a bomb, a rocket or a torpedo, each
		// carrying the plane's velocity; other values spawn nothing.
		if (bombdrop)
		{
			if (sec_weapon == 0)
			{
				GameObject bombObj = UnityEngine.Object.Instantiate(
					bomb,
					transform.position + BombRack.y * transform.up + BombRack.z * transform.forward,
					transform.rotation);
				bombObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
				((Bomb)bombObj.GetComponent(typeof(Bomb))).self = this;
			}
			else if (sec_weapon == 1)
			{
				// Flipping the sign of RocketRack.x on each launch alternates rockets between the
				// two sides. Each rocket also starts one unit per second lower in vertical speed.
				RocketRack.x = RocketRack.x * -1;
				GameObject rocketObj = UnityEngine.Object.Instantiate(
					rocket,
					transform.position + RocketRack.x * transform.right + RocketRack.y * transform.up,
					transform.rotation);
				rocketObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity - Vector3.up;
				((Rocket)rocketObj.GetComponent(typeof(Rocket))).self = this;
			}
			else if (sec_weapon == 2)
			{
				GameObject torpedoObj = UnityEngine.Object.Instantiate(
					torpedo,
					transform.position + BombRack.y * transform.up + BombRack.z * transform.forward,
					transform.rotation);
				torpedoObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
				((Torpedo)torpedoObj.GetComponent(typeof(Torpedo))).self = this;
			}
			bombdrop = false;
		}
		if (trailMat != null)
		{
			if (isDead)
			{
				trailStrenth = 0;
			}
			else
			{
				// Trail alpha rises with angular speed times forward speed. For example, 1 rad/s
				// at speed 100 gives 100/70 - 0.7 ≈ 0.73.
				trailStrenth = Mathf.Clamp01(GetComponent<Rigidbody>().angularVelocity.magnitude * relativeSpeed.z / 70f - 0.7f);
			}
			Color color = trailMat.color;
			color.a = trailStrenth;
			trailMat.color = color;
		}

		// Engine pitch runs from 0.75 at zero throttle to 1.25 at throttle 1.
		EAudio.pitch = 0.75f + 0.5f * throttle;
	}
}
