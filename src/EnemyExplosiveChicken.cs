using UnityEngine;

public class EnemyExplosiveChicken : EnemyScript 
{
	private arrow chickenDynamite;

	/// <summary>
	/// Dying only sets off the dynamite when one is held; the base death handling is not called.
	/// </summary>
	public override void mf_HandleEnemyDeath(bool bKilledByPlayer = true, arrow hittingArrow = null)
	{
		if( chickenDynamite != null )
		{
			chickenDynamite.mf_DetonateAreaOfEffect(true);
		}
	}

	/// <summary>
	/// Empty on purpose: this enemy does not attack.
	/// </summary>
	public override void TriggerAttack()
	{

	}
}
