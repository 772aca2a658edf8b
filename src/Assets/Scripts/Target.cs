/*
 * Base class for damageable objects. Hit filters incoming damage, updates the enemy health bar and
 * the GameControl camera focus, plays hit sounds and calls Explode at zero health. Explode marks
 * the object dead, spawns effects, applies a death reaction chosen by type and schedules
 * destruction. Both paths read GCtrl, which Awake finds. The empty virtual methods give subclasses
 * a shared set of hooks.
 */
using UnityEngine;

[System.Serializable]
public class Target : MonoBehaviour {
	public GameControl GCtrl;
	
	/// <summary>
	/// Selects behaviour: -1 feeds InitBH in Hit and skips the health bar and destruction in
	/// Explode; 0, 1, 2 and 5 match the kill counters in Hit.
	/// </summary>
	public int type;
//	change it according to the model
	public int fullblood = 100;
	public int blood = 100;
	public int threshold;												//	bullet strength threshold, only bullets with higher strength than threshold can hit
	
	public bool isDead;
	public bool isInvincible;
	public bool isTurret;
	
	public GameObject bigExp;											//	explosion effect
	public GameObject smoke;											//	thick smoke for dead objects
	
	public Transform live;
	public Transform dead;
	
	public float deathCamZ = -50f;										//	the distance the camera recedes in the dead mode
	public GameObject thisExplosion;
	

	public int hitcount;												//	to play the impact on a target when hit
	
	public AudioClip X;
	public AudioClip H;
	public AudioClip B;
	public AudioSource XAudio;
	public AudioSource BAudio;


	public virtual void Awake () {
		GCtrl = (GameControl)Object.FindObjectOfType(typeof(GameControl));
	}
	
	/// <summary>
	/// Creates a fully 3D AudioSource with linear falloff to 1000 units when none is assigned. H is
	/// the default clip so hit sounds work before an explosion replaces it.
	/// </summary>
	public virtual void Start () {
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
	}
	
	/// <summary>
	/// Sets blood and isDead first so later Hit calls stop at the dead check. Smoke is parented so
	/// it follows the wreck, while bigExp stays where it spawned.
	/// </summary>
	public virtual void Explode () {
		blood = 0;
		isDead = true;
		XAudio.clip = X;
		XAudio.volume = 1;
		XAudio.maxDistance = 1000;
		XAudio.Play();
		if(BAudio != null) {
			BAudio.clip = B;
			BAudio.Play();
		}
		if(smoke != null) {
			thisExplosion = (GameObject)Instantiate(smoke, this.transform.position,Quaternion.identity);
			thisExplosion.transform.parent = this.transform;
		}
		if(bigExp != null) {
			Instantiate(bigExp, this.transform.position,Quaternion.identity);
		}
		if(type == 2) {																			//	a moving object such as a tank or car
			GetComponent<Collider>().material.dynamicFriction = 1;										//	maximized the frictions on wheels and rolls to the ground
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + new Vector3(0, 8,0);//	throw it upward
			GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity+2f*transform.forward;
		} else if(type == 5) {																	//	replacing a building with a dead version
			live.gameObject.SetActive(false);
			((Collider)this.transform.GetComponent(typeof(Collider))).enabled=false;
			if(dead != null) {
				dead.gameObject.SetActive(true);
			}
		}
		// Type -1 keeps both the health bar and the object; every other type zeroes the bar width
		// and is removed 20 seconds later.
		if(type != -1) {
			Vector3 bloodScale = GCtrl.ui_eblood.localScale;
			bloodScale.x = 0;
			GCtrl.ui_eblood.localScale = bloodScale;
			Destroy(this.gameObject, 20);
		}
	}
	
	/// <summary>
	/// Ignores dead targets and self-hits. Damage only lands when the target is not invincible and
	/// strength is strictly above threshold, so strength equal to threshold does nothing. Camera
	/// focus, the hit counter and sounds still run either way.
	/// </summary>
	public virtual void Hit (int strength, Target host) {
		if(isDead) {
			return;
		}
		if(host != this) {
			if(!isInvincible && strength > threshold) {													//	blood reduced when hit
				blood -= strength;
			}
			if(type == -1) {
				GCtrl.InitBH(hitcount);																	//	initialize the layered indicator UI
			}
			
			if(GCtrl.player == host) {																	//	change indicator status depending on the ralative blood when player hits others
				HitByPlayer ();

				// 1f forces float division: blood 40 of fullblood 100 gives 0.4, where integer
				// division would give 0.
				float hscale = 1f*blood/fullblood;
				Vector3 bloodScale = GCtrl.ui_eblood.localScale;
				bloodScale.x = hscale;
				GCtrl.ui_eblood.localScale = bloodScale;
				
				// A count of 0 moves focus here without CamSet. A running count moves it with
				// CamSet only for strength above 200. Below 3 the focus moves if it is on
				// something else.
				if(GCtrl.GameCam.TargetCamCount == 0) {
					GCtrl.GameCam.CamSet=false;
					GCtrl.GameCam.bomb = this.transform;
				} else if(GCtrl.GameCam.TargetCamCount > 0 && strength>200) {
					GCtrl.GameCam.CamSet=true;
					GCtrl.GameCam.bomb = this.transform;
				} else if(GCtrl.GameCam.TargetCamCount < 3 && GCtrl.GameCam.bomb != this.transform) {
					GCtrl.GameCam.bomb = this.transform;
				}
				// A kill holds focus for 8 instead of 4. The session plane counter rises even in
				// replay, but saved totals change only outside replay.
				if(blood <= 0) {
					GCtrl.GameCam.bomb = this.transform;
					GCtrl.GameCam.TargetCamCount = 8;
					if(type == 0) {																			//	tracking score += 1 if planes are down
						GCtrl.planeKills ++;
					}
					if(GCtrl.isReplay == 0) {
						if(type == 0) {
							GameData.gameSave.planeKills ++;
						} else if(type == 1) {
							GameData.gameSave.shipKills ++;
						} else if(type == 2) {
							GameData.gameSave.carKills ++;
						} else if (type == 5) {
							GameData.gameSave.buildingKills ++;
						}
					}
				} else {
					GCtrl.GameCam.TargetCamCount = 4;
				}
			}
			else if(GCtrl.player == this) {																//	when player is hit by objects
				if(GCtrl.GameCam.TargetCamCount == 0) {
					GCtrl.GameCam.CamSet=false;
					GCtrl.GameCam.bomb = host.transform;
				} else if(GCtrl.GameCam.TargetCamCount < 2 && GCtrl.GameCam.bomb != host.transform) {
					GCtrl.GameCam.bomb = host.transform;
				}
				GCtrl.GameCam.TargetCamCount = 4;
			} else if(GCtrl.GameCam.CameraMode == 0 && blood <= 0) {
				GCtrl.GameCam.CamSet=false;
				GCtrl.GameCam.bomb = this.transform;
				GCtrl.GameCam.TargetCamCount = 4;
			}
			// Keeps hitcount cycling 0 to 5: a 5 becomes 6 and is reset to 0. InitBH above
			// receives the value before this step.
			hitcount ++;
			if(hitcount>5) {
				hitcount = 0;
			}
			if(blood<=0 ) {
				Explode ();
			} else {
				// Surviving targets play X at half volume for strength 100 or more, otherwise H;
				// each is skipped if its clip is unset.
				if(strength >= 100) {
					if(X != null) {
						XAudio.clip = X;
						XAudio.volume = 0.5f;
						XAudio.maxDistance = 1000;
						XAudio.Play();
					}
				} else {
					if(H != null) {
						XAudio.clip = H;
						XAudio.volume = 0.4f;
						XAudio.maxDistance = 1000;
						XAudio.Play();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Empty virtual hooks for subclasses. HitByPlayer runs inside Hit only when the player is the
	/// host, and the base CircleIndex, AICenter and AIDirection return index unchanged or zero.
	/// </summary>
	public virtual void HitByPlayer () {}

	public virtual void Update () {}
	public virtual void FixedUpdate () {}
	public virtual void OnCollisionEnter (Collision collision) {}
	public virtual void OnCollisionStay (Collision collision) {}
	public virtual void OnCollisionExit (Collision collision) {}
	public virtual void OnTriggerEnter (Collider other) {}
	public virtual void OnTriggerExit (Collider other) {}
	public virtual void OnGUI () {}
	public virtual void InitSpec (float spec0, float spec1, float spec2, float spec3) {}
	public virtual void InitSpec () {}
	public virtual void SetGearUp () {}
	public virtual void SetGearDown () {}
	public virtual void InitSound () {}
	public virtual void UpdateShadow () {}
	public virtual void UpdateClearance () {}
	public virtual void Reborn () {}
	public virtual void UpdateControl () {}
	public virtual void PlayerControl () {}
	public virtual void SelectEnemy () {}
	public virtual void EndControl () {}
	public virtual void NeutralControl () {}
	public virtual void ReplayControl () {}
	public virtual void DeadControl () {}
	public virtual void WPControl () {}
	public virtual void ChaseControl () {}
	public virtual void GroundAttackControl () {}
	public virtual void BreakControl () {}
	public virtual void TakeoffControl () {}
	public virtual void BombingControl () {}
	public virtual void WingmanControl () {}
	public virtual void PatrolControl () {}
	public virtual void SaveReplay () {}
	public virtual void LoadReplay () {}
	public virtual void ReEnable () {}
	public virtual int CircleIndex (int index, int count) { return index; }
	public virtual Vector3 AICenter (int index) { return Vector3.zero; }
	public virtual Vector3 AIDirection (int index) { return Vector3.zero; }

	public virtual void Main () {}
}
