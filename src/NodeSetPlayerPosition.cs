/*
 * Sets the player's position to NewPlayerPosition on activation, using the player found by tag in
 * Start.
 */
using UnityEngine;

public class NodeSetPlayerPosition : NodeLevelSpawnerScript {
		
	private GameObject mv_Player;
	public Transform NewPlayerPosition;

	void Start () {

		mv_Player = GameObject.FindGameObjectWithTag ("Player");
	}
	
	public override bool ActivateNode() {
		mv_Player.transform.position = NewPlayerPosition.position;

		return false;
	}
}
