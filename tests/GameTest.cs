using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new run of the player with the start's own scenes, and empty saves.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "bike-trials-tests.prefs");
		PlayerPrefs.DeleteAll();
		Idnet.I = new Idnet();
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", null);
		Scenes.Edition = GameName.ATVBeach;
		Scenes.Register();
	}

	protected static MenuManager Menu => MenuManager.Instance;
	protected static Motorcycle_Controller Bike => Motorcycle_Controller.Instance;
	protected static Rigidbody Body => Bike.body.GetComponent<Rigidbody>();

	protected static void StartMenu()
	{
		Host.LoadScene(1);
		Play.Run(Play.Step);
	}

	protected static void Click(string method, int n = 1)
	{
		Assert.True(Play.Click(method, n), method);
		Play.Run(Play.Step);
	}

	protected static void LocalSaves()
	{
		StartMenu();
		Click("LocalSavesButton");
		Play.Run(.2f);
	}

	protected static void SignIn()
	{
		Environment.SetEnvironmentVariable("IDNET_NICKNAME", "rider");
		StartMenu();
		Click("OnlineSavesButton");
		Play.Run(.2f);
	}

	/// <summary>Loads the level from its button and runs through the countdown to GO.</summary>
	protected static void Ride(int level = 1)
	{
		Click("LoadLevel", level);
		Play.Run(5.5f);
	}

	protected static void Hold(KeyCode key, float seconds)
	{
		Input.Press(key);
		Play.Run(seconds);
		Input.Release(key);
		Play.Run(Play.Step);
	}

	protected static bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Play.Step) Play.Run(Play.Step);
		return done();
	}

	protected static void Touch(string name) => Assert.True(Play.Touch(name), name);
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	protected static Text[] Buttons() => Object.FindObjectsOfType<LevelButtonScript>().Select(b => b.GetComponentInChildren<Text>()).ToArray();
	protected static Animation Animation(string name) => GameObject.Find(name).GetComponent<Animation>();

	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}
}
