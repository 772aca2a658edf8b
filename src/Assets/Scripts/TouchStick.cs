using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TouchStick : MonoBehaviour {
	
	public Vector2 joystick = Vector2.zero;
	public RectTransform nub;
	public Text textDebug;
	public RectTransform rt;
	public Rect rect;
	
	private int i;
	private Vector3[] v;
	private Vector2 center;
	private float width;
	
	public virtual void Start () {
		
		rt = GetComponent<RectTransform>();
		
		v = new Vector3[4];
		rt.GetWorldCorners(v);
		rect = new Rect(v[0].x-60, v[0].y-60, (v[2].x-v[0].x)+120, v[2].y-v[0].y+120);
		width = v[2].x-v[0].x;
		center = new Vector2(v[0].x+0.5f*width, v[0].y+0.5f*(v[2].y-v[0].y));
		
	}

	public virtual void Update () {
		
		bool touch = false;
		
		for (i=0; i<Input.touchCount; i++) {
			if (rect.Contains(Input.GetTouch(i).position)) {
				joystick = (Input.GetTouch(i).position - center)*1.1f/width;
				joystick.x = Mathf.Clamp(joystick.x, -0.41f, 0.41f);
				joystick.y = Mathf.Clamp(joystick.y, -0.41f, 0.41f);
				touch = true;
				
				break;
			}
		}
		
		if (!touch) {
			joystick *= 0.9f;
		}
		
		var tempVel = 0.91f*width*joystick.x;	// linear velocity
		var temp = nub.localPosition;
		temp.x = tempVel;
		nub.localPosition = temp;
		
		tempVel = 0.91f*width*joystick.y;		// linear velocity
		temp = nub.localPosition;
		temp.y = tempVel;
		nub.localPosition = temp;
		
	}
	
}
