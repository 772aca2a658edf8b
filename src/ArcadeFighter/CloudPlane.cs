/*
 * Fades a cloud layer by its vertical distance from the camera, writing the alpha into the
 * material's _TintColor every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class CloudPlane : MonoBehaviour
{
	public Transform target;
	public Material cloudMat;
	public Color cloudColor;
	
	private float cloudStrenth;
	
    public virtual void Start ()
    {
		target = ( (Camera) UnityEngine.Object.FindObjectOfType(typeof(Camera)) ).transform;
    }
	
    public virtual void Update ()
    {
		cloudStrenth = Mathf.Abs(target.position.y - transform.position.y) * 0.0006f;
		// Alpha spans 0 to 0.25. A 300-unit gap gives 0.18, minus 0.1 is 0.08; gaps under about
		// 167 units give 0.
		cloudStrenth = Mathf.Clamp(cloudStrenth, 0.1f, 0.35f) - 0.1f;
		
		cloudColor.a = cloudStrenth;
		cloudMat.SetColor("_TintColor", cloudColor);
    }
	
	public virtual void Main ()
	{
	}
	
}
