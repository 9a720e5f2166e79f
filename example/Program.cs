// The start: the engine host's part. It sets up the scenes' stand-in, loads "title", runs frames at a
// fixed step, turns typed commands into touches and prints what the screen shows after each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float Step = 0.02f;
	const float Slide = 0.2f;
	static int soundsSeen, errorsSeen;

	public static int Main()
	{
		Console.WriteLine(Start());
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line));
		return 0;
	}

	public static string Start()
	{
		Scenes.Register();
		Application.LoadLevel("title");
		Engine.Step(Step);
		return Screen();
	}

	/// <summary>One finger: where it lands and slides to on the screen, and how long it stays.</summary>
	class Finger
	{
		public Vector3 from, to;
		public float seconds;
	}

	/// <summary>Runs one typed line: commands joined by " + " happen at once.</summary>
	public static string Run(string line)
	{
		List<Finger> fingers = new List<Finger>();
		float seconds = 0;
		bool back = false;
		foreach (string part in line.Split(new[] { " + " }, StringSplitOptions.None))
		{
			string[] w = part.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float[] n = w.Skip(2).Select(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
			if (w.Length == 1 && w[0] == "back")
				back = true;
			else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
				seconds = Math.Max(seconds, s);
			else if ((w.Length == 2 && w[0] == "tap") || (w.Length > 2 && w[0] == "hold" && (n.Length == 1 || n.Length == 3) && !n.Any(float.IsNaN) && n[0] > 0))
			{
				GameObject g = GameObject.Find(w[1]);
				if (g == null || g.layer != 8 || g.GetComponent(typeof(Collider)) == null)
					return "no touchable " + w[1] + " here";
				Vector3 p = g.transform.position;
				Finger f = new Finger { seconds = w[0] == "tap" ? 0.1f : n[0] };
				f.from = Camera.main.WorldToScreenPoint(p);
				f.to = n.Length == 3 ? Camera.main.WorldToScreenPoint(p + new Vector3(n[1], n[2], 0)) : f.from;
				fingers.Add(f);
				// The finger lifts, and is gone for a frame before the next line.
				seconds = Math.Max(seconds, f.seconds + 2 * Step);
			}
			else
				return "cannot read: " + part.Trim() + " (tap NAME, hold NAME SECONDS [DX DY], wait SECONDS, back; joined by ' + ')";
		}
		for (int frame = 0; frame * Step < seconds || frame == 0; frame++)
		{
			float t = frame * Step;
			Input.touches = fingers.Select(f => new Touch
			{
				position = Lerp(f.from, f.to, Math.Min(1, t / Math.Min(Slide, f.seconds))),
				phase = frame == 0 ? TouchPhase.Began : t + Step > f.seconds + 1e-4f ? TouchPhase.Ended : t <= Slide && f.to != f.from ? TouchPhase.Moved : TouchPhase.Stationary
			}).Where((x, i) => t <= fingers[i].seconds + 1e-4f).ToList();
			Input.keys.Clear();
			if (back && frame == 0)
				Input.keys.Add(KeyCode.Escape);
			Engine.Step(Step);
			if (Application.quit)
				break;
		}
		Input.touches.Clear();
		Input.keys.Clear();
		return Screen();
	}

	static Vector2 Lerp(Vector3 a, Vector3 b, float t) { Vector3 p = a + (b - a) * t; return new Vector2(p.x, p.y); }

	/// <summary>What the screen shows: the scene, its touchable and shown objects, texts, new sounds, and in a stage the player and the giants.</summary>
	public static string Screen()
	{
		List<string> lines = new List<string> { "scene: " + Application.loadedLevelName + (Application.quit ? " (quit)" : "") };
		lines.Add("touch: " + string.Join(" ", Engine.All<Collider>().Where(c => c.gameObject.layer == 8).Select(c => c.name)));
		lines.Add("shows: " + string.Join(" ", Engine.All<Renderer>().Select(r => r.name + (r.material.color.a < 1 ? string.Format("({0:0.00})", r.material.color.a) : ""))));
		lines.AddRange(Engine.All<TextMesh>().Select(t => t.name + ": " + t.text));
		lines.Add("sounds: " + string.Join(" ", AudioSource.started.Skip(soundsSeen)));
		soundsSeen = AudioSource.started.Count;
		GameObject player = GameObject.FindGameObjectWithTag("Player"), chara = GameObject.FindGameObjectWithTag("Chara");
		if (player != null)
			lines.Add("player: " + player.transform.position + " " + (chara != null ? chara.name + " " + chara.animation.playing : ""));
		foreach (ConTitan t in Engine.All<ConTitan>())
			lines.Add("giant " + t.name + ": " + t.transform.position + " " + t.animation.playing + (t.deadFlg ? " down" : ""));
		lines.AddRange(Engine.errors.Skip(errorsSeen).Select(e => "error: " + e.Split('\n')[0]));
		errorsSeen = Engine.errors.Count;
		return string.Join("\n", lines) + "\n";
	}
}
