// Stand-in for Unity's Bounds (not Unity).

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
	}
}
