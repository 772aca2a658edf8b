using UnityEngine;

[System.Serializable]
public class TargetShip: Target {
    public bool isKinematic;//if true, the rigidbody is kinematic and the ship stays in place until it is destroyed
    public MeshCollider[] collisions;//with 3 parts: 0 enabled only while kinematic, 1 and 2 convex while physics driven
    public Vector3 relativeSpeed=Vector3.zero;//local velocity, x is cancelled as sideways drift
    public Vector3 addForce=Vector3.zero;//z axis direction forward to simulate movement on the physics based plane/ship system
    public Vector3 addTorq=Vector3.zero;//steering torque toward the current waypoint
    public Vector3 deadTorq=new Vector3(-10f,0f,0.3f); //fixed value for the sinking effect, x around the right axis, z around the forward axis
    public Transform shadow;//blob shadow
    public Transform[] canons;//positions of the decoration canons on the ship
    public GameObject canonExp;//visual shooting
    private Vector3 levelTorq=Vector3.zero; //for levelling both physics based ship and plane using rigidbody, same as another class file
    private int canonI;
    private int randCount;
    public AudioClip C;
    private AudioSource CAudio;
    public Material[]fadeMats;//sinking
    public Transform[]fadeObjects;
    public float alpha=1.0f;
    public float scrollSpeedV=0.25f;
    private int AI_count=0;
    private Vector3 wpv;
    public Mesh AI_mesh;//vertices are used as patrol waypoints
	public int AI_index; //current waypoint index
    private float offsetV;
    private int i;

    public override void Start () {
        if(AI_mesh!=null)
        {
            // AI_count is only used while AI_mesh is set.
            AI_count = AI_mesh.vertexCount;
        }
		// Example: addForce.z 0.5 starts the ship at 20 units/s forward.
		GetComponent<Rigidbody>().velocity=40*addForce.z*transform.forward; //initial forward speed
        randCount=(int)(Mathf.PerlinNoise(Time.fixedTime,0)*55+5); //delay before the first shot
        if(XAudio==null) //explosion sound
        {
			XAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource)); //always create a new auido source for separate control
			XAudio.rolloffMode = AudioRolloffMode.Linear;
			XAudio.maxDistance = 1000;
			XAudio.loop = false;
			XAudio.playOnAwake = false;
			XAudio.volume=0.4f;
			XAudio.spatialBlend=1; //1 to enable 3d sound
		}
		// H stays the clip until Explode swaps in X.
		XAudio.clip = H;
        if(C!=null) //shooting sound
        {
			CAudio= (AudioSource)gameObject.AddComponent(typeof(AudioSource)); //always create a new auido source for separate control
			CAudio.rolloffMode = AudioRolloffMode.Linear;
			CAudio.maxDistance = 4000;
			CAudio.loop = false;
			CAudio.playOnAwake = false;
			CAudio.clip = C;
			CAudio.volume=0.4f;
			CAudio.spatialBlend=1; //1 to enable 3d sound
		}	
        if(fadeObjects.Length>0) //sinking, multiple sinking materials, regardless whether they are assigned already
        {
			fadeMats = new Material[fadeObjects.Length];
            for(i=0;i<fadeObjects.Length;i++)
            {
				fadeMats[i] =new Material( fadeObjects[i].GetComponent<Renderer>().material); //to copy to a new material to instead of overwriting the material in the prefab
				fadeObjects[i].GetComponent<Renderer>().material = fadeMats[i];//sinking alpha layer					
			}
		}
        // Unity needs convex mesh colliders on a non-kinematic rigidbody, so parts 1 and 2 are
        // convex only while physics drives the ship. Colliders are only touched when exactly 3 are
        // assigned.
        if (isKinematic)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            if(collisions.Length==3)
            {
				collisions[0].enabled = true;
				collisions[1].convex=false;
				collisions[2].convex=false;
			}
		}
        else
        {
            GetComponent<Rigidbody>().isKinematic = false;
            if(collisions.Length==3)
            {
				collisions[0].enabled = false;
				collisions[1].convex=true;
				collisions[2].convex=true;
			}
		}
	}
    
	public override void Update()
    {
        if(!isDead)//rear wake animation by scrolling the texture of the first fade material
        {
            // Wraps into 0..1. At 0.25 per second the wake texture loops every 4 seconds.
            offsetV += scrollSpeedV * Time.deltaTime;
            if (offsetV > 1)
            { 
                offsetV -= 1;
            }
            // fadeMats[0] doubles as the wake material.
            if (fadeMats.Length > 0)
            { 
                fadeMats[0].mainTextureOffset = new Vector2(0, offsetV);
            }
        }
        //shadow
        shadow.position = transform.position;
        shadow.position = new Vector3(shadow.position.x, 0, shadow.position.z);
        // The shadow sits at y 0 under the ship, facing up with its up axis toward the stern.
        shadow.rotation = Quaternion.LookRotation(Vector3.up, -transform.forward);
	}

	public override void FixedUpdate () {
        //decoration canons on ships, fire a visual shot at random intervals
        if (canons.Length>0&&!isDead) //don't fire when dead
        {
            // Fires one canon per shot, cycling through the canons in order.
            if (randCount==0)
            {
                Instantiate(canonExp, canons[canonI].position, canons[canonI].rotation);
                if(C!=null)
                {
                    CAudio.Play();
                }
                // The next shot comes about 20 to 145 steps later.
                randCount = (int)(Mathf.PerlinNoise(Time.fixedTime, 0) * 125 + 20);
                canonI++;
                if (canonI>=canons.Length)
                {
                    canonI = 0;
                }
            }
            randCount--;
		}

        
        if (isDead)//sinking after death, with forces simulated by rigidbody
        {
            // Overwrites addForce, so the forward drive is gone for good after death.
            addForce.Set(0,0,0);
			addForce.y=-0.03f;	
			levelTorq=deadTorq.x*transform.right+deadTorq.z*transform.forward; //tilt the ship while sinking
			GetComponent<Rigidbody>().AddForce(addForce, ForceMode.VelocityChange); //small downward push to sink
			// Scaling by mass keeps the tilt rate similar for light and heavy ships.
			GetComponent<Rigidbody>().AddTorque(levelTorq*GetComponent<Rigidbody>().mass);
            // Starting from alpha 1, the fade to zero takes 500 steps.
            alpha -= 0.002f;//small enough for no death effect left after several seconds
			if(alpha<0)
			{
				alpha=0;
			}
            // fadeMats is indexed by the length of fadeObjects, and Start makes the two lengths
            // match.
            for (i=0; i<fadeObjects.Length;i++)
            {
                fadeMats[i].color=new Color(fadeMats[i].color.r, fadeMats[i].color.g, fadeMats[i].color.b, alpha); //fade out
			}
		}
		else if(!isKinematic) //where AI behavior happens to ships or boats
        {
			relativeSpeed=this.transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
			// As a velocity change, this cancels all sideways drift each step. y is pulled toward
			// sea level, e.g. -0.2 per step at y 2.
			addForce.x=-relativeSpeed.x;
			addForce.y=-0.1f*transform.position.y;
		    // Zero when upright. It grows with tilt and turns the ship back toward level.
		    levelTorq= 50f*Vector3.Cross(transform.up, Vector3.up); //levelling with cross product
			if(AI_mesh!=null) //follow the circular waypoints
            {
				wpv=AICenter(CircleIndex(AI_index,AI_count))-this.transform.position;
				// Within 50 units the next waypoint is chosen, wrapping from the last to the
				// first.
				if(wpv.magnitude<50)//switch to the next waypoint within distance
				{
					AI_index=CircleIndex(AI_index+1,AI_count);
				}
				wpv.Normalize();
				// Turning torque scales with addForce.z, so a ship with no forward drive does not
				// steer.
				addTorq=50*addForce.z*Vector3.Cross(this.transform.forward,wpv);
			}
			GetComponent<Rigidbody>().AddRelativeForce(addForce, ForceMode.VelocityChange);
			GetComponent<Rigidbody>().AddTorque((levelTorq+addTorq)*GetComponent<Rigidbody>().mass);
		}
	}
    
	public override void Explode(){ //visual, switch between normal physics state to rigidbody state, instead of coverring all into each main script
        blood=0;
		isDead=true;
        XAudio.clip = X;
		XAudio.volume=1.0f;
		XAudio.Play();//kaboom
		if(BAudio!=null)//optional secondary explosion
        {
			BAudio.clip=B;
			BAudio.Play();
		}
        if(smoke!=null) //smoke
        {
			thisExplosion=Instantiate(smoke, transform.position, transform.rotation) as GameObject;
			thisExplosion.transform.parent=transform; //smoke follows the sinking ship
		}
		if(bigExp!=null)//optional
        {
			Instantiate(bigExp, transform.position, Quaternion.identity);
		}
		if(type!=-1){ //clear the enemy health bar
            GCtrl.ui_eblood.localScale=new Vector3(0,GCtrl.ui_eblood.localScale.y,GCtrl.ui_eblood.localScale.z);
			// Only ships whose type is not -1 are removed, 40 seconds after death.
			Destroy(gameObject,40);
		}
		// Make parts 1 and 2 convex before the rigidbody turns dynamic.
		if(isKinematic)//let physics take over for sinking
        {
			if(collisions.Length==3)
            {
				collisions[0].enabled = false;
				collisions[1].convex=true;
				collisions[2].convex=true;
			}
			isKinematic=false;
            GetComponent<Rigidbody>().isKinematic = false;
		}
	}
    //circular waypoints system
    public virtual int CircleIndex(int index, int count)
    {
        // Wraps by one count only. With count 8, 8 gives 0 and -1 gives 7, but 17 gives 9.
        if (index > (count - 1))
        {
            return index - count;
        }
        else if (index < 0)
        { 
            return index + count; 
        }
        return index;

    }
    //projects 2d shape onto level
    public virtual Vector3 AICenter(int index)
    {
        Vector3 center =  new Vector3();
        Vector3 vertex = AI_mesh.vertices[index];
        // Mesh (x,y,z) maps to world (-x,z,y). Vertex (10,20,3) gives (-10,3,20), so the mesh's y
        // becomes world z and its z becomes the height.
        center.x = -vertex.x;
        center.y = vertex.z;
        center.z = vertex.y;
        return center;
    }
}
