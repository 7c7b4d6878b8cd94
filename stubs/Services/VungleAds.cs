// Stand-in for the Vungle and AdMob ads plugin (VungleAds): there is no ad service here; calls are only logged.
using UnityEngine;

public static class VungleAds
{
	public static void StartVungleAds()
	{
		Debug.Log("VungleAds: Vungle started (stand-in, no ads)");
	}

	public static void StartAdmobAds()
	{
		Debug.Log("VungleAds: AdMob started (stand-in, no ads)");
	}

	public static void PauseVungle()
	{
		Debug.Log("VungleAds: paused (stand-in)");
	}

	public static void ResumeVungle()
	{
		Debug.Log("VungleAds: resumed (stand-in)");
	}
}
