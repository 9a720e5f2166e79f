// Drives the game as the start does: a fresh device, a level, then typed commands.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A fresh device with the given saved numbers, the random sequence fixed, at the level's start.</summary>
	public static void Fresh(string level, int seed = 1, params (string key, int value)[] prefs)
	{
		PlayerPrefs.DeleteAll();
		foreach (var p in prefs)
			PlayerPrefs.SetInt(p.key, p.value);
		Random.seed = seed;
		Application.quit = false;
		Engine.errors.Clear();
		Program.Start();
		Application.LoadLevel(level);
		Engine.Step(Program.Step);
		Assert.Equal(level, Application.loadedLevelName);
		Program.Screen();
	}

	/// <summary>Runs typed lines and returns their screens, one after the other.</summary>
	public static string Run(params string[] lines)
	{
		string screen = "";
		foreach (string line in lines)
			screen += Program.Run(line);
		Assert.Empty(Engine.errors);
		return screen;
	}

	/// <summary>A stage whose touch loop runs.</summary>
	public static void Stage(int number, int seed = 1, params (string key, int value)[] prefs)
	{
		Fresh(number.ToString(), seed, prefs);
		Run("wait 0.2");
	}

	public static ConChara2 Chara2 { get { return (ConChara2)Camera.main.GetComponent(typeof(ConChara2)); } }
	public static T Find<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }
	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public static ConTitan Titan { get { return Engine.All<ConTitan>().First(); } }
	public static Animation Chara { get { return GameObject.FindGameObjectWithTag("Chara").animation; } }
}
