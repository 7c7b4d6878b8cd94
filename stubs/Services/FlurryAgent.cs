// Stand-in for the Flurry analytics plugin (FlurryAgent): there is no analytics service here; sessions are only logged.
using UnityEngine;

public static class FlurryAgent
{
	public static void onStartSession()
	{
		Debug.Log("FlurryAgent: session started (stand-in, nothing sent)");
	}

	public static void onEndSession()
	{
		Debug.Log("FlurryAgent: session ended (stand-in, nothing sent)");
	}
}
