// Stand-in for the Flurry ads plugin (FlurryAds): there is no ad service here; calls are only logged.
using UnityEngine;

public static class FlurryAds
{
	public static void StartFlurryAds()
	{
		Debug.Log("FlurryAds: started (stand-in, no ads)");
	}

	public static void FetchAd()
	{
		Debug.Log("FlurryAds: ad fetch (stand-in, no ads)");
	}
}
