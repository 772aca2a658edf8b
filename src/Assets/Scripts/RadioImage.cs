/*
 * Loops the attached Image through the ui_icon frames.
 */
using UnityEngine;


using UnityEngine.UI;

[System.Serializable]
public class RadioImage : MonoBehaviour
{
	public Sprite[] ui_icon;
	public float cycle;

	private int radioCount;

	public RadioImage()
	{
		cycle = 0.4f;
	}

	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
		radioCount++;
		// With cycle 0.4 the counter runs from 0 to 11, and dividing by 3 picks frames 0 to 3, so
		// ui_icon needs at least four sprites.
		if (!(radioCount < cycle * 30f))
		{
			radioCount = 0;
		}
		((Image)transform.GetComponent(typeof(Image))).sprite = ui_icon[(int)((float)radioCount / (cycle * 7.5f))];
	}
}
