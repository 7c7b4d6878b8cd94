using UnityEngine;

/// <summary>
/// Keeps the run's score, kills, living enemies and shield charge, and the speed modulator the
/// enemies read; mirrors the camera in left-hand mode.
/// </summary>
public class GameManager : MonoBehaviour {

	public int iShieldChargeNeeded = 5;

	private int mv_iCurrentScore = 0;
	private int mv_iNumberOfEnemiesKilled = 0;
	private int mv_iNumberOfEnemies = 0;
	private int mv_iShieldCharge = 0;
	private float mv_fSpeedModulator = 1f;
	private int mv_iCurrentLevel = 0;
	private int mv_iReportedBestScore = 0;
	private int mv_iReportedTotalKills = 0;
	private bool mv_bPlayerSignedIn = false;

	void Start () {
		GameData globGameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		// Left-hand mode: the inverse of CameraUtilities' Escape branch. The camera outlives the
		// scene, so it is mirrored only while it is not marked as swapped.
		if (globGameData.mf_SwapScene() && !globGameData.mf_StateOfCamera())
		{
			Vector3 temp = Camera.main.transform.position;
			temp.z *= -1;
			Camera.main.transform.position = temp;
			Camera.main.transform.Rotate(0f, 180f, 0f, Space.World);
			globGameData.mf_SetCameraSwapped(true);
		}
	}

	public void mf_AddEnemyScoreToTotal(int iScore) {
		mv_iCurrentScore += iScore;
	}

	public int mf_GetCurrentScore() {
		return mv_iCurrentScore;
	}

	public void mf_IncrementNumberOfEnemiesKilled() {
		++mv_iNumberOfEnemiesKilled;
	}

	public int mf_GetNumberOfEnemiesKilled() {
		return mv_iNumberOfEnemiesKilled;
	}

	public void mf_AddNumberOfEnemies(int iCount) {
		mv_iNumberOfEnemies += iCount;
	}

	public int mf_GetNumberOfEnemies() {
		return mv_iNumberOfEnemies;
	}

	public float mf_GetSpeedModulator() {
		return mv_fSpeedModulator;
	}

	public void mf_SetSpeedModulator(float fSpeedModulator) {
		mv_fSpeedModulator = fSpeedModulator;
	}

	public void mf_TriggerCameraShake(float fShakeIntensity, float fShakeDecay) {
		Camera.main.GetComponent<CameraUtilities>().mf_TriggerCameraShake(fShakeIntensity, fShakeDecay);
	}

	/// <summary>
	/// Each call charges the shield by one; a full charge raises the player's shield and the
	/// charge starts again.
	/// </summary>
	public void mf_ChargeShield() {
		++mv_iShieldCharge;
		if (mv_iShieldCharge >= iShieldChargeNeeded)
		{
			mv_iShieldCharge = 0;
			GameObject.FindGameObjectWithTag("Player").GetComponent<Shoot>().mf_RaiseShield();
		}
	}

	public int mf_GetShieldCharge() {
		return mv_iShieldCharge;
	}

	/// <summary>
	/// Keeps what the leaderboards report; 0 means no news for that value.
	/// </summary>
	public void mf_UpdateScores(int iBestScore, int iTotalKills) {
		if (iBestScore != 0)
			mv_iReportedBestScore = iBestScore;
		if (iTotalKills != 0)
			mv_iReportedTotalKills = iTotalKills;
	}

	public void mf_PlayerSignInStatus(bool bSignedIn) {
		mv_bPlayerSignedIn = bSignedIn;
	}

	public void mf_GoToNextLevel() {
		++mv_iCurrentLevel;
	}
}
