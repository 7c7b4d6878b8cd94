/*
 * Bull enemy that damages the player on contact and keeps a flag while it overlaps them, so the
 * player's trampling count is decremented once, by whichever of trigger exit or death comes first.
 * When hit it tints its head and body sprites red and restores white 0.9 s later. An animation
 * frame event swaps its running clip at random between two heads.
 */
using UnityEngine;
using System.Collections;

public class EnemyBull : EnemyScript 
{
	/// <summary>
	/// True from a player trigger entry until exit or death, and guards each
	/// DecrementTramplingEnemyCount call.
	/// </summary>
	private bool bIsTramplingPlayer;
	public tk2dAnimatedSprite SpriteBullBody;

	/// <summary>
	/// Clip names for animationComponent, and AnimationEventTrigger picks index 0 or 1.
	/// </summary>
	public string[] strBullRandomAnimationForAnimationComponent = new string[2]{ "BullRunningHeadOne", "BullRunningHeadTwo"};
	
	public override void mf_TriggerColorWhenHit()
	{
		// Full red with full alpha, applied to both sprites where present.
		Color EnemyColor = new Color(1,0,0, 1);
		
        if( animationComponent != null )
        {
            animationComponent.GetComponent<tk2dAnimatedSprite>().color = EnemyColor;
        } 
		if(SpriteBullBody != null )
		{
			SpriteBullBody.GetComponent<tk2dAnimatedSprite>().color = EnemyColor;
		}
		
		// Each hit starts its own restore, so the tint clears 0.9 s after the hit that started
		// that coroutine.
		StartCoroutine( mf_ReturnToOriginalColor() );
	}

    public override IEnumerator mf_ReturnToOriginalColor()
    {
        yield return new WaitForSeconds(0.9f);

        // White leaves the sprite's own colours unchanged.
        Color EnemyColor = new Color(1, 1, 1, 1);

        if( animationComponent != null )
        {
            animationComponent.GetComponent<tk2dAnimatedSprite>().color = EnemyColor;
        }
		if(SpriteBullBody != null )
		{
			SpriteBullBody.GetComponent<tk2dAnimatedSprite>().color = EnemyColor;
		}

    }

	protected void Start(){
		base.Start();

		// Shakes the camera as the bull appears, with the inherited intensity and decay.
		mv_globGameManager.mf_TriggerCameraShake(fCameraShakeIntensity, fCameraShakeDecay);
	}
	
	/// <summary>
	/// Virtual so EnemyInflatedFish can catch ground contacts before this runs.
	/// </summary>
	protected virtual void OnTriggerEnter( Collider other )
	{
		if (other.tag == strTagPlayer)
		{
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
		// The flag check keeps an exit without a counted entry, or after death, from decrementing.
		if( other.tag == strTagPlayer && bIsTramplingPlayer )
		{
			mv_PlayerHit.DecrementTramplingEnemyCount();
			bIsTramplingPlayer = false;
		}
	}

    public override void mf_HandleEnemyDeath(bool bKilledByPlayer = true, arrow hittingArrow = null)
	{
		// Uncounts a death inside the player's trigger; the exit as the body falls out then finds
		// the flag cleared.
		if(bIsTramplingPlayer == true)
		{
			mv_PlayerHit.DecrementTramplingEnemyCount();
			bIsTramplingPlayer = false;
		}
		
		// Passes null rather than the hitting arrow to the base.
		base.mf_HandleEnemyDeath(bKilledByPlayer, null);
	}

	protected override void AnimationEventTrigger(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if( frame.eventInfo == "randomizeanimation" )
		{
			// Random.value lies in 0 to 1, so each head plays about half the time.
			if( Random.value < 0.5f )
			{
				animationComponent.Play( strBullRandomAnimationForAnimationComponent[0] );
			}
			else
			{
				animationComponent.Play( strBullRandomAnimationForAnimationComponent[1] );
			}
		}
		else
		{
			// Any other event goes to the base handling.
			base.AnimationEventTrigger(sprite, clip, frame, frameNum);
		}
	}
}
