// Stand-in for Unity's Input, KeyCode, Touch and Gyroscope (not Unity): the host or a test sets what the device reports.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, F10 = 291 }

	public struct Touch
	{
		public Vector2 position;
	}

	public class Gyroscope
	{
		public bool enabled;
		public float updateInterval;
		public Quaternion attitude = Quaternion.identity;
	}

	public static class Input
	{
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static HashSet<int> mouseDown = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static int touchCount => touches.Count;

		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		/// <summary>
		/// Reports a key as up in the frame after PressKey, once EndFrame has run. Unity instead
		/// reports it up when the key is actually released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
		/// <summary>
		/// An axis that was never set gives 0 here, where Unity throws for an axis that is missing
		/// from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetMouseButtonDown(int button) { mouseDown.Add(button); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		public static void SetButton(string buttonName, bool down)
		{
			if (down) buttons.Add(buttonName); else buttons.Remove(buttonName);
		}

		public static void SetTouch(Vector2 position)
		{
			touches.Clear();
			touches.Add(new Touch { position = position });
		}

		public static void ClearTouch() { touches.Clear(); }

		public static void EndFrame()
		{
			keysUp = keysDown;
			keysDown = new HashSet<KeyCode>();
			mouseDown.Clear();
		}

		public static void ResetState()
		{
			keysDown.Clear();
			keysUp.Clear();
			mouseDown.Clear();
			axes.Clear();
			buttons.Clear();
			touches.Clear();
			acceleration = Vector3.zero;
			mousePosition = Vector3.zero;
			gyro = new Gyroscope();
			Screen.ResetState();
			Application.ResetState();
		}
	}
}
