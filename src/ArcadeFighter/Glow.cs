/*
 * A fading glow that turns to face the camera. Start dims the vertex colors to 60%, then each
 * physics step multiplies them by 0.7, alpha included.
 */
using System;
using UnityEngine;

[Serializable]
public class Glow : MonoBehaviour
{
	public Transform GameCam;
	public Vector3 scale;
	public float alpha;
	public Mesh mesh;
	public Color[] colors;
	
	public int i;
	
	public Glow()
	{
		alpha=2;
	}
	
	public virtual void Start ()
	{
		GameCam = ((Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera))).transform;
		
		if(GameCam){
			transform.LookAt(GameCam, Vector3.up);
		}
		scale = Vector3.one * 1f;
		
		
		mesh=((MeshFilter)transform.GetComponent(typeof(MeshFilter))).mesh;
		colors=mesh.colors;
		for(i=0;i<colors.Length;i++) colors[i]=colors[i]*0.6f;
		mesh.colors=colors;
	}

	public virtual void FixedUpdate ()
	{
		// The fade is geometric: after 10 steps the colors are 0.6 × 0.7^10, about 1.7% of the
		// original.
		for(i=0;i<colors.Length;i++) colors[i]=colors[i]*0.7f;
		mesh.colors=colors;
		
		if(GameCam){
			transform.LookAt(GameCam, Vector3.up);
		}
	}
	
	public virtual void Main ()
	{
	}
}
