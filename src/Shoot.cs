using UnityEngine;

/// <summary>
/// The player: fires the equipped arrow toward a released finger, takes damage, carries the shield
/// and runs to the positions the level script gives.
/// </summary>
public class Shoot : MonoBehaviour {

	public enum DamageType { BullTrampled, HammerTrampled, EnemyWeaponHit };

	public int iHitPoints = 5;
	public GameObject mv_EquippedArrow;
	public Transform mv_transBow;
	public GameObject mv_ShieldPrefab;
	public float fRunSpeed = 5f;
	public float fCloseToGroundDistance = 1.5f;

	private bool mv_bIsDead = false;
	private bool mv_bReadyToShoot = true;
	private int mv_iTramplingEnemyCount = 0;
	private Shield mv_Shield;
	private Transform mv_transRunTarget;

	void OnEnable() {
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
	}

	void OnDisable() {
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
	}

	void Update () {
		if (mv_transRunTarget != null)
		{
			Vector3 vec3ToTarget = mv_transRunTarget.position - transform.position;
			float fStep = fRunSpeed * Time.deltaTime;
			if (vec3ToTarget.magnitude <= fStep)
			{
				transform.position = mv_transRunTarget.position;
				mv_transRunTarget = null;
			}
			else
			{
				transform.Translate(vec3ToTarget.normalized * fStep, Space.World);
			}
		}
	}

	void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		if (mv_bIsDead || !mv_bReadyToShoot || mv_transRunTarget != null || mv_iTramplingEnemyCount > 0)
			return;

		// The arrow pushes itself along its local x, so it is turned toward the finger.
		Vector3 vec3Aim = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 0f)) - mv_transBow.position;
		float fAngle = Mathf.Atan2(vec3Aim.y, vec3Aim.x) * Mathf.Rad2Deg;
		Instantiate(mv_EquippedArrow, mv_transBow.position, Quaternion.AngleAxis(fAngle, Vector3.forward));
	}

	public void EquipArrow(GameObject arrowPrefab) {
		mv_EquippedArrow = arrowPrefab;
	}

	public void DealDamage(DamageType damageType, int iDamage) {
		// Counted even when dead, so the trampling enemy's exit still balances it.
		if (damageType == DamageType.BullTrampled)
			++mv_iTramplingEnemyCount;

		if (mv_bIsDead)
			return;

		iHitPoints -= iDamage;
		if (iHitPoints <= 0)
		{
			iHitPoints = 0;
			mv_bIsDead = true;
			GameObject.FindGameObjectWithTag("ShieldGUI").GetComponent<ShieldGUI>().mf_TriggerGameOver();
		}
	}

	public void DecrementTramplingEnemyCount() {
		--mv_iTramplingEnemyCount;
	}

	public bool mf_IsDead() {
		return mv_bIsDead;
	}

	public void mf_RaiseShield() {
		if (mv_Shield != null)
			return;

		GameObject gameobjShield = (GameObject)Instantiate(mv_ShieldPrefab, transform.position, transform.rotation);
		gameobjShield.transform.parent = transform;
		mv_Shield = gameobjShield.GetComponent<Shield>();
		mv_Shield.mf_SetShieldOwner(this);
	}

	public bool mf_IsProtectedByShield() {
		return mv_Shield != null;
	}

	public void mf_DealDamageToShield(DamageType damageType) {
		mv_Shield.mf_DealDamageToShield();
	}

	public void mf_RemoveShield() {
		mv_Shield = null;
	}

	/// <summary>
	/// Runs to the target's position; no shooting until there.
	/// </summary>
	public void mf_Running(Transform transTarget) {
		mv_transRunTarget = transTarget;
	}

	/// <summary>
	/// Runs in place, without shooting, until mf_Reload.
	/// </summary>
	public void mf_StaticRunning() {
		mv_bReadyToShoot = false;
	}

	public void mf_Reload() {
		mv_bReadyToShoot = true;
	}

	public bool mf_IsCloseToGround() {
		return Mathf.Abs(transform.position.y - GameObject.FindGameObjectWithTag("Ground").transform.position.y) < fCloseToGroundDistance;
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "EnemyWeapon")
		{
			EnemyWeapon enemyWeapon = other.GetComponent<EnemyWeapon>();
			if (mf_IsProtectedByShield())
			{
				enemyWeapon.mf_DestroyOnShield();
			}
			else
			{
				DealDamage(DamageType.EnemyWeaponHit, 1);
				enemyWeapon.mf_Destroy();
			}
		}
	}
}
