// Stand-in for Unity's Object (not Unity): names, null-equality of destroyed objects, Instantiate, Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objName = value; }
		}

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, true, position, rotation);

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj != null) Engine.Doom(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.go;
			if ((object)g == null) return;
			Transform t = g.transform;
			while ((object)t.par != null) t = t.par;
			t.go.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = Engine.Find(type, false);
			Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> l = Engine.Find(type, true);
			return l.Count > 0 ? l[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	// Instantiate as Unity's serializer does it: serialized fields copied, references into the clone remapped.
	static class Cloner
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, bool posed, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if ((object)src == null)
			{
				// An object with no GameObject is copied shallowly here, so its list, array and
				// class fields stay shared with the original. Unity instead copies such an object
				// through serialization, giving the clone its own copies of those fields.
				Object o = original.ShallowCopy();
				o.destroyed = false;
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var comps = new List<Component>();
			GameObject root = Tree(src, null, map, comps);
			foreach (Component c in comps) CopyFields(c, map[c], map, 0);
			root.name = src.name + "(Clone)";
			root.transform.position = posed ? pos : src.transform.position;
			root.transform.rotation = posed ? rot : src.transform.rotation;
			Engine.WakeClone(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject Tree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> comps)
		{
			var d = new GameObject(s.name, s.transform.GetType()) { tag = s.tag, layer = s.layer };
			d.active = s.active;
			if ((object)parent != null)
			{
				d.transform.par = parent;
				parent.children.Add(d.transform);
			}
			map[s] = d;
			foreach (Component c in s.components)
			{
				map[c] = c is Transform ? d.transform : d.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				comps.Add(c);
			}
			foreach (Transform ch in s.transform.children) Tree(ch.go, d.transform, map, comps);
			return d;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, Value(f.GetValue(src), f.FieldType, map, depth, f.DeclaringType.Assembly != stubs));
		}

		// Unity's serializer never leaves a script's string, array, list or serializable class field null.
		static object Value(object v, Type t, Dictionary<object, object> map, int depth, bool script)
		{
			if (v == null)
			{
				if (!script || depth > 9 || typeof(Object).IsAssignableFrom(t)) return null;
				if (t == typeof(string)) return "";
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return null; }
			}
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type vt = v.GetType();
			if (vt.IsArray)
			{
				Type et = vt.GetElementType();
				Array a = (Array)v, b = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Value(a.GetValue(i), et, map, depth + 1, script), i);
				return b;
			}
			if (IsList(vt))
			{
				IList b = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) b.Add(Value(e, vt.GetGenericArguments()[0], map, depth + 1, script));
				return b;
			}
			if (!Plain(vt)) return v;
			if (depth > 9) return null;
			object c = Activator.CreateInstance(vt, true);
			CopyFields(v, c, map, depth + 1);
			return c;
		}

		static FieldInfo[] Fields(Type t)
		{
			if (cache.TryGetValue(t, out FieldInfo[] fs)) return fs;
			var l = new List<FieldInfo>();
			for (Type x = t; x != null; x = x.BaseType)
				foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType)
						&& (x.Assembly == stubs || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly))
						l.Add(f);
			return cache[t] = l.ToArray();
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static bool Elem(Type t) => !t.IsArray && !IsList(t) && Copyable(t);

		static bool Copyable(Type t) =>
			t.IsArray ? t.GetArrayRank() == 1 && Elem(t.GetElementType())
			: IsList(t) ? Elem(t.GetGenericArguments()[0])
			: t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t);

		static bool Plain(Type t) =>
			t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum
			&& t.Assembly != stubs && t.Assembly != typeof(object).Assembly
			&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
	}
}
