/*
 * Moves the bump map's texture offset around a circle of radius 0.1, one loop about every 12.6
 * seconds of fixed time.
 */
using UnityEngine;


[System.Serializable]
public class Sea : MonoBehaviour
{
	public float scrollSpeed1;

	public float scrollSpeed2;

	private float offset1;

	private float offset2;

	public Sea()
	{
		scrollSpeed1 = 1f;
		scrollSpeed2 = 1f;
	}

	public virtual void FixedUpdate()
	{
		offset1 = 0.1f * Mathf.Sin(0.5f * Time.fixedTime);
		offset2 = 0.1f * Mathf.Cos(0.5f * Time.fixedTime);
		GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", new Vector2(offset1, offset2));
	}
}
