using UnityEngine;

public class EnemyExplosiveChicken : EnemyScript 
{
	private arrow chickenDynamite;

	void Awake()
	{
		// The dynamite is the arrow the chicken carries among its children.
		chickenDynamite = GetComponentInChildren<arrow>();
	}

	/// <summary>
	/// Dies as every enemy does, once, then sets off the dynamite when one is held; the blast
	/// reaching the chicken finds it dead already.
	/// </summary>
	public override void mf_HandleEnemyDeath(bool bKilledByPlayer = true, arrow hittingArrow = null)
	{
		if (mf_GetEnemyState() == EnemyStates.Dead)
			return;
		base.mf_HandleEnemyDeath(bKilledByPlayer, hittingArrow);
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
