/*
 * Turns one typed line into words and dispatches on the command name plus its word count, either
 * driving simulated buttons, axes, keys and touches between Engine steps or returning a text
 * snapshot of the game. Execute is the entry point. It ignores blank lines and lines whose first
 * word starts with "#". It turns parse failures into a "bad arguments" reply and echoes any
 * non-empty reply to the console. State builds that snapshot from the scene, menus, HUD labels,
 * data manager, saved prefs, audio and player.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

// The typed commands of the host, one a line (see README).
public static class HostCommands
{
	/// <summary>
	/// PlayerPrefs keys that State lists under "saved:", in this order, skipping keys that do not
	/// exist.
	/// </summary>
	static readonly string[] savedKeys =
	{
		"GameMode", "ProgressionName", "WormType", "Level", "Stage", "ShowIntro", "DemoMode", "ControlMode",
		"MusicVol", "SFXVol", "DebugStats", "DLC_com.torsavia.megaworm.mechawojira"
	};

	public static string Execute(string line)
	{
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so "
		// press   Jump " gives ["press", "Jump"].
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return string.Empty;
		string output;
		// Only format, argument and overflow errors from the parses below become "bad arguments";
		// any other exception reaches the caller.
		try
		{
			output = Run(words);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
			output = "bad arguments: " + line.Trim();
		}
		if (output.Length > 0)
			Console.WriteLine(output);
		return output;
	}

	static string Run(string[] words)
	{
		string output = string.Empty;
		// Name and count form one key, so a wrong argument count falls to default: "press A B"
		// gives "press/3" and is reported as unknown.
		switch (words[0] + "/" + words.Length)
		{
			case "press/2":
				// Down and up each get their own step, so the game sees the press and the release
				// in separate frames.
				Input.SetButton(words[1], true);
				Engine.Step();
				Input.SetButton(words[1], false);
				Engine.Step();
				break;
			case "hold/2":
				Input.SetButton(words[1], true);
				break;
			case "release/2":
				Input.SetButton(words[1], false);
				break;
			case "axis/3":
				Input.SetAxis(words[1], Number(words[2]));
				break;
			case "key/2":
			case "key/3":
				// The key name is matched case-insensitively. With a third word, the key goes down
				// only for exactly "down"; any other word releases it.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				if (words.Length == 3)
					Input.SetKey(key, words[2] == "down");
				else
				{
					Input.SetKey(key, true);
					Engine.Step();
					Input.SetKey(key, false);
					Engine.Step();
				}
				break;
			case "touch/3":
			case "touch/5":
				// Touches always use finger 0. With five words the finger moves to the second
				// point before lifting, so the command takes three steps instead of two.
				TouchScript.TouchManager.Instance.BeginTouch(0, new Vector2(Number(words[1]), Number(words[2])));
				Engine.Step();
				if (words.Length == 5)
				{
					TouchScript.TouchManager.Instance.MoveTouch(0, new Vector2(Number(words[3]), Number(words[4])));
					Engine.Step();
				}
				TouchScript.TouchManager.Instance.EndTouch(0);
				Engine.Step();
				break;
			case "wait/2":
				Engine.RunFrames(int.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "state/1":
				output = State();
				break;
			// Quit produces no output and does nothing here.
			case "quit/1":
				break;
			default:
				output = "unknown command: " + string.Join(" ", words);
				break;
		}
		return output;
	}

	static float Number(string s)
	{
		// Invariant culture makes "0.5" parse the same in every locale; "0,5" throws and becomes
		// "bad arguments".
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static string State()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + Engine.CurrentScene + "  time: " + Time.time.ToString("0.00", CultureInfo.InvariantCulture)
			+ (FigGame.paused ? "  (paused)" : string.Empty));
		FigMenu[] menus = UnityEngine.Object.FindObjectsOfType<FigMenu>();
		foreach (FigMenu menu in menus)
		{
			sb.Append("menu " + menu.name + ":");
			foreach (FigButton b in menu.GetComponentsInChildren<FigButton>())
			{
				if (!Shown(b))
					continue;
				// Example entry: " *Volume[vol]"Music"(75%)", with the star marking the
				// highlighted button and a slider at 0.75.
				sb.Append(" " + (b.highlighted ? "*" : string.Empty) + b.name + (b.gameID.Length > 0 ? "[" + b.gameID + "]" : string.Empty));
				if (b.label != null && b.label.text.Length > 0)
					sb.Append("\"" + b.label.text + "\"");
				if (b.buttonType == FigButtonType.Slider)
					sb.Append("(" + Mathf.RoundToInt(b.sliderPercent * 100) + "%)");
			}
			sb.AppendLine();
			foreach (FigSpriteLabel label in menu.GetComponentsInChildren<FigSpriteLabel>())
			{
				FigButton owner = label.transform.parent.GetComponent<FigButton>();
				// && binds tighter than ||, so a label under a button is listed only if it is not
				// that button's own label and the button is shown.
				if (label.text.Length > 0 && (owner == null || owner.label != label && Shown(owner)))
					sb.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
			}
		}
		// Labels shown outside the menus: the HUD's (a button's under the button's name), floating text.
		foreach (FigSpriteLabel label in UnityEngine.Object.FindObjectsOfType<FigSpriteLabel>())
		{
			Transform parent = label.transform.parent;
			if (label.text.Trim().Length > 0 && !Array.Exists(menus, m => label.transform.IsChildOf(m.transform)))
				sb.AppendLine("hud " + (parent != null && parent.GetComponent<FigButton>() != null ? parent.name : label.name) + ": " + label.text.Replace("\n", " / "));
		}
		SMW_DataManager data = SMW_DataManager.instance;
		if (data != null)
			sb.AppendLine("data: mode " + data.gameMode + ", progression " + data.progressionName + ", worm " + data.wormType
				+ ", level " + data.level + ", demo " + data.isDemoMode + ", control " + data.controlMode
				+ ", music " + Format(data.musicVol) + ", sfx " + Format(data.sfxVol) + ", debugStats " + data.debugStats);
		sb.Append("saved:");
		foreach (string key in savedKeys)
			if (PlayerPrefs.HasKey(key))
				sb.Append(" " + key + "=" + Saved(key));
		sb.AppendLine();
		sb.AppendLine("audio: music " + (AudioController.currentMusic != null && AudioController.currentMusic.IsPlaying() ? AudioController.currentMusic.audioID : "none")
			+ ", Music vol " + Format(AudioController.GetCategoryVolume("Music")) + ", SFX vol " + Format(AudioController.GetCategoryVolume("SFX")));
		if (SMW_Player.instance != null)
			sb.AppendLine(PlayerState());
		// TrimEnd drops the newline left by the last AppendLine.
		return sb.ToString().TrimEnd();
	}

	// Carousel pages count only while they are the page in view.
	static bool Shown(FigButton b)
	{
		return b.transform.parent.GetComponent<FigButton>() == null || b.highlighted;
	}

	static string Saved(string key)
	{
		// String, then int, then float are tried in turn, each default marking "not this type". An
		// int stored as int.MinValue falls through to the float read.
		string s = PlayerPrefs.GetString(key, null);
		if (s != null)
			return "\"" + s + "\"";
		int i = PlayerPrefs.GetInt(key, int.MinValue);
		if (i != int.MinValue)
			return i.ToString(CultureInfo.InvariantCulture);
		return Format(PlayerPrefs.GetFloat(key));
	}

	static string Format(float f)
	{
		// Prints at most two decimals: 0.333 gives "0.33" and 1 gives "1".
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string PlayerState()
	{
		SMW_Player p = SMW_Player.instance;
		Vector3 pos = p.transform.position;
		string s = "player: score " + p.cScore + ", health " + p.health + "/" + p.healthMax + ", humans " + p.humansCurrent
			+ "/" + p.humansBeforeGrow + ", position (" + pos.x.ToString("0", CultureInfo.InvariantCulture) + ", "
			+ pos.y.ToString("0", CultureInfo.InvariantCulture) + "), airborne " + p.airborne;
		if (SMW_Spawner.instance != null)
			s += "\nspawner: level " + SMW_Spawner.instance.cLevel + ", boss mode " + SMW_Spawner.instance.cBossMode;
		s += "\nactors alive: " + UnityEngine.Object.FindObjectsOfType<SMW_ActorBase>().Length;
		return s;
	}
}
