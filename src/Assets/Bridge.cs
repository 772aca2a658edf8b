using UnityEngine;

[System.Serializable]
public class Bridge : Target {
    public GameObject splash;
    public bool isWater;
    private Vector3 wpv;

    /// <summary>
    /// Replaces the base FixedUpdate. While alive it does nothing; once dead it only slows the
    /// falling bridge and then freezes it.
    /// </summary>
    public override void FixedUpdate()
    {
        if(isDead) //fall when killed
        {
            // Below y 5 the drag is raised once, so the fall slows before the bridge freezes at y
            // 2.
            if(transform.position.y<5 && !isWater)//slow down once when reaching the water
            {
                isWater=true;
                GetComponent<Rigidbody>().drag=3;
                GetComponent<Rigidbody>().angularDrag = 0.5f;
            }
            if(transform.position.y<2 && !GetComponent<Rigidbody>().isKinematic)//sinks into ocean
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }

	public override void Explode(){
		blood =0;
		isDead=true;
		XAudio.clip=X;
		XAudio.volume=1.0f;
		XAudio.Play();
        if (BAudio != null)
        {
			BAudio.clip=B;
			BAudio.pitch=0.7f;
			BAudio.Play();
		}
        if(smoke!=null) //common component for all inheritance
        {
			thisExplosion=Instantiate(smoke, transform.position, Quaternion.identity) as GameObject;
			thisExplosion.transform.parent=transform; //stick smoke to the falling bridge
		}
		if(bigExp!=null)
        {
			Instantiate(bigExp, transform.position, Quaternion.identity);
		}
       	live.gameObject.SetActive(false);
		dead.gameObject.SetActive(true); //switch to the destroyed appearance
		GetComponent<Rigidbody>().isKinematic =false;//enable physics system for active calculation
        //unique
        GetComponent<Rigidbody>().velocity=Vector3.zero;
        // A small upward velocity and a slow roll about the forward axis start the collapse.
        GetComponent<Rigidbody>().velocity=new Vector3(0,0.5f,0);
        GetComponent<Rigidbody>().angularVelocity=0.05f*transform.forward;
		if(type!=-1){
			GCtrl.ui_eblood.localScale=new Vector3(0,GCtrl.ui_eblood.localScale.y,GCtrl.ui_eblood.localScale.z);
		}

	}
}
