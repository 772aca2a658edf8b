using UnityEngine;
//bullet destroys itself after certain period, use raycast for hit detection
[System.Serializable]
public class Bullet : MonoBehaviour {
	public int strength=10;
	public GameObject explosion;
	public GameObject waterSplash;
    public int timecount;
    public RaycastHit hit ;
    public Target target;
    public GameObject thisExplosion;
    public Target self;

    public virtual void Awake()
    {
        // AntiAir's lead formula divides distance by 1000 to match this speed.
        GetComponent<Rigidbody>().velocity = 1000*transform.forward;
	}
	public virtual void FixedUpdate () {
		timecount ++;
		// Destroyed on the 31st step. The ray below spans from 20 units behind to 10 units ahead.
		// At 1000 units/s and 0.015 s steps the bullet moves 15 units per step, so consecutive
		// rays overlap.
		if(timecount>30) //destroy self after traveling for a while, 0.015s per fixedUpdate call
        {
			Destroy (gameObject);
		}
		// Cast a ray along the flight path, starting a little behind the bullet
		if (Physics.Raycast((transform.position-20f*transform.forward), transform.forward, out hit, 30f, 1553)) 
        {
            // If it hits something...
            if(self == null || hit.collider.transform.parent != self.transform)//avoid self-hit
            {
                if (hit.transform.tag == "water"){ //when hit water, show a water splash instead of the spark
                    thisExplosion = Instantiate(waterSplash, hit.point, Quaternion.identity) as GameObject;
                    Destroy(thisExplosion, 1);//destroy splash after a while
                }
                else {
                    thisExplosion = Instantiate(explosion, hit.point, Quaternion.identity) as GameObject;
				}
                //use component type Target
                target =(Target)hit.transform.GetComponent(typeof(Target));
                if(target!=null)//apply damage to the hit target
                { target.Hit(strength, self); }
                // Any hit that passes the check ends the bullet, whether or not it has a Target.
                Destroy(gameObject);
			}
        }
	}
}
