/*
 * Level node that polls the GameManager's enemy count every fUpdateInterval seconds and, once it
 * reaches zero, lets the level spawner resume by clearing its stop flag.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class NodeWaitUntilAllEnemiesDead : NodeLevelSpawnerScript {
	
	private GameManager mv_globGameManager;
	
	public override bool ActivateNode() {
	
		mv_globGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		
		StartCoroutine(mf_CheckIfAllEnemiesAreDead());
		
		return true;
	}
		
	IEnumerator mf_CheckIfAllEnemiesAreDead() {
		
		yield return new WaitForSeconds(fUpdateInterval);
		
		if(mv_globGameManager.mf_GetNumberOfEnemies() == 0) {
			mv_LevelSpawner.SetStopScriptExecutionVariable(false);
		} else {
			StartCoroutine(mf_CheckIfAllEnemiesAreDead());
		}
	}
}
