/*
 * Animates a UI element with one sine wave, chosen by priority: rotate about z, pulse an Image's
 * alpha, or oscillate the position along moveDir around its start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FingerMove : MonoBehaviour
{
	private Vector3 orgPos;
	public bool isRotate;
	public bool isBlink;
	public Vector3 moveDir;
	public float freq;
	public float mag;
	public float phase;
	
    public virtual void Start ()
    {
		orgPos = transform.localPosition;
    }
	
    public virtual void Update ()
    {
		if(isRotate){
			Vector3 angles = transform.eulerAngles;
			// 6.28 approximates 2π, so freq is in cycles per second and phase is a fraction of a
			// cycle.
			angles.z = mag * Mathf.Sin(6.28f*(freq*Time.time + phase));
			transform.eulerAngles = angles;
		} else if(isBlink) {
			Color color = ((Image)transform.GetComponent(typeof(Image))).color;
			// Alpha swings between 0.1 and 1.1, centred on 0.6.
			color.a=0.6f+0.5f*Mathf.Sin(6.28f*(freq*Time.time + phase));
			((Image)transform.GetComponent(typeof(Image))).color = color;
		} else {
			transform.localPosition = orgPos + moveDir * mag * Mathf.Sin(6.28f*(freq*Time.time + phase));
		}
    }
	
	public virtual void Main ()
	{
	}
	
}
