// The start: plays the Unity player's part in a console. It loads scene 0, runs frames of 1/60 s and
// takes commands, one a line, from standard input (see README).
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main sets the edition from the first argument, registers the scene builders, loads scene 0 and
/// runs one frame so its scripts start, then treats each line of standard input as a command until
/// input ends. Every command but wait and show ends by running at least one frame, so its effect
/// reaches the scripts before the next line is read.
/// </summary>
public static class Program
{
	/// <summary>
	/// For "key Space 0.5" this gives 0.5. The invariant culture makes a dot the decimal sign in
	/// any locale.
	/// </summary>
	static float Seconds(string[] words, float otherwise) =>
		words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : otherwise;

	public static void Main(string[] args)
	{
		// Case is ignored, so "motobeach" works. An unknown name throws here, outside the loop's
		// catch.
		if (args.Length > 0) Scenes.Edition = Enum.Parse<GameName>(args[0], true);
		Scenes.Register();
		Host.LoadScene(0);
		Play.Run(Play.Step);
		Console.WriteLine("commands: click METHOD [N], key KEY [SECONDS], mouse, wait SECONDS, touch NAME, show");
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				switch (w[0])
				{
					case "click":
						if (!Play.Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1)) Console.WriteLine("no active button does " + w[1]);
						Play.Run(Play.Step);
						break;
					case "key":
						KeyCode key = Enum.Parse<KeyCode>(w[1], true);
						Input.Press(key);
						Play.Run(Seconds(w, .1f));
						// Releasing the key and then running one more frame lets scripts see the
						// key go up.
						Input.Release(key);
						Play.Run(Play.Step);
						break;
					case "mouse":
						Input.Click();
						Play.Run(Play.Step);
						break;
					case "wait":
						Play.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
						break;
					case "touch":
						if (!Play.Touch(w[1])) Console.WriteLine("the bike cannot touch " + w[1]);
						Play.Run(Play.Step);
						break;
					case "show":
						Play.Show();
						break;
					default:
						Console.WriteLine("unknown command: " + w[0]);
						break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				// A missing word, a bad number or an unknown key name ends up here. The line is
				// skipped and reading goes on.
				Console.WriteLine("cannot read: " + line);
			}
		}
		// This is the only place the loop's PlayerPrefs changes are written to their file.
		PlayerPrefs.Save();
	}
}
