// Stand-in for Unity's Debug, SceneManager and the SerializeField and ExecuteInEditMode attributes (not Unity).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Engine.Log?.Invoke(message == null ? "Null" : message.ToString());
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.loadRequest = sceneBuildIndex;
	}
}
