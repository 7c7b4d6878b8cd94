/*
 * Base for enemy projectiles: holds the weapon type, plus empty virtual hooks that subclasses such
 * as `Rock` override.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
    public enum eEnemyWeaponType {NormalHit, ExplosionHit};

	protected Shoot mv_PlayerHit = null;

	public eEnemyWeaponType mv_WeaponType;

    public virtual void mf_Destroy()
    {
    }

	public virtual void mf_DestroyOnShield()
	{
	}

	public virtual void mf_ShouldRotate(bool bVal)
	{
	}
}
