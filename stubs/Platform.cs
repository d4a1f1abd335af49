// Stand-ins for the platform's outside code: SpriteFont (the bitmap-font script), the OpenFeint
// facade (a sign-in and leaderboard service: nobody is ever signed in), Binding (the iOS native
// plugin: language and locale come from host settings, tracking calls are recorded) and
// RankingDialog (the platform's ranking dialog: with nobody signed in it closes at once with no
// ranking and hands its answer to the caller).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteFont
{
	public TextAsset fontDef;

	public SpriteFont(TextAsset def)
	{
		fontDef = def;
	}
}

public enum DeviceCapabilities
{
	InAppStore = 1,
}

public class OpenFeintFacade
{
	/// <summary>Scores submitted, as "leaderboard:score".</summary>
	public static List<string> submitted = new List<string>();
	public static int dashboardOpened;
	bool mInitialized;

	public void Init(string appName, string key, string secret, string appId, int capabilities)
	{
		mInitialized = true;
	}

	public bool isInitialized()
	{
		return mInitialized;
	}

	public bool isUserLoggedIn()
	{
		return false;
	}

	public void SubmitScore(string leaderboardId, int score)
	{
		submitted.Add(leaderboardId + ":" + score);
	}

	public void OpenDashboard()
	{
		dashboardOpened++;
	}
}

public static class Binding
{
	public static string language = "en";
	public static string locale = "US";
	public static List<string> calls = new List<string>();

	public static string CurrentLanguage()
	{
		return language;
	}

	public static string CurrentLocale()
	{
		return locale;
	}

	public static void GANTracker_trackEvent(string s1, string s2, string s3, int val)
	{
		calls.Add("trackEvent(" + s1 + ", " + s2 + ", " + s3 + ", " + val + ")");
	}

	public static void GANTracker_trackPageview(string s)
	{
		calls.Add("trackPageview(" + s + ")");
	}
}

public static class RankingDialog
{
	/// <summary>The score of the last dialog opened.</summary>
	public static int lastScore = -1;

	public static void Open(int score, bool ranking, Action<Hashtable> onClose)
	{
		lastScore = score;
		Hashtable answer = new Hashtable();
		answer["type"] = ranking ? "ranking" : "score";
		answer["code"] = 0;
		answer["action"] = "close";
		answer["error"] = "not signed in";
		onClose(answer);
	}
}
