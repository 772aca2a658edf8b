// Stand-in for Unity's player loop (not Unity): the driving API the host and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> Log = Console.WriteLine;
		public static int SceneIndex { get; private set; } = -1;

		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<GameObject> pending = new List<GameObject>();
		static List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly object[] none = new object[0];
		static bool building;
		static int running, frame, nextId;
		internal static int loadRequest = -1;

		public static void Reset()
		{
			foreach (GameObject g in objects) Kill(g);
			objects.Clear(); behaviours.Clear(); bodies.Clear(); colliders.Clear(); pending.Clear(); toStart.Clear();
			routines.Clear(); doomed.Clear(); scenes.Clear(); Physics.pairs.Clear();
			SceneIndex = -1; loadRequest = -1; frame = 0; running = 0; building = false;
			Time.now = Time.fixedNow = 0; Time.dt = 1 / 60.0; Time.timeScale = 1; Time.inFixed = false;
			Input.ResetState();
			Resources.ResetState();
			Social.ResetState();
			AndroidStandIns.ResetState();
			Purchasing.StoreStandIn.ResetState();
		}

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		public static void LoadScene(int index)
		{
			if (!scenes.TryGetValue(index, out Action build))
			{
				Log?.Invoke("Scene " + index + " couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform.par == null && !g.keep && !IsAsset(g)) Kill(g);
			Compact();
			SceneIndex = index;
			building = true;
			try { build(); }
			finally { building = false; }
			running++;
			try { WakePending(); }
			finally { running--; }
		}

		public static void Frame()
		{
			running++;
			try
			{
				frame++;
				WakePending();
				// Each frame lasts a fixed 1/60 second times timeScale here, where Unity measures
				// real elapsed time.
				Time.dt = Time.timeScale / 60.0;
				Time.now += Time.dt;
				RunStarts();
				while (Time.fixedNow + 0.02 <= Time.now + 1e-7)
				{
					Time.fixedNow += 0.02;
					Time.inFixed = true;
					try
					{
						Each("FixedUpdate");
						Physics.Step(0.02f);
					}
					finally { Time.inFixed = false; }
					RunStarts();
				}
				RunStarts();
				// This loop runs no LateUpdate pass, unlike Unity, which calls LateUpdate after
				// coroutines resume.
				Each("Update");
				RunCoroutines();
				Each("OnGUI");
				RunDestroys();
				if (loadRequest >= 0)
				{
					int i = loadRequest;
					loadRequest = -1;
					LoadScene(i);
				}
			}
			finally { running--; }
			Input.EndFrame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static void MakePrefab(GameObject root) => root.prefab = true;

		public static IEnumerable<GameObject> SceneObjects => objects.FindAll(g => !g.destroyed && !IsAsset(g));

		internal static bool IsAsset(GameObject g)
		{
			for (Transform t = g.transform; (object)t != null; t = t.par)
				if (t.go.prefab) return true;
			return false;
		}

		// Waking: a scene build, and code outside a frame (host, tests), leave it to the end of the build or the next frame;
		// code run by the engine (scripts) wakes at once, as Unity does.
		static void Queue(GameObject g)
		{
			if (g.queued) return;
			g.queued = true;
			pending.Add(g);
		}

		internal static void Created(GameObject g)
		{
			g.id = nextId++;
			objects.Add(g);
			if (building || running == 0) Queue(g);
		}

		internal static void Track(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			else if (c is Rigidbody r) bodies.Add(r);
			else if (c is Collider k) colliders.Add(k);
		}

		internal static void Added(GameObject g, Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			if (building || running == 0) Queue(g);
			else if (g.activeInHierarchy && !IsAsset(g)) Wake(b);
		}

		internal static void Activated(GameObject g)
		{
			if (building || running == 0) QueueTree(g);
			else WakeTree(g);
		}

		static void QueueTree(GameObject g)
		{
			Queue(g);
			foreach (Transform t in g.transform.children) QueueTree(t.go);
		}

		internal static void Enabled(MonoBehaviour b)
		{
			if (running > 0 && !building && b.awoken && b.go.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void WakeClone(GameObject root)
		{
			if (building) return;
			running++;
			try { WakeTree(root); }
			finally { running--; }
		}

		static void WakePending()
		{
			while (pending.Count > 0)
			{
				GameObject[] a = pending.ToArray();
				pending.Clear();
				Array.Sort(a, (x, y) => x.id.CompareTo(y.id));
				foreach (GameObject g in a)
				{
					g.queued = false;
					WakeObject(g);
				}
			}
		}

		static void WakeTree(GameObject g)
		{
			WakeObject(g);
			foreach (Transform t in g.transform.children.ToArray()) WakeTree(t.go);
		}

		static void WakeObject(GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy || IsAsset(g)) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && g.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			toStart.Add(b);
			running++;
			try
			{
				Call(b, "Awake");
				if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
			}
			finally { running--; }
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10 && toStart.Count > 0; pass++)
			{
				List<MonoBehaviour> list = toStart;
				toStart = new List<MonoBehaviour>();
				bool any = false;
				foreach (MonoBehaviour b in list)
				{
					if (b.destroyed) continue;
					if (!b.enabled || !b.go.activeInHierarchy)
					{
						toStart.Add(b);
						continue;
					}
					b.started = any = true;
					if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
				}
				if (!any) break;
			}
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabled && b.go.activeInHierarchy) Call(b, name);
		}

		static object Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name, 0);
			return m == null ? null : Invoke(c, m, none);
		}

		internal static MethodInfo Method(Type t, string name, int argc)
		{
			if (argc < 0) return null;
			if (methods.TryGetValue((t, name, argc), out MethodInfo m)) return m;
			for (Type x = t; m == null && x != null && x != typeof(Object); x = x.BaseType)
				foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc)
					{
						m = mi;
						break;
					}
			return methods[(t, name, argc)] = m;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			catch (ArgumentException e) { Fail(e); }
			return null;
		}

		static void Fail(Exception e) => Log?.Invoke("Exception: " + e);

		internal static void SendToObject(GameObject g, string name, object arg)
		{
			foreach (Component c in g.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour && !c.destroyed ? Method(c.GetType(), name, 1) : null;
				if (m != null) Invoke(c, m, new[] { arg });
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Log?.Invoke("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) routines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.waitFor = null;
			c.resumeAt = 0;
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x)
				{
					Fail(x);
					break;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator n)
				{
					c.stack.Push(n);
					continue;
				}
				c.frame = frame;
				// Any other yield, WaitForFixedUpdate or WaitForEndOfFrame included, resumes at
				// the next frame's coroutine step here, unlike Unity, which resumes them after
				// physics or at the frame's end.
				if (y is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
				else c.waitFor = y as Coroutine;
				return;
			}
			c.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if (c.frame < frame && Time.now >= c.resumeAt - 1e-7 && (c.waitFor == null || c.waitFor.done)) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void Doom(Object o, float delay) => doomed.Add((o, Time.now + delay));

		static void RunDestroys()
		{
			List<(Object obj, double at)> due = doomed.FindAll(d => d.at <= Time.now + 1e-7);
			doomed.RemoveAll(d => d.at <= Time.now + 1e-7);
			foreach ((Object obj, double at) d in due)
			{
				if (d.obj == null) continue;
				if (d.obj is GameObject g)
				{
					g.transform.par?.children.Remove(g.transform);
					Kill(g);
				}
				else if (d.obj is Component c)
				{
					// Destroying a Transform is skipped silently here, while Unity refuses it and
					// logs an error.
					if (c is Transform) continue;
					c.go.components.Remove(c);
					Gone(c);
				}
				else d.obj.destroyed = true;
			}
			Compact();
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) Gone(c);
			foreach (Transform t in g.transform.children) Kill(t.go);
		}

		static void Gone(Component c)
		{
			// Only OnDestroy is sent here, with none of the OnDisable that Unity sends first to an
			// enabled behaviour.
			if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
			c.destroyed = true;
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}

		internal static List<Object> Find(Type type, bool first)
		{
			var l = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !g.activeInHierarchy || IsAsset(g)) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
				if (first && l.Count > 0) break;
			}
			return l;
		}
	}
}
