/*
 * Holds fog, ambient, global color and cubemap settings that WaveCamera applies in its Awake, and
 * keeps this object on the position of the first Camera found at start.
 */
using UnityEngine;

[System.Serializable]
public class Sky : MonoBehaviour {
	
	
	public Transform target;
	
	public Color fogColor = new Color( 0.676f, 0.754f, 0.848f, 1);
	public FogMode fogMode = FogMode.Exponential;
	public float fogDensity = 0.0001f;
	public Color ambientLight = new Color( 0.435f, 0.478f, 0.498f, 1);
	public Color globalColor = new Color( 1,1,1,1);
	public Cubemap cubeMap;
	public Cubemap fogMap;
	
	public virtual void Start () {
		target = ((Camera)Object.FindObjectOfType(typeof(Camera))).transform;
	}

	public virtual void Update () {
		this.transform.position= target.position;
	}
	
	public virtual void Main () {}
}
