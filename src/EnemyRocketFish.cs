/*
 * On Morphing, destroys itself and spawns MorphEnemy at its pose, set up with that enemy's walk
 * speed; other states go to the base.
 */
using UnityEngine;

public class EnemyRocketFish : EnemyScript
{
	public GameObject MorphEnemy;

    public override bool ChangeEnemyState(EnemyStates newState)
	{
        // Morphing returns true even when no MorphEnemy is set.
        bool bReturn = true;
        if (newState == EnemyStates.Morphing) 
		{
			// Unity defers Destroy to the end of the frame, so transform can still be read below.
			Destroy(gameObject);
			
			if( MorphEnemy != null )
			{
				// Initialised as every spawned enemy is, before its first Update.
				EnemyScript morphedEnemy = ((GameObject)GameObject.Instantiate(MorphEnemy, transform.position, transform.rotation )).GetComponent<EnemyScript>();
				morphedEnemy.mf_InitializeEnemy(0f, morphedEnemy.fWalkMovementSpeed);
			}
		}
		else
		{
            bReturn = base.ChangeEnemyState(newState);
		}
		
		return bReturn;
	}
}
