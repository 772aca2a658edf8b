/*
 * Tracks health for airplanes and other targets. Hit subtracts damage, refreshes the player hit
 * display or the enemy health bar, and calls Explode at zero. Explode marks death, plays the
 * explosion sound, spawns effects and applies per-type wreck behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class Damage : MonoBehaviour
{

  public GameControl GCtrl;
  public Airplane ACtrl;
  public int type;
  public int fullblood;
  public int blood;
  public float bar;
  public bool isDead;
  public bool isInvincible;
  public GameObject bigExp;
  public GameObject smoke;
  public MeshRenderer live;
  public MeshRenderer dead;
  private GameObject thisExplosion;

  public int hitcount;
  
  public AudioClip E;
  public AudioClip H;
  private AudioSource EAudio;

	public Damage ()
	{
		fullblood=100;
		blood=100;
		bar=1f;
	}
	
	public virtual void Awake ()
	{
		GCtrl = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
	}
	
	public virtual void Start ()
	{
		ACtrl=(Airplane)transform.GetComponent(typeof(Airplane));
		
		EAudio=(AudioSource)gameObject.AddComponent(typeof(AudioSource));
		EAudio.rolloffMode = AudioRolloffMode.Linear;
		EAudio.maxDistance = 1000;
		EAudio.loop = false;
		EAudio.playOnAwake = false;
		EAudio.clip=H;
		EAudio.volume = 0.4f;
		EAudio.spatialBlend = 1;
	}
	
	public virtual void FixedUpdate ()
	{
		// Multiplying by 1f forces float division; with ints, 70/100 would give 0 instead of 0.7.
		bar=1f*blood/fullblood;
	}

  public virtual void Explode ()
  {
	blood=0;
	isDead=true;
	
	if(ACtrl!=null) {
		// Only AI airplanes are destroyed, 20 seconds later. A non-AI airplane is neither
		// destroyed nor touches the enemy bar.
		if(ACtrl.isAI) {
			Vector3 ebloodScale = GCtrl.ui_eblood.localScale;
			ebloodScale.x=0;
			GCtrl.ui_eblood.localScale = ebloodScale;
			Destroy(gameObject,20);
		}
	} else {
		Vector3 ebloodScale = GCtrl.ui_eblood.localScale;
		ebloodScale.x=0;
		GCtrl.ui_eblood.localScale = ebloodScale;
	}
	
	// Swaps the hit clip for the explosion clip. Later hits return early on isDead, so the hit
	// sound is not played again.
	EAudio.clip=E;
	EAudio.volume=1;
	EAudio.Play();
	if(smoke!=null) {
		thisExplosion = Instantiate(smoke, transform.position, Quaternion.identity);
		thisExplosion.transform.parent = transform;
	}
	if(bigExp!=null) Instantiate(bigExp, transform.position, Quaternion.identity);
	// Type 2 gets an upward kick of 8 and a spin about its forward axis. Type 5 swaps to its dead
	// renderer and disables its mesh collider.
	if(type==2) {
		GetComponent<Collider>().material.dynamicFriction = 1;
		GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + new Vector3(0,8,0);
		GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity + 2 * transform.forward;
	}
	if(type==5 && dead!=null){
		live.enabled = false;
		dead.enabled = true;
		((MeshCollider)transform.GetComponent(typeof(MeshCollider))).enabled=false;
	}
  }

  public virtual void Hit (int strength)
  {
    if(isDead) return;
	if(isInvincible) return;
	
	blood-=strength;
	
	if(ACtrl!=null){
		if(!ACtrl.isAI) GCtrl.InitBH(hitcount);
		else {
		Vector3 ebloodScale = GCtrl.ui_eblood.localScale;
		// Bar width is the remaining fraction, e.g. 70 of 100 sets scale x to 0.7. The camera's
		// bomb field is then set to this transform.
		ebloodScale.x=1f*blood/fullblood;
		GCtrl.ui_eblood.localScale = ebloodScale;
		GCtrl.GameCam.bomb = transform;
		}
	} else {
	Vector3 ebloodScale = GCtrl.ui_eblood.localScale;
	ebloodScale.x=1f*blood/fullblood;
	GCtrl.ui_eblood.localScale = ebloodScale;
	GCtrl.GameCam.bomb = transform;
	}
	
	hitcount++;
	// hitcount cycles through 0 to 5 and is passed to InitBH on non-AI airplane hits.
	if(hitcount>5) hitcount=0;
	
    if ( (blood<=0) ) {
		Explode();
    } else {
		EAudio.Play();
	}
  }
	
	public virtual void Main ()
	{

	}
}
