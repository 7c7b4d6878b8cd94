/*
 * Armoured dog whose protected and vulnerable hit zones follow its animation, moved to a per-frame
 * position each time. An arrow counts as a hit only on the vulnerable zone, and only if that arrow
 * was not the last to touch either zone. It runs at fAttackSpeed while attacking, and on contact
 * it tracks the player's trampling as the bull does, fetching the player's Shoot component on each
 * entry and exit.
 */
using UnityEngine;

public class EnemyCarapassDog : EnemyScript
{
	/// <summary>
	/// Indexed by animation frame number, so each array needs an entry for every frame passed in.
	/// </summary>
	public Transform[] arrayProtectedRegionTransform;
	public Transform[] arrayVulnerableRegionTransform;
	public Transform ProtectedRegionTransform;
	public Transform VulnerableRegionTransform;

	public float fAttackSpeed = 5f;
	private bool bIsTramplingPlayer;
	
	void OnEnable()
	{
		// Set on every enable.
		mv_bHasHitableZones = true;
	}

    public override void EnemyWeaponHitRegion(HitableRegion.RegionType hitableRegionType, GameObject arrowObject)
	{
		int iArrowInstanceID = arrowObject.GetInstanceID();
		
		// Example: arrow A touches the protected zone, so the last ID becomes A, then touches the
		// vulnerable zone and the IDs match, so it scores no hit.
		if(hitableRegionType == HitableRegion.RegionType.VulnerableRegion && iLastInstanceIDArrowHitZone != iArrowInstanceID)
		{
			arrowObject.GetComponent<arrow>().HitEnemi(this.gameObject);
		}
		
		// Recorded for both region types, so a protected touch also blocks a later vulnerable hit
		// by the same arrow.
		iLastInstanceIDArrowHitZone = arrowObject.GetInstanceID();
	}
	
	protected override void mf_UpdateProtectionRegions( int iFrameNumber )
	{
		ProtectedRegionTransform.transform.position = arrayProtectedRegionTransform[iFrameNumber].position;
		VulnerableRegionTransform.transform.position = arrayVulnerableRegionTransform[iFrameNumber].position;
	}

    public override void TriggerAttack()
	{
		ChangeEnemyState( EnemyStates.Attacking );
	}

    public override bool ChangeEnemyState(EnemyStates newState)
	{
        bool bResult = base.ChangeEnemyState(newState);
		
        if (newState == EnemyStates.Attacking)
		{
			// Set after the base change so it replaces whatever speed the base set; other states
			// keep the base's speed.
			mv_fMovementSpeed = fAttackSpeed;
		}
		
		return bResult;
	}
	
	void OnTriggerEnter( Collider other )
	{
		if(other.tag == strTagPlayer)
		{
			mv_PlayerHit = other.gameObject.GetComponent<Shoot>();
			mv_PlayerHit.DealDamage(Shoot.DamageType.BullTrampled, iDamageValue);
			bIsTramplingPlayer = true;
		}
		
		if(other.tag == "EffectTransmissionZone")
		{
			other.gameObject.GetComponent<effectTransmissionZone>().AssociatedArrow.EnemyInsideTransmissionEffectZone( gameObject );
		}
	}
	
	void OnTriggerExit( Collider other)
	{
		if(other.tag == strTagPlayer && bIsTramplingPlayer)
		{
			mv_PlayerHit = other.gameObject.GetComponent<Shoot>();
			mv_PlayerHit.DecrementTramplingEnemyCount();
			bIsTramplingPlayer = false;
		}
	}
	
	public override void mf_HandleEnemyDeath(bool bKilledByPlayer = true, arrow hittingArrow = null)
	{
		if(bIsTramplingPlayer == true)
		{
			// Uses the Shoot stored at the last entry or exit.
			mv_PlayerHit.DecrementTramplingEnemyCount();
			bIsTramplingPlayer = false;
		}
		
		// Passes null rather than the hitting arrow to the base.
		base.mf_HandleEnemyDeath(bKilledByPlayer, null);
	}
}
