/*
 * Drives a dropped torpedo: it falls until it enters a trigger tagged water, then runs flat along
 * the surface under its own force and levelling torque, and explodes on the first other trigger it
 * enters, damaging any Target found there or on its parent. When the dropping Target is the
 * player, Start hands the camera to the torpedo, and it removes itself after 900 fixed steps.
 */
using UnityEngine;

//code similar to Bomb.cs
[System.Serializable]
public class Torpedo : MonoBehaviour {
	public int strength=500;
	public GameObject explosion;
	private GameObject thisExplosion;
	public GameObject splash;
	public Vector3 wpv=Vector3.zero;
	public Target damage;
	public bool inWater=false;
	public Vector3 addForce=Vector3.zero;
	private int timecount;
	public Transform shadow; //visual trajectory/location indicator for trace on water
    private Vector3 levelTorq=Vector3.zero;
	public Target self;
	
    public virtual void Start()
    {
        // self must be set before Start runs, since its GCtrl is read here.
        if (self == self.GCtrl.player)
        {
            self.GCtrl.GameCam.bomb = transform;
            self.GCtrl.GameCam.CamSet = false;
            self.GCtrl.GameCam.TargetCamCount = 8f;
        }
    }
    public virtual void Update()
    {
    }
	public virtual void FixedUpdate () {
	    timecount ++;
	    if(timecount >900){
	        Destroy(gameObject);
	    }
		if(inWater) //apply force when inside water
        {
			// Pulls the torpedo back toward height zero in proportion to its offset, e.g. at y = 2
			// each step adds a local velocity change of -0.2.
			addForce.y=-0.1f*transform.position.y;
            levelTorq = Vector3.Cross(transform.up, Vector3.up);
            GetComponent<Rigidbody>().AddRelativeForce(addForce, ForceMode.VelocityChange);
            GetComponent<Rigidbody>().AddTorque(levelTorq * GetComponent<Rigidbody>().mass);
			shadow.position=transform.position;
            shadow.position = new Vector3(shadow.position.x, 0, shadow.position.z);
            shadow.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
		}	
	}
	
	public virtual void OnTriggerEnter(Collider other){
        
		if(other.tag=="water")
        {
			// Zeroing the height and vertical speed here snaps the torpedo onto the surface, so
			// the in-water forces start from level.
			if(!inWater)//only once, when entering the water
            {
				inWater=true;
				transform.position= new Vector3(transform.position.x,0,transform.position.z);
                GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0, GetComponent<Rigidbody>().velocity.z);
                GetComponent<Rigidbody>().drag=2f; //slow down inside water
                GetComponent<Rigidbody>().angularDrag=2f;
				((MeshRenderer)shadow.GetComponent(typeof(MeshRenderer))).enabled=true; //show shadow
				shadow.position= new Vector3(shadow.position.x,0,shadow.position.z);
				if(splash!=null)
                {
					wpv=transform.position; //splash visual effect
					wpv.y=0;
					Instantiate(splash,wpv,Quaternion.identity);
				}	
			}	
		}
        else
        {  //damage the target that was hit
			damage =(Target)other.GetComponent(typeof(Target));
			if(damage==null && other.transform.parent!=null){
				damage =(Target)other.transform.parent.GetComponent(typeof(Target));
			}
			if(damage!=null)
            {	
                // Returning here also skips the explosion, so the torpedo keeps running through
                // its dropper's colliders.
                if(damage==self)
                {
                    return;
                }
                damage.Hit(strength, self);			
            }
            //visual explosion on current position, torpedo disappears
            thisExplosion=Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;	
			Destroy(thisExplosion, 2.0f);
			Destroy(gameObject);
		}
	}

}
