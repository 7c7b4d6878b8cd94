/*
 * Gives a shield part three hit points shown through damage animations. Hits from enemies or enemy
 * weapons play the next clip, and a frame event later reports spent points to the parent Shield.
 */
using UnityEngine;

public class ShieldProtectionPart : MonoBehaviour
{
	public enum eShieldProtectionType
	{
		TopProtection,
		GroundProtection
	}
	
	public eShieldProtectionType shieldProtection = eShieldProtectionType.GroundProtection;
	private Shield mv_AssociatedShield;
	private tk2dAnimatedSprite animationComponent;
	public string[] mv_AnimationNames;
	private int mv_iHitPoints = 3;
	private int mv_MaxHitPoints = 3;
	
	void OnEnable()
	{
		animationComponent = GetComponent<tk2dAnimatedSprite>();
		animationComponent.animationEventDelegate += ShieldAnimationEventTrigger;
		// The part must be a child of an object carrying Shield.
		mv_AssociatedShield = transform.parent.gameObject.GetComponent<Shield>();
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Enemy" || other.tag == "EnemyWeapon"){
			
			if(other.tag == "EnemyWeapon")
			{
				other.rigidbody.velocity = Vector3.zero;
				// The bullet is stopped and frozen in place while its own animation plays.
				other.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY;
				tk2dAnimatedSprite EnemyBulletAnimationComponent = other.gameObject.GetComponent<tk2dAnimatedSprite>();
				EnemyBulletAnimationComponent.Play();
			}
			mf_HandleHit();
			
		}
	}
	
	public void mf_HandleHit()
	{
		if(mv_iHitPoints > 0)
		{
			// The index counts hits taken: at 3 of 3 points it is 0, at 1 left it is 2.
			int index = mv_MaxHitPoints - mv_iHitPoints;
			if (index < 0)
			{
				index = 0;	
			}
			animationComponent.Play(mv_AnimationNames[index]);
			mv_iHitPoints--;
		}
	}
		
	
	void ShieldAnimationEventTrigger (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum) 
	{
	  if(frame.eventInfo == "shieldprotectioncheckhitpoints")
	  {
		// Removal waits for the marked animation frame.
		if(mv_iHitPoints == 0)
		{
			mv_AssociatedShield.mf_ShieldDestroyed(shieldProtection);
			Destroy(this.gameObject);
		}
	  }
	}
}
