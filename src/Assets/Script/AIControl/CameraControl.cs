/*
 * Places the scene camera each frame using one of several placement routines, chosen by CameraMode
 * and then UICamMode or CineCamMode, and can add a small shake afterwards. Each routine takes an
 * init flag. Update passes true on the first frame after CamSet is cleared and then sets CamSet,
 * so later frames pass false and smoothing continues from the previous pose. The top of Update
 * eases upV, toV, relativeX and relativeY toward the player's state; the third-person and flyby
 * routines read these values. Clearing CamSet from outside forces the active routine to
 * reinitialize. Setting reset does the same for the flyby and fixed routines.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraControl : MonoBehaviour{

	public GameControl GCtrl;
	
	public Transform target;
	public Transform homeCam;
	public Transform secCam;
	public Transform bomb;
	
	public Transform rotateCam;
	
	/// <summary>
	/// Routines treat y as a height and z as a negative distance, so -ThirdCam.z gives 15 units of
	/// range and also scales the score-shot tables.
	/// </summary>
	public Vector3 ThirdCam = new Vector3(0, 3.5F, -15);
	/// <summary>
	/// Offset along the target's own right, up and forward axes: one unit up and one unit back.
	/// </summary>
	public Vector3 FPCam = new Vector3(0, 1, -1);
	
	/// <summary>
	/// World drift per second used by CineCamera; CompleteCamera multiplies it by -ThirdCam.z.
	/// </summary>
	public Vector3 FlyVel = Vector3.zero;
	
	public bool isLevel;
	public float camStartTime;
	
	/// <summary>
	/// Unit direction pointing behind the player. The camera is offset along it, and FlybyCamera
	/// negates it to put the pivot ahead.
	/// </summary>
	public Vector3 toV;
	public Vector3 upV;
	public Vector3 targetV;
	public float relativeX;
	public float relativeY;
	
	public Vector3 newTargetPosition;
	public Vector3 lookat;
	
	int i;
	
	/// <summary>
	/// Horizontal side vector in TargetCamera, eased toward cross_fu so the camera swings sideways
	/// smoothly.
	/// </summary>
	public Vector3 initRight;
	/// <summary>
	/// Scratch axes that are reused: in Start and BombCamera they are the player's horizontal
	/// forward and right; in TargetCamera cross_ur is the target-to-bomb direction.
	/// </summary>
	public Vector3 cross_ur;
	public Vector3 cross_fu;
	
	/// <summary>
	/// Phase offsets of up to 10 radians for the flyby sway, drawn again on each flyby reset so
	/// repeated shots don't sway identically.
	/// </summary>
	public Vector2 randXY;
	
	
	/// <summary>
	/// 0 picks a routine from UICamMode and 1 picks one from CineCamMode; other values leave the
	/// camera where it is.
	/// </summary>
	public int CameraMode;
	
	//0: TP
	//1: FP
	//2: Flyby
	//3: Rotate
	
	public int UICamMode = 1;
	
	/// <summary>
	/// 0 drift, 1 score sequence, 2 death orbit, 3 bombing orbit.
	/// </summary>
	public int CineCamMode;
	
	/// <summary>
	/// Seconds left on the bomb-following view while in flyby mode; Update counts it down.
	/// </summary>
	public float TargetCamCount;
	
	public bool CamSet;
	/// <summary>
	/// Goes true for a single frame when the camera is unset or reset, then false on the next
	/// frame. secCam is switched only on such frames.
	/// </summary>
	public bool CamChange;
	public bool shake;
	public bool reset;
	public bool isHome;
	
	/// <summary>
	/// Flyby anchor; the camera sits 80% of the way from the target to this point.
	/// </summary>
	public Vector3 pivot = Vector3.zero;
	
	public RaycastHit hit;
	
	/// <summary>
	/// Index into the three score shots; it must stay within 0..2 because CompInit reads the comp
	/// arrays with it.
	/// </summary>
	int comp_i;
	float[] compFOV;
	/// <summary>
	/// Offsets along the player's cross_fu, world up and cross_ur axes, in units of -ThirdCam.z.
	/// </summary>
	Vector3[] compPos;
	Vector3[] compLookat;
	Vector3[] compVel;
	
	/// <summary>
	/// Set to -1 before Start to mirror all three score shots left to right.
	/// </summary>
	public int compCamDir = 1;
	/// <summary>
	/// Per-shot spin in degrees per second, applied in CompleteCamera.
	/// </summary>
	public Vector3[] compRot;
	
	float flyMax;

	// Use this for initialization
	public void Awake(){
		
		// The 32 entries are one per layer. A zero keeps that layer at the far clip plane, and
		// layer 13 is culled beyond 8000 units, measured radially because layerCullSpherical is
		// set.
		float[] distances = new float[32];
		distances[13] = 8000;
		GetComponent<Camera>().layerCullDistances = distances;
		GetComponent<Camera>().layerCullSpherical = true;
		
		// Entry k of each comp array belongs to score shot k.
		compFOV = new float[]{50, 40, 30};
		compPos = new Vector3[3];
		compPos[0] = new Vector3(-0.2F, 0, 1);
		compPos[1] = new Vector3(-0.8F, 0.3F, -0.5F);
		compPos[2] = new Vector3(1, 0, -0.7F);
		compLookat = new Vector3[3];
		compLookat[0] = new Vector3(0.1F, 0.2F, 0);
		compLookat[1] = new Vector3(0, 0.05F, -0.05F);
		compLookat[2] = new Vector3(0, 0.08F, -0.7F);
		compVel = new Vector3[3];
		compVel[0] = new Vector3(-0.031F, 0.00625F, -0.0625F);
		compVel[1] = new Vector3(0.05F, -0.02F, -0.05F);
		compVel[2] = new Vector3(0, 0, 0.125F);
		compRot = new Vector3[3];
		compRot[0] = new Vector3(1.25F, -1.88F, -0.31F);
		compRot[1] = new Vector3(-1.2F, -4.0F, 0.85F);
		compRot[2] = Vector3.zero;
	}

	public void Start(){
		
		// Cross(up, forward) gives the player's horizontal right, and crossing that with up gives
		// the horizontal forward. It is not normalized, so its length shrinks as the player
		// pitches.
		cross_fu = Vector3.Cross(Vector3.up, GCtrl.player.transform.forward);
		cross_ur = Vector3.Cross(cross_fu, Vector3.up);
		toV = -Vector3.Normalize(GCtrl.player.transform.forward + 0.3F * cross_ur);
		upV = target.up;
		relativeX = 0;
		relativeY = 0;
		
		randXY = 10 * UnityEngine.Random.insideUnitCircle;
		
		// Mirroring negates the sideways x of positions, look points and velocities, and negates
		// the y and z spins so the turning mirrors as well.
		if(compCamDir == -1){
			for(i=0; i<compPos.Length; i++){
				compPos[i] = Vector3.Scale(compPos[i], new Vector3(-1, 1, 1));
				compLookat[i] = Vector3.Scale(compLookat[i], new Vector3(-1, 1, 1));
				compVel[i] = Vector3.Scale(compVel[i], new Vector3(-1, 1, 1));
				compRot[i] = Vector3.Scale(compRot[i], new Vector3(1, -1, -1));
			}
		}
	}

	// Update is called once per frame
	public void Update (){
		
		// The Slerp factor depends on the frame time: at 60 fps, 3*deltaTime is 0.05, so the
		// vector covers 5% of the remaining angle each frame.
		upV = Vector3.Slerp(upV, GCtrl.player.transform.up, Time.deltaTime*3);
		// Velocity counts for 0.02 per unit: at 100 units/s it adds 2 to the unit forward, so the
		// camera swings toward the flight path as speed rises.
		toV = Vector3.Slerp(toV, -Vector3.Normalize(0.02F*GCtrl.player.GetComponent<Rigidbody>().velocity+GCtrl.player.transform.forward+0.3F*(1-GCtrl.player.aeroFactor)*GCtrl.player.cross_ur), Time.deltaTime*3);
		// Exponential smoothing at 20% per frame: with the source at 10 and the value at 0, it
		// moves to 2 and then to 3.6.
		relativeX += 0.2F*(GCtrl.player.relativeSpeed.x-relativeX);
		relativeY += 0.2F*(GCtrl.player.relativeSpeed.y-relativeY);
		
		if(!CamChange){
			if(!CamSet || reset){
				CamChange = true;
			}
		}
		else if(CamChange){
			CamChange = false;
		}
		
		// The secondary camera is active only in the normal first-person view.
		if(CamChange && secCam){
			if(CameraMode == 0 && UICamMode == 1){
				secCam.gameObject.SetActive(true);
			}
			else{
				secCam.gameObject.SetActive(false);
			}
		}
		
		// Normal
		if(CameraMode == 0){
			
			// TPS
			if(UICamMode == 0){
				if(!CamSet){
					ThirdPCamera(true);
					CamSet = true;
				}
				else{
					ThirdPCamera(false);
				}
			}
			// FPS
			else if(UICamMode == 1){
				if(!CamSet){
					FPCamera(true);
					CamSet = true;
				}
				else{
					FPCamera(false);
				}
			}
			// Rotate
			else if(UICamMode == 3){
				if(!CamSet){
					shake = false;
					RotateCamera(true);
					CamSet = true;
				}
				else{
					RotateCamera(false);
				}
			}
			// Flyby
			else if(UICamMode == 2){
				//Target
				if(TargetCamCount > 0){
					// A destroyed bomb compares equal to null. The count then reaches 0 and drops
					// below it in this same frame, which clears CamSet again, so flyby initializes
					// on this frame and once more on the next.
					if(bomb == null){
						TargetCamCount = 0;
						FlybyCamera(true);
						CamSet = true;
					}
					else if(!CamSet){
						shake = false;
						TargetCamera(true);
						CamSet = true;
					}
					else if(CamSet){
						shake = false;
						TargetCamera(false);
					}
					TargetCamCount -= Time.deltaTime;
					// When the timer runs out, CamSet is cleared and bomb is dropped, so the next
					// frame enters the normal flyby branch with init.
					if(TargetCamCount < 0){
						TargetCamCount = 0;
						CamSet = false;
						bomb = null;
					}
				}
				// Normal
				else{
					if(!CamSet){
						FlybyCamera(true);
						CamSet = true;
					}
					else{
						FlybyCamera(false);
					}
				}
			}
		}
		// Cine
		else if(CameraMode == 1){
			
			if(CineCamMode == 0){
				if(!CamSet){
					CineCamera(true);
					CamSet = true;
				}
				else{
					CineCamera(false);
				}
			}
			// Score
			else if(CineCamMode == 1){
				//Single
				if(GCtrl.player.knots < 1){
					if(!CamSet){
						CompleteCamera(true);
						CamSet = true;
					}
					else{
						CompleteCamera(false);
					}
				}
				//Multi
				else{
					if(!CamSet){
						FlybyCamera(true);
						CamSet = true;
					}
					else{
						FlybyCamera(false);
					}
				}
			}
			// Death
			else if(CineCamMode == 2){
				if(!CamSet){
					DeathCamera(true);
					CamSet = true;
				}
				else{
					DeathCamera(false);
				}
			}
			// Bombing
			else if(CineCamMode == 3){
				if(!CamSet){
					BombingCamera(true);
					CamSet = true;
				}
				else{
					BombingCamera(false);
				}
			}
		}
		
		// The shake adds about 0.1 degree of jitter on two axes at slightly different rates, on
		// top of whichever routine ran.
		if(shake){
			transform.Rotate(Vector3.right, 0.1F*Mathf.Sin(51*Time.time));
			transform.Rotate(Vector3.up, 0.1F*Mathf.Sin(57*Time.time));
		}
	}
	
	public void OnGUI(){
	
	}
	
	public void FPCamera(bool init){
		
		if(init){
			GetComponent<Camera>().fieldOfView = 25;
		}
		
		transform.position = target.position + FPCam.x*target.right + FPCam.y*target.up + FPCam.z*target.forward;
		transform.rotation = target.rotation;
	}
	
	public void ThirdPCamera(bool init){
		
		newTargetPosition = target.position;
		
		if(init){
			GetComponent<Camera>().fieldOfView = 55;
		}
		
		// With ThirdCam (0, 3.5, -15), the camera sits 2.8 units along upV and 15 units along toV,
		// behind the player.
		transform.position = newTargetPosition + upV * 0.8F * ThirdCam.y - toV * ThirdCam.z;
		
		// The look point is raised by the same 2.8 units and shifted against the smoothed relative
		// speed. It uses the camera's right and up from before this frame's LookAt.
		newTargetPosition += 0.8F*ThirdCam.y*upV-0.1F*(relativeX*transform.right+relativeY*transform.up);
		transform.LookAt(newTargetPosition, upV);
	}
	
	public void TargetCamera(bool init){
		if(init){
			// A torpedo or bomb starts from a fixed direction: back, right and down from the
			// target. Anything else starts from the direct line to it.
			if(bomb.GetComponent(typeof(Torpedo)) != null || bomb.GetComponent(typeof(Bomb)) != null){
				cross_ur = Vector3.Normalize(-0.7F*target.forward+0.3F*target.right-0.7F*Vector3.up);
			}
			else{
				cross_ur = Vector3.Normalize(bomb.position - target.position);
			}
			
			// Vector3.Normalize returns zero for a near-zero cross product, so a vertical cross_ur
			// leaves no side offset.
			cross_fu = Vector3.Normalize(Vector3.Cross(cross_ur, Vector3.up));
			initRight = cross_fu;
		}
		else{
			if(bomb.GetComponent(typeof(Torpedo)) != null || bomb.GetComponent(typeof(Bomb)) != null){
				// Torpedoes and bombs are tracked at 0.7 of the rate used for other objects.
				cross_ur = Vector3.Slerp(cross_ur, Vector3.Normalize(bomb.position - target.position), Time.deltaTime * 0.7F);
			}
			else{
				cross_ur = Vector3.Slerp(cross_ur, Vector3.Normalize(bomb.position - target.position), Time.deltaTime * 1);
			}
			
			cross_fu = Vector3.Normalize(Vector3.Cross(cross_ur, Vector3.up));
			initRight = Vector3.Lerp(initRight, cross_fu, Time.deltaTime * 1);
		}
		
		GetComponent<Camera>().fieldOfView = 40;
		
		// ThirdCam.z is negative, so the camera ends up 18 units opposite cross_ur and looks at a
		// point 15 units past the target along it.
		lookat = target.position - ThirdCam.z*1*cross_ur;
		
		transform.position = target.position + ThirdCam.z*1.2F*(cross_ur + 0.5F*initRight);
		// The ray starts 400 units above the camera, is 402 units long and uses layer mask 528. If
		// it hits, the camera height is set to 2 above the hit, which can raise or lower it.
		if(Physics.Raycast(transform.position + 400*Vector3.up, -Vector3.up, out hit, 402, 528)){
			transform.position = new Vector3(transform.position.x, hit.point.y + 2, transform.position.z);
		}
		
		if(init){
			transform.LookAt(lookat, Vector3.up);
		}
		else{
			transform.LookAt(lookat, Vector3.Slerp(transform.up, Vector3.up, Time.deltaTime*0.5F));
		}
		
		// A slow sway of up to 1.5 degrees keeps the shot from looking locked.
		transform.Rotate(Vector3.right, 1.5F*Mathf.Sin(3.1F*Time.time));
		transform.Rotate(Vector3.up, 1.5F*Mathf.Sin(3.7F*Time.time));
	}
	
	public void CineCamera(bool init){
		
		if(init){
			// newTargetPosition still holds whatever the previous routine stored there, so the
			// drift starts from that point.
			transform.position = newTargetPosition;
		}
		
		transform.position = transform.position + FlyVel*Time.deltaTime;
		
		if(init){
			transform.LookAt(target.position, Vector3.up);
		}
		else{
			transform.LookAt(target.position, Vector3.Slerp(transform.up, Vector3.up, Time.deltaTime*1.5F));
		}
	}
	
	public void RotateCamera(bool init){
		if(init){
			GetComponent<Camera>().fieldOfView = 30;
		}
		
		// rotateCam yaws at 10 degrees per second. The camera sits 5.25 units up and 22.5 units
		// along its forward, orbiting the target.
		rotateCam.Rotate(10*Vector3.up*Time.deltaTime);
		newTargetPosition = target.position;
		transform.position = newTargetPosition + 1.5F*(Vector3.up*ThirdCam.y - rotateCam.forward*ThirdCam.z);
		transform.LookAt(newTargetPosition, Vector3.up);
	}
	
	public void BombingCamera(bool init){
		
		if(init){
			GetComponent<Camera>().fieldOfView = 30;
		}
		
		rotateCam.Rotate(10*Vector3.up*Time.deltaTime);
		newTargetPosition = target.position;
		// Here the camera sits 0.7 units below the target and 22.5 units out, looking slightly up.
		transform.position = newTargetPosition - 0.2F*Vector3.up*ThirdCam.y - 1.5F*rotateCam.forward*ThirdCam.z;
		transform.LookAt(newTargetPosition, Vector3.up);
	}
	
	public void CompInit(){
		
		// Raising CamChange makes Update toggle secCam on the next frame; it is hidden because
		// CameraMode is 1.
		CamChange = true;
		
		GetComponent<Camera>().fieldOfView = compFOV[comp_i];
		
		FlyVel = compVel[comp_i].x*GCtrl.player.cross_fu + compVel[comp_i].y*Vector3.up + compVel[comp_i].z*GCtrl.player.cross_ur;
		// Shot 0 at (-0.2, 0, 1) puts the camera 3 units along -cross_fu and 15 along the player's
		// cross_ur. These axes come from the player object, not this class.
		transform.position = GCtrl.player.transform.position - ThirdCam.z*(compPos[comp_i].x*GCtrl.player.cross_fu + compPos[comp_i].y*Vector3.up + compPos[comp_i].z*GCtrl.player.cross_ur);
		transform.LookAt(GCtrl.player.transform.position - ThirdCam.z*(compLookat[comp_i].x*GCtrl.player.cross_fu + compLookat[comp_i].y*Vector3.up + compLookat[comp_i].z*GCtrl.player.cross_ur), Vector3.up);
	}
	
	public void CompleteCamera(bool init){
		
		if(init){
			camStartTime = Time.fixedTime;
			comp_i = 0;
			CompInit();
		}
		
		newTargetPosition = target.position;
		
		// FlyVel is scaled by 15 here: shot 2's z of 0.125 gives 1.875 units per second along
		// cross_ur.
		transform.position = transform.position + -ThirdCam.z*FlyVel*Time.deltaTime;
		transform.Rotate(compRot[comp_i]*Time.deltaTime);
		
		// Every 8 seconds of fixed time the next shot starts, wrapping from shot 2 to shot 0.
		if(Time.fixedTime - camStartTime > 8){
			camStartTime = Time.fixedTime;
			comp_i ++;
			if(comp_i > 2){
				comp_i = 0;
			}
			CompInit();
		}
		
	}
	
	public void DeathCamera(bool init){
		
		if(init){
			GetComponent<Camera>().fieldOfView = 40;
		}
		
		// Falls back to the player when the target has been destroyed.
		if(target == null){
			target = GCtrl.player.transform;
		}
		
		rotateCam.Rotate(10*Vector3.up*Time.deltaTime);
		newTargetPosition = target.position;
		// The look point is kept at least 2 units high so the orbit stays above it.
		if(newTargetPosition.y < 2){
			newTargetPosition.y = 2;
		}
		// The result is 9 units up and 22.5 units along rotateCam.forward; after LookAt the view
		// is tilted 3 degrees about its local x.
		transform.position = newTargetPosition - 1.5F*ThirdCam.z*(0.4F*Vector3.up+rotateCam.forward);
		transform.LookAt(newTargetPosition, Vector3.up);
		transform.Rotate(Vector3.right, -3);
	}
	
	public void BombCamera(){
		
		cross_fu = Vector3.Cross(Vector3.up, target.forward);
		cross_ur = Vector3.Cross(cross_fu, Vector3.up);
		cross_ur.Normalize();
		
		// The camera ends up 4 units above and 30 behind the target horizontally, aimed at a point
		// 10 units below it.
		newTargetPosition = target.position - Vector3.up*10;
		transform.position = newTargetPosition + Vector3.up*14 - cross_ur*30;
		transform.LookAt(newTargetPosition, Vector3.up);
	}
	
	public void FixedCamera(bool init){
		if(init || reset){
			GetComponent<Camera>().fieldOfView = 15;
			// Sets up a long-lens shot 500 units ahead of the target and 30 to its left, dropped
			// to 2 above any ground found by the downward ray.
			transform.position = target.position + 500*target.forward - 30*target.right;
			if(Physics.Raycast(transform.position + 500*Vector3.up, -Vector3.up, out hit, 502, 528)){
				transform.position = new Vector3(transform.position.x, hit.point.y + 2, transform.position.z);
			}
			reset = false;
		}
		
		transform.LookAt(target.position, Vector3.up);
		// Past 410 units the next call repositions the camera ahead of the target again.
		if(Vector3.Distance(transform.position, target.position) > 410){
			reset = true;
		}
	}
	
	public void FlybyCamera(bool init){
		
		// Range grows with speed: 20 knots gives 60, raised to 100; 50 knots gives 150; 200 knots
		// gives 600, capped at 400.
		flyMax = Mathf.Clamp(3*GCtrl.player.knots, 100, 400);
		
		if(init || reset){
			
			if(isHome){
				GetComponent<Camera>().fieldOfView = 20;
				pivot = homeCam.position;
			}
			else if(homeCam != null && Vector3.Distance(homeCam.position, target.position) < flyMax - 10){
				GetComponent<Camera>().fieldOfView = 20;
				pivot = homeCam.position;
				isHome = true;
			}
			if(!isHome) {
				GetComponent<Camera>().fieldOfView = 20;
				// Subtracting toV moves the pivot flyMax ahead of the player and 30 units to its
				// left, so the plane flies toward and past the camera.
				pivot = target.position - flyMax*toV - 30*target.right;
			}
			
			randXY = 10 * UnityEngine.Random.insideUnitCircle;
		}
		
		// The camera moves only 0.2 units for each unit the target moves, which gives a slow pan.
		transform.position = 0.2F*target.position + 0.8F*pivot;
		
		if(Physics.Raycast(transform.position + 400*Vector3.up, -Vector3.up, out hit, 402, 528)){
			transform.position = new Vector3(transform.position.x, hit.point.y + 2, transform.position.z);
		}
		
		if(init || reset){
			transform.LookAt(target.position, Vector3.up);
			reset = false;
		}
		else{
			transform.LookAt(target.position, Vector3.Slerp(transform.up, Vector3.up, Time.deltaTime*1.5F));
		}

		// The 10-unit margins on each side of flyMax keep the view from flipping between reset and
		// home on consecutive frames.
		if(Vector3.Distance(transform.position, target.position) > flyMax + 10){
			reset = true;
			isHome = false;
		}
		else if(homeCam != null && !isHome && Vector3.Distance(homeCam.position, target.position) < flyMax - 10){
			reset = true;
			isHome = true;
		}
		
		// A slow sway of up to 2 degrees, with its phase taken from randXY.
		transform.Rotate(Vector3.right, 2*Mathf.Sin(0.31f*Time.time + randXY.x));
		transform.Rotate(Vector3.up, 2*Mathf.Sin(0.37f*Time.time + + randXY.y));
	}
}
