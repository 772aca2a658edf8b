using UnityEngine;
[System.Serializable]
public class Bomb : MonoBehaviour {
	public int strength=500;
	public float radius=30.0f;
	public float duration=2.0f; //how long does the explosion visual effect last
	public GameObject explosion;
	public GameObject waterSplash;
    private GameObject thisExplosion;
	private Ray ray;
    private RaycastHit hit;	
    private int timecount;
    private Vector3 velocity;
    public Target damage;
	public int state=0;
	public SphereCollider Bcollider;
	public Target self;
    public Target [] targets;
    public int i;
    public virtual void Start()
    {
        // self must be assigned before Start. Only the player's bombs take over the camera.
        if(self==self.GCtrl.player) // handle active camera switching to bomb when bomb dropped by player
        {
            self.GCtrl.GameCam.bomb = transform;
            self.GCtrl.GameCam.CamSet = false;
            self.GCtrl.GameCam.TargetCamCount = 8f;
        }
        // Remembers up to four damaged targets, so a fifth distinct target in the blast gets no
        // damage.
        targets = new Target[4];
    }
    public virtual void FixedUpdate () {
      timecount ++;//auto destroy self after travelling for long or pausing at water surface forever
	  if(timecount >900)
        {
	    Destroy(gameObject);
	  }
	  if(state==0)//for first falling down process and when hit water or ground, reduce velocity
        {
			if(Physics.Raycast(transform.position, GetComponent<Rigidbody>().velocity, out hit, 10f, 1552)){//look ahead along the velocity for water or ground
                if (hit.transform.tag == "water"){ //water splash effect
                    thisExplosion = Instantiate(waterSplash, hit.point, Quaternion.identity) as GameObject;	
					velocity=GetComponent<Rigidbody>().velocity;
					// Example: velocity (120,-10,0) has a magnitude above 100 and y above -25. It
					// becomes (114,9.025,0) and the bomb stays in state 0.
					if(!(velocity.magnitude<=100f || velocity.y<=-25f))//skip off the water while fast and shallow, otherwise stay on water surface and detonate
                    {
						velocity*=0.95f;
						velocity.y*=-0.95f;
						GetComponent<Rigidbody>().velocity =velocity;
                        return;
					}
	            }
                else { //ground explosion
					thisExplosion = Instantiate(explosion, hit.point, Quaternion.identity) as GameObject;
				}
                GetComponent<Rigidbody>().velocity=Vector3.zero; //stop and waiting for explosion, also stop bounce interact with water or ground or carrierdeck
		        transform.position=hit.point; //hover on top of water or ground
				Bcollider.enabled = true; //activate the collider to damage targets within radius
                Bcollider.radius=radius;
			    // The enlarged trigger gets one physics step to report overlaps before the next
			    // FixedUpdate destroys the bomb.
			    state=1; //explode on next step
			}
		}
        else if (state == 1)
        {
            Destroy(thisExplosion, duration);
            Destroy(gameObject);
        }
	}
        public virtual void OnTriggerEnter(Collider other){ 
            damage = (Target)other.GetComponent(typeof(Target));
            if (damage == null && other.transform.parent != null)//otherwise look for the target on the parent
            {
                damage = (Target)other.transform.parent.GetComponent(typeof(Target));
            }
            if (damage != null)
            {
                // The dropper is never damaged by its own bomb.
                if (damage == self)
                {
                    return;
                }
                for (i = 0; i < targets.Length; i++)
                {
					if (targets[i] == damage)
					{ 
						break;
					}
					if (targets[i] == null)
					{ 
						targets[i] = damage;
						damage.Hit(strength, self); //each target is damaged only once
			            break;
                    }
                }
		    }
        }
}
