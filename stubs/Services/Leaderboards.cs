// Stand-in for the game-services plugin (Leaderboards, sign-in and score reports): there is no service here; it keeps the two callbacks, a login answers "disconnected", and the host may hand in a score report.
using System;

public static class Leaderboards
{
	static Action<string> mv_SignInStatusCallback;
	static Action<string> mv_ScoreCallback;

	// The callback receives the sign-in state: "connected" or "disconnected".
	public static void SetCallbackDelegate(Action<string> callback)
	{
		mv_SignInStatusCallback = callback;
	}

	// The callback receives score reports: "result leaderboardId value".
	public static void SetScoreCallbackDelegate(Action<string> callback)
	{
		mv_ScoreCallback = callback;
	}

	// No service to reach: answers at once that the player is not connected.
	public static void LoginToGameServices()
	{
		if (mv_SignInStatusCallback != null)
			mv_SignInStatusCallback("disconnected");
	}

	// For the host (tests, example): hands a score report to the score callback, as the service would.
	public static void ReportScore(string strReport)
	{
		if (mv_ScoreCallback != null)
			mv_ScoreCallback(strReport);
	}
}
