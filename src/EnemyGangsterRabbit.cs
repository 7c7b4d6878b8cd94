/*
 * Rabbit that shoots, and attacks only when a bullet prefab is assigned. Each shot spawns one
 * bullet at the spawn point's position and rotation and shows a muzzle flash whose clip is chosen
 * by the attack count in the current run. The flash hides itself when its clip raises a
 * "stopshootingeffect" event.
 */
using UnityEngine;
using System.Collections;

public class EnemyGangsterRabbit : EnemyScript 
{	
	public GameObject bulletObject;
	public Transform transBulletSpawnPoint;
	public tk2dAnimatedSprite shootEffect;

	public int iNumberOfBulletsShot = 1;
	
	public string[] strShootEffect = new string[3]{"GangsterRabbitShootOne", "GangsterRabbitShootTwo", "GangsterRabbitShootThree"};
	
	void OnEnable()
	{
        // The flash starts hidden and is shown only by a shot.
        shootEffect.gameObject.active = false;
		if(animationComponent != null)
		{
			shootEffect.animationEventDelegate += ShootAnimationEventTrigger;
		}
	}
	
	void OnDisable()
	{
		shootEffect.animationEventDelegate -= ShootAnimationEventTrigger;
	}
	
	public override void TriggerAttack()
	{
		if(bulletObject != null)
		{
			ChangeEnemyState( EnemyStates.Attacking );
		}
	}
	
    /// <summary>
    /// Spawns iNumberOfBulletsShot bullets 0.1 s apart; for example, 3 gives bullets at 0, 0.1 and
    /// 0.2 s.
    /// </summary>
    IEnumerator CreateBullets()
	{
        int iCount = 0;
		
		while(iCount < iNumberOfBulletsShot)
		{
			GameObject.Instantiate( bulletObject, transBulletSpawnPoint.position, transBulletSpawnPoint.rotation);
		    yield return new WaitForSeconds(0.1f);
		    iCount++;
		}
    }

    protected override void mf_CreateBullets()
    {
        GameObject.Instantiate(bulletObject, transBulletSpawnPoint.position, transBulletSpawnPoint.rotation);
        shootEffect.gameObject.active = true;
        // The index must be 0 to 2 to match the three clip names.
        shootEffect.Play(strShootEffect[iCurrentNumberOfAttacksInARow]);
    }

	
	protected void ShootAnimationEventTrigger(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if( frame.eventInfo == "stopshootingeffect" )
		{
			shootEffect.gameObject.active = false;
		}
	}
}
