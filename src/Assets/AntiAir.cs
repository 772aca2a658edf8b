using UnityEngine;

//class for both turret and AAA
[System.Serializable]
public class AntiAir:MonoBehaviour{
	public GameControl GCtrl;
	public Transform enemy;
	public Transform rotor;
	public Transform turret;
    public Bullet bullet;
	public int initial=0;
    public int interval = 5;
	public float range=500;
	public float angleLimit =-1;
	public float accuracy=1.0f;
	public float aimSpeed=0.2f;
    public int strength = 2;
	private int bulletCount=0;
	private bool gunOn=false;
	private Vector3 TargetPosition;
	private Vector3 AimPosition;
	private Vector3 vec;
	private float mag;
    public Target self;
	public bool gunOnLast=false;
	public AudioClip G;
	public AudioSource GAudio;
    public Transform GunFire;
    
	public virtual void Awake()
    {
        GCtrl = (GameControl)FindObjectOfType(typeof(GameControl));
        if(transform.parent!=null)
        {
            self = (Target)transform.parent.GetComponent(typeof(Target));
        }
    }
    public virtual void Start () {
		GAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource)); //always create a new auido source for separate control
		GAudio.rolloffMode = AudioRolloffMode.Linear;
		GAudio.maxDistance = 500;
		GAudio.loop = true;
		GAudio.playOnAwake = false;
		GAudio.clip = G;
		GAudio.volume=0.3f;
		GAudio.spatialBlend=1; //1 to enable 3d sound
        // A gun whose own Target is the player gets no default enemy, so it never aims at the
        // player.
        if(GCtrl!=null&&enemy==null&& self!=GCtrl.player)
        {
            enemy = GCtrl.player.transform;
        }
        // initial sets the starting phase of the reload counter.
        bulletCount = initial;
        if (enemy!=null)
        {
            AimPosition = enemy.position;
        }
        if (self != null && !self.isTurret)//AAA on a target that is not a turret starts disabled
        {
            gameObject.SetActive(false);
        }
		
	}
	
	public virtual void FixedUpdate () {
		if(enemy==null)
        {
			gunOn=false;
		}
        else
        {
			// bulletCount cycles from 0 to interval-1 and a shot leaves only on 0, so interval 5
			// gives one shot per 5 steps.
			bulletCount++;
			if(bulletCount>=interval) //interval is time of waiting for reloading, and bullet goes faster than target, so an average accuracy is just fine
            {
                bulletCount = 0;
            }
			mag = (enemy.position-transform.position).magnitude;
			gunOn=false;  
			if(mag<range) //offset by the expected distance of the enemy traveling during bullet fly time
            {
				// The lead assumes bullets travel at 1000 units per second. At mag 500 and
				// accuracy 1, the aim moves ahead by 0.5 s of enemy velocity. The enemy needs a
				// Rigidbody.
				TargetPosition=enemy.position+mag/1000*accuracy*enemy.GetComponent<Rigidbody>().velocity;
				// With aimSpeed 0.2, the aim closes 20% of the remaining gap each step.
				AimPosition+=aimSpeed*(TargetPosition-AimPosition); //in this way, maintain a smooth iteration without shifts.	
                vec = AimPosition; //horizontal rotation
                vec.y=rotor.position.y;
                rotor.LookAt(vec);
				vec = AimPosition-transform.position; //vertical rotation
				vec.Normalize();
				// With the default -1, only a target exactly behind is rejected.
				if(Vector3.Dot(vec,transform.forward)>angleLimit) //angleLimit keeps a reasonable aiming angle from horizontal to vertical
                {
					turret.LookAt(AimPosition);
					gunOn=true;  
				}
			}
			// The enemy must carry a Target component for the dead check below.
			if(enemy==null)
            {
				gunOn=false;
            }
            else if(((Target)enemy.GetComponent(typeof(Target))).isDead==true)
            { 
				gunOn= false;
			}
            if (self!=null&&self.isDead)
            {
                gunOn = false;
            }
			// Act only on on/off edges. Resetting bulletCount makes the first shot leave on this
			// same step.
			if(gunOn==true && gunOnLast==false)
            {
				bulletCount=0;
				GAudio.Play();
                if(GunFire!=null)
                { GunFire.gameObject.SetActive(true); }
			}
            else if(gunOn==false && gunOnLast==true)
            {
				GAudio.Stop();
                if (GunFire != null)
                { GunFire.gameObject.SetActive(false); }
            }
			gunOnLast=gunOn;
			if(gunOn==true && bulletCount==0)
            {
                Bullet go = Instantiate(bullet, turret.position,turret.rotation);
                go.strength = strength;
                go.self = self;
			}
		}
	}
}
