/*
 * Keeps a shadow child on the ground under its parent. A ray is cast straight down from 10 units
 * above the parent using the given layer mask. On a hit, the child goes to its original local
 * offset turned by the parent, drops to the hit height and tilts to match the ground. Start and
 * Update run the same steps, and with no hit the shadow stays where it was.
 */
using UnityEngine;


[System.Serializable]
public class PlaneShadow : MonoBehaviour
{
	private Vector3 org_pos;

	private Quaternion to;

	private RaycastHit hit;

	public float height;

	public PlaneShadow()
	{
	}

	public virtual void Start()
	{
		// The offset is captured before any move so every frame reuses the placed offset.
		org_pos = transform.localPosition;
		if (Physics.Raycast(transform.parent.position + 10 * Vector3.up, -Vector3.up, out hit, 5000f, 528))
		{
			transform.position = transform.parent.position + transform.parent.TransformDirection(org_pos);
			Vector3 position = transform.position;
			position.y = hit.point.y;
			transform.position = position;
			// The ground normal becomes the shadow's forward and the parent's forward serves as
			// up, so the shadow lies flat on slopes and turns with the parent.
			transform.rotation = Quaternion.LookRotation(hit.normal, transform.parent.forward);
			// height is the parent's distance above the ground, never less than 1.
			height = transform.parent.position.y - hit.point.y;
			if (!(height >= 1f))
			{
				height = 1f;
			}
		}
	}

	public virtual void Update()
	{
		if (Physics.Raycast(transform.parent.position + 10 * Vector3.up, -Vector3.up, out hit, 5000f, 528))
		{
			transform.position = transform.parent.position + transform.parent.TransformDirection(org_pos);
			Vector3 position = transform.position;
			position.y = hit.point.y;
			transform.position = position;
			transform.rotation = Quaternion.LookRotation(hit.normal, transform.parent.forward);
			height = transform.parent.position.y - hit.point.y;
			if (!(height >= 1f))
			{
				height = 1f;
			}
		}
	}
}
