/*
 * Pushes a Rigidbody forward every physics step and turns it toward a target Transform or, when
 * there is no target, along a looping path of mesh vertices. Start caches the vertex count that
 * CircleIndex wraps against, and AICenter turns a vertex into a position. Once isDead is set, the
 * class only lowers drag, and an optional shadow follows the body.
 */
using System;
using UnityEngine;

[Serializable]
public class Train : Target
{
    public Vector3 relativeSpeed;
    public float speed;
    public float steer;
    public float sine;
    public Transform shadow;
    public Transform target;
    private Vector3 levelTorq;
    private Vector3 wpv;
    private int AI_count;
    public Mesh AI_mesh;
    public int AI_index;

    public Train ()
    {
        relativeSpeed = Vector3.zero;
        steer = 1f;
        levelTorq = Vector3.zero;
    }

	public virtual void Start ()
    {
        if (this.AI_mesh != null){
            AI_count = AI_mesh.vertexCount;
        }
    }
    public virtual void Update ()
    {
    }
    public virtual void FixedUpdate ()
    {
        if (isDead){
            gameObject.GetComponent<Rigidbody>().drag = 0.1f;
            gameObject.GetComponent<Rigidbody>().angularDrag = 0.1f;
        } else{
            // The force below is the negated local velocity with y zeroed and z set to -speed,
            // giving (-vx, 0, speed). It cancels sideways slip and adds speed forward every step;
            // for example, vx = 3 yields -3 sideways.
            this.relativeSpeed = this.transform.InverseTransformDirection(gameObject.GetComponent<Rigidbody>().velocity);
            this.relativeSpeed.y = 0;
            this.relativeSpeed.z = -speed;
            gameObject.GetComponent<Rigidbody>().AddRelativeForce(-relativeSpeed, ForceMode.Acceleration);
            // steer
            if (this.target != null){
                wpv = target.position - this.transform.position;
                wpv.Normalize    ();
                gameObject.GetComponent<Rigidbody>().AddTorque(Vector3.Cross(this.transform.forward, wpv)*gameObject.GetComponent<Rigidbody>().mass);
            } else if(this.AI_mesh != null){
				// Distance is checked before normalising, and within 20 units the index advances,
				// wrapping count-1 to 0. The torque is the cross product of forward and direction,
				// scaled by steer and mass.
				wpv = AICenter(CircleIndex(AI_index, this.AI_count)) - this.transform.position;
                if (wpv.magnitude <= 20){
                    AI_index = CircleIndex((AI_index + 1), this.AI_count);
                }
                wpv.Normalize();
                gameObject.GetComponent<Rigidbody>().AddTorque(Vector3.Cross(this.transform.forward, wpv)*steer*gameObject.GetComponent<Rigidbody>().mass);
            }
        }

        if (this.shadow != null){
            shadow.position = this.transform.position;
            float shadowHeight = 0.2f;
            Vector3 shadowPosition = shadow.position;
            shadowPosition.y = shadowHeight;
            shadow.position = shadowPosition;
            shadow.rotation = Quaternion.LookRotation(Vector3.up, this.transform.forward);
        }
    }
	/// <summary>
	/// Wraps by one count only, so it is correct for -count through 2*count-1. With count 10, an
	/// index of 10 gives 0 and -1 gives 9.
	/// </summary>
	public virtual int CircleIndex (int index, int count)
    {
        if (index > count - 1){
            return index - count;
        } else if( index < 0){
            return index + count;
        } else{
            return index;
        }
    }
	/// <summary>
	/// Maps vertex (x, y, z) to (-x, z, y) and returns it unchanged by any transform, so it is
	/// compared directly with world positions.
	/// </summary>
	public virtual Vector3 AICenter (int index)
    {
        Vector3 Center = default(Vector3);
        Vector3 vertex = AI_mesh.vertices[index];
        Center.x = -vertex.x;
        Center.y = vertex.z;
        Center.z = vertex.y;
        return Center;
    }
    public virtual Vector3 AIDirection (int index)
    {
        // For index 0, the previous point becomes count-1 through CircleIndex.
        Vector3 Dir = this.AICenter(this.CircleIndex(index, this.AI_count)) - this.AICenter(this.CircleIndex((index - 1), this.AI_count));
        Dir.Normalize();
        return Dir;
    }
    public virtual void Main ()
    {
    }
}
