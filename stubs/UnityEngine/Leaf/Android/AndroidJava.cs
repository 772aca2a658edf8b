// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy; not Unity): calls go to the C# stand-ins in AndroidStandIns.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal readonly object[] args;
		internal string unit;

		/// <summary>
		/// Only the class name and arguments are stored, and no Java object is created, unlike
		/// Unity, which constructs one through JNI.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		public void Call(string methodName, params object[] args) { AndroidStandIns.Call(this, methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args) =>
			AndroidStandIns.Call(this, methodName, args) is ReturnType r ? r : default;

		public FieldType GetStatic<FieldType>(string fieldName) =>
			AndroidStandIns.GetStatic(className, fieldName) is FieldType f ? f : default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		public virtual object Invoke(string methodName, params object[] args)
		{
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			throw new MissingMethodException(GetType().Name, methodName);
		}
	}
}
