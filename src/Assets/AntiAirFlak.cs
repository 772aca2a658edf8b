/*
 * Spawns decorative flak bursts at random points around this object, each removed after about ten
 * seconds, on a Perlin-noise countdown in fixed steps.
 */
using UnityEngine;

[System.Serializable]
public class AntiAirFlak : MonoBehaviour {
	public GameObject explosion;
	private GameObject thisExplosion;
	private Vector3 pos;
	private int randCount;

    public float cc;
	public virtual void Start () {
		randCount=(int)(Mathf.PerlinNoise(Time.fixedTime,0)*55+5); 
	}
	public virtual void FixedUpdate () {
        if(randCount == 0)
        {
			pos = transform.position + Vector3.Scale(Random.insideUnitSphere,new Vector3(400,100,400)); //auto shooting AAA within a 400x100x400 ellipsoid volume
            thisExplosion = Instantiate(explosion, pos, Quaternion.identity) as GameObject;
            Destroy(thisExplosion,10.1f);
            cc = Mathf.PerlinNoise(Time.fixedTime*31.42f,43);
            // cc lies roughly in 0..1, so the next wait is about 10 to 60 fixed steps, e.g. cc 0.5
            // gives 35.
            randCount = (int)(cc*50 + 10);
        }
        randCount--;
    }
}
