using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh stand-in world and its own data folder; the host's scenes when it starts the game.
public abstract class GameTest
{
	protected readonly List<string> log = new List<string>();

	/// <summary>
	/// Engine and GameData are static, so the assembly runs tests one at a time. Each test resets
	/// them and saves into its own temporary folder.
	/// </summary>
	protected GameTest()
	{
		Engine.Reset();
		Engine.Log = log.Add;
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		Application.quitRequested = false;
		GameData.gameSave = null;
	}

	// Starts the host (splash) and runs its commands; returns what they printed.
	protected string Host(params string[] commands)
	{
		// The host is set up only once per test, while no scene is loaded.
		if (Engine.SceneIndex < 0) HostProgram.Setup();
		StringWriter output = new StringWriter();
		HostProgram.Run(commands, output);
		return output.ToString();
	}

	protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	protected void NoErrors(string output)
	{
		// The host prints "error:" for failed commands, and the engine logs thrown exceptions with
		// an "Exception" prefix.
		Assert.DoesNotContain("error:", output);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}
}
