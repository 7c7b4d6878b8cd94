/*
 * Mouse whose attack repeats: each TriggerAttack enters Attacking at fAttackSpeed and schedules
 * another one fWaitTimeBetweenAttacks later. Damage is settled on an animation frame event: a
 * shield takes the hit first, otherwise the player is hurt only when close to the ground. A
 * separate impact event shakes the camera.
 */
using UnityEngine;
using System.Collections;

public class EnemyHammerMouse : EnemyScript
{
	public float fAttackSpeed;
	public float fWaitTimeBetweenAttacks = 2;
	public Transform mv_transCollisionPoint;
	
	
	public override void TriggerAttack()
	{
		ChangeEnemyState( EnemyStates.Attacking );
		
		// Each call schedules the next, so attacks keep coming while coroutines run on this
		// object.
		StartCoroutine(ReTriggerAttack());
	}

    public override bool ChangeEnemyState(EnemyStates newState)
	{
        bool bReturn = base.ChangeEnemyState(newState);
        if (newState == EnemyStates.Attacking)
        {
            mv_fMovementSpeed = fAttackSpeed;
        }

        return bReturn;
	}
	
	IEnumerator ReTriggerAttack()
	{
		yield return new WaitForSeconds(fWaitTimeBetweenAttacks);
		TriggerAttack();
	}

	protected override void AnimationEventTrigger(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if( frame.eventInfo == "checkhitlocation")
		{
			// Checking the shield first means a shielded player takes no direct damage, even near
			// the ground.
			if( mv_PlayerHit.mf_IsProtectedByShield() )
			{
				mv_PlayerHit.mf_DealDamageToShield(Shoot.DamageType.HammerTrampled);
			}
			else if( mv_PlayerHit.mf_IsCloseToGround() )
			{
				mv_PlayerHit.DealDamage(Shoot.DamageType.HammerTrampled, iDamageValue);
			}
		}
		
		// A separate if, so a single frame could both check the hit and shake.
		if( frame.eventInfo == "impactground" )
		{
			mv_globGameManager.mf_TriggerCameraShake(fCameraShakeIntensity, fCameraShakeDecay);
		}
	}
	
}
