/*
 * Rotates every child of this object to face against the camera's view direction. This happens
 * each FixedUpdate, and also in Update whenever CamChange is set.
 */
using System;
using UnityEngine;

[Serializable]
public class Trees : MonoBehaviour
{
    public Transform[] trees;
    public CameraControl GameCam;
    private int i;
    private Quaternion toQ;

	public virtual void Start ()
    {
        // Both the camera and the child list are looked up once here, so children added later are
        // not rotated.
        GameCam = UnityEngine.Object.FindObjectOfType<CameraControl>();
        trees = new Transform[this.transform.childCount];
        for (i = 0; i < this.transform.childCount; i++){
            trees[i] = this.transform.GetChild(i);
        }
    }
    public virtual void Update ()
    {
        if (GameCam.CamChange){
            toQ = Quaternion.LookRotation(-this.GameCam.transform.forward, Vector3.up);
            for (i = 0; i < trees.Length; i++){
                trees[i].rotation = toQ;
            }
        }
    }
    public virtual void FixedUpdate ()
    {
        toQ = Quaternion.LookRotation(-this.GameCam.transform.forward, Vector3.up);
        for (i = 0; i < trees.Length; i++){
            trees[i].rotation = toQ;
        }
    }
    public virtual void Main ()
    {
    }
}
