/*
 * Applies Sky's fog, ambient and shader globals at Awake. Each frame it eases smoothed up and
 * behind directions toward the target, then places the camera in chase mode (UICamMode 0) or a
 * slow orbit (UICamMode 1). UICamera toggles between the two and clears CamSet so the next frame
 * reruns the mode setup, which sets the field of view.
 */
using UnityEngine;

[System.Serializable]
public class WaveCamera : MonoBehaviour {
	
	//	target to aim the camera at
	public Transform target;
	public Transform rotateCam;
	public Vector3 ThirdCam = new Vector3(0, 3.5f, -15);	        //	position of 3V camera relative to target
	public Vector3 FPCam = new Vector3(0, 1f, -1);
	public Vector3 FlyVel = Vector3.zero;
	
	public bool isLevel;						//	if the camera always keep level
	public float camStartTime;
	
	public Vector3 targetV;
	public Vector3 newTargetPosition;			//	position of camera target
	public Vector3 lookat;
	
	int i;
	
	public Vector3 initRight;
	public Vector3 cross_ur;
	public Vector3 cross_fu;

	
	public Vector2 randXY;
	
	public int CameraMode;
	public int UICamMode = 1;
	public int CineCamMode;
	
	public float TargetCamCount;
	
	public bool CamSet;
	public bool shake;					//	whether the camera shakes
	public bool reset;
	public bool isHome;
	
	public Vector3 pivot = Vector3.zero;						//	position of camera pivot on target
	
	public RaycastHit hit;
	
	public Vector3 toV;
	public Vector3 upV;
	
	public Sky sky;
	
//	apply the sky's fog, lighting and global shader settings
	public virtual void Awake () {
		RenderSettings.fogMode = sky.fogMode;
		RenderSettings.fogColor = sky.fogColor;
		RenderSettings.fogDensity = sky.fogDensity;
		RenderSettings.ambientLight = sky.ambientLight;
		this.transform.GetComponent<Camera>().backgroundColor = sky.fogColor;
		Shader.SetGlobalColor("GlobalColor", sky.globalColor);
		Shader.SetGlobalTexture("CubeMap", sky.cubeMap);
		Shader.SetGlobalTexture("FogMap", sky.fogMap);
	}
	
	public virtual void Start () {
		// toV points from the target toward the camera, starting behind it and tilted by cross_ur.
		toV = -Vector3.Normalize(target.transform.forward+0.3f*cross_ur);
		upV = target.up;
	}
	
//	main camera follow code
	public virtual void Update () {
		upV = Vector3.Slerp(upV, target.transform.up, Time.deltaTime*3);
		// Slerp with t = 3·deltaTime moves about 5% toward the goal per frame at 60 fps. The 0.02
		// weight means that at 50 units/s, velocity pulls as hard as facing. The target needs a
		// Rigidbody.
		toV = Vector3.Slerp(toV, -Vector3.Normalize(0.02f*target.GetComponent<Rigidbody>().velocity+target.transform.forward), Time.deltaTime*3);
		if(UICamMode == 0) {
			if(!CamSet) {
				ThirdPCamera(true);
				CamSet = true;
			} else {
				ThirdPCamera(false);
			}
		} else if(UICamMode == 1) {
			shake=false;
			if(!CamSet) {
				RotateCamera(true);
				CamSet = true;
			} else {
				RotateCamera(false);
			}
		}
	}
	
	public virtual void OnGUI () {
	}
	
	//	main camera follow code for 3rd camera
	public virtual void ThirdPCamera (bool init) {						
		newTargetPosition = target.position;
		if(init) {
			this.GetComponent<Camera>().fieldOfView = 55;
		}
		// With ThirdCam (0, 3.5, -15) the camera sits 2.8 units along upV and 15 along toV behind
		// the target, looking at a point 1.4 up.
		this.transform.position = newTargetPosition+upV*0.8f*ThirdCam.y-toV*ThirdCam.z;
		newTargetPosition +=  0.4f*ThirdCam.y*upV;
        this.transform.LookAt(newTargetPosition,Vector3.up);
	}
	
	public virtual void RotateCamera (bool init) {						
		if(init) {
			this.GetComponent<Camera>().fieldOfView = 40;
		}
		// Spins the rig 10 degrees per second. The camera sits 5.25 up and 22.5 units along the
		// rig's forward, so it circles the target.
		rotateCam.Rotate(10f*Vector3.up*Time.deltaTime);
		newTargetPosition = target.position;
		this.transform.position = newTargetPosition+ 1.5f*(Vector3.up*ThirdCam.y-rotateCam.forward*ThirdCam.z);
        this.transform.LookAt(newTargetPosition,Vector3.up);
	}
	
	/// <summary>
	/// Flips 0 to 1 and 1 to 0.
	/// </summary>
	public virtual void UICamera () {
		CamSet = false;
		UICamMode ++;
		if(UICamMode == 2) {
			UICamMode = 0;
		}
	}

	public virtual void Main () {}
}
