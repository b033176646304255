using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install would: no saved keys, the first selections, the plugins
/// started as the host starts them. What the game prints is kept in Output.
/// </summary>
public abstract class GameTest
{
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		PluginsInitialization.isRemoveAds = PluginsInitialization.isRewarded = false;
		GameManager.Mode = 0;
		GameManager.Level = 3;
		GameManager.Vehicle = 3;
		Time.timeScale = 1;
		Scenes.Start();
	}

	protected string Output { get { return output.ToString(); } }

	protected int Count(string text) { return Regex.Matches(Output, Regex.Escape(text)).Count; }

	/// <summary>Loads the scene through the host's scene building, as the game loads it.</summary>
	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Time.Play(0);
	}

	/// <summary>Loads a scene of the objects that build makes, for the parts that need no game scene.</summary>
	protected static void Build(Action build)
	{
		SceneManager.sceneBuilder = _ => build();
		Load("Test");
	}

	protected static void Run(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command);
	}

	protected static bool Shown(string name)
	{
		return Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
	}

	protected static T Find<T>(string name) where T : Component { return Program.Find<T>(name); }

	protected static T The<T>() where T : Object { return Object.FindObjectsOfType<T>().Single(); }
}
