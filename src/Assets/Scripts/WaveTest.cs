using UnityEngine;

[System.Serializable]
public class WaveTest : MonoBehaviour {
	
	public Transform target;
	public float[] _wave;
	
	public virtual void Start () {
	}

	//	follow the target and send the wave parameters to shaders
	public virtual void Update () {
		// Follows the target on x and z only and keeps its own height.
		this.transform.position = new Vector3( target.position.x, this.transform.position.y, target.position.z);
		// Sends the same four values the ships use, so physics and visuals match.
		Shader.SetGlobalVector("_wave",new Vector4(_wave[0],_wave[1],_wave[2],_wave[3]));
	}
	
	public virtual void FixedUpdate () {
	}

	public virtual void Main () {}
}
