using System;
using System.Globalization;
using System.Text;
using UnityEngine;

// The typed commands of the host, one a line (see README).
public static class HostCommands
{
	static readonly string[] savedKeys =
	{
		"GameMode", "ProgressionName", "WormType", "Level", "Stage", "ShowIntro", "DemoMode", "ControlMode",
		"MusicVol", "SFXVol", "DebugStats", "DLC_com.torsavia.megaworm.mechawojira"
	};

	public static string Execute(string line)
	{
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#"))
			return string.Empty;
		string output;
		try
		{
			output = Run(a);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
			output = "bad arguments: " + line.Trim();
		}
		if (output.Length > 0)
			Console.WriteLine(output);
		return output;
	}

	static string Run(string[] a)
	{
		string output = string.Empty;
		switch (a[0] + "/" + a.Length)
		{
			case "press/2":
				Input.SetButton(a[1], true);
				Engine.Step();
				Input.SetButton(a[1], false);
				Engine.Step();
				break;
			case "hold/2":
				Input.SetButton(a[1], true);
				break;
			case "release/2":
				Input.SetButton(a[1], false);
				break;
			case "axis/3":
				Input.SetAxis(a[1], Number(a[2]));
				break;
			case "key/2":
			case "key/3":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
				if (a.Length == 3)
					Input.SetKey(key, a[2] == "down");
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
				TouchScript.TouchManager.Instance.BeginTouch(0, new Vector2(Number(a[1]), Number(a[2])));
				Engine.Step();
				if (a.Length == 5)
				{
					TouchScript.TouchManager.Instance.MoveTouch(0, new Vector2(Number(a[3]), Number(a[4])));
					Engine.Step();
				}
				TouchScript.TouchManager.Instance.EndTouch(0);
				Engine.Step();
				break;
			case "wait/2":
				Engine.RunFrames(int.Parse(a[1], CultureInfo.InvariantCulture));
				break;
			case "state/1":
				output = State();
				break;
			case "quit/1":
				break;
			default:
				output = "unknown command: " + string.Join(" ", a);
				break;
		}
		return output;
	}

	static float Number(string s)
	{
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
				if (label.text.Length > 0 && (owner == null || owner.label != label && Shown(owner)))
					sb.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
			}
		}
		// Labels shown outside the menus: the HUD's (a button's under the button's name), floating text.
		foreach (FigSpriteLabel label in UnityEngine.Object.FindObjectsOfType<FigSpriteLabel>())
		{
			Transform up = label.transform.parent;
			if (label.text.Trim().Length > 0 && !Array.Exists(menus, m => label.transform.IsChildOf(m.transform)))
				sb.AppendLine("hud " + (up != null && up.GetComponent<FigButton>() != null ? up.name : label.name) + ": " + label.text.Replace("\n", " / "));
		}
		SMW_DataManager data = SMW_DataManager.instance;
		if (data != null)
			sb.AppendLine("data: mode " + data.gameMode + ", progression " + data.progressionName + ", worm " + data.wormType
				+ ", level " + data.level + ", demo " + data.isDemoMode + ", control " + data.controlMode
				+ ", music " + F(data.musicVol) + ", sfx " + F(data.sfxVol) + ", debugStats " + data.debugStats);
		sb.Append("saved:");
		foreach (string key in savedKeys)
			if (PlayerPrefs.HasKey(key))
				sb.Append(" " + key + "=" + Saved(key));
		sb.AppendLine();
		sb.AppendLine("audio: music " + (AudioController.currentMusic != null && AudioController.currentMusic.IsPlaying() ? AudioController.currentMusic.audioID : "none")
			+ ", Music vol " + F(AudioController.GetCategoryVolume("Music")) + ", SFX vol " + F(AudioController.GetCategoryVolume("SFX")));
		if (SMW_Player.instance != null)
			sb.AppendLine(PlayerState());
		return sb.ToString().TrimEnd();
	}

	// Carousel pages count only while they are the page in view.
	static bool Shown(FigButton b)
	{
		return b.transform.parent.GetComponent<FigButton>() == null || b.highlighted;
	}

	static string Saved(string key)
	{
		string s = PlayerPrefs.GetString(key, null);
		if (s != null)
			return "\"" + s + "\"";
		int i = PlayerPrefs.GetInt(key, int.MinValue);
		if (i != int.MinValue)
			return i.ToString(CultureInfo.InvariantCulture);
		return F(PlayerPrefs.GetFloat(key));
	}

	static string F(float f)
	{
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
