/*
 * Handles a killed enemy's bonus. ebt_None does nothing. A battery bonus spawns the battery text
 * prefab at the given point and adds one battery in GameData. Any other type spawns the recharge
 * text and charges the shield through GameManager.
 */
using UnityEngine;

/// <summary>
/// Puts a killed enemy's bonus where it died, with its rising text, and applies it.
/// </summary>
public class BonusManager : MonoBehaviour {

	public enum eBonusType { ebt_None, ebt_ShieldBattery, ebt_ShieldRecharge };

	public GameObject mv_BatteryBonus;
	public GameObject mv_RechargeBonus;

	public void SpawnBonus(eBonusType bonusType, Vector3 vec3Position) {
		if (bonusType == eBonusType.ebt_None)
			return;

		GameObject gameobjBonus = (GameObject)Instantiate(bonusType == eBonusType.ebt_ShieldBattery ? mv_BatteryBonus : mv_RechargeBonus, vec3Position, Quaternion.identity);
		gameobjBonus.GetComponent<BonusText>().mf_Activate();

		if (bonusType == eBonusType.ebt_ShieldBattery)
		{
			GameData globGameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
			globGameData.mf_SetNumberOfBatteries(globGameData.mf_GetNumberOfBatteries() + 1);
		}
		else
		{
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().mf_ChargeShield();
		}
	}
}
