/*
 * Flies one aircraft on a Rigidbody as the player, as an AI, or as a static menu display. Awake
 * and Start create the audio sources, set the gear, and for the player allocate the replay buffer.
 * Each physics step, FixedUpdate first calls UpdateControl. That method fills the shared input
 * fields (throttle, joystick, gearMove, gunOn, bombdrop, sec_weapon) from keyboard or touch, from
 * a recorded replay, or from the AI routine chosen by ai_state. FixedUpdate then turns those
 * fields into forces, torques, gear changes, suspension, weapon spawns and trail fading. Update
 * only animates the control surfaces from a smoothed joystick and moves the player's bomb-impact
 * marker. The player's inputs are recorded every step, so SaveReplay and LoadReplay can store and
 * replay a flight.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Aircraft derived from Target. Control methods only write the input fields, and the physics in
/// FixedUpdate only reads them, so this order sets what any new control mode must produce.
/// </summary>
[System.Serializable]
public class Airplane : Target {
	/// <summary>
	/// Index 0 is enabled while the gear is up and index 1 while it is down. An optional index 2
	/// replaces index 1 for the player when the gear is down.
	/// </summary>
	public MeshCollider[] collisions;
	public Transform AroneL;
	public Transform AroneR;
	public Transform Rudder;
	public Transform RudderR;
	public Transform Vator;
	public Transform VatorR;
	/// <summary>
	/// Each entry is the bulletCount value (0 to 4) at which the matching Gun fires. A gun
	/// therefore fires once every five physics steps, and an entry outside 0 to 4 never fires.
	/// </summary>
	public int[] gunCount;
	public Transform[] Gun;
	public Transform[] GunFire;
	/// <summary>
	/// Only y (along the plane's up) and z (along its forward) are used to place bombs and
	/// torpedoes.
	/// </summary>
	public Vector3 BombRack = new Vector3(0, -1.5f, 0);
	/// <summary>
	/// x flips sign before every rocket, so rockets leave alternately from the right and left side.
	/// y offsets them along up.
	/// </summary>
	public Vector3 RocketRack = new Vector3(3, -1, 0);
	public Vector3 ThirdCam = new Vector3(0, 3.5f, -15);
	public Vector3 FPCam = new Vector3(0, 1, -1);
	/// <summary>
	/// Used only for ground respawns: y lifts the plane above the spawn point and x is added to its
	/// pitch angle.
	/// </summary>
	public Vector3 GroundOffset = new Vector3(-10, 1.5f, 1);
	public Vector3 tireOffset = new Vector3(0, -2, 1);
	/// <summary>
	/// CoM is used while the gear is up and CoMLand while it is down. Every gear change assigns one
	/// of them to the Rigidbody.
	/// </summary>
	public Vector3 CoM = Vector3.zero;
	public Vector3 CoMLand = new Vector3(0, -1, 0);
	public Transform Hook;
	public Transform shadow;
	public Bullet bullet;
	public Bullet iBullet;
	public int bStrength = 10;
	public GameObject bomb;
	public GameObject rocket;
	public GameObject torpedo;
	public Animation anim;
	public Transform[] trail;
	public Material trailMat;
	public Material trailMatO;
	public Shader trailShader;
	public float trailStrenth;
	public GameObject splash;
	public GameObject tireSmoke;
	public bool isWater;
	public bool isSeaplane;
	public Transform[] floats;
	public AntiAir[] antiAir;
	public float agilAdjust = 1.0f;
	/// <summary>
	/// aeroFactor = clamp01(aeroF_1 * (forward speed - aeroF_2)). With the defaults it is 0 at 15
	/// m/s and reaches 1 at 115 m/s. It scales lift, side drag and, doubled, control torque.
	/// </summary>
	public float aeroF_1 = 0.01f;
	public float aeroF_2 = 15.0f;
	/// <summary>
	/// Scales the drag that opposes sideways and vertical slip.
	/// </summary>
	public float aeroF_3 = 0.3f;
	public float aeroPower = 1.0f;
	public float aeroFlap = 0.4f;
	public float aeroNoFlap = 0.2f;
	public float aeroRow = 4.0f;
	public float aeroYaw = 2.0f;
	public float aeroPitch = 3.0f;
	public float aeroLevelR = 1.2f;
	public float aeroLevelP = 1.5f;
	public float aeroDrag = 1.0f;
	public float aeroDead = 0.5f;
	public float aeroTaxiLean = 0.1f;
	/// <summary>
	/// Multiplies all torque together with the Rigidbody mass, so handling does not change with
	/// mass.
	/// </summary>
	public float aeroMult = 30.0f;
	public float throttle;
	/// <summary>
	/// x is roll (with yaw in arcade mode), y is pitch and z is rudder. FixedUpdate clamps x and y
	/// to plus or minus 0.5 before they act, so AI values of 1 or 10 only mean full deflection.
	/// </summary>
	public Vector3 joystick = Vector3.zero;
	public bool gunOn;
	public bool gunOnLast;
	public bool bombdrop;
	public bool gearMove;
	/// <summary>
	/// Neutral tilt direction for accelerometer pitch. PlayerControl takes its dot product with the
	/// device's tilt.
	/// </summary>
	public Vector2 calibrate = new Vector2(-0.7071f, -0.7071f);
	public Vector3 relativeSpeed = Vector3.zero;
	/// <summary>
	/// 1 means up and 2 means down. -1 (retracting) and -2 (extending) last until the gear
	/// animation stops, and FixedUpdate then sets 1 or 2.
	/// </summary>
	public int gearState = 1;
	public float aeroFactor;
	public float aeroFactorTorq;
	public float waterFactor;
	/// <summary>
	/// knots is forward speed in m/s times 1.94. feet comes from world y, not from height above
	/// ground.
	/// </summary>
	public int knots;
	public int feet;
	public float height;
	public Vector3 addForce = Vector3.zero;
	public Vector3 addTorq = Vector3.zero;
	/// <summary>
	/// Cycles 0 to 4 once per physics step and sets the firing rhythm of the guns and the AI's bomb
	/// drops.
	/// </summary>
	public int bulletCount;
	/// <summary>
	/// Cooldown in physics steps before the next secondary-weapon shot. When it reaches 1, the
	/// player's weapon button and ammo text are restored.
	/// </summary>
	public int bombCount;
	public int rocketAmmo = 4;
	public bool isHooked;
	public Vector3 hookPos;
	public bool isArcade = true;
	public bool isAI;
	public bool isMenu;
	/// <summary>
	/// Horizon vectors that FixedUpdate recomputes each step. GroundAttackControl reads cross_ur
	/// and cross_fu from the previous step.
	/// </summary>
	public Vector3 cross_uu;
	public Vector3 cross_ur;
	public Vector3 cross_ff;
	public Vector3 cross_fu;
	public Vector3 cross_rr;
	public Vector3 temp_acc;
	public float groundAV;
	public float levelDot;
	/// <summary>
	/// Loop counters shared by many methods. A loop body must not call another method that also
	/// loops on i.
	/// </summary>
	public int i;
	public int j;
	private bool bombkey;
	private bool CamKey;
	private bool switchKey;
	public RaycastHit hit;
	public bool gunOnTouch;
	public bool gunOnPC;
	public AudioClip G;
	public AudioClip Gr;
	public AudioSource GAudio;
	public AudioClip E;
	public AudioSource EAudio;
	public float EPitch = 0.7f;
	public bool grounded;
	public Vector3 wpv;
	public float mag;
	public Transform[] wheel;
	public WheelCollider[] wCollider;
	/// <summary>
	/// Per-wheel suspension offset, always 0 or negative, applied along susAxis to the wheel mesh.
	/// </summary>
	public float[] susPosition;
	public float susSum;
	public Vector3 susAxis = Vector3.right;
	/// <summary>
	/// Set to 30 when any wheel touches ground, then decremented each step. It is above 28 only on
	/// the step of a fresh contact.
	/// </summary>
	public int touchDown;
	private Vector3 wPos;
	private Quaternion wQuat;
	private float wRadius;
	private Vector3 localE = Vector3.zero;
	/// <summary>
	/// Allocated only for the player in Start, with ReplayMax entries. At a 0.02 s fixed step this
	/// holds 2160 seconds.
	/// </summary>
	private PlaneControl[] replay;
	public int replay_i;
	public int total_i;
	/// <summary>
	/// 0 is gun only, 1 rockets, 2 torpedo, 3 bombs and 5 small bombs. 4 blocks the player's gun
	/// and blanks the ammo text. 6 sends an AI to waypoint flight after takeoff.
	/// </summary>
	public int sec_weapon = 1;
	public float[] spec;
	/// <summary>
	/// Selects the AI routine: 0 waypoints, 1 wingman, 2 patrol, 3 chase, 4 ground attack, 5
	/// takeoff, 6 bombing, 7 break.
	/// </summary>
	public int ai_state;
	public int next_state;
	public int sub_state;
	/// <summary>
	/// Roll and pitch limits applied to ChaseControl and roll limits applied to WingmanControl.
	/// </summary>
	public float ai_strenthR = 0.25f;
	public float ai_strenthP = 0.05f;
	public float ai_initSpeed = 50;
	public bool kamikaze;
	public Transform enemy;
	public Transform[] waypoint;
	public Transform rebornPoint;
	public int wp_i;
	public Transform leader;
	public float chaseDistance = 100;
	public Vector3 pullup;
	public Vector3 breakVector;
	/// <summary>
	/// TakeoffControl waits while it is positive. BreakControl keeps counting down past zero and
	/// switches state at -150.
	/// </summary>
	public int takeoffDelay;
	public int bombingCount;
	public int evadeCount;
	public int rebornCount;
	private int ReplayMax = 108000;


	/// <summary>
	/// spec needs at least four slots. The values are stored and then turned into flight, health
	/// and damage numbers.
	/// </summary>
	public override void InitSpec(float spec0, float spec1, float spec2, float spec3){
		spec[0] = spec0;
		spec[1] = spec1;
		spec[2] = spec2;
		spec[3] = spec3;
		InitSpec();
	}

	/// <summary>
	/// Example with agilAdjust 1 and spec[1] 0.5: modifier = 2*(0.1+0.4) = 1, so roll is 8, yaw 2
	/// and pitch 4. spec[2] of 1 gives 1200 health, 0.25 gives 150. spec[3] of 1 gives bStrength
	/// 40.
	/// </summary>
	public override void InitSpec(){
		aeroPower = 0.4f + 1*spec[0];
		float modifier = 2*agilAdjust*(0.1f + spec[1]*0.8f);
		aeroRow = 8*modifier;
		aeroYaw = 2*modifier;
		aeroPitch = 4*modifier;
		aeroDrag = 3;
		// AI planes level their wings more strongly (2.4 against 2).
		if(isAI){
			aeroLevelR = 2.4f*modifier;
		}else{
			aeroLevelR = 2*modifier;
		}
		aeroLevelP = 0.2f*modifier;
		fullblood = (int)(Mathf.Pow(spec[2], 1.5f)*1200);
		blood = fullblood;
		bStrength = (int)(Mathf.Pow(spec[3], 1.2f)*40);
		// For an AI, an empty last waypoint slot is filled with the player's transform, so patrols
		// and ground attacks can end on the player.
		if(isAI && waypoint.Length > 0 && waypoint[waypoint.Length-1] == null){
			GCtrl = (GameControl)FindObjectOfType(typeof(GameControl));
			waypoint[waypoint.Length-1] = GCtrl.player.transform;
		}
		// Only the player's anti-air gets these fixed values. The AI's anti-air keeps its own
		// settings.
		for(i=0; i<antiAir.Length; i++){
			if(!isAI){
				antiAir[i].range = 300;
				antiAir[i].accuracy = 0.9f;
				antiAir[i].aimSpeed = 0.5f;
				antiAir[i].strength = 3;
			}
		}
	}

	/// <summary>
	/// Puts the gear up at once with no transition: jumping the animation to 2 s shows its end
	/// pose. The same collider, centre-of-mass and wheel-layer changes appear in the gearMove
	/// branch of FixedUpdate and in Explode, and all of them must change together.
	/// </summary>
	public override void SetGearUp(){
		anim.Play("Takeoff");
		anim["Takeoff"].time = 2.0f;
		gearState = 1;
		collisions[0].enabled = true;
		collisions[1].enabled = false;
		GetComponent<Rigidbody>().centerOfMass = CoM;
		if(!isAI){
			GCtrl.ui_gear.sprite = GCtrl.ui_gearIcon[0];
		}
		if(!isAI){
			if(collisions.Length > 2){
				collisions[2].enabled = false;
			}
			for(i=0; i<wCollider.Length; i++){
				if(wCollider[i].gameObject.layer==10){
					wCollider[i].gameObject.layer = 2;
				}
				susPosition[i] = 0;
				wheel[i].localPosition = Vector3.zero;
			}
			touchDown=0;
		}
	}

	/// <summary>
	/// Immediate gear-down, mirroring SetGearUp. For the player with three colliders, collider 1 is
	/// enabled and then swapped for collider 2.
	/// </summary>
	public override void SetGearDown(){
		anim.Play("Land");
		anim["Land"].time = 2.0f;
		gearState = 2;
		collisions[0].enabled = false;
		collisions[1].enabled = true;
		if(collisions.Length > 2){
			collisions[2].enabled = false;
		}
		GetComponent<Rigidbody>().centerOfMass = CoMLand;
		if(!isAI){
			GCtrl.ui_gear.sprite = GCtrl.ui_gearIcon[1];
		}
		if(!isAI){
			if(collisions.Length > 2){
				collisions[1].enabled = false;
				collisions[2].enabled = true;
			}
			for(i=0; i<wCollider.Length; i++){
				if(wCollider[i].gameObject.layer==2){
					wCollider[i].gameObject.layer = 10;
				}
				susPosition[i] = 0;
				wheel[i].localPosition = Vector3.zero;
			}
			touchDown=0;
		}
	}

	/// <summary>
	/// Adds three 3D sources with linear falloff to 500. XAudio plays one-shots (clip H here, later
	/// gear and explosion), EAudio loops the engine, and GAudio loops the gun.
	/// </summary>
	public override void InitSound(){
		XAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		XAudio.rolloffMode = AudioRolloffMode.Linear;
		XAudio.maxDistance = 500.0f;
		XAudio.loop = false;
		XAudio.playOnAwake = false;
		XAudio.clip = H;
		XAudio.volume = 0.4f;
		XAudio.spatialBlend = 1;
		EAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		EAudio.rolloffMode = AudioRolloffMode.Linear;
		EAudio.maxDistance = 500.0f;
		EAudio.loop = true;
		EAudio.playOnAwake = false;
		EAudio.clip = E;
		if(isAI){
			EAudio.volume = 0.3f;
		}else{
			EAudio.volume = 0.4f;
		}
		EAudio.spatialBlend = 1;
		// Base engine pitch. FixedUpdate raises it with throttle and speed.
		EAudio.pitch = 0.4f*EPitch;
		GAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		GAudio.rolloffMode = AudioRolloffMode.Linear;
		GAudio.maxDistance = 500.0f;
		GAudio.loop = true;
		GAudio.playOnAwake = false;
		GAudio.clip = G;
		GAudio.volume = 0.5f;
		GAudio.spatialBlend = 1;
	}

	/// <summary>
	/// Finds the single GameControl before any other method uses GCtrl, and takes the wheel radius
	/// from the first wheel collider.
	/// </summary>
	public override void Awake(){
		GCtrl = (GameControl)FindObjectOfType(typeof(GameControl));
		InitSound();
		if(wCollider.Length>0){
			wRadius = wCollider[0].radius;
		}
	}

	/// <summary>
	/// Menu planes sit with their gear down. AI planes switch off their WheelColliders and rely on
	/// the gear colliders, starting either parked or at ai_initSpeed. Only the player keeps live
	/// wheels and a replay buffer, loaded from file in replay mode.
	/// </summary>
	public override void Start(){
		UpdateClearance();
		UpdateShadow();
		if(isMenu){
			for(i=0; i<wCollider.Length; i++){
				wCollider[i].gameObject.SetActive(false);
			}
			SetGearDown();
			grounded = true;
		}else{
			if(isAI){
				for(i=0; i<wCollider.Length; i++){
					wCollider[i].gameObject.SetActive(false);
				}
				if(grounded){
					SetGearDown();
					GetComponent<Rigidbody>().velocity = 0*transform.forward;
				}else{
					SetGearUp();
					GetComponent<Rigidbody>().velocity = ai_initSpeed*transform.forward;
				}
			}else{
				for(i=0; i<wCollider.Length; i++){
					wCollider[i].motorTorque=0.1f;
					wCollider[i].brakeTorque=0;
				}
				replay = new PlaneControl[ReplayMax];
				if(GCtrl.isReplay!=0){
					LoadReplay();
				}
			}
			if(isAI && ai_state==3 && enemy==null){
				enemy = GCtrl.player.transform;
			}
			EAudio.Play();
			// Each plane gets its own trail material, so fading the alpha in FixedUpdate does not
			// change other planes that share trailMatO.
			if(trailMatO!=null){
				trailMat = new Material(trailShader);
				trailMat.CopyPropertiesFromMaterial(trailMatO);
			}
			for(i=0; i<trail.Length; i++){
				trail[i].GetComponent<Renderer>().material = trailMat;
				trail[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Runs every rendered frame. Control surfaces are moved here, and the physics is left to
	/// FixedUpdate.
	/// </summary>
	public override void Update(){
		float py;
		float simT;
		Vector3 markPos;
		UpdateShadow();
		if(isMenu){return;}
		// Exponential smoothing toward joystick*60 degrees. At 60 fps each frame closes a third of
		// the gap, so joystick.x 0.5 settles near 30 degrees of aileron.
		localE += Time.deltaTime * 20 * (joystick*60 - localE);
		// The ailerons turn by the same angle in opposite directions.
		AroneL.localEulerAngles = new Vector3(AroneL.localEulerAngles.x, localE.x, AroneL.localEulerAngles.z);
		AroneR.localEulerAngles = new Vector3(AroneR.localEulerAngles.x, -localE.x, AroneR.localEulerAngles.z);
		Rudder.localEulerAngles = new Vector3(Rudder.localEulerAngles.x, Rudder.localEulerAngles.y, -localE.z);
		if(RudderR!=null){
			RudderR.localEulerAngles = new Vector3(RudderR.localEulerAngles.x, RudderR.localEulerAngles.y, -localE.z);
		}
		Vator.localEulerAngles = new Vector3(Vator.localEulerAngles.x, localE.y, Vator.localEulerAngles.z);
		if(VatorR!=null){
			VatorR.localEulerAngles = new Vector3(VatorR.localEulerAngles.x, localE.y, VatorR.localEulerAngles.z);
		}
		// The bomb-impact marker below is only for the player.
		if(isAI){
			return;
		}
		// Fall time from height h with downward speed py solves h = py*t + 4.9*t². For example, py
		// 0 and h 100 give t = sqrt(1960)/9.8, about 4.5 s.
		py = -GetComponent<Rigidbody>().velocity.y;
		simT = (-py + Mathf.Pow((Mathf.Pow(py, 2) + 2.0f*9.8f*height), 0.5f))/9.8f;
		// The impact point is projected along the velocity (reduced by 2%) for that time and
		// dropped to the shadow's ground height. The marker eases 5*dt of the way there each
		// frame.
		markPos = transform.position + GetComponent<Rigidbody>().velocity*(1-0.02f)*simT;
		markPos.y = shadow.position.y;
		GCtrl.mark.position = GCtrl.mark.position + Time.deltaTime*5*(markPos-GCtrl.mark.position);
	}

	/// <summary>
	/// Casts from 10 m above the plane straight down (up to 5000 m, mask 528) and lays the shadow
	/// flat on the surface it hits. The shadow is hidden above 200 m, shown between 1 and 200, and
	/// left as it is at exactly 1. height comes from the last UpdateClearance.
	/// </summary>
	public override void UpdateShadow(){
		if(Physics.Raycast(transform.position+10*Vector3.up, -Vector3.up, out hit, 5000, 528)){
			shadow.position = transform.position;
			Vector3 shadowPos = shadow.position;
			shadowPos.y = hit.point.y;
			shadow.position = shadowPos;
			shadow.rotation = Quaternion.LookRotation(hit.normal, transform.forward);
			if(height<=200){
				if(height>1.0f){
					shadow.gameObject.SetActive(true);
				}
			}else{
				shadow.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Height above whatever the downward ray hits, never below 1. If nothing is hit, the previous
	/// value stays.
	/// </summary>
	public override void UpdateClearance(){
		if(Physics.Raycast(transform.position+10*Vector3.up, -Vector3.up, out hit, 5000, 528)){
			height = transform.position.y-hit.point.y;
			if(height<1){
				height = 1;
			}
		}
	}

	/// <summary>
	/// rebornPoint.localScale.z is also the spawn speed. Zero gives a ground spawn with the gear
	/// down and the takeoff routine (5). Any other value spawns airborne at that speed and chasing
	/// (3).
	/// </summary>
	public override void Reborn(){
		blood = fullblood;
		isDead = false;
		isWater = false;
		transform.position = rebornPoint.position;
		transform.rotation = rebornPoint.rotation;
		if(rebornPoint.localScale.z==0){
			SetGearDown();
			grounded = true;
			transform.position = transform.position + GroundOffset.y*Vector3.up;
			float gx = transform.eulerAngles.x + GroundOffset.x;
			transform.eulerAngles = new Vector3(gx, transform.eulerAngles.y, transform.eulerAngles.z);
			ai_state = 5;
		}else{
			SetGearUp();
			grounded = false;
			ai_state = 3;
		}
		GetComponent<Rigidbody>().drag = 0.15f;
		GetComponent<Rigidbody>().angularDrag = 0.05f;
		GetComponent<Rigidbody>().velocity = rebornPoint.localScale.z * transform.forward;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		shadow.gameObject.SetActive(true);
		EAudio.clip = E;
		EAudio.Play();
	}

	/// <summary>
	/// Order matters here: control inputs are read before forces are computed, and the gear,
	/// weapons and water checks use the same step's values.
	/// </summary>
	public override void FixedUpdate(){
		SelectEnemy();
		UpdateClearance();
		if(isMenu){return;}
		UpdateControl();
		// A dead plane keeps no input. After hitting water, heavy drag makes the wreck stop
		// quickly.
		if(isDead){
			if(isWater){
				joystick = Vector3.zero;
				throttle = 0;
				GetComponent<Rigidbody>().drag = 10;
				GetComponent<Rigidbody>().angularDrag = 0.5f;
			}else{
				joystick = Vector3.zero;
				throttle = 0;
			}
		}

		// 碰地检测 / Ground contact test on tyre suspension
		if(!isAI && wCollider.Length>0){
			// Wheel pose below the collider gives compression. Example: suspensionDistance 0.3
			// with the wheel at local y -0.1 gives -0.2, so the mesh moves 0.2 along susAxis. A
			// positive result (overextended) is clamped to 0.
			susSum = 0.0f;
			if(gearState==2){
				for(i=0; i<wCollider.Length; i++){
					wCollider[i].GetWorldPose(out wPos, out wQuat);
					susPosition[i] = -wCollider[i].suspensionDistance - wCollider[i].transform.InverseTransformPoint(wPos).y;
					if(susPosition[i]>0){
						susPosition[i] = 0;
					}
					susSum -= susPosition[i];
					wheel[i].localPosition = susAxis*susPosition[i];
					wCollider[i].motorTorque=0.1f;
					wCollider[i].brakeTorque=0;
				}
			}else{
				for(i=0; i<wCollider.Length; i++){
					susPosition[i] = 0;
					wheel[i].localPosition = Vector3.zero;
				}
			}
			// susSum becomes the average compression per wheel.
			susSum/=wCollider.Length;
			// The first grounded wheel refreshes touchDown. Tyre smoke appears only when the
			// previous contact has fully timed out and speed is above 20 knots.
			for(i=0; i<wCollider.Length; i++){
				if(wCollider[i].isGrounded){
					if(touchDown==0 && knots>20 && tireSmoke!=null){
						thisExplosion = Instantiate(tireSmoke, transform.position+tireOffset[1]*transform.up+tireOffset[2]*transform.forward, transform.rotation);
						thisExplosion.transform.parent = transform;
					}
					touchDown=30;
					break;
				}
			}
			if(touchDown>0){
				touchDown--;
			}
			// With three or more wheels, only wheel 2 decides grounded for the player.
			if(wCollider.Length>2){
				if(wCollider[2].isGrounded){
					grounded = true;
				}else{
					grounded = false;
				}
			}
			// Touching down above 140 knots destroys the plane, whether rolling or on the step of
			// first contact.
			if(grounded==true || touchDown>28){
				if(knots>140 && !isDead){
					Explode();
				}
			}
		}

		// 起落架 / Landing gear control
		if(gearMove){
			if(gearState==2){
				XAudio.clip = Gr;
				XAudio.volume = 0.5f;
				XAudio.maxDistance = 50.0f;
				XAudio.Play();
				anim.Play("Takeoff");
				gearState=-1;
				// Retracting always lifts the plane off the ground, so taxi forces stop at once.
				grounded=false;
				collisions[0].enabled = true;
				collisions[1].enabled = false;
				GetComponent<Rigidbody>().centerOfMass = CoM;
				if(!isAI){
					GCtrl.ui_gear.sprite = GCtrl.ui_gearIcon[0];
				}
				if(!isAI){
					if(collisions.Length > 2){
						collisions[2].enabled = false;
					}
					for(i=0; i<wCollider.Length; i++){
						if(wCollider[i].gameObject.layer==10){
							wCollider[i].gameObject.layer = 2;
						}
						susPosition[i] = 0;
						wheel[i].localPosition = Vector3.zero;
					}
				}
			}else if(gearState==1){
				XAudio.clip = Gr;
				XAudio.volume = 0.5f;
				XAudio.maxDistance = 50.0f;
				XAudio.Play();
				anim.Play("Land");
				gearState=-2;
				collisions[0].enabled = false;
				collisions[1].enabled = true;
				GetComponent<Rigidbody>().centerOfMass = CoMLand;
				if(!isAI){
					GCtrl.ui_gear.sprite = GCtrl.ui_gearIcon[1];
				}
				if(!isAI){
					if(collisions.Length > 2){
						collisions[1].enabled = false;
						collisions[2].enabled = true;
					}
					for(i=0; i<wCollider.Length; i++){
						if(wCollider[i].gameObject.layer==2){
							wCollider[i].gameObject.layer = 10;
						}
						susPosition[i] = 0;
						wheel[i].localPosition = Vector3.zero;
					}
				}
			}
			gearMove=false;
		}
		
		// 重生 / Reborn
		if(rebornCount>0){
			if(rebornCount==1){
				Reborn();
			}
			rebornCount--;
		}

		// 武器系统控制 / Weapon system
		bulletCount++;
		if(bulletCount>4){
			bulletCount=0;
		}

		// When the cooldown reaches 1 the player's button is restored, and the text depends on the
		// weapon: rockets show the remaining ammo, others show one.
		if(!isAI && bombCount==1){
			GCtrl.ui_bomb.interactable = true;
			GCtrl.ui_circle.enabled = false;
			if(sec_weapon==0 || sec_weapon==4){
				GCtrl.ui_weapon.text = string.Empty;
			}else if(sec_weapon==1){
				GCtrl.ui_weapon.text = rocketAmmo.ToString();
			}else{
				GCtrl.ui_weapon.text = "1";
			}
		}

		if(bombCount>0){
			bombCount--;
			if(!isAI){
				// The cooldown ring fills from bombCount/300, so a full bomb reload shows a full
				// ring that empties.
				GCtrl.ui_circle.fillAmount = bombCount/300.0f;
			}
		}
		
		// 物理引擎 / Physical engine
		relativeSpeed = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		knots = (int)(1.94f*relativeSpeed.z);
		feet = (int)(transform.position.y*3.28f);

		// Example with defaults: 65 m/s forward gives 0.01*50 = 0.5 for lift, and the torque
		// factor is doubled to 1.
		aeroFactor = Mathf.Clamp01(aeroF_1*(relativeSpeed.z-aeroF_2));
		aeroFactorTorq = Mathf.Clamp01(2*aeroFactor);

		// Opposes local slip. z is replaced by thrust just below, so this term only damps sideways
		// and vertical motion.
		addForce = (0-aeroF_3)*aeroFactor*relativeSpeed;
		
		// While the gear is down or extending, thrust drops to 80% and the larger flap lift
		// applies.
		if(gearState==2 || gearState==-2){
			addForce.z = 0.8f*aeroPower*throttle;
			addForce.y = addForce.y+aeroFactor*aeroFlap;
		}else{
			addForce.z = aeroPower*throttle;
			addForce.y = addForce.y+aeroFactor*aeroNoFlap;
		}

		// Taxiing: removes 90% of side slip. At idle it brakes gently and snaps forward speed to 0
		// below 0.5 m/s, so the plane stops fully.
		if(grounded && gearState==2){
			addForce.x = -0.9f*relativeSpeed.x;
			if(throttle==0){
				addForce.z = -0.05f;
				if(Mathf.Abs(relativeSpeed.z)<0.5f){
					addForce.z = -relativeSpeed.z;
				}
			}
		}

		// The trail strength starts from lift and is finished in the trail section.
		trailStrenth = 0.6f*Mathf.Abs(addForce.y);

		// Below y 3 the water factor grows to 2 (y 2 gives 1, y 1 or lower gives 2). It damps slip
		// and gives speed-dependent lift. Each float under y 0 adds upward push for up to 0.5 m of
		// depth.
		if(isSeaplane && !isDead){
			if(transform.position.y<3){
				waterFactor = Mathf.Clamp(3-transform.position.y, 0, 2);
				addForce.x = addForce.x-0.03f*waterFactor*relativeSpeed.x;
				addForce.y = addForce.y+waterFactor*( 0.3f + 0.01f*Mathf.Clamp(relativeSpeed.z, 0, 10) - 0.1f*relativeSpeed.y);
			}
			for(i=0; i<floats.Length; i++){
				if(floats[i].position.y<0){
					GetComponent<Rigidbody>().AddForceAtPosition(0.2f*transform.up*Mathf.Clamp(0-floats[i].position.y, 0, 0.5f), floats[i].position, ForceMode.Acceleration);
				}
			}
		}
		
		joystick.x = Mathf.Clamp(joystick.x, -0.5f, 0.5f);
		joystick.y = Mathf.Clamp(joystick.y, -0.5f, 0.5f);
		if(!isDead){
			// cross_fu is the horizontal right vector, cross_ur is horizontal forward, cross_ff is
			// zero when the nose is level, and cross_rr is zero when the wings are level. The last
			// two act as self-levelling torques.
			cross_fu = Vector3.Cross(Vector3.up, transform.forward);
			cross_ur = Vector3.Cross(cross_fu, Vector3.up);
			cross_ff = Vector3.Cross(transform.forward, cross_ur);
			cross_rr = Vector3.Cross(transform.right, cross_fu);
			// Arcade mode: pitch with negative y uses full authority and positive y 75%. Roll also
			// yaws, z only mirrors half of x for the rudder animation, and auto-levelling always
			// acts.
			if(isArcade){
				// 手机操作模式 Mobile Friendly Mode
				if(joystick.y<0){
					addTorq = aeroPitch*(joystick.y*transform.right);
				}else{
					addTorq = 0.75f*aeroPitch*(joystick.y*transform.right);
				}
				addTorq = addTorq+aeroRow*(-joystick.x*transform.forward);
				addTorq = addTorq+aeroYaw*joystick.x*transform.up;
				joystick.z = 0.5f*joystick.x;
				addTorq = addTorq+2*(aeroLevelP*cross_ff+aeroLevelR*cross_rr);
			}else{
				// 真实飞控 Realistic Flight Control
				float deviceFactor = Vector3.Dot(cross_fu, transform.up);
				if(joystick.y<0){
					addTorq = aeroPitch*(joystick.y*transform.right);
				}else{
					addTorq = 0.75f*aeroPitch*(joystick.y*transform.right);
				}
				addTorq = addTorq+2*aeroRow*(-joystick.x*transform.forward);
				addTorq = addTorq+aeroYaw*joystick.z*transform.up;
				addTorq = addTorq+0.2f*aeroYaw*deviceFactor*Vector3.up;
			}
		}else{
			// A wreck pitches its nose toward the ground and spins about its forward axis.
			gunOn = false;
			addTorq = aeroDead*Vector3.Cross(-transform.forward, Vector3.up);
			addTorq -= 5*aeroDead*transform.forward;
		}

		// Damping and control torque scale with aeroFactorTorq, so they fade out at low speed. The
		// term that aligns the nose with the velocity is added after that scaling and always acts.
		addTorq = addTorq-aeroDrag*GetComponent<Rigidbody>().angularVelocity;
		addTorq = addTorq*aeroFactorTorq;
		addTorq = addTorq+0.006f*Vector3.Cross(transform.forward, GetComponent<Rigidbody>().velocity);
		// Ground steering aims at a yaw rate of 0.05*min(speed,10)*x. Example: 10 m/s and x 0.5
		// target 0.25 rad/s, and the gap is closed with gain 5.
		if(grounded){
			groundAV = 0.05f*Mathf.Clamp(relativeSpeed.z, 0, 10)*joystick.x;
			addTorq = addTorq+5*(groundAV-GetComponent<Rigidbody>().angularVelocity.y)*Vector3.up;
			addTorq = addTorq+aeroTaxiLean*throttle*transform.right;
		}

		if(isSeaplane){
			if(transform.position.y<3 && !isDead){
				groundAV = 0.07f*Mathf.Clamp(relativeSpeed.z, 0, 10)*joystick.x;
				addTorq = addTorq+waterFactor*( 4*cross_ff+4*cross_rr+groundAV*(transform.up+transform.forward)-0.5f*GetComponent<Rigidbody>().angularVelocity);
			}
		}

		// Force is applied as acceleration, so it does not depend on mass. Torque is multiplied by
		// mass and aeroMult to match.
		GetComponent<Rigidbody>().AddRelativeForce(addForce, ForceMode.Acceleration);
		GetComponent<Rigidbody>().AddTorque(addTorq*aeroMult*GetComponent<Rigidbody>().mass);
		
		// 拦截索 biting gear
		if(isHooked){
			if(Mathf.Abs(relativeSpeed.z)>0.5f && Mathf.Abs(relativeSpeed.z)<50){
				GetComponent<Rigidbody>().AddForceAtPosition((hookPos-Hook.position)*0.02f, Hook.position, ForceMode.Acceleration);
			}else{
				isHooked=false;
			}
		}
		
		// 触水检测 Check surface of the water
		if(transform.position.y<1){
			if(!isWater){
				isWater = true;
				isDead = true;
				if(!isAI){  GCtrl.mark.gameObject.SetActive(false);  }
				shadow.gameObject.SetActive(false);
				if(splash!=null){
					Vector3 waterPos = transform.position;
					waterPos.y=0;
					Instantiate(splash, waterPos, Quaternion.identity);
				}
				// The same type and bossState handling as in Explode decides between destroying
				// after 20 s and respawning after 300 steps.
				if(type==0){  Destroy(gameObject, 20);  }
				else if(type==-2){
					if(GCtrl.bossState==1){
						rebornCount = 300;
						Destroy(thisExplosion, 10);
					}else{
						Destroy(gameObject, 20);
					}
				}
			}
		}

		// Finishes a gear transition started by gearMove.
		if(!anim.isPlaying){
			if(gearState==-1){
				gearState=1;
			}else if(gearState==-2){
				gearState=2;
			}
		}

		// 主炮 Main guns
		if(gunOn && !gunOnLast){
			bulletCount = 0;
			GAudio.Play();
			for(i=0; i<GunFire.Length; i++){
				GunFire[i].gameObject.SetActive(true);
			}
		}
		if(!gunOn && gunOnLast){
			GAudio.Stop();
			for(i=0; i<GunFire.Length;i++){
				GunFire[i].gameObject.SetActive(false);
			}
		}
		gunOnLast = gunOn;

		// Spawns a bullet from each gun whose phase matches this step, carrying damage and
		// shooter.
		for(i=0; i<gunCount.Length;i++){
			if(gunOn && bulletCount==gunCount[i]){
				iBullet = Instantiate(bullet, Gun[i].position, transform.rotation);
				iBullet.strength = bStrength;
				iBullet.self = this;
			}
		}

		// 炸弹 Bomb release
		if(bombdrop && bombCount==0){
			if(sec_weapon==0){ // Chaingun only
			}else if(sec_weapon==3){ // Bombs
				GameObject bombObj = Instantiate(bomb, transform.position+BombRack.y*transform.up + BombRack.z*transform.forward, transform.rotation);
				bombObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
				((Bomb)bombObj.GetComponent(typeof(Bomb))).self = this;
				((Bomb)bombObj.GetComponent(typeof(Bomb))).strength = 500*bStrength;
				bombCount = 300;
				if(!isAI){
					GCtrl.ui_bomb.interactable = false;
					GCtrl.ui_circle.enabled = true;
					GCtrl.ui_weapon.text = "0";
				}
			}else if(sec_weapon==5){ // Small bombs
				GameObject bombObj = Instantiate(bomb, transform.position+BombRack.y*transform.up + BombRack.z*transform.forward, transform.rotation);
				bombObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
				((Bomb)bombObj.GetComponent(typeof(Bomb))).self = this;
				((Bomb)bombObj.GetComponent(typeof(Bomb))).strength = 500*bStrength;
				bombCount = 10;
				if(!isAI){
					GCtrl.ui_bomb.interactable = false;
					GCtrl.ui_circle.enabled = true;
					GCtrl.ui_weapon.text = "0";
				}
			}else if(sec_weapon==1){ // Rockets
				// Four rockets leave 5 steps apart from alternating sides, then a 300-step reload
				// resets ammo to 4.
				RocketRack.x *= -1;
				GameObject rocketObj = Instantiate(rocket, transform.position+RocketRack.x*transform.right + RocketRack.y*transform.up, transform.rotation);
				rocketObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity-Vector3.up;
				((Rocket)rocketObj.GetComponent(typeof(Rocket))).self = this;
				((Rocket)rocketObj.GetComponent(typeof(Rocket))).strength = 100*bStrength;
				rocketAmmo--;
				if(!isAI){
					GCtrl.ui_weapon.text = rocketAmmo.ToString();
				}
				if(rocketAmmo==0){
					rocketAmmo = 4;
					bombCount = 300;
					if(!isAI){
						GCtrl.ui_bomb.interactable = false;
						GCtrl.ui_circle.enabled = true;
					}
				}else{
					bombCount = 5;
				}
			}else if(sec_weapon==2){ // Torpedo
				GameObject torpedoObj = Instantiate(torpedo, transform.position+BombRack.y*transform.up + BombRack.z*transform.forward, transform.rotation);
				torpedoObj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
				((Torpedo)torpedoObj.GetComponent(typeof(Torpedo))).self = this;
				((Torpedo)torpedoObj.GetComponent(typeof(Torpedo))).strength = 500*bStrength;
				bombCount = 300;
				if(!isAI){
					GCtrl.ui_bomb.interactable = false;
					GCtrl.ui_circle.enabled = true;
					GCtrl.ui_weapon.text = "0";
				}
			}
		}
		bombdrop = false;

		// Trail
		if(trailMat!=null){
			if(isDead){
				trailStrenth = 0;
			}else{
				trailStrenth = Mathf.Clamp01(trailStrenth + GetComponent<Rigidbody>().angularVelocity.magnitude*relativeSpeed.z/70-0.7f);
			}
			Color color = trailMat.color;
			color.a = trailStrenth;
			trailMat.color = color;
		}
		
		// Pitch follows throttle and speed only while the engine clip plays. After Explode swaps
		// the clip, it stays fixed.
		if(EAudio.clip==E){
			EAudio.pitch = 0.4f*EPitch+0.1f*throttle+0.005f*relativeSpeed.z;
		}
	}

	// ================================================================
	//                     飞行控制 / Flight control
	// ================================================================
	public override void UpdateControl(){
		if(isDead){
			DeadControl();
		}else if(!isAI){
			if(GCtrl.gameState<3){
				GCtrl.distance += relativeSpeed.z;
				if(GCtrl.isReplay==0){
					PlayerControl();
				}else{
					ReplayControl();
				}
			}else{
				// 任务结束 End Game
				EndControl();
			}
		}else{
			if(ai_state==0){
				WPControl();
			}else if(ai_state==1){
				WingmanControl();
			}else if(ai_state==2){
				PatrolControl();
			}else if(ai_state==3){
				ChaseControl();
			}else if(ai_state==4){
				GroundAttackControl();
			}else if(ai_state==5){
				TakeoffControl();
			}else if(ai_state==6){
				BombingControl();
			}else if(ai_state==7){
				BreakControl();
			}
		}
		// Records after the inputs are set, so each entry holds exactly what FixedUpdate acts on
		// this step. Recording stops silently when the buffer is full.
		if(!isAI && GCtrl.isReplay==0 && GCtrl.gameState<3 && replay_i < ReplayMax){
			replay[replay_i] = new PlaneControl();
			replay[replay_i].throttle = throttle;
			replay[replay_i].joystick = joystick;
			replay[replay_i].gearMove = gearMove;
			replay[replay_i].gunOn = gunOn;
			replay[replay_i].bombdrop = bombdrop;
			replay[replay_i].sec_weapon = sec_weapon;
			replay_i++;
		}
	}

	/// <summary>
	/// A crash happens when the impact speed is above 70 or the speed into the surface is above 14
	/// (gear down) or 2 (gear up). Example: gear down, landing at 10 m/s straight into the ground
	/// is survived, at 15 it is not.
	/// </summary>
	public override void OnCollisionEnter(Collision collision){
		GameObject tempExplosion = null;
		float landThreshold;
		if(isDead){return;}
		if(gearState==2){
			landThreshold = 14;
		}else{
			landThreshold = 2;
		}
		if(collision.relativeVelocity.magnitude>70 || Vector3.Dot(collision.relativeVelocity, collision.contacts[0].normal)>landThreshold){ //Hit the ground
			// For a crashing AI in camera mode 0, the game camera follows the wreck for 4 seconds.
			if(isAI && GCtrl.GameCam.CameraMode==0){
				GCtrl.GameCam.CamSet = false;
				GCtrl.GameCam.bomb = transform;
				GCtrl.GameCam.TargetCamCount = 4.0f;
			}
			Explode();
			if((TargetShip)collision.transform.GetComponent(typeof(TargetShip)) != null){
				((TargetShip)collision.transform.GetComponent(typeof(TargetShip))).Hit(500*bStrength, this);
			}
		}else if(gearState==2){ //Landing gear touch the runaway
			// Planes without WheelColliders make their tyre smoke here, since the suspension code
			// in FixedUpdate does not run for them.
			grounded=true;
			if(!isMenu && knots>20 && tireSmoke!=null && wCollider.Length==0){
				tempExplosion = Instantiate(tireSmoke, transform.position+tireOffset[1]*transform.up + tireOffset[2]*transform.forward, transform.rotation);
				tempExplosion.transform.parent = transform;
			}
		}
	}

	public override void OnCollisionStay(Collision collision){
		// Staying in contact with a layer-9 object while the gear is down keeps the plane
		// grounded. OnCollisionExit clears it again.
		if(collision.collider.gameObject.layer==9 && gearState==2){ //Landing gear touch the ground
			grounded=true;
		}
	}

	public override void OnCollisionExit(Collision collision){
		grounded = false;
	}

	/// <summary>
	/// The hook captures a point 2 m below the arrester trigger. Entering any other Target's
	/// trigger blows up both objects.
	/// </summary>
	public override void OnTriggerEnter(Collider other){
		if(Hook && other.tag=="hook" && !isHooked && gearState==2){
			isHooked=true;
			hookPos = Hook.position;
			hookPos.y = other.transform.position.y-2;
		}else if((Target)other.GetComponent(typeof(Target)) != null){ //Mid-Air Explosion
			((Target)other.GetComponent(typeof(Target))).Explode();
			Explode();
		}
	}


	/// <summary>
	/// Leaving a "Bound" trigger fails the mission for the player while gameState is 2.
	/// </summary>
	public override void OnTriggerExit(Collider other){
		if(!isAI && GCtrl.gameState==2 && other.tag=="Bound"){
			GCtrl.MissionFailOut();
		}
	}

	/// <summary>
	/// Keyboard camera and pause keys used during replay playback, on Windows only. The key flags
	/// make each press act once.
	/// </summary>
	public override void OnGUI(){
		if(Application.platform!=RuntimePlatform.WindowsPlayer && Application.platform!=RuntimePlatform.WindowsEditor){return;}
		if(!isAI && GCtrl.isReplay!=0){
			if(GCtrl.gameState==2 || GCtrl.gameState==10){
				if(Input.GetButton("Jump") && GCtrl.GameCam.CameraMode==0){
					if(!CamKey){
						CamKey = true;
						GCtrl.UICamera();
					}
				}else{
					CamKey = false;
				}
				if(Input.GetButton("Switch")){
					if(!switchKey){
						switchKey = true;
						GCtrl.PauseTime();
					}
				}else{
					switchKey = false;
				}
			}
		}
	}

	// ================================================================
	//                     飞行控制 / Control
	// ================================================================
	public override void PlayerControl(){
		// Inputs are held neutral for the first 90 frames of a mission.
		Vector2 deviceForce = default(Vector2);
		if(GCtrl.frame_i<90){
			joystick = Vector3.zero;
		}else{
			if(Application.platform==RuntimePlatform.WindowsPlayer || Application.platform==RuntimePlatform.WindowsEditor){
				// Keyboard axes are scaled and then eased 30% of the way per step. The throttle
				// changes by 0.03 per step, about 34 steps from 0 to 1.
				temp_acc.x = 0.7f*Input.GetAxis("Horizontal");
				temp_acc.y = 0.7f*Input.GetAxis("Vertical");
				temp_acc.z = 0.35f*Input.GetAxis("Rudder");
				joystick = joystick + 0.3f*(temp_acc-joystick);
				float Thr = Input.GetAxis("Trigger");
				if(Thr>0.5f){
					throttle = throttle-0.03f;
				}else if(Thr<-0.5f){
					throttle = throttle+0.03f;
				}
				if(Input.GetButton("Fire3")){
					gearMove = true;
				}
				if(Input.GetButton("Fire1")){
					gunOnPC = true;
				}else{
					gunOnPC = false;
				}
				// bombkey makes a held button request only one shot.
				if(Input.GetButton("Fire2")){
					if(!bombkey){
						bombkey = true;
						bombdrop = true;
					}
				}else{
					bombkey = false;
				}
				if(Input.GetButton("Jump") && GCtrl.GameCam.CameraMode==0){
					if(!CamKey){
						CamKey = true;
						GCtrl.UICamera();
					}
				}else{
					CamKey = false;
				}
				throttle = Mathf.Clamp01(throttle);
				GCtrl.ui_throttle.value = throttle;
			}else{
				// Touch or tilt input goes through a curve with power 1.4 and gain 1.8. For
				// example 0.5 becomes 0.68, and anything above about 0.66 ends up clamped at 0.5
				// in FixedUpdate.
				if(GCtrl.controlMode==1){ // 虚拟摇杆 Virtual joystick
					temp_acc.x = GCtrl.ui_touchStick.joystick.x;
					if(GCtrl.invertY==0){
						temp_acc.y = -GCtrl.ui_touchStick.joystick.y;
					}else{
						temp_acc.y = GCtrl.ui_touchStick.joystick.y;
					}
				}else if(GCtrl.controlMode==0){ // 重力感应 Accelerometer
					temp_acc = Input.acceleration;
					deviceForce.x = Input.acceleration.z;
					deviceForce.y = -Input.acceleration.y;
					temp_acc.y = 0.7071f*Vector2.Dot(calibrate, deviceForce);
				}
				if(temp_acc.x>0){
					temp_acc.x = Mathf.Pow(temp_acc.x, 1.4f);
				}else{
					temp_acc.x = -Mathf.Pow(-temp_acc.x, 1.4f);
				}
				if(temp_acc.y>0){
					temp_acc.y = Mathf.Pow(temp_acc.y, 1.4f);
				}else{
					temp_acc.y = -Mathf.Pow(-temp_acc.y, 1.4f);
				}
				temp_acc = temp_acc*1.8f;
				if(GCtrl.controlMode==1){
					joystick = joystick+0.4f*(temp_acc-joystick);
				}else if(GCtrl.controlMode==0){
					joystick = joystick+0.6f*(temp_acc-joystick);
				}
				joystick.z = 0;
				// A throttle slider below 0.05 counts as fully closed.
				if(GCtrl.ui_throttle.value>0.05f){
					throttle = GCtrl.ui_throttle.value;
				}else{
					throttle = 0;
				}
			}
			gunOn = gunOnTouch || gunOnPC;
			if(sec_weapon==4){
				gunOn=false;
			}
			GCtrl.GameCam.shake = gunOn;
			// Scripted bombing, camera mode 1 or an objective of type 4 with gearState 10 override
			// the pilot's inputs.
			if(ai_state==6){
				BombingControl();
			}else if(GCtrl.GameCam.CameraMode==1){
				NeutralControl();
			}else if(GCtrl.objectives[GCtrl.obj_index].type==4 && GCtrl.objectives[GCtrl.obj_index].gearState==10){
				NeutralControl();
			}
		}
	}


	// 选定敌机 / Select enemy
	public override void SelectEnemy(){
		// Runs only for a non-AI turret during a type-1 objective. It picks the nearest living
		// enemy within 1000 m and passes it to the anti-air. If none is closer, enemy stays as it
		// was.
		if(isAI || !isTurret){	return;	}
		if(GCtrl.objectives[GCtrl.obj_index].type!=1){	return;	}
		mag = 1000;
		for(i=0; i<GCtrl.objectives[GCtrl.obj_index].enemy.Length; i++){
			if(GCtrl.objectives[GCtrl.obj_index].enemy[i]==null){    continue;    }
			if(((Target)GCtrl.objectives[GCtrl.obj_index].enemy[i].GetComponent(typeof(Target))).isDead){    continue;    }
			if(!((Target)GCtrl.objectives[GCtrl.obj_index].enemy[i].GetComponent(typeof(Target))).isDead){
				float dis = (GCtrl.objectives[GCtrl.obj_index].enemy[i].position-transform.position).magnitude;
				if(dis<mag){
					enemy = GCtrl.objectives[GCtrl.obj_index].enemy[i];
					mag = dis;
				}
			}
		}
		if(enemy!=null){
			for(i=0; i<antiAir.Length;i++){
				antiAir[i].enemy = enemy;
			}
		}
	}


	/// <summary>
	/// After the mission ends, the plane brakes if it is stopped and patrols if it is moving.
	/// </summary>
	public override void EndControl(){
		gunOn = false;
		gunOnPC = false;
		if(!isAI){
			GCtrl.GameCam.shake = false;
		}
		bombkey = false;
		switchKey = false;
		if(knots<1){
			NeutralControl();
		}else{
			PatrolControl();
		}
	}

	/// <summary>
	/// Centres the stick. An AI keeps 0.7 throttle while moving, and a player's throttle stays as
	/// it was unless speed is under 1 knot.
	/// </summary>
	public override void NeutralControl(){
		joystick = Vector3.zero;
		if(knots<1){
			throttle = 0;
		}else if(isAI){
			throttle = 0.7f;
		}
		gunOn = false;
		gunOnPC = false;
		if(!isAI){
			GCtrl.GameCam.shake = false;
		}
		bombkey = false;
		switchKey = false;
	}

	public override void ReplayControl(){
		// Plays back one recorded step per physics step. After total_i-1 steps the last inputs
		// stay.
		if(replay_i<total_i-1){
			throttle = replay[replay_i].throttle;
			joystick = replay[replay_i].joystick;
			gearMove = replay[replay_i].gearMove;
			gunOn = replay[replay_i].gunOn;
			bombdrop = replay[replay_i].bombdrop;
			sec_weapon = replay[replay_i].sec_weapon;
			GCtrl.GameCam.shake = gunOn;
			replay_i++;
		}
		if(ai_state==6){
			BombingControl();
		}
	}

	/// <summary>
	/// Clears every input and key latch so nothing fires or steers after death.
	/// </summary>
	public override void DeadControl(){
		throttle = 0;
		joystick = Vector3.zero;
		gunOn = false;
		gunOnPC = false;
		if(!isAI){
			GCtrl.GameCam.shake = false;
		}
		bombkey = false;
		switchKey = false;
	}

	public override void WPControl(){
		// After the last waypoint, or while hooked, the plane idles with the stick centred.
		if(isHooked || wp_i>=waypoint.Length){
			throttle = 0;
			joystick.x = 0;
			joystick.y = 0;
			return;
		}
		// waypoint localScale.z is the target speed. The throttle moves 0.001 per m/s of error and
		// stays between 0.2 and 1.
		throttle = throttle+0.001f*(waypoint[wp_i].localScale.z-relativeSpeed.z);
		throttle = Mathf.Clamp(throttle, 0.2f, 1);
		wpv = waypoint[wp_i].position-transform.position;
		// Within 50 m the next waypoint is taken, and its localScale.y asks for the gear (2 down,
		// 1 up).
		if(wpv.magnitude<50){
			wp_i++;
			if(wp_i>=waypoint.Length){
				return;
			}
			gearMove = false;
			if(waypoint[wp_i].localScale.y==2 && gearState==1){
				gearMove = true;
			}
			if(waypoint[wp_i].localScale.y==1 && gearState==2){
				gearMove = true;
			}

		}else{
			wpv.Normalize();
			// Roll comes from how far the target lies to the side of the velocity, and pitch from
			// how far it lies above or below.
			Vector3 cross_ur = Vector3.Normalize(Vector3.Cross(GetComponent<Rigidbody>().velocity, Vector3.up));
			Vector3 cross_ff = Vector3.Normalize(Vector3.Cross(cross_ur, GetComponent<Rigidbody>().velocity));
			joystick.x = 1.0f*Mathf.Clamp(-0.5f*Vector3.Dot(cross_ur, wpv), -0.3f, 0.3f);
			joystick.y = 1.0f*Mathf.Clamp(-0.5f*Vector3.Dot(cross_ff, wpv), -0.2f, 0.2f);
		}
	}


	public override void ChaseControl(){
		// evadeCount (set by HitByPlayer) chases the player for 150 steps and then returns to
		// ground attack.
		if(evadeCount>0){
			if(evadeCount==1){
				evadeCount=0;
				ai_state=4;
				sub_state=2;
				gunOn = false;
				enemy = null;
				return;
			}
			evadeCount-=1;
		}
		// A dead or inactive target is swapped for the player only on "AirR" planes with a living
		// player. Otherwise the plane goes back to patrol.
		if(((Target)enemy.GetComponent(typeof(Target))).isDead || !enemy.gameObject.activeSelf){
			if(this.gameObject.tag=="AirR" && !GCtrl.player.isDead){
				enemy = GCtrl.player.transform;
			}else{
				ai_state=2;
				gunOn = false;
				return;
			}
		}
		// A grounded enemy plane is handled by the ground-attack routine instead.
		if((Airplane)enemy.GetComponent(typeof(Airplane))!=null && ((Airplane)enemy.GetComponent(typeof(Airplane))).grounded){
			ai_state=4;
			sub_state=2;
			gunOn = false;
			return;
		}
		mag = (enemy.position-transform.position).magnitude;
		// Leads the target by mag/500 seconds of its velocity. Example: at 250 m it aims 0.5 s
		// ahead.
		wpv = enemy.position + mag/500.0f*enemy.GetComponent<Rigidbody>().velocity - transform.position;
		wpv.Normalize();
		Vector3 cross_ur = Vector3.Normalize(Vector3.Cross(GetComponent<Rigidbody>().velocity, Vector3.up));
		float aimDot = Vector3.Dot(transform.forward, wpv);
		float headingDot = Vector3.Dot(transform.forward, enemy.forward);
		Vector3 enemyRS = enemy.transform.InverseTransformDirection(enemy.GetComponent<Rigidbody>().velocity);
		// Needs a valid waypoint[wp_i] even when chasing.
		Vector3 distanceToWP = waypoint[wp_i].position - transform.position;
		// Head-on within 300 m, or anything ahead within 80 m, triggers a full break with maximum
		// throttle.
		if(aimDot>0.8f && headingDot<-0.8f && mag<300 || aimDot>0.7f && mag<80){
			sub_state=1;
			joystick.x = 1;
			joystick.y = -1;
			throttle = 1;
		}else{
			// The throttle matches the enemy's forward speed and closes to chaseDistance.
			throttle = throttle + 0.002f*(enemyRS.z-relativeSpeed.z) + 0.002f*(mag-chaseDistance);
			levelDot = Vector3.Dot(transform.forward, -Vector3.up);
			if(aimDot>0){
				sub_state=3;
				joystick.x = -10*Vector3.Dot(cross_ur, wpv);
				joystick.y = -10*Vector3.Dot(transform.up, wpv);
			}else if(aimDot>-0.7f || headingDot<0.7f || mag>400){
				sub_state=4;
				joystick.x = -10*Vector3.Dot(cross_ur, wpv);
				joystick.y = -10*levelDot;
			}else if(distanceToWP.magnitude>5000){
				sub_state=5;
				distanceToWP.Normalize();
				joystick.x = -10*Vector3.Dot(cross_ur, distanceToWP);
				joystick.y = -10*levelDot;
				throttle=1;
			}else{
				//Fly near wp
				sub_state=6;
				// Otherwise it weaves. The EPitch phase keeps planes with different engine pitch
				// out of step.
				joystick.x = 5.0f*Mathf.Sin(GCtrl.frame_i*0.015f+EPitch*30);
				joystick.y = -5.0f*levelDot + Mathf.Sin(GCtrl.frame_i*0.019f+EPitch*30);
				throttle=1;
			}
			// Steering is limited to the AI strength only when off-aim and within 1000 m.
			if(aimDot<0.7f && mag<1000){
				joystick.x = Mathf.Clamp(joystick.x, -ai_strenthR, ai_strenthR);
				joystick.y = Mathf.Clamp(joystick.y, -ai_strenthP, ai_strenthP);
			}else{
				sub_state=2;
			}
			// Pulls up when diving steeply (nose more than about 44 degrees down) below 800 m, or
			// at any attitude below 200 m.
			if(height<800 && levelDot>0.7f || height<200){
				joystick.y = -10*(levelDot+0.4f);
				throttle = 1;
			}
			throttle = Mathf.Clamp(throttle, 0.5f, 1);
		}
		// Fires only within 400 m with the nose within about 18 degrees of the aim point.
		if(mag<400 && aimDot>0.95f){
			gunOn = true;
		}else{
			gunOn = false;
		}
	}

	/// <summary>
	/// Walks the waypoint list, skipping empty slots, and uses each waypoint as a ground target.
	/// Running past the end of the list throws, so the list must end with a non-Target or with the
	/// player. When the target is an airborne plane, the routine switches to chase.
	/// </summary>
	public override void GroundAttackControl(){

		if(enemy==null){
			wp_i = 0;
			while(waypoint[wp_i]==null){
				wp_i++;
			}
			enemy = waypoint[wp_i];
		}else if(((Target)enemy.GetComponent(typeof(Target))).isDead){
			if(enemy==GCtrl.player.transform){
				ai_state = 2;
				gunOn = false;
				return;
			}
			wp_i++;
			while(waypoint[wp_i]==null){
				wp_i++;
			}
			if((Target)waypoint[wp_i].GetComponent(typeof(Target))!=null){
				enemy = waypoint[wp_i];
				sub_state=2;
			}else{
				if(this.gameObject.tag=="AirR" && !GCtrl.player.isDead){
					ai_state=3;
					enemy = GCtrl.player.transform;
					return;
				}else{
					ai_state=2;
					gunOn = false;
					return;
				}
			}
		}else if((Airplane)enemy.GetComponent(typeof(Airplane))!=null && !((Airplane)enemy.GetComponent(typeof(Airplane))).grounded){
			ai_state=3;
			sub_state=0;
			gunOn = false;
			return;
		}
		wpv = enemy.position-transform.position;
		// Moving targets are led by one second of their velocity.
		if(enemy.GetComponent<Rigidbody>()!=null){
			wpv = wpv+1*enemy.GetComponent<Rigidbody>().velocity;
		}
		mag = wpv.magnitude;
		// Sub-states: 0 closes 500 m above the target, 1 dives on it at 0.3 throttle and fires, 2
		// flies away. The switch back to 0 happens beyond 1000 m at a height between 300 and 600.
		if(sub_state==2 && mag>1000 && height>300 && height<600){
			sub_state=0;
		}else if(sub_state==0 && mag<1000){
			sub_state=1;
		}else if(sub_state==1 && mag<200 && !kamikaze){
			sub_state=2;
		}
		if(sub_state==0){
			wpv.y = wpv.y+500;
			throttle = 1;
		}else if(sub_state==1){
			throttle = 0.3f;
		}else if(sub_state==2){
			// Flies along the last horizontal forward vector with a slight turn, holding a height
			// between 300 and 400.
			wpv = cross_ur+0.01f*cross_fu;
			if(height<300){
				wpv.y = 0.25f;
			}else if(height>400){
				wpv.y = -0.25f;
			}
			throttle = 1;
		}
		wpv.Normalize();
		Vector3 crossRight = Vector3.Normalize(Vector3.Cross(GetComponent<Rigidbody>().velocity, Vector3.up));
		// Sub-state 2 steers gently. Approach and dive use gains of 5 and 10.
		if(sub_state==2){
			joystick.x = -1*Vector3.Dot(crossRight, wpv);
			joystick.y = -1*Vector3.Dot(transform.up, wpv);
		}else{
			joystick.x = -5*Vector3.Dot(crossRight, wpv);
			joystick.y = -10*Vector3.Dot(transform.up, wpv);
		}
		levelDot = Vector3.Dot(transform.forward, -Vector3.up);
		if(height<800 && levelDot>0.7f || height<200){
			if(sub_state==2){
				joystick.y = -10*(levelDot+0.4f);
				throttle = 1;
			}
		}
		if(sub_state==1 && mag<800 && Vector3.Dot(transform.forward,wpv)>0.95f && !kamikaze){
			gunOn = true;
		}else{
			gunOn = false;
		}
	}

	/// <summary>
	/// Patrols until takeoffDelay runs out, then holds breakVector for 150 steps before switching
	/// to next_state.
	/// </summary>
	public override void BreakControl(){
		if(takeoffDelay>0){
			PatrolControl();
		}else{
			joystick = breakVector;
		}
		takeoffDelay--;
		if(takeoffDelay<-150){
			ai_state = next_state;
			if(next_state==3 && enemy==null){
				enemy = GCtrl.player.transform;
			}
			takeoffDelay = 0;
		}
	}

	public override void TakeoffControl(){
		// Sits with the throttle closed until the delay runs out.
		if(takeoffDelay>0){
			joystick = Vector3.zero;
			throttle = 0;
			takeoffDelay--;
			return;
		}
		// Above 200 m it asks to raise the gear and picks a mission routine by sec_weapon and tag.
		if(height>200){
			if(gearState==2){
				gearMove = true;
			}
			if(sec_weapon==6){
				ai_state=0;
			}else if(this.gameObject.tag=="AirG" || sec_weapon==4){
				ai_state=2;
			}else{
				ai_state=3;
				if(enemy==null){
					enemy = GCtrl.player.transform;
				}
			}
		}else{
			joystick.x = 0;
			joystick.z = 0;
			if(knots<90){
				// Holds the nose level below 90 knots and eases it up about 0.2 beyond that, while
				// the throttle converges to 0.9.
				joystick.y = joystick.y+0.1f*(-2*Vector3.Dot(transform.forward, -Vector3.up)-joystick.y);
			}else{
				joystick.y = joystick.y+0.1f*(-2*(Vector3.Dot(transform.forward, -Vector3.up)+0.2f)-joystick.y);
			}
			throttle = throttle + 0.1f*(0.9f-throttle);
		}
	}

	public override void BombingControl(){
		// Timeline in steps: bay opens at 30, small bombs are requested every fifth step from 61
		// to 119 (the 10-step cooldown spaces the drops), and the bay closes at 150, returning to
		// patrol.
		joystick = Vector3.zero;
		throttle = 0.8f;
		if(bombingCount==30){
			anim.Play("Open");
			sec_weapon=5;
		}else if(bombingCount>60 && bombingCount<120 && bulletCount==0){
			bombdrop = true;
		}else if(bombingCount==150){
			anim.Play("Close");
			ai_state=2;
			sec_weapon=4;
			bombingCount=0;
			return;
		}
		bombingCount++;
	}

	public override void WingmanControl(){
		if(((Target)enemy.GetComponent(typeof(Target))).isDead){
			ai_state = 2;
			gunOn = false;
		}else{
			// The slot is 50 m to the leader's left and 50 m behind it. mag is how far ahead of
			// this plane the slot lies and drives the throttle up to 0.02 per step.
			Vector3 crossWing = Vector3.Normalize(Vector3.Cross(Vector3.up, enemy.forward));
			wpv = enemy.position-transform.position-50*crossWing-50*enemy.forward;
			mag = transform.InverseTransformDirection(wpv).z;
			// The aim point is moved 100 m ahead of the slot so the plane flies parallel to the
			// leader.
			wpv = wpv+100*enemy.forward;
			throttle = throttle+Mathf.Clamp(0.0005f*mag, -0.02f, 0.02f);
			throttle = Mathf.Clamp(throttle, 0.4f, 1);
			wpv.Normalize();
			crossWing = Vector3.Normalize(Vector3.Cross(GetComponent<Rigidbody>().velocity, Vector3.up));
			joystick.x = Mathf.Clamp((-3)*Vector3.Dot(crossWing, wpv), -ai_strenthR, ai_strenthR);
			if(height>400){
				joystick.y = (-3)*Vector3.Dot(transform.up, wpv);
				joystick.y = Mathf.Clamp(joystick.y, -0.3f, 0.3f);
			}else{
				// Below 400 m the aim bends toward straight up. At 200 m it is 80% of the way
				// there.
				pullup = Vector3.Slerp(wpv, Vector3.up, 0.8f*Mathf.Clamp01(0.005f*(400-height)));
				joystick.y = (-3)*Vector3.Dot(transform.up, pullup);
			}
		}
	}

	public override void PatrolControl(){
		float dz;
		float dy;
		Vector3 cross_wp;
		// "AirG" planes on a type-1 objective switch to chasing the first living enemy plane in
		// the list.
		if(this.gameObject.tag=="AirG" && GCtrl.objectives[GCtrl.obj_index].type==1){
			for(i=0; i<GCtrl.objectives[GCtrl.obj_index].enemy.Length; i++){
				if(GCtrl.objectives[GCtrl.obj_index].enemy[i]==null){    continue;    }
				if(((Target)GCtrl.objectives[GCtrl.obj_index].enemy[i].GetComponent(typeof(Target))).isDead){    continue;    }
				if((Airplane)GCtrl.objectives[GCtrl.obj_index].enemy[i].GetComponent(typeof(Airplane))!=null){
					enemy = GCtrl.objectives[GCtrl.obj_index].enemy[i];
					ai_state = 3;
					break;
				}
			}
			if(ai_state==3){
				return;
			}
		}
		throttle = throttle+0.001f*(waypoint[wp_i].localScale.z-relativeSpeed.z);
		throttle = Mathf.Clamp(throttle, 0.5f, 1);
		wpv = waypoint[wp_i].position-transform.position;
		dz = wpv.magnitude;
		// Climb or descent follows the waypoint's height, limited to 0.25. Example: 100 m above
		// gives 0.5, clamped to 0.25.
		dy = Mathf.Clamp(0.005f*wpv.y, -0.25f, 0.25f);
		cross_wp = transform.forward;
		cross_wp.y = dy;
		joystick.y = Mathf.Clamp( -0.5f*Vector3.Dot(transform.up, cross_wp), -0.15f, 0.15f);
		// Within 1000 m of the last waypoint it holds a slight constant roll and circles.
		if(wp_i==(waypoint.Length-1) && dz<1000){
			joystick.x = 0.01f;
		}else{
			Vector3 cross_ur = Vector3.Normalize(Vector3.Cross(GetComponent<Rigidbody>().velocity, Vector3.up));
			wpv.Normalize();
			joystick.x = Mathf.Clamp( -0.5f*Vector3.Dot(cross_ur, wpv), -0.25f, 0.25f); 
		}

		levelDot = Vector3.Dot(transform.forward, -Vector3.up);
		if(height<800 && levelDot>0.7f || height<200){
			joystick.y = -10*(levelDot+0.4f);
			throttle = 1;
		}
		// Moves on within 100 m, except at the last waypoint.
		if(wp_i<waypoint.Length-1&&dz<100){
			wp_i++;
		}
	}

	/// <summary>
	/// Marks the plane dead and plays the explosion sound and effects. The burning engine clip B
	/// replaces the engine loop.
	/// </summary>
	public override void Explode(){
		blood = 0;
		isDead = true;
		if(!isAI){
			GCtrl.mark.gameObject.SetActive(false);
		}
		XAudio.clip = X;
		XAudio.volume = 1;
		XAudio.maxDistance = 1000.0f;
		XAudio.Play();
		EAudio.clip = B;
		EAudio.pitch = 0.8f;
		EAudio.Play();
		if(smoke!=null){
			thisExplosion = Instantiate(smoke, transform.position, Quaternion.identity);
			thisExplosion.transform.parent = transform;
		}
		if(bigExp!=null){
			Instantiate(bigExp, transform.position, Quaternion.identity);
		}
		// For every type except -1, the enemy health bar is emptied. Type 0 is destroyed after 20
		// s, and type -2 respawns when bossState is 1.
		if(type!=-1){
  			GCtrl.ui_eblood.localScale = new Vector3(0, GCtrl.ui_eblood.localScale.y, GCtrl.ui_eblood.localScale.z);
			if(type==0){  Destroy(gameObject, 20);
			}
			else if(type==-2){
				if(GCtrl.bossState==1){
					rebornCount = 300;
					Destroy(thisExplosion, 10);
				}else{
					Destroy(gameObject, 20);
				}
			}
		}
		// A plane dying with its gear down or moving switches to the gear-up collider and gets an
		// upward and rolling kick. gearState itself is not changed.
		if(gearState!=1){
			collisions[0].enabled = true;
			collisions[1].enabled = false;
			if(!isAI){
				if(collisions.Length > 2){
					collisions[2].enabled = false;
				}
				for(i=0; i<wCollider.Length; i++){
					if(wCollider[i].gameObject.layer==10){
						wCollider[i].gameObject.layer = 2;
					}
					susPosition[i] = 0;
					wheel[i].localPosition = Vector3.zero;
				}

			}
			GetComponent<Rigidbody>().centerOfMass = CoM;
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + new Vector3(0, 4, 0);
			GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity + 0.5f*transform.forward;
		}
	}

	// REPLAY SYSTEM
	// 储存回放 Save replay
	public override void SaveReplay(){
		// Format: an Int32 count, then per step four floats, three bools and an Int32 (23 bytes
		// with BinaryWriter). OpenOrCreate keeps old bytes past the new end, and LoadReplay
		// ignores them because it reads the count first.
		string ReplayPath = Application.persistentDataPath+"/Replay.dat";
		FileStream fs = new FileStream(ReplayPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter Replay = new BinaryWriter(fs);
		total_i = replay_i;
		Replay.Write(total_i);
		for(i=0; i<total_i; i++){
			Replay.Write(replay[i].throttle);
			Replay.Write(replay[i].joystick.x);
			Replay.Write(replay[i].joystick.y);
			Replay.Write(replay[i].joystick.z);
			Replay.Write(replay[i].gearMove);
			Replay.Write(replay[i].gunOn);
			Replay.Write(replay[i].bombdrop);
			Replay.Write(replay[i].sec_weapon);
		}
		Replay.Close();
		fs.Close();
	}

	// 读取回放 LOad Replay
	public override void LoadReplay(){
		// Reads fields in exactly the order SaveReplay writes them. The stored count must not
		// exceed ReplayMax, the size of the replay array.
		string ReplayPath = Application.persistentDataPath+"/Replay.dat";
		FileStream fs = new FileStream(ReplayPath, FileMode.Open, FileAccess.Read);
		BinaryReader Replay = new BinaryReader(fs);
		total_i = Replay.ReadInt32();
		for(i=0; i<total_i; i++){
			replay[i] = new PlaneControl();
			replay[i].throttle = Replay.ReadSingle();
			replay[i].joystick.x = Replay.ReadSingle();
			replay[i].joystick.y = Replay.ReadSingle();
			replay[i].joystick.z = Replay.ReadSingle();
			replay[i].gearMove = Replay.ReadBoolean();
			replay[i].gunOn = Replay.ReadBoolean();
			replay[i].bombdrop = Replay.ReadBoolean();
			replay[i].sec_weapon = Replay.ReadInt32();
		}
		Replay.Close();
		fs.Close();
	}

	public override void HitByPlayer(){
		// Being shot while ground-attacking makes the AI chase the player for 150 steps.
		if(ai_state==4){
			ai_state = 3;
			enemy = GCtrl.player.transform;
			evadeCount = 150;
		}
	}

	public override void ReEnable(){
		gameObject.SetActive(true);
		// Restores forward speed from knots (knots/1.94 m/s), because the Rigidbody's velocity is
		// not kept while the object is inactive.
		if(knots!=0){
			((Airplane)transform.GetComponent(typeof(Airplane))).GetComponent<Rigidbody>().velocity = (knots/1.94f)*transform.forward;
		}
		EAudio.Play();
		// A gear in transition is restored as its target state.
		if(gearState==1 || gearState==-1){
			SetGearUp();
		}else{
			SetGearDown();
		}
	}

	public override void Main(){
	}
}
