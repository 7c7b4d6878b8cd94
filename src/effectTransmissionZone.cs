/*
 * Forwards non-trigger Enemy colliders that enter this zone to the associated arrow.
 */
using UnityEngine;

public class effectTransmissionZone : MonoBehaviour {

	public arrow AssociatedArrow;

	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag("Enemy") && !other.isTrigger){
			AssociatedArrow.EnemyInsideTransmissionEffectZone(other.gameObject);
		}
	}

}
