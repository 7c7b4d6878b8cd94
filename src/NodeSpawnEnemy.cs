/*
 * Level node that spawns one copy of its configured enemy prefab at height 0 with that prefab's
 * own walk speed, then adds one to the GameManager's enemy count.
 */
using UnityEngine;

public class NodeSpawnEnemy : NodeLevelSpawnerScript {

	public enum eEnemyTypeID {
		etid_YellowBird,
		etid_Bull
	}

	public eEnemyTypeID enemyIDToSpawn;
	public GameObject EnemyToSpawn;
	private GameManager mv_globGameManager;

	// Use this for initialization
	void Start () {
		mv_globGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		bLockScriptUntilNodeFinished = true;
	}
	
	public override bool ActivateNode() {

		GameObject enemySpawned;

		enemySpawned = (GameObject)Instantiate(EnemyToSpawn);
		EnemyScript enemyScript = enemySpawned.GetComponent<EnemyScript>();
		enemyScript.mf_InitializeEnemy(0f, enemyScript.fWalkMovementSpeed);
		
		mv_globGameManager.mf_AddNumberOfEnemies(1);
		
		return false;
	}
}
