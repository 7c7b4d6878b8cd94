/*
 * Level node that loads the GameSetup scene and restores normal time scale.
 */
using UnityEngine;

public class NodeTransitionToNextWorld : NodeLevelSpawnerScript {

	public override bool ActivateNode() {
		Application.LoadLevel("GameSetup");
		Time.timeScale = 1;
		return false;
	}
}
