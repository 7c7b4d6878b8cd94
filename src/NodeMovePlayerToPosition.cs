/*
 * On activation, passes the target transform to the player's Shoot.mf_Running; that component is
 * looked up once in Start.
 */
using UnityEngine;

public class NodeMovePlayerToPosition : NodeLevelSpawnerScript {
	
	private Shoot mv_Player;
	public Transform NewPlayerPosition;

	void Start () {
		mv_Player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Shoot> ();
	}
	
	public override bool ActivateNode() {
		mv_Player.mf_Running (NewPlayerPosition);

		return false;
	}
}
