// Stand-in for Unity's GameObject (not Unity): components, hierarchy activity, tag, layer and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal int id;
		internal bool active = true, keep, prefab, queued;
		Transform tr;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, whose tag setter throws for a tag
		/// that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform)) { }

		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			tr = (Transform)Activator.CreateInstance(transformType, true);
			Attach(tr);
			Engine.Created(this);
		}

		public Transform transform => tr;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && ((object)tr.par == null || tr.par.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			// Deactivating triggers nothing here, unlike Unity, which calls OnDisable on the
			// object's enabled scripts.
			active = value;
			if (value) Engine.Activated(this);
		}

		internal Component Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.Track(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(tr)) return tr;
				var n = (Transform)Activator.CreateInstance(componentType, true);
				n.go = this;
				n.Adopt(tr);
				tr.destroyed = true;
				components[0] = tr = n;
				return n;
			}
			Component c = Attach((Component)Activator.CreateInstance(componentType, true));
			Engine.Added(this, c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		internal T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T x) l.Add(x);
			return l.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var l = new List<T>();
			if (activeInHierarchy) Collect(l);
			return l.ToArray();
		}

		void Collect<T>(List<T> l)
		{
			l.AddRange(GetComponents<T>());
			foreach (Transform t in tr.children)
				if (t.go.active) t.go.Collect(l);
		}

		public void SendMessage(string methodName) => Send(methodName, new object[0]);
		public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

		void Send(string m, object[] args)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				System.Reflection.MethodInfo mi = Engine.Method(c.GetType(), m, args.Length) ?? Engine.Method(c.GetType(), m, 1 - args.Length);
				if (mi == null) continue;
				found = true;
				Engine.Invoke(c, mi, mi.GetParameters().Length == args.Length ? args : args.Length == 0 ? new object[] { null } : new object[0]);
			}
			if (!found) Engine.Log?.Invoke("SendMessage " + m + " has no receiver!");
		}
	}
}
