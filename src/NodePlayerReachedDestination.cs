/*
 * Waits for the player to reach a destination. Activation starts a coroutine that checks every
 * fUpdateInterval seconds and restarts itself until the player is close enough. It then marks the
 * node completed and calls SetStopScriptExecutionVariable(false) on the spawner.
 */
using UnityEngine;
using System.Collections;

public class NodePlayerReachedDestination : NodeLevelSpawnerScript {

	private GameObject mv_Player;
	public Transform transDestinationToReach;

	public override bool ActivateNode() {

		mv_Player = GameObject.FindGameObjectWithTag ("Player");

		StartCoroutine (mf_CheckIfDestinationWasReached ());

		return true;
	}

	private IEnumerator mf_CheckIfDestinationWasReached() {
		yield return new WaitForSeconds(fUpdateInterval);

		if (mf_DidPlayerReachedDestinsation()) {
			bCompletedSuccessfully = true;
			mv_LevelSpawner.SetStopScriptExecutionVariable(false);
		}
		else {
			StartCoroutine (mf_CheckIfDestinationWasReached());
		}
	}

	private bool mf_DidPlayerReachedDestinsation () {
		// A squared distance below 0.3 means the player is within about 0.55 units.
		if ((transDestinationToReach.position - mv_Player.transform.position).sqrMagnitude < 0.3f) {
			return true;
		}
		return false;
	}
}
