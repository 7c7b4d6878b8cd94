using UnityEngine;

/// <summary>
/// A path node that starts the attack of the enemy walking this path copy when it reaches it.
/// </summary>
public class BaseWaypointNode : MonoBehaviour {

	private GameObject mv_AssociatedEnemy;

	public void mf_SetAssociatedEnemy(GameObject enemy) {
		mv_AssociatedEnemy = enemy;
	}

	public void mf_ActivateNode(EnemyScript enemy) {
		mv_AssociatedEnemy.GetComponent<EnemyScript>().TriggerAttack();
	}
}
