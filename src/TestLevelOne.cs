/*
 * Spawns enemies on a fixed timetable: each frame, once the next entry's time since Start has
 * passed, it spawns the prefab that entry's index selects, at height 0 with that prefab's walk
 * speed. Entries are taken strictly in order, at most one per frame.
 */
using UnityEngine;

public class TestLevelOne : MonoBehaviour {

	private float mv_fTimeSinceStarted;
	public GameObject[] listOfAllEnemies;
	public float[] fListOfTimeToSpawn;
	public int[] iIndexOfObjectsToSpawn;
	
	private int iCurrentIDSpawned;
	// Use this for initialization
	void Start () {
		mv_fTimeSinceStarted = Time.time;
		iCurrentIDSpawned = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(iCurrentIDSpawned < iIndexOfObjectsToSpawn.Length && (Time.time - mv_fTimeSinceStarted) > fListOfTimeToSpawn[iCurrentIDSpawned]) {
			EnemyScript enemyScript = ((GameObject)Instantiate(listOfAllEnemies[iIndexOfObjectsToSpawn[iCurrentIDSpawned]])).GetComponent<EnemyScript>();
			enemyScript.mf_InitializeEnemy(0f, enemyScript.fWalkMovementSpeed);
			iCurrentIDSpawned++;
		}
	}
}
