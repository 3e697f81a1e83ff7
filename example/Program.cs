/*
 * Starts the Game scene and runs one frame before reading any input, so every Start has already
 * run. After that, time passes only on a frames command. The other commands set input state, press
 * buttons or send messages between frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scenes, runs the frames and passes on the commands typed on
/// standard input, one a line, until it ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Game");
		Engine.Frame(Scenes.frameTime);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// With a limit of 4, the last word keeps the rest of the line, spaces included: send X
			// M one two gives X, M and "one two".
			var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
				Run(words);
		}
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "frames":
				for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--)
					Engine.Frame(Scenes.frameTime);
				break;
			case "key":
				// Frame clears keysDown when it ends, so the key counts only during the next
				// frames run.
				Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
				break;
			case "click":
				GameObject.Find(words[1]).GetComponent<Button>().Click();
				break;
			case "touch":
				// The button stays held through all later frames until release; X and Y are screen
				// pixels.
				Input.mouseHeld = true;
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "release":
				Input.mouseHeld = false;
				break;
			case "send":
				GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : "");
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("Commands: frames N, key Escape, click PATH, touch X Y, release, send OBJECT METHOD TEXT, show");
				break;
		}
	}

	static void Show()
	{
		Console.WriteLine("Scene " + Engine.scene);
		foreach (var go in Engine.activeObjects)
		{
			var text = go.GetComponent<Text>();
			Console.WriteLine("  " + Path(go.transform) + " " + go.transform.position + (text == null ? "" : " \"" + text.text + "\""));
		}
		var manager = GameManager.instance;
		Console.WriteLine("Coins " + manager.coins + ", best " + manager.best + ", played " + manager.playTimes);
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
