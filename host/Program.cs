using System;
using UnityEngine;

// Plays Unity's part: loads the first scene, runs frames and takes one command a line from stdin.
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "SMW_Menu");
		Engine.RunFrames(3);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
				Console.WriteLine("> " + line.Trim());
			HostCommands.Execute(line);
		}
	}
}
