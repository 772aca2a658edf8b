// The host: Unity's part. Registers the scenes, starts the splash and runs typed commands (arguments first, then standard input).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class HostProgram
{
	/// <summary>
	/// Setup runs first. Concat is lazy, so standard input is read only after the arguments are
	/// used up, and a quit among the arguments leaves it unread.
	/// </summary>
	public static void Main(string[] args)
	{
		Setup();
		Run(args.Concat(Lines(Console.In)), Console.Out);
	}

	static IEnumerable<string> Lines(TextReader reader)
	{
		string line;
		while ((line = reader.ReadLine()) != null) yield return line;
	}

	/// <summary>
	/// The prefabs and missions exist before LoadScene(0) runs the splash builder. The prefabs are
	/// marked as assets, so later scene loads leave them alive.
	/// </summary>
	public static void Setup()
	{
		Engine.RegisterScene(0, SplashScene.Build);
		Engine.RegisterScene(1, MenuScene.Build);
		Engine.RegisterScene(2, GameScene.Build);
		Prefabs.Create();
		Missions.Register();
		Engine.LoadScene(0);
	}

	public static void Run(IEnumerable<string> commands, TextWriter output)
	{
		foreach (string line in commands)
		{
			// A null separator splits on any whitespace, so tabs and repeated spaces work and a
			// blank line is skipped.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") return;
			string error;
			try
			{
				// A parse failure such as "frames ten" throws here and is reported like any
				// returned error, as error, then the trimmed line, then the message.
				error = Command(w, output);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			if (error != null) output.WriteLine("error: " + line.Trim() + ": " + error);
			// This is checked after every command, so a handler that asks the game to quit ends
			// the run.
			if (Application.quitRequested)
			{
				output.WriteLine("the game quit");
				return;
			}
		}
	}

	static string Command(string[] w, TextWriter output)
	{
		// The key is the command word plus its argument count: "click Play 1" gives "click 2", and
		// a wrong count falls through to the usage text.
		switch (w[0] + " " + (w.Length - 1))
		{
			case "frames 1": Engine.Frames(int.Parse(w[1], CultureInfo.InvariantCulture)); return null;
			case "click 1": return Click(w[1], null);
			case "click 2": return Click(w[1], w[2]);
			case "slide 2": return Slide(w[1], F(w[2]));
			// Key names are matched ignoring case, so "key space" presses KeyCode.Space.
			case "key 1": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); return null;
			case "touch 2":
				// The mouse button goes down only on the first touch; later touch commands only
				// move the point until untouch.
				if (Input.touchCount == 0) Input.SetMouseButtonDown(0);
				Input.SetTouch(new Vector2(F(w[1]), F(w[2])));
				Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
				return null;
			case "untouch 0": Input.ClearTouch(); return null;
			case "tilt 3": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); return null;
			case "state 0": output.Write(State()); return null;
		}
		return "unknown command (frames N | click NAME [ARG] | slide FIELD VALUE | key NAME | touch X Y | untouch | tilt X Y Z | state | quit)";
	}

	/// <summary>
	/// Invariant culture makes 0.5 parse the same under any locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// The scene's controller (MenuControl or GameControl) first, then its other behaviours, then the kept ones.
	static IEnumerable<MonoBehaviour> Behaviours()
	{
		MonoBehaviour[] all = (MonoBehaviour[])UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour));
		// Putting the controller first makes Click prefer its handler when another behaviour has a
		// method of the same name.
		return all.Where(b => b is MenuControl || b is GameControl).Concat(all.Where(b => !(b is MenuControl || b is GameControl)));
	}

	static MonoBehaviour Controller() => Behaviours().FirstOrDefault(b => b is MenuControl || b is GameControl);

	// What only the SDKs call, on a payment or a rewarded video: no scene's button reaches these.
	static readonly string[] SdkCallbacks = { "BuyItemSuccess", "ProductReceived", "ProcessPurchase", "FreeGet", "jsHandleReward", "HandleReward" };

	// Calls the public handler NAME of the scene's behaviours with ARG, as a button, toggle or event trigger would;
	// else invokes the onClick of the active object NAME's Button.
	public static string Click(string name, string arg)
	{
		if (SdkCallbacks.Contains(name)) return name + " is called only by the SDKs, on a payment or a rewarded video";
		int n = arg == null ? 0 : 1;
		foreach (MonoBehaviour b in Behaviours())
		{
			// Methods declared in the engine's own assembly are skipped, so names inherited from
			// MonoBehaviour never match.
			MethodInfo m = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x =>
				x.Name == name && x.GetParameters().Length == n && x.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly);
			if (m == null) continue;
			// The argument is converted to the parameter's type, so "3" reaches an int parameter
			// as 3. A value that cannot convert throws, and Run reports it.
			object[] args = n == 0 ? null : new object[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			return Call(() => m.Invoke(b, args));
		}
		// This is reached only when no behaviour has the handler, and a button is clicked only
		// when no argument is given.
		GameObject go = Engine.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>() != null);
		if (go != null && arg == null) return Call(go.GetComponent<Button>().onClick.Invoke);
		return "no handler or active button of that name";
	}

	static string Call(Action a)
	{
		try
		{
			a();
			return null;
		}
		catch (Exception e)
		{
			// Reflection wraps the handler's exception, so the inner one is reported instead, with
			// its stack trace.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			return e.ToString();
		}
	}

	// Sets the Slider or Scrollbar held in the controller's field.
	public static string Slide(string field, float value)
	{
		MonoBehaviour c = Controller();
		// Only a public field is found. A missing controller or field leaves o null and gives the
		// error below.
		object o = c?.GetType().GetField(field)?.GetValue(c);
		if (o is Slider s) s.value = value;
		else if (o is Scrollbar b) b.value = value;
		else return "the scene's controller has no Slider or Scrollbar " + field;
		return null;
	}

	// The scene index, every active Text (path: text) and the save's figures.
	public static string State()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene " + Engine.SceneIndex);
		foreach (GameObject g in Engine.SceneObjects)
		{
			Text t = g.GetComponent<Text>();
			if (t == null || !t.enabled || !g.activeInHierarchy) continue;
			string path = g.name;
			// Parent names are prepended, giving paths such as Canvas/Panel/Title.
			for (Transform p = g.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
			// Newlines are escaped so each Text stays on one output line.
			sb.AppendLine(path + ": " + t.text.Replace("\n", "\\n"));
		}
		GAMESAVE s = GameData.gameSave;
		if (s == null) return sb.ToString();
		sb.AppendLine("save: funds " + s.funds + ", gold " + s.diamonds + ", fuel " + s.fuel + "/" + GameData.maxFuel);
		sb.AppendLine("planes (state): " + string.Join(" ", s.planeSave.Select(p => p.state)));
		// string.Concat joins the stages with no separator, so {1, 0, 2, 0} prints as 1020.
		sb.AppendLine("planes (upgrade stages): " + string.Join(" ", s.planeSave.Select(p => string.Concat(p.upgradeStage))));
		for (int i = 0; i < s.campaignSave.Length; i++)
			sb.AppendLine("campaign " + i + " (missions): " + string.Join(" ", s.campaignSave[i].missionState));
		sb.AppendLine("maps: " + string.Join(" ", s.sceneUnlock));
		return sb.ToString();
	}
}
