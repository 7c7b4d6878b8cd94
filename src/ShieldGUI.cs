/*
 * Called by Shoot.DealDamage once hit points reach zero; it adds the run's GameManager score and
 * kill count to GameData's saved best score and total kills, bumps the death count, then shows the
 * panel.
 */
using UnityEngine;

/// <summary>
/// Ends the run once: records it in GameData and slides in the game-over panel.
/// </summary>
public class ShieldGUI : MonoBehaviour {

	public GUIMovement mv_GameOverPanel;

	private bool mv_bGameOverTriggered = false;

	public void mf_TriggerGameOver() {
		// A second call returns here, so the saved totals grow only once per run.
		if (mv_bGameOverTriggered)
			return;
		mv_bGameOverTriggered = true;

		GameManager globGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		GameData globGameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		if (globGameManager.mf_GetCurrentScore() > globGameData.mf_GetBestScore())
			globGameData.mf_SaveBestScore(globGameManager.mf_GetCurrentScore());
		globGameData.mf_SaveTotalKills(globGameData.mv_iTotalKills + globGameManager.mf_GetNumberOfEnemiesKilled());
		globGameData.mf_SaveTotalNumberOfPlayerDeath(globGameData.mv_iTotalNumberOfPlayerDeath + 1);

		mv_GameOverPanel.mf_Activate();
	}
}
