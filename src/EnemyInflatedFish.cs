/*
 * Bull that, on touching Ground, stops falling and drifts left; other contacts go to the bull.
 */
using UnityEngine;

public class EnemyInflatedFish : EnemyBull 
{
	protected override void OnTriggerEnter( Collider other )
	{
		if(other.tag == "Ground")
		{
			rigidbody.useGravity = false;
			rigidbody.velocity = new Vector3(-10, 0, 0);
		}
		else
		{
			base.OnTriggerEnter(other);
		}
	}
}
