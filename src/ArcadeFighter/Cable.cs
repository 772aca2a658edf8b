/*
 * Stretches a cable mesh toward an airplane's hook. A trigger contact picks the airplane and its
 * Hook. Each frame, two vertices are then shifted by the hook's local position until the airplane
 * stops reporting isHooked, and the mesh snaps back.
 */
using System;
using UnityEngine;

[Serializable]
public class Cable : MonoBehaviour
{
	public Transform target;
	public Airplane player;
	
	public Vector3 bmax;
	
	private Vector3 target_pos;
	private Vector3 v1_pos;
	private Vector3 v3_pos;
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] normals;


    public virtual void Start ()
    {
		mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		vertices = mesh.vertices;
		normals = mesh.normals;
		// Resting positions of the two moving ends; each frame they are added to the hook offset,
		// and they are restored on release.
		v1_pos = vertices[1];
		v3_pos = vertices[3];
		bmax = mesh.bounds.center;
		bmax.x = -60;
		Bounds bounds = mesh.bounds;
		bounds.center = bmax;
		mesh.bounds = bounds;
    }
	
    public virtual void Update ()
    {
		if(target==null) return;
		target_pos=transform.InverseTransformPoint(target.position);
		vertices[1] = v1_pos+target_pos;
		vertices[3] = v3_pos+target_pos;
		mesh.vertices=vertices;
		if(!player.isHooked){
			target=null;
			vertices[1]=v1_pos;
			vertices[3]=v3_pos;
			mesh.vertices=vertices;
		} 
    }

	
	void OnTriggerEnter (Collider other)
	{
		player=(Airplane)other.transform.parent.GetComponent(typeof(Airplane));
		target=player.Hook;
	}
	
	public virtual void Main ()
	{
	}
	
}
