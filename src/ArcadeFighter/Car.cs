/*
 * Drives a physics vehicle target. Start launches it forward, and each physics step removes
 * sideways slip, pushes it forward and steers it. Steering follows, in priority order, a followed
 * transform, the next vertex of a path mesh, or a sine wobble. A ground raycast keeps an optional
 * shadow beneath it, and hard collisions call Explode.
 */
using System;
using UnityEngine;

[Serializable]
public class Car : Target
{
	public Vector3 relativeSpeed;
	public float speed;
	public float steer;
	public float sine;
	public Transform shadow;
	
	public Transform target;
	
	private Vector3 levelTorq;
	private Vector3 wpv;
	private RaycastHit hit;
	
	private int AI_count;
	public Mesh AI_mesh;
	public int AI_index;
	
	public Car()
	{
		relativeSpeed = Vector3.zero;
		steer = 1;
		levelTorq = Vector3.zero;
	}
	
	public override void Start ()
	{
		if(AI_mesh!=null) AI_count = AI_mesh.vertexCount;
		GetComponent<Rigidbody>().velocity=speed*40*transform.forward;
		if(XAudio==null){
			XAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
			XAudio.rolloffMode = AudioRolloffMode.Linear;
			XAudio.maxDistance = 1000;
			XAudio.loop = false;
			XAudio.playOnAwake = false;
			XAudio.volume = 0.4f;
			XAudio.spatialBlend = 1;
		}
		XAudio.clip=H;
	}
	
	public override void FixedUpdate ()
	{
		if(isDead) {
			GetComponent<Rigidbody>().drag = 0.2f;
			GetComponent<Rigidbody>().angularDrag = 0.1f;
		} else {
			relativeSpeed=transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
			relativeSpeed.y=0;
			// In local space, x velocity is cancelled and exactly speed is added along z each step
			// as a velocity change. Vertical velocity is left untouched.
			relativeSpeed.z=-speed;
			
			GetComponent<Rigidbody>().AddRelativeForce(-relativeSpeed, ForceMode.VelocityChange);
			
			if(target!=null){
				wpv = target.position - transform.position;
				wpv.Normalize();
				// The cross product turns forward toward wpv, with strength growing with the sine
				// of the angle between them, and the torque is scaled by mass.
				GetComponent<Rigidbody>().AddTorque( Vector3.Cross(transform.forward, wpv)
					* GetComponent<Rigidbody>().mass );
			} else if(AI_mesh!=null) {
				wpv=AICenter(CircleIndex(AI_index,AI_count)) - transform.position;
				// A waypoint closer than 20 units counts as reached, and the index wraps, so the
				// path loops.
				if(wpv.magnitude<20) AI_index = CircleIndex(AI_index+1,AI_count);
				wpv.Normalize();
				GetComponent<Rigidbody>().AddTorque( Vector3.Cross(transform.forward, wpv) * steer
					* GetComponent<Rigidbody>().mass );
			} else { 
				GetComponent<Rigidbody>().AddTorque(
				(Mathf.Sin(0.03f*GCtrl.frame_i)*sine+steer) * GetComponent<Rigidbody>().mass * transform.up);
			}
		}
		if(shadow!=null){
			shadow.position=transform.position;
			// Rays look 20 units down on layers 4 and 9 only; with no hit, the shadow is dropped
			// 20 units below the car.
			if(Physics.Raycast(transform.position, -Vector3.up, out hit, 20f, 1<<4|1<<9)){
				Vector3 shadowPos = shadow.position;
				shadowPos.y = hit.point.y;
				shadow.position = shadowPos;
			} else {
				Vector3 shadowPos = shadow.position;
				shadowPos.y -= 20f;
				shadow.position = shadowPos;
			}
			shadow.rotation = Quaternion.LookRotation(Vector3.up, transform.forward);
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if(isDead) return;
		// A collision destroys the car if it is fast overall or has more than 15 units of speed
		// along the first contact normal.
		if(collision.relativeVelocity.magnitude>60 || Vector3.Dot(collision.relativeVelocity, collision.contacts[0].normal)>15) {
			Explode();
		}
	}
	
	
	public override int CircleIndex (int index, int count)
	{
		// Wraps by a single count only: with count 5, index 5 gives 0 and -1 gives 4, but 10
		// returns 5.
		return index<=count-1?index>=0?index:index+count:index-count;
	}
	
	public override Vector3 AICenter (int index)
	{
		Vector3 center=default(Vector3);
		
		Vector3 vertex = AI_mesh.vertices[index];
		// Path vertices are remapped as (-x, z, y) before they are used as world targets.
		center.x=-vertex.x;
		center.y=vertex.z;
		center.z=vertex.y;
		return center;
	}
	
	public override Vector3 AIDirection (int index)
	{
		Vector3 direction = AICenter(CircleIndex(index,AI_count))-transform.position;
		direction.Normalize();
		return direction;
	}
	
	public virtual void Main ()
	{
	}
	
}
