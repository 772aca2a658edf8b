// Stand-in for Unity's GUILayout and Boo's RuntimeServices (not Unity): no GUI is drawn; the last label is kept.

namespace UnityEngine
{
	public class GUILayoutOption { }

	public static class GUILayout
	{
		public static string lastLabel;

		public static void Label(string text, params GUILayoutOption[] options) { lastLabel = text; }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) => lhs + rhs;
		public static string op_Addition(string lhs, object rhs) => lhs + rhs;
	}
}
