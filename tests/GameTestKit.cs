using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

// Shared by the tests: each test starts from a reset engine, a fresh save folder and the game's static state;
// the scenes are built by the host's own scene code and driven by its typed commands.
public abstract class GameTestKit : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "smw-test-" + Guid.NewGuid().ToString("N"));

	protected GameTestKit()
	{
		Engine.Reset();
		Directory.CreateDirectory(dir);
		PlayerPrefs.Folder = dir;
		ResetStatics();
	}

	public void Dispose()
	{
		Engine.Reset();
		ResetStatics();
		Application.platform = RuntimePlatform.WindowsPlayer;
		try
		{
			Directory.Delete(dir, true);
		}
		catch (IOException)
		{
		}
	}

	// The game's static state that outlives its objects (menu-axis repeat times are kept by name, and
	// Time.time starts again at 0 after Engine.Reset).
	protected static void ResetStatics()
	{
		FigGame.paused = false;
		FigInputManager.iCadeActive = false;
		((IDictionary)typeof(FigInputManager).GetField("axisAsButtonDict", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		typeof(GameServices).GetProperty("IsSignedIn").SetValue(null, false);
	}

	// Saved values first, as pairs ("Level", 3, "ProgressionName", "Standard_Demo" …), then SMW_Main loaded as the
	// menu loads it.
	protected static void LoadMain(params object[] saved)
	{
		for (int i = 0; i < saved.Length; i += 2)
		{
			if (saved[i + 1] is string)
				PlayerPrefs.SetString((string)saved[i], (string)saved[i + 1]);
			else
				PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
		}
		Scenes.Register();
		Engine.LoadScene("SMW_Main");
		Engine.RunFrames(2);
	}

	// As a player starts: the skip button skips the intro in two stages (when it plays), four presses crack
	// the egg; then the worm and the spawner run.
	protected static SMW_Player Hatch()
	{
		if (SMW_CutsceneControl.instance.buttonSkip.activeSelf)
			Run("press Fire1", "press Fire1", "wait 5");
		Run("press Fire1", "press Fire1", "press Fire1", "press Fire1", "wait 5");
		return SMW_Player.instance;
	}

	// Steers the worm round (MenuLeft) until it heads up, then gives gas until it is out of the ground.
	protected static void Launch(SMW_Player worm)
	{
		Input.SetButton("MenuLeft", true);
		for (int i = 0; i < 300 && Mathf.Abs(Mathf.DeltaAngle(worm.direction, 90)) > 15; i++)
			Engine.Step();
		Input.SetButton("MenuLeft", false);
		Input.SetButton("Fire1", true);
		for (int i = 0; i < 300 && !worm.airborne; i++)
			Engine.Step();
		Input.SetButton("Fire1", false);
	}

	// The worm in the air at (x, y), heading the given way at the given speed.
	protected static void Fly(SMW_Player worm, float x, float y, float direction, float speed)
	{
		worm.posX = x;
		worm.posY = y;
		worm.airborne = true;
		worm.direction = direction;
		worm.speed = speed;
		worm.xSpeed = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
		worm.ySpeed = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			HostCommands.Execute(command);
	}

	protected static string Capture(Action a)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try
		{
			a();
		}
		finally
		{
			Console.SetOut(old);
		}
		return sw.ToString();
	}
}
