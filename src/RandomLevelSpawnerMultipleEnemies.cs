/*
 * Endlessly spawns enemies in four escalating phases from a coroutine that waits, spawns and
 * restarts itself by name. Each enemy is prefab 1 with a 25% chance, otherwise prefab 0, at a
 * random height; the shared index iIDMonsterSpawn picks both the next wait and the speed from the
 * ten-entry tables. Phase one spawns singles for ten steps, phase two alternates pairs and singles
 * until nine enemies, phase three spawns pairs for nine steps, and phase four spawns pairs forever
 * at the last table entry.
 */
using UnityEngine;
using System.Collections;

public class RandomLevelSpawnerMultipleEnemies : MonoBehaviour {

	public GameObject[] listOfAllEnemies;
	public float[] mv_fHeightValues = {0f,-2f,-4f};
	
	/// <summary>
	/// Both tables are indexed by iIDMonsterSpawn, which mf_SpawnNext keeps between 0 and 9 between
	/// steps, so each needs ten entries.
	/// </summary>
	private float[] mv_fCreepsSpeeds = {3f,4f,4f,4f,4f,4f,5f,5f,5f,6f};
	private int[] mv_iNumberOfMonsterToChangeSpeeds = {0,1,2,1};
	private float[] mv_fSpawnInterval = {3f,2.8f,2f,2f,2f,2f,2.6f,2f,2f,2f};
	private int iNumberOfMonsterSpawned = 0;
	private int iNumberOfMonsterSpawnedCurrentPhase = 0;
	private int iIDMonsterSpawn = 0;
	
	private enum tGamePhase { PhaseOne, PhaseTwo, PhaseThree, PhaseFour };
	private tGamePhase currentPhase = tGamePhase.PhaseOne;
	
	/// <summary>
	/// Flips on every phase-two step; when true that step spawns a second enemy, so phase two opens
	/// with a pair.
	/// </summary>
	private bool mv_bOddPhase = true;
	private GameManager mv_globGameManager;

	// Use this for initialization
	void Start () {
		mv_globGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		StartCoroutine("mf_SpawnNext");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator mf_SpawnNext() {
		
		// The wait uses the index left by the previous step, so the first step waits 3 seconds,
		// and so does the first step after phase one because the index was reset to 0.
		yield return new WaitForSeconds(mv_fSpawnInterval[iIDMonsterSpawn]);
		
		if(currentPhase == tGamePhase.PhaseOne) {
			
			int iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
			
			GameObject enemySpawned;
			enemySpawned = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue = Random.Range(0,mv_fHeightValues.Length);

			enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue], mv_fCreepsSpeeds[iIDMonsterSpawn]);
			
			iIDMonsterSpawn++;
			
			iNumberOfMonsterSpawnedCurrentPhase++;
			// Ten singles use table entries 0 to 9; resetting the index here keeps the next lookup
			// in range.
			if(iNumberOfMonsterSpawnedCurrentPhase >= 10) {
				currentPhase = tGamePhase.PhaseTwo;
				iNumberOfMonsterSpawnedCurrentPhase = 0;
				iIDMonsterSpawn = 0;
			}
			
		}
		
		else if (currentPhase == tGamePhase.PhaseTwo) {
			
			int iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
			
			GameObject enemySpawned;
			enemySpawned = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue = Random.Range(0,mv_fHeightValues.Length);
			
			enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue], mv_fCreepsSpeeds[iIDMonsterSpawn]);
			
			
			if(mv_bOddPhase) {
				
				iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
				
				GameObject enemySpawned2;
				enemySpawned2 = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
				
				// Adding 1 to Length-1 and wrapping keeps the second enemy off the first one's
				// height: with three heights, index 1 plus 2 gives 3, wrapped to 0.
				int iCurrentHeightIDValue2 = iCurrentHeightIDValue + Random.Range(0,(mv_fHeightValues.Length-1)) + 1;
				if(iCurrentHeightIDValue2 >= mv_fHeightValues.Length) iCurrentHeightIDValue2 -= mv_fHeightValues.Length;
				
				enemySpawned2.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue2], mv_fCreepsSpeeds[iIDMonsterSpawn]);
				// Counts the extra enemy, so phase two ends after nine enemies rather than nine
				// steps: the count runs 2, 3, 5, 6, 8, 9 over six steps, using speed entries 0 to
				// 5.
				iNumberOfMonsterSpawnedCurrentPhase += 1;
			}
			
			mv_bOddPhase = !mv_bOddPhase;
			
			iIDMonsterSpawn++;
			
			iNumberOfMonsterSpawnedCurrentPhase++;
			if(iNumberOfMonsterSpawnedCurrentPhase >= 9) {
				currentPhase = tGamePhase.PhaseThree;
				iNumberOfMonsterSpawnedCurrentPhase = 0;
				iIDMonsterSpawn = 0;
			}
		}
		
		else if(currentPhase == tGamePhase.PhaseThree) {
			
			int iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
			
			GameObject enemySpawned;
			enemySpawned = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue = Random.Range(0,mv_fHeightValues.Length);
			
			enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue], mv_fCreepsSpeeds[iIDMonsterSpawn]);
			
			iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
				
			GameObject enemySpawned2;
			enemySpawned2 = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue2 = iCurrentHeightIDValue + Random.Range(0,(mv_fHeightValues.Length-1)) + 1;
			if(iCurrentHeightIDValue2 >= mv_fHeightValues.Length) iCurrentHeightIDValue2 -= mv_fHeightValues.Length;
				
			enemySpawned2.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue2], mv_fCreepsSpeeds[iIDMonsterSpawn]);
			
			iIDMonsterSpawn++;
			
			iNumberOfMonsterSpawnedCurrentPhase++;
			// Phase three spawns pairs for nine steps with entries 0 to 8; the index is not reset,
			// so it is left at 9 for phase four's first wait.
			if(iNumberOfMonsterSpawnedCurrentPhase >= 9) {
				currentPhase = tGamePhase.PhaseFour;
				iNumberOfMonsterSpawnedCurrentPhase = 0;
			}
		} else if(currentPhase == tGamePhase.PhaseFour) {
			
			// Pins the index at the last entry, so every phase-four step waits 2 seconds and uses
			// speed 6.
			iIDMonsterSpawn = 9;
			
			int iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
			
			GameObject enemySpawned;
			enemySpawned = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue = Random.Range(0,mv_fHeightValues.Length);
			
			enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue], mv_fCreepsSpeeds[iIDMonsterSpawn]);
			
			iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
				
			GameObject enemySpawned2;
			enemySpawned2 = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue2 = iCurrentHeightIDValue + Random.Range(0,(mv_fHeightValues.Length-1)) + 1;
			if(iCurrentHeightIDValue2 >= mv_fHeightValues.Length) iCurrentHeightIDValue2 -= mv_fHeightValues.Length;
				
			enemySpawned2.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue2], mv_fCreepsSpeeds[iIDMonsterSpawn]);
			
			iNumberOfMonsterSpawnedCurrentPhase += 1;
		}
		
		StartCoroutine("mf_SpawnNext");
	}
	
	
	
	/// <summary>
	/// Two-phase schedule: singles for six steps, then pairs, with the index capped at 3; it ends
	/// by starting mf_SpawnNext, not itself.
	/// </summary>
	IEnumerator mf_SpawnNext_Old() {
		
		yield return new WaitForSeconds(mv_fSpawnInterval[iIDMonsterSpawn]);
		
		if(currentPhase == tGamePhase.PhaseOne && iNumberOfMonsterSpawned >= 6) {
			currentPhase = tGamePhase.PhaseTwo;
		}
		
		int iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
		
		GameObject enemySpawned;
		enemySpawned = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
		
		int iCurrentHeightIDValue = Random.Range(0,mv_fHeightValues.Length);
		enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue], mv_fCreepsSpeeds[iIDMonsterSpawn]);
		
		
		if(currentPhase == tGamePhase.PhaseTwo) {
			
			iIDNextEnemySpawned = mf_GetIDNextEnemySpawned();
			GameObject enemySpawned2;
			enemySpawned2 = (GameObject)Instantiate(listOfAllEnemies[iIDNextEnemySpawned]);
			
			int iCurrentHeightIDValue2 = iCurrentHeightIDValue + Random.Range(0,(mv_fHeightValues.Length-1)) + 1;
			if(iCurrentHeightIDValue2 >= mv_fHeightValues.Length) iCurrentHeightIDValue2 -= mv_fHeightValues.Length;
			enemySpawned2.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue2], mv_fCreepsSpeeds[iIDMonsterSpawn]);
		}
		
		
		if(iIDMonsterSpawn < (mv_iNumberOfMonsterToChangeSpeeds.Length-1)) iIDMonsterSpawn++;
	
		
		iNumberOfMonsterSpawned++;
		
		StartCoroutine("mf_SpawnNext");
	}
	
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so iRand runs 0 to 9999 and prefab 1 is
	/// picked for 2500 of 10000 values, a 25% chance.
	/// </summary>
	int mf_GetIDNextEnemySpawned() {
		int iRand = Random.Range(0,10000);
		if(iRand < 2500) {
			return 1;
		} else {
			return 0;
		}
	}
}
