// The host example: a console program that plays the engine's part (frames of 1/30 s) and the
// player's part (taps and keys read from a script), and prints what the game shows.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static string LastMode = "", LastPhase = "";

	static void Frame()
	{
		Host.RunFrame();
		string mode = GameController.CurrentMode.ToString();
		if (mode != LastMode) Console.WriteLine("mode: " + mode);
		LastMode = mode;
		string phase = GameController.CurrentMode == GameController.Mode.GAME && GameController.InitPhaseGameDone ? GameScript.GamePhase.ToString() : "";
		if (phase != LastPhase && phase != "") Console.WriteLine("  phase: " + phase);
		LastPhase = phase;
	}

	// A finger on x, y of the 1280 x 720 screen (y counted from the top) for three frames (a tenth
	// of a second), then lifted for one frame.
	static void Tap(float x, float y)
	{
		for (int i = 0; i < 3; i++)
		{
			Host.SetTouches(new Vector2(x * Screen.width / 1280f, (720 - y) * Screen.height / 720f));
			Frame();
		}
		Frame();
	}

	static void Show()
	{
		Console.WriteLine("  [screen] mode " + GameController.CurrentMode + (LastPhase != "" ? ", phase " + LastPhase : ""));
		foreach (DrawnText t in SpriteRenderer.Texts)
			Console.WriteLine("    \"" + t.Text + "\" at " + (int)t.X + "," + (int)t.Y + (t.Color.a < 255 ? " alpha " + t.Color.a : ""));
	}

	static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: dotnet run --project example -- <script.txt>");
			return 1;
		}
		Host.ResetScene();
		Host.Log = s => Console.WriteLine("[device] " + s);
		new GameObject("GameController").AddComponent<GameController>();

		foreach (string raw in File.ReadAllLines(args[0]))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "wait":
					for (int i = int.Parse(w[1]); i > 0 && !Host.QuitCalled; i--) Frame();
					break;
				case "tap":
					Tap(float.Parse(w[1]), float.Parse(w[2]));
					break;
				case "tapcell":
					Vector3 p = GameScript.ScreenPos(GridScript.CurrentGrid[int.Parse(w[1]), int.Parse(w[2])].Center);
					Tap(p.x, p.y);
					break;
				case "key":
					Host.SetKeys((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
					Frame();
					break;
				case "seed":
					UnityEngine.Random.InitState(int.Parse(w[1]));
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command: " + w[0]);
					break;
			}
			if (Host.QuitCalled)
			{
				Console.WriteLine("the program has quit");
				return 0;
			}
		}
		return 0;
	}
}
