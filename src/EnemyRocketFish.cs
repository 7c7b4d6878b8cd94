using UnityEngine;

public class EnemyRocketFish : EnemyScript
{
	public GameObject MorphEnemy;

    public override bool ChangeEnemyState(EnemyStates newState)
	{
        // Morphing always reports success, even when no MorphEnemy is set.
        bool bReturn = true;
        // Morphing replaces this enemy with MorphEnemy at the same pose; Destroy only takes effect
        // at the end of the frame, so the position is still valid.
        if (newState == EnemyStates.Morphing) 
		{
			Destroy(gameObject);
			
			if( MorphEnemy != null )
			{
				GameObject.Instantiate(MorphEnemy, transform.position, transform.rotation );
			}
		}
		else
		{
            bReturn = base.ChangeEnemyState(newState);
		}
		
		return bReturn;
	}
}
