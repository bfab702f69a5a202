// Stand-in for the game-services sign-in plug-in: a local player is signed in; scores, boards and achievements only print.
using System;
using System.Globalization;
using UnityEngine;

public static class GameServices
{
	public static bool IsSignedIn { get; private set; }

	public static void SignIn(Action<bool> done)
	{
		IsSignedIn = true;
		Debug.Log("GameServices: signed in local player");
		done(true);
	}

	public static void ShowLeaderboard(string boardId)
	{
		Debug.Log("GameServices: show leaderboard " + boardId);
	}

	public static void ShowAchievements()
	{
		Debug.Log("GameServices: show achievements");
	}

	public static void ReportScore(string boardId, long score)
	{
		Debug.Log("GameServices: score " + score + " to " + boardId);
	}

	public static void ReportAchievement(string id, float percent)
	{
		Debug.Log("GameServices: achievement " + id + " " + percent.ToString(CultureInfo.InvariantCulture) + "%");
	}
}
