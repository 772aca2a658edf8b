/*
 * Each physics step grows the ripple mesh and fades its vertex colors, and the object destroys
 * itself after two seconds.
 */
using UnityEngine;


[System.Serializable]
public class Ripple : MonoBehaviour
{
	public Transform ripple;

	public Vector3 scale;

	public float alpha;

	public Mesh mesh;

	public Color[] colors;

	public Ripple()
	{
		alpha = 2f;
	}

	public virtual void Start()
	{
		scale = Vector3.one * 0.15f;
		mesh = ((MeshFilter)ripple.GetComponent(typeof(MeshFilter))).mesh;
		colors = mesh.colors;
		Object.Destroy(gameObject, 2f);
	}

	public virtual void FixedUpdate()
	{
		ripple.localScale += scale;
		int i = 0;
		for (;i < colors.Length; i++)
		{
			colors[i].a = alpha;
		}
		mesh.colors = colors;
		// Alpha starts at 2 and loses 5% each step, halving about every 14 steps.
		alpha *= 0.95f;
	}
}
