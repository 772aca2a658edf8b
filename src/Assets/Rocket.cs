using UnityEngine;
[System.Serializable]
//similar to Bomb.cs with thrust and a shorter lifetime, no radius
public class Rocket : MonoBehaviour {
	public int strength=100;
	public GameObject explosion;
	public GameObject waterSplash;
	public Vector3 addForce; //rocket thrust
    public int timecount = 0;
	public RaycastHit hit ;
	public Target damage;
	public int state=0; //0 for flying -> 1 for hit and waiting to be destroyed
	public SphereCollider Bcollider;
	public GameObject thisExplosion;
	public Transform flare;
	public Transform GameCam;
	public Target self;

	public virtual void  Start (){
		// Uses whichever Camera FindObjectOfType returns. The flare is only turned while one
		// exists.
		GameCam = ((Camera)FindObjectOfType(typeof(Camera))).transform;
	}
	public virtual void FixedUpdate () {
		if(GameCam){
			flare.LookAt(GameCam, Vector3.up); //flare billboard
		}
		if(state==0){//flying, use relative direction force
			// VelocityChange ignores mass and adds addForce, in local axes, to the velocity every
			// step, so the rocket keeps accelerating.
			GetComponent<Rigidbody>(). AddRelativeForce (addForce, ForceMode.VelocityChange); // add "rocket" force
			timecount ++;
			// Destroy is deferred to the end of the frame, so the hit test below still runs on
			// this step.
			if(timecount>120){ //destroy after a while if not hit
				Destroy(gameObject, 0);
			}
			// Looks 30 units along the nose, not along the velocity.
			if(Physics.Raycast (transform.position, transform.forward, out hit, 30f, 1552) ){//if hit something
				if (hit.transform.tag == "water"){ //water splash
					thisExplosion = Instantiate(waterSplash, hit.point, Quaternion.identity) as GameObject;
	            }
				else { //ground explosion
					thisExplosion = Instantiate(explosion, hit.point, Quaternion.identity) as GameObject;
				}
				GetComponent<Rigidbody>().velocity=Vector3.zero; //stop and waiting for explosion, also stop bounce interact with water or ground or carrierdeck
		        transform.position=hit.point; //hover on top of water or ground
				Bcollider.enabled = true; //activate the collider to interact with plane or static targetship
			    state=1;
			}
		}else if(state==1){ //let the visual effect play for a while, then remove the rocket
				Destroy(thisExplosion, 2.0f);
				Destroy(gameObject);
		}
	}
    public virtual void OnTriggerEnter(Collider other){ //apply damage to the attached target component
		// There is no per-target list here, so Hit runs once for each entering collider.
		damage =(Target)other.GetComponent(typeof(Target));
		if(damage==null && other.transform.parent!=null){//otherwise look for the target on the parent
			damage =(Target)other.transform.parent.GetComponent(typeof(Target));
		}
		if(damage!=null){
            damage.Hit(strength, self);		
		}
	}
}
