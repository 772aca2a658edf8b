using UnityEngine;
/// <summary>
/// Serializable so a control record can be stored as a field.
/// </summary>
[System.Serializable]
public class PlaneControl //this class is put on each plane for player input or AI control
{
    public float throttle;
    public Vector3 joystick=Vector3.zero;
    public bool gearMove;
    public bool gunOn;
    public bool bombdrop;
    public int sec_weapon;
}
