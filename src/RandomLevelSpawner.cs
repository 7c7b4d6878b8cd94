/*
 * Endlessly spawns the first enemy prefab at one of three random heights from a coroutine that
 * waits, spawns, then restarts itself by name. Wait and speed share one index that climbs from 0
 * to 3 and then stays, so waits shrink from 3 to 2 seconds and speeds rise from 3 to 6. From the
 * seventh step onward each step adds a second enemy at a different height.
 */
using UnityEngine;
using System.Collections;

public class RandomLevelSpawner : MonoBehaviour {

	public GameObject[] listOfAllEnemies;
	public float[] mv_fHeightValues = {0f,-2f,-4f};
	private float[] mv_fCreepsSpeeds = {3f,4f,5f,6f};
	private int[] mv_iNumberOfMonsterToChangeSpeeds = {0,1,2,1};
	private float[] mv_fSpawnInterval = {3f,2.8f,2.6f,2f};
	private int iNumberOfMonsterSpawned = 0;
	private int iIDMonsterSpawn = 0;
	
	private enum tGamePhase { PhaseOne, PhaseTwo, PhaseThree };
	private tGamePhase currentPhase = tGamePhase.PhaseOne;
	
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
		
		yield return new WaitForSeconds(mv_fSpawnInterval[iIDMonsterSpawn]);
		
		if(currentPhase == tGamePhase.PhaseOne && iNumberOfMonsterSpawned >= 6) {
			currentPhase = tGamePhase.PhaseTwo;
		}
		
		GameObject enemySpawned;
		
		enemySpawned = (GameObject)Instantiate(listOfAllEnemies[0]);
		
		int iCurrentHeightIDValue = Random.Range(0,3);
		enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue], mv_fCreepsSpeeds[iIDMonsterSpawn]);
		
		
		if(currentPhase == tGamePhase.PhaseTwo) {
				
			enemySpawned = (GameObject)Instantiate(listOfAllEnemies[0]);
			
			// Adding 1 or 2 and wrapping past 2 always picks another height: from index 2, adding
			// 2 gives 4, wrapped to 1.
			int iCurrentHeightIDValue2 = iCurrentHeightIDValue + Random.Range(0,2) + 1;
			if(iCurrentHeightIDValue2 >= 3) iCurrentHeightIDValue2 -= 3;
			enemySpawned.GetComponent<EnemyScript>().mf_InitializeEnemy(mv_fHeightValues[iCurrentHeightIDValue2], mv_fCreepsSpeeds[iIDMonsterSpawn]);
		}
		
		
		if(iIDMonsterSpawn < (mv_iNumberOfMonsterToChangeSpeeds.Length-1)) iIDMonsterSpawn++;
	
		
		iNumberOfMonsterSpawned++;
		
		StartCoroutine("mf_SpawnNext");
	}
}
