/*
 * A ship floating on a sine-wave sea. Each physics step it evaluates the surface height and a
 * tilted normal under itself from WaveTest's _wave values. It then applies buoyancy, levelling
 * torque, drag, and player thrust and turning scaled by how deep the hull sits. Update scrolls a
 * sea texture and keeps the shadow on that surface. Kinematic ships skip this physics until
 * Explode turns them into sinking, fading bodies.
 */
using UnityEngine;

[System.Serializable]
public class WaveShip : Target {
	public bool isKinematic;
	public MeshCollider[] collisions;
	
	public Vector3 relativeSpeed = Vector3.zero;
	public Vector3 relativeAV = Vector3.zero;
	public Vector3 addForce = Vector3.zero;
	public Vector3 addTorq = Vector3.zero;
	
	public Vector3 deadTorq = new Vector3 (-10, 0, 0.3f);
	Vector3 levelTorq = Vector3.zero;
	
	public Transform shadow;
	
	public Transform[] canons;
	int canonI;
	public GameObject canonExp;

	int randCount;
	
	public AudioClip C;
	AudioSource CAudio;
	
	public Material[] fadeMats;
	public float alpha = 1f;
	public Transform[] fadeObjects;

	public float scrollSpeedV = .25f;
	
	int AI_count;
	Vector3 wpv;
	public Mesh AI_mesh;
	public int AI_index;
	
	float offsetV;
	
	int i;
	
	public Vector3 orgPos;
	public Vector3 upv;		// hull up direction based on the angle
	
	public float xx;
	public float zz;
	
	public float cosx;
	public float cosz;

	/// <summary>
	/// Sea surface point and normal under the ship, written by FixedUpdate while it is alive and
	/// non-kinematic, and read by UpdateShadow.
	/// </summary>
	public Vector3 hitpos;
	public Vector3 hitnrm;
	
	public float dd;					// hull depth
	
	public float throttle;
	public Vector3 joystick = Vector3.zero;

	public float aeroFactor;
	public float aeroPower = 1;
	public float aeroDD = 0.1f;
	public float aeroTurn= 1;
	public float aeroTrack = 0.3f;
	public float aeroLevel = 20;
	public float aeroLevelX = 10;
	public float aeroDrag = 1f;
	
	public float hullBottom = 4;
	public float hullMax = 7;
	public float floatFactor = 0.1f;
	
	public WaveTest wave;
	
	public virtual void Start () {
		if(AI_mesh != null) {
			AI_count = AI_mesh.vertexCount;
		}
		GetComponent<Rigidbody>().velocity = 40*addForce.z*this.transform.forward;
		randCount = (int)(Random.value*55+5);
		
		if(XAudio == null) {
			XAudio = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
			XAudio.rolloffMode = AudioRolloffMode.Linear;
			XAudio.maxDistance = 1000;
			XAudio.loop = false;
			XAudio.playOnAwake = false;
			XAudio.volume = 0.4f;
			XAudio.spatialBlend = 1;
		}
		XAudio.clip = H;
		
		if(C != null) {
			CAudio = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
			CAudio.rolloffMode = AudioRolloffMode.Linear;
			CAudio.maxDistance = 4000;
			CAudio.loop = false;
			CAudio.playOnAwake = false;
			CAudio.clip = C;
			CAudio.volume = 0.4f;
			CAudio.spatialBlend = 1;
		}
		// Each fade object gets its own copy of its material, so alpha and offset changes affect
		// only this ship.
		if(fadeObjects.Length>0) {
			fadeMats = new Material[fadeObjects.Length];
			for(i=0;i<fadeObjects.Length;i++) {
				fadeMats[i] = new Material(fadeObjects[i].GetComponent<Renderer>().material);
				fadeObjects[i].GetComponent<Renderer>().material = fadeMats[i];
			}
		}
		
		// Unity allows non-convex mesh colliders only on kinematic bodies, so the collider set is
		// switched together with the body mode.
		if(isKinematic) {
			GetComponent<Rigidbody>().isKinematic = true;
			if(collisions.Length == 3) {
				collisions[0].enabled=true;
				collisions[1].convex=false;
				collisions[2].convex=false;
			}
		} else {
			GetComponent<Rigidbody>().isKinematic = false;
			if(collisions.Length == 3) {
				collisions[0].enabled=false;
				collisions[1].convex=true;
				collisions[2].convex=true;
			}			
		}
	}
	
	public virtual void Update () {
		UpdateShadow();
		if(!isDead) {
			offsetV += scrollSpeedV*Time.deltaTime;													//	scroll a sea texture to simulate the waving sea
			if(offsetV > 1) {
				offsetV -= 1;
			}
			if(fadeMats.Length>0) {
				fadeMats[0].mainTextureOffset = new Vector2(0, offsetV);
			}
		}
	}
	
	public virtual void UpdateShadow () {
		shadow.position = this.transform.position;												//	update the shadow's position
		Vector3 shadowPosition = shadow.position;
		shadowPosition.y = hitpos.y;
		shadow.position=shadowPosition;
		shadow.rotation = Quaternion.LookRotation(hitnrm, -this.transform.forward);				//	update the shadow's orientation
	}
		
	public virtual void FixedUpdate () {
		if(isDead) {																//	ship is actually dead when hp = 0
			addForce = Vector3.zero;
			// Dead ships gain 0.03 of downward velocity every step, plus a torque about their
			// right and forward axes scaled by mass.
			addForce.y = -0.03f;
			levelTorq = deadTorq.x*this.transform.right+deadTorq.z*this.transform.forward;
			GetComponent<Rigidbody>().AddForce(addForce,ForceMode.VelocityChange);
			GetComponent<Rigidbody>().AddTorque(levelTorq*GetComponent<Rigidbody>().mass);
			
			// Alpha falls 0.002 per step, reaching 0 from 1 after 500 physics steps, then stays
			// clamped.
			alpha-=0.002f;															//	the object gradually fade out in dead mode
			if(alpha < 0) {
				alpha = 0;
			}
			for(i=0;i<fadeObjects.Length;i++) {
				Color color = fadeMats[i].color;
				color.a=alpha;
				fadeMats[i].color=color;
			}
		} else {
			if(!isKinematic) {														//	when ship is alive and maneuvers
				relativeSpeed = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);				//	get relative speed and angular speed
				relativeAV = transform.InverseTransformDirection(GetComponent<Rigidbody>().angularVelocity);
				addForce.x = -aeroTrack*relativeSpeed.x;												//	side force to simulate air drag along lateral side of the boat
				addForce.y = -4*relativeSpeed.y;																//	cruising height
				
				//simulating the waves
				xx = wave._wave[0]*this.transform.position.x + 0.57f*Time.fixedTime;
				zz = wave._wave[1]*this.transform.position.z + 0.81f*Time.fixedTime;
				hitpos = this.transform.position;
				hitpos.y = wave._wave[2]*Mathf.Sin(xx)+wave._wave[3]*Mathf.Sin(zz);
				
				// With hullBottom 4, hullMax 7 and sea height 0: y 1 gives dd 3, y -5 gives 9
				// clamped to 7, and y 5 gives 0, so an airborne hull gets no float or control.
				dd = Mathf.Clamp(hitpos.y+hullBottom-this.transform.position.y, 0,hullMax);								//	hull height in water
				// With aeroDD 0.1, dd 3 runs thrust and turning at 30%; with the default hullMax 7
				// the factor tops out at 0.7.
				aeroFactor = Mathf.Clamp(aeroDD*dd, 0,1);
				
				hitnrm.x = -0.08f*Mathf.Cos(xx);
				hitnrm.z = -0.05f*Mathf.Cos(zz);
				hitnrm.y = 1;
				hitnrm.Normalize();
				
				// The cross of hull up and surface normal gives a torque turning the hull toward
				// the normal, stronger the deeper it sits; the pitch part is multiplied by
				// aeroLevelX.
				levelTorq = transform.InverseTransformDirection(aeroLevel*dd*Vector3.Cross(transform.up,hitnrm)) ;						//	on water level
				levelTorq.x = levelTorq.x*aeroLevelX ;
				
				GetComponent<Rigidbody>().drag = 0.1f+0.05f*dd;
				GetComponent<Rigidbody>().angularDrag = 0.4f+0.2f*dd;
				
				// Both inputs are smoothed, closing 20% and 30% of the gap each step. Throttle
				// axis 0 aims at 0.5, 1 at -0.05 and -1 at 1.05; a Throttle axis must exist in the
				// Input Manager.
				joystick.x = joystick.x+0.2f*(0.5f*Input.GetAxis("Horizontal")-joystick.x);
				throttle += 0.3f*(-0.5f*(1.1f*Input.GetAxis("Throttle")-1)-throttle);
				
				// Yaw and roll follow steer times throttle, so the ship turns only under way;
				// 2·relativeAV.y damps yaw spin.
				addTorq.x = 0;
				addTorq.y = 20*aeroTurn*throttle*joystick.x;
				addTorq.y -= 2*relativeAV.y;
				addTorq.z = 5*aeroTurn*throttle*joystick.x;
				addForce.z = aeroPower*throttle;
				
				// Thrust, side and vertical damping and steering are scaled by aeroFactor, and
				// buoyancy pushes along the normal in proportion to depth. All are applied as
				// accelerations, so mass does not matter.
				GetComponent<Rigidbody>().AddRelativeForce(aeroFactor*addForce,ForceMode.Acceleration);			//	add up the forces and torques
				GetComponent<Rigidbody>().AddForce(floatFactor*dd*hitnrm,ForceMode.Acceleration);
				GetComponent<Rigidbody>().AddRelativeTorque(levelTorq+aeroFactor*addTorq,ForceMode.Acceleration);
			}
		}
	}
	
	/// <summary>
	/// Unlike the base version, smoke keeps the ship's rotation and there is no per-type reaction.
	/// Destruction waits 40 seconds, and a kinematic ship becomes a convex physics body so
	/// FixedUpdate can sink it.
	/// </summary>
	public override void Explode () {
		blood = 0;
		isDead = true;
		XAudio.clip = X;
		XAudio.volume = 1;
		XAudio.Play();
		
		if(BAudio != null) {
			BAudio.clip = B;
			BAudio.Play();
		}

		if(smoke != null) {
			thisExplosion = (GameObject)Instantiate(smoke, this.transform.position,this.transform.rotation);
			thisExplosion.transform.parent = this.transform;
		}
		if(bigExp != null) {
			Instantiate(bigExp, this.transform.position,Quaternion.identity);
		}
		if(type != -1) {
			Vector3 bloodScale = GCtrl.ui_eblood.localScale;
			bloodScale.x = 0;
			GCtrl.ui_eblood.localScale = bloodScale;
			Destroy(this.gameObject, 40);
		}
		if(isKinematic) {																//	stop tracking after destroyed
			isKinematic=false;
			GetComponent<Rigidbody>().isKinematic = false;
			if(collisions.Length == 3) {
				collisions[0].enabled=false;
				collisions[1].convex=true;
				collisions[2].convex=true;
			}	
		}
	}
	
	//	index is circular
	public virtual int CircleIndex (int index, int count) {
		// Wraps by one count only: with count 10, -1 maps to 9 and 10 to 0, so index must lie
		// between -count and 2·count-1.
		if(index<=count-1) {
			if(index>=0) {
				return index;
			} else {
				return (index+count);
			}
		} else {
			return (index-count);
		}
	}
//	fit the vertices back to the map
	public virtual Vector3 AICenter (int index) {
		Vector3 center = new Vector3();
		Vector3 vertex = AI_mesh.vertices[index];
		center.x = -vertex.x;
		center.y = vertex.z;
		center.z = vertex.y;
		return center;
	}

	public override void Main () {}
}
