// Stand-in for Unity's Camera and Canvas (not Unity): perspective projection for WorldToViewportPoint.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor;
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			double h = Math.Tan(fieldOfView * Math.PI / 360) * (p.z == 0 ? 1e-6f : p.z), w = h * Screen.width / Screen.height;
			return new Vector3((float)(0.5 + p.x / (2 * w)), (float)(0.5 + p.y / (2 * h)), p.z);
		}
	}

	/// <summary>
	/// Empty in this stub; Unity's Canvas has render mode and sorting.
	/// </summary>
	public class Canvas : Behaviour { }
}
