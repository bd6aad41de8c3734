// The host's part: what the Unity engine would do for the game, and no more. It adds the game's
// main behaviour to a new game object as the scene would, runs frames of 1/60 s through the engine
// stand-in and reads a script from a file or stdin:
//   wait N | press X Y | move X Y | release X Y | tap X Y | gui TEXT | type LABEL TEXT | screen | quit
// Touch points are screen points with the origin at the centre and y up. With --editor it also does
// the Unity editor's part for the challenge editor: `challenge N` switches it to challenge N.
// --seed N seeds the engine's random numbers, so that a run can be repeated.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scriptPath = null;
		bool editor = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--editor")
				editor = true;
			else if (args[i] == "--seed")
				UnityEngine.Random.InitState(int.Parse(args[++i]));
			else
				scriptPath = args[i];
		}
		TextReader script = scriptPath != null ? new StreamReader(scriptPath) : Console.In;

		new GameObject("Main").AddComponent<DropTheBallMain>();
		Engine.Step();
		BallEditorHelper helper = null;
		if (editor)
		{
			GameObject editorObject = new GameObject("BallEditor");
			helper = editorObject.AddComponent<BallEditorHelper>();
			helper.ballEditor = editorObject.AddComponent<BallEditor>();
			helper.ballEditor.helper = helper;
			helper.SwitchToChallenge(0);
		}

		string line;
		while ((line = script.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
			case "wait":
				Run(int.Parse(words[1]));
				break;
			case "press":
				Touch(FTouchPhase.Began, words);
				break;
			case "move":
				Touch(FTouchPhase.Moved, words);
				break;
			case "release":
				Touch(FTouchPhase.Ended, words);
				break;
			case "tap":
				Touch(FTouchPhase.Began, words);
				Touch(FTouchPhase.Ended, words);
				break;
			case "gui":
				GUI.Click(line.Trim().Substring(4));
				Run(1);
				break;
			case "type":
				GUI.Type(words[1], words[2]);
				Run(1);
				break;
			case "screen":
				Console.Write(Futile.Describe());
				foreach (string control in GUI.controls)
					Console.WriteLine("gui " + control);
				break;
			case "challenge":
				helper.SwitchToChallenge(int.Parse(words[1]));
				break;
			case "quit":
				return 0;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
		return 0;
	}

	private static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Step();
	}

	private static void Touch(FTouchPhase phase, string[] words)
	{
		Futile.touchManager.AddTouch(phase, new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
		Run(1);
	}
}
