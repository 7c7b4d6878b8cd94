/*
 * Keeps one persistent store of player progress and settings across scene loads, mirroring each
 * saved value into PlayerPrefs. The first instance to wake claims a static slot, survives scene
 * changes, loads saved values and registers its sign-in and score callbacks with Leaderboards
 * before logging in; later instances destroy themselves. Score reports from game services arrive
 * as space-separated strings, are split and parsed, and can only raise the local best score or
 * total kills. The GameManager reference is looked up lazily on sign-in, so reports handled before
 * then update saved values without notifying it.
 */
using UnityEngine;
using System.Collections;

public class GameData : MonoBehaviour {
	/// <summary>
	/// Holds the first GameData object to wake; while it is set, any other GameData destroys its
	/// own object in Awake.
	/// </summary>
	private static GameObject kGameData;

	public int mv_iBestScore = 0;
	public int mv_iTotalKills = 0;
	public int mv_iTotalNumberOfPlayerDeath = 0;
	
	public bool mv_bIsConnectedToGameServices = false;
	
	private int mv_iAlreadyConnectedOnce = 0;
	
	private GameManager mv_GameManager; 
	
	void Awake(){

 		if(kGameData == null)	{		
 			
 			kGameData = gameObject;
 			
 			DontDestroyOnLoad(gameObject); 			
 			
 			// GameVersion defaults to 1 when nothing is stored, so a first run reads 1 and then
 			// writes 2.
 			mv_iGameVersion = PlayerPrefs.GetInt("GameVersion", 1);
 			
 			if(mv_iGameVersion == 1) {
 				PlayerPrefs.SetInt("GameVersion", 2);
 			}

 			// Keys with no saved value read as 0, so a fresh install starts with zero batteries,
 			// best score, kills and deaths.
 			mv_iNumberOfBatteries = PlayerPrefs.GetInt("NumberOfBatteries");
	 		mv_iAlreadyConnectedOnce = PlayerPrefs.GetInt("FirstConnection");
 			
 			mv_iBestScore = PlayerPrefs.GetInt("BestScore");
			mv_iTotalKills = PlayerPrefs.GetInt("TotalKills");
			mv_iTotalNumberOfPlayerDeath = PlayerPrefs.GetInt("TotalNumberOfPlayerDeath");
			
			mv_bIsConnectedToGameServices = PlayerPrefs.GetInt("PreviouslyConnectedGS") == 0 ? false : true;
			
			mv_DeviceHandlingLeftHand = PlayerPrefs.GetInt("DeviceHandlingLeftHand") == 0 ? false : true;
			
			// Both callbacks are registered before the login call so the sign-in result and later
			// score reports reach this object.
			Leaderboards.SetCallbackDelegate(PlayerSignInStatus);
			Leaderboards.SetScoreCallbackDelegate(LeaderboardScoreReport);
			Leaderboards.LoginToGameServices();
			
			Appirater.InitAppiRater();
		}
		else	{ 	
			
			Destroy(gameObject); 	
		}

	}

	// Update is called once per frame
	void Update () {	
	}
	
	public void mf_SaveBestScore(int iBestScore) {
		mv_iBestScore = iBestScore;
		PlayerPrefs.SetInt("BestScore", mv_iBestScore);
	}
	
	public void mf_SaveTotalKills(int iTotalKills) {
		mv_iTotalKills = iTotalKills;
		PlayerPrefs.SetInt("TotalKills", mv_iTotalKills);
	}
	
	public void mf_SaveTotalNumberOfPlayerDeath(int iTotalNumberOfPlayerDeath) {
		mv_iTotalNumberOfPlayerDeath = iTotalNumberOfPlayerDeath;
		PlayerPrefs.SetInt("TotalNumberOfPlayerDeath", mv_iTotalNumberOfPlayerDeath);
	}
	
	/// <summary>
	/// Expects three space-separated fields: a 0/1 success flag, a leaderboard id and an integer,
	/// e.g. "1 BEST_SCORE_LEADERBOARD_ID 120" becomes (true, that id, 120). Fewer fields or
	/// non-numeric parts make the parse throw.
	/// </summary>
	private void LeaderboardScoreReport(string strResString)
	{
		char[] delimiterChars = {' '};
		string[] arrayLeaderboardScoreReport = strResString.Split(delimiterChars);
		bool bRes = int.Parse(arrayLeaderboardScoreReport[0]) == 0 ? false : true;
		string leaderboardID = arrayLeaderboardScoreReport[1];
		int iValue = int.Parse(arrayLeaderboardScoreReport[2]);
		LeaderboardScoreReport(bRes, leaderboardID, iValue);
	}

	private void LeaderboardScoreReport(bool bRes, string leaderboardID, int iValue) {
		
		if(bRes) {
			
			if(leaderboardID == "BEST_SCORE_LEADERBOARD_ID") {

				// A server best of 120 against a local 90 saves 120 and passes it to GameManager
				// with 0 kills; an equal or lower server value is ignored.
				if(iValue > mv_iBestScore) {
					if(mv_GameManager != null) {
						mv_GameManager.mf_UpdateScores(iValue, 0);
					}
					
					mf_SaveBestScore(iValue);
				}
				
			} else if(leaderboardID == "TOTAL_KILLS_LEADERBOARD_ID") { 

				// The server total is taken only if it beats the local one.
				if(iValue > mv_iTotalKills) {
					
					if(mv_GameManager != null) {
						mv_GameManager.mf_UpdateScores(0, iValue);
					}
					
					mf_SaveTotalKills(iValue);
				}
			}
		}
	}
	
	
	
	public void PlayerSignInStatus(string strState) 
	{
		if(strState == "connected") {
			mv_bIsConnectedToGameServices = true;
		} else {
			mv_bIsConnectedToGameServices = false;
		}
		// The GameManager is found by tag on a sign-in report and cached; if nothing is tagged
		// yet, the lookup repeats on the next report.
		if(mv_GameManager == null) {
			GameObject globGameManager = GameObject.FindGameObjectWithTag("GameManager");
			if(globGameManager != null) {
				mv_GameManager = globGameManager.GetComponent<GameManager>();
			}
		}
		
		
		if(mv_GameManager != null) {
			mv_GameManager.mf_PlayerSignInStatus(mv_bIsConnectedToGameServices);
		}
	}
	
	public void mf_SetMusicState(bool bState) {
		mv_MusicEnabled = bState;
		PlayerPrefs.SetInt("MusicState", mv_MusicEnabled == false ? 0 : 1);
	}

	/// <summary>
	/// Rereads PlayerPrefs on every call, defaulting to enabled when nothing was saved, and
	/// refreshes the cached flag.
	/// </summary>
	public bool mf_GetMusicState() {
		mv_MusicEnabled = PlayerPrefs.GetInt("MusicState", 1) == 0 ? false : true;
		return mv_MusicEnabled;
	}
	
	public void mf_SetSoundState(bool bState) {
		mv_SoundEnabled = bState;
		PlayerPrefs.SetInt("SoundState", mv_SoundEnabled == false ? 0 : 1);
	}

	public bool mf_GetSoundState() {
		mv_SoundEnabled = PlayerPrefs.GetInt("SoundState", 1) == 0 ? false : true;
		return mv_SoundEnabled;
	}
	
	public void mf_SetDeviceHandling(bool bState) {
		mv_DeviceHandlingLeftHand = bState;
		PlayerPrefs.SetInt("DeviceHandlingLeftHand", mv_DeviceHandlingLeftHand == false ? 0 : 1);
	}
	
	/// <summary>
	/// Defaults to right-handed (0) when nothing is saved.
	/// </summary>
	public bool mf_GetDeviceHandling() {
		mv_DeviceHandlingLeftHand = PlayerPrefs.GetInt("DeviceHandlingLeftHand", 0) == 0 ? false : true;
		return mv_DeviceHandlingLeftHand;
	}
	
	/// <summary>
	/// Returns the cached flag without rereading PlayerPrefs, unlike mf_GetDeviceHandling.
	/// </summary>
	public bool mf_SwapScene() {
		return mv_DeviceHandlingLeftHand;
	}
	
	public bool mf_StateOfCamera() {
		return mv_CameraSwapped; 
	}
	
	public void mf_SetCameraSwapped(bool bSwapped) {
		mv_CameraSwapped = bSwapped; 
	}
	
	public int mf_GetBestScore() {
		return mv_iBestScore; 
	}
	
	public int mf_GetNumberOfBatteries() {
		return mv_iNumberOfBatteries; 
	}
	
	public void mf_SetNumberOfBatteries(int iNum) {
		mv_iNumberOfBatteries = iNum;
		PlayerPrefs.SetInt("NumberOfBatteries", mv_iNumberOfBatteries);
	}
		
	public int mf_GetNumberOfAdsDisplays() {
		return mv_iNumberOfAdsDisplays; 
	}
	
	/// <summary>
	/// The ads counter lives only in memory and starts again at 0 on each launch.
	/// </summary>
	public void mf_SetNumberOfAdsDisplays(int iCount) {
		mv_iNumberOfAdsDisplays = iCount;
	}
	
	public void mf_IncrementNumberOfAdsDisplays() {
		mv_iNumberOfAdsDisplays++; 
	}
	
	/// <summary>
	/// Starts the retry coroutine by name, so each failure schedules one more fetch one second
	/// later.
	/// </summary>
	public void FailedToReceiveAdBanner(string message) {
		StartCoroutine("RetryFetchAd");
	}
	
	IEnumerator RetryFetchAd() {
		yield return new WaitForSeconds(1f);
		FlurryAds.FetchAd();	
	}
	
	private bool mv_CameraSwapped = false;
	private bool mv_DeviceHandlingLeftHand = false;
	
	private int mv_iGameVersion = 0;
	
	private int mv_iNumberOfAdsDisplays = 0;
	private int mv_iNumberOfBatteries = 0;
	
	private bool mv_MusicEnabled = true;
	private bool mv_SoundEnabled = true;
}
