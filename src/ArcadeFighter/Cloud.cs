/*
 * Billboards clouds: every frame, each child of this object is rotated to face opposite the
 * forward of the first Camera found at Start, so all children share one rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class Cloud : MonoBehaviour
{
	public Transform cloud;
	public Transform GameCam;
	
	private int i;
	private Quaternion toQ;
	
    public virtual void Start ()
    {
		GameCam = ( (Camera) UnityEngine.Object.FindObjectOfType(typeof(Camera)) ).transform;
    }
	
    public virtual void Update ()
    {		
		toQ = Quaternion.LookRotation(-GameCam.forward);
		
		for (i=0; i<transform.childCount; i=i+1) {
			cloud=transform.GetChild(i);
			cloud.rotation=toQ;
		}			
    }
	
	public virtual void Main ()
	{
	}
}
