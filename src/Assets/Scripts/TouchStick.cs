/*
 * Turns touches on a UI element into a clamped 2D stick value and moves a nub to match. Start
 * caches the corners, a hit rect padded by 60 on each side, the center and the width. Update then
 * reads the first touch inside that rect each frame.
 */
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
	private Vector3[] corners;
	private Vector2 center;
	private float width;
	
	public virtual void Start () {
		
		rt = GetComponent<RectTransform>();
		
		corners = new Vector3[4];
		rt.GetWorldCorners(corners);
		rect = new Rect(corners[0].x-60, corners[0].y-60, (corners[2].x-corners[0].x)+120, corners[2].y-corners[0].y+120);
		width = corners[2].x-corners[0].x;
		center = new Vector2(corners[0].x+0.5f*width, corners[0].y+0.5f*(corners[2].y-corners[0].y));
		
	}

	public virtual void Update () {
		
		bool touch = false;
		
		for (i=0; i<Input.touchCount; i++) {
			if (rect.Contains(Input.GetTouch(i).position)) {
				// The value is scaled by the full width; with width 200, a touch 50 right of
				// center gives 50*1.1/200 = 0.275.
				joystick = (Input.GetTouch(i).position - center)*1.1f/width;
				joystick.x = Mathf.Clamp(joystick.x, -0.41f, 0.41f);
				joystick.y = Mathf.Clamp(joystick.y, -0.41f, 0.41f);
				touch = true;
				
				break;
			}
		}
		
		if (!touch) {
			// With no touch, the value decays by 10% per frame instead of snapping to zero.
			joystick *= 0.9f;
		}
		
		// With width 200 and a value of 0.275, the nub sits at 0.91*200*0.275 ≈ 50, under the
		// finger; the clamp caps it near 0.37*width.
		var nubOffset = 0.91f*width*joystick.x;	// linear velocity
		var nubPosition = nub.localPosition;
		nubPosition.x = nubOffset;
		nub.localPosition = nubPosition;
		
		nubOffset = 0.91f*width*joystick.y;		// linear velocity
		nubPosition = nub.localPosition;
		nubPosition.y = nubOffset;
		nub.localPosition = nubPosition;
		
	}
	
}
