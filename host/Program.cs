using System;
using UnityEngine;

// Plays Unity's part: loads the first scene, runs frames and takes one command a line from stdin.
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		// A start in another scene begins behind the menu's gates: the demo's adventure is its own progression,
		// and the Mecha worm needs its item paid.
		if (args.Length > 0)
		{
			if (PlayerPrefs.GetInt("DemoMode", 0) == 1 && PlayerPrefs.GetInt("GameMode", 0) == (int)SMW_GameMode.Adventure)
				PlayerPrefs.SetString("ProgressionName", "Standard_Demo");
			if (PlayerPrefs.GetInt("DLC_com.torsavia.megaworm.mechawojira", 0) != 1)
				PlayerPrefs.SetInt("WormType", (int)WormType.Wojira);
		}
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
