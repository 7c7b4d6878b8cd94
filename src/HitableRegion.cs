/*
 * Trigger volume on part of an enemy: an Arrow-tagged object entering it reports this region's
 * type and the arrow to the attached enemy.
 */
using UnityEngine;

public class HitableRegion : MonoBehaviour {


	public enum RegionType { VulnerableRegion, ProtectedRegion };

	public RegionType hitableRegionType;

	public EnemyScript AttachedEnemyObject;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Arrow") )
		{
			AttachedEnemyObject.EnemyWeaponHitRegion(hitableRegionType, other.gameObject);
		}
	}
}
