// Stand-in for the Appirater app-rating plugin: there is no store here; the call is only logged.
using UnityEngine;

public static class Appirater
{
	public static void InitAppiRater()
	{
		Debug.Log("Appirater: initialized (stand-in, no rating prompt)");
	}
}
