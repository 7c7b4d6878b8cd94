/*
 * Links a player's shield to its two protection parts, passing each hit to both and removing the
 * shield when the ground part reports destruction.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
	
	private Shoot mv_ShieldOwner;
	public ShieldProtectionPart topPart;
	public ShieldProtectionPart groundPart;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void mf_SetShieldOwner(Shoot player)
	{
		mv_ShieldOwner = player;
	}
	
	public void mf_ShieldDestroyed(ShieldProtectionPart.eShieldProtectionType shieldProtection)
	{
		// Losing only the top part leaves the shield in place.
		if (shieldProtection == ShieldProtectionPart.eShieldProtectionType.GroundProtection)
		{
				mv_ShieldOwner.mf_RemoveShield();
				Destroy(this.gameObject);
		}
		
	}
	public void mf_DealDamageToShield()
	{
		topPart.mf_HandleHit();
		groundPart.mf_HandleHit();
	}
	
}
