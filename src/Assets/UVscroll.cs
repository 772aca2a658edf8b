/*
 * Scrolls the renderer's main texture offset by scrollSpeedU and scrollSpeedV per second, writing
 * the new offset every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class UVscroll : MonoBehaviour
{
    public float scrollSpeedU;
    public float scrollSpeedV;
    private float offsetU;
    private float offsetV;

	public UVscroll ()
    {
        scrollSpeedU = 1f;
        scrollSpeedV = 1f;
    }
    public virtual void Update ()
    {
        offsetU += scrollSpeedU * Time.deltaTime;
        // Subtracting 1 keeps the offset near 0 to 1; for example, 1.02 becomes 0.02.
        if (offsetU > 1){
            offsetU -= 1;
        }
        offsetV += scrollSpeedV * Time.deltaTime;
        if (offsetV > 1){
            offsetV -= 1;
        }
        gameObject.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetU, offsetV);
    }
    public virtual void Main ()
    {
    }
}
