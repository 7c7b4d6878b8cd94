/*
 * Drives one enemy. `mf_InitializeEnemy` must run first: it caches the game manager, bonus
 * manager, player and particle system, clones the optional waypoint path, and puts the enemy on
 * its first path node. Each frame, `Update` moves the enemy left with a small vertical wobble, or
 * makes it fall and spin once Dead, and steps through the path nodes, whose end is handled by
 * `handlingTrajectories`. Hits come in through `DealDamage`, which lowers hit points, may switch
 * state by threshold, plays hit effects and can call `mf_HandleEnemyDeath`. Sprite animation
 * events call back into `AnimationEventTrigger` to teleport, fire bullets and lock or unlock
 * movement.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : MonoBehaviour {

    #region PublicVariablesAccessible

    /// <summary>
    /// `ChangeEnemyState` itself handles Idle, Walking, Running, Protected and Attacking; Dead and
    /// Morphing reach its default branch and return false, leaving them to subclasses.
    /// </summary>
    public enum EnemyStates { Idle, Walking, Running, Dead, Protected, Attacking, Morphing };
    /// <summary>
    /// Chosen by `GoToNextNode` when the enemy steps past the last path node, or back onto the path
    /// root while going backwards.
    /// </summary>
    public enum WaypointInteraction { DestroyOnLastNode, GoBackwards, StartAgainFromFirst };
    public int iHitPoints = 1;
    public int mv_iScoreOnKill = 1;
	protected string strTagPlayer = "Player";
	public int iDamageValue = 1;
	public float fDamageEffectDuration = 0.5f;
	/// <summary>
	/// Indexed by `GetDamageEffectStringFromDamageType`: 0 standard, 1 ice, 2 fire, 3 electric. Any
	/// other damage type uses index 0.
	/// </summary>
	public string[] strArrowDamageEffectName = {string.Empty, string.Empty, "FireballImpact", "electricityImpact"};
	/// <summary>
	/// Bullets fired per attack before `AnimationEventTrigger` switches the enemy back to Walking.
	/// </summary>
	public int iNumberOfAttacksInARow = 1;

	/// <summary>
	/// Cumulative thresholds paired by index with `bonusTypesToSpawn`. The first threshold above a
	/// random value picks the bonus, so they must rise. For example, 0.6 fails 0.5, passes 0.7 and
	/// spawns ShieldBattery.
	/// </summary>
	public float[] fPercentagesOfBonusAppearing = { 0.5f, 0.7f, 1f };
	public BonusManager.eBonusType[] bonusTypesToSpawn = { BonusManager.eBonusType.ebt_None, BonusManager.eBonusType.ebt_ShieldBattery, BonusManager.eBonusType.ebt_ShieldRecharge };

	public AudioClip mv_AudioDie;
	public AudioClip mv_AudioHit;

	public GameObject mv_textScore;
	#endregion

	private string strStartTeleportAnimationName;
	private string strEndTeleportAnimationName;
	private Transform transTeleportLocation;

	private bool bIsInvulnerable;

	private float fTimeBeingStatic;
	private bool bIsCurrentlyStatic;
	public string strStaticAnimationName;

	public tk2dAnimatedSprite animationComponent;

	#region Waypoints
	public GameObject gameobjectPath;
	private Transform[] mv_transAllPathNodes;
	private bool mv_bReachedNextNode = false;
	/// <summary>
	/// Starts at 1 because `GetComponentsInChildren&lt;Transform&gt;` puts the path root itself at
	/// index 0, so the nodes begin at index 1.
	/// </summary>
	private int iCurrentNodeID = 1;
	private Vector3 direction = new Vector3(-1, 0, 0);
	private float mv_MovementFrequency = 1f;
	public float fIdleMovementSpeed;
	/// <summary>
	/// The current speed. It is overwritten by state changes, by `ModulateSpeed` and by death (6).
	/// </summary>
	protected float mv_fMovementSpeed = 2f;
	public float fRunMovementSpeed = 5f;
	/// <summary>
	/// +1 while walking the path forward, -1 while walking it backwards under `GoBackwards`.
	/// </summary>
	private int iWaypointIncrement = 1;
	public float fWalkMovementSpeed = 2f;

	private EnemyStates mv_CurrentState = EnemyStates.Walking;
	#endregion

	public WaypointInteraction handlingTrajectories;
	/// <summary>
	/// Durations below this count as zero, making timed changes permanent.
	/// </summary>
	private float fEpsilon = 0.0001f;

	/// <summary>
	/// Toggled by the "forbidmovement" and "allowmovement" animation events. It only gates the
	/// translation in `Update`, not node detection.
	/// </summary>
	private bool mv_bCharacterAllowedToMove = true; //For animations

	//Standard names, modify them in the actual enemy type, not here
	public string strProtectedAnimationName;
	public string strWalkingAnimationName;
	public string strAttackingAnimationName;
	
	public GameObject DieExplosionObject;
	public GameObject damageEffect;

	protected GameManager mv_globGameManager;
	protected int iCurrentNumberOfAttacksInARow = 0;

	protected Shoot mv_PlayerHit = null;

	private BonusManager globBonusManager;

	private Vector3 mv_FallDirection = new Vector3(0, -2, 0);

	/// <summary>
	/// Paired by index with `arrayStatesToChangeToAfterHitpointLoss`. It is scanned in order by
	/// `mf_CheckHitpointForStateChange`.
	/// </summary>
	public int[] arrayStateChangeHitPoint;
	public EnemyStates[] arrayStatesToChangeToAfterHitpointLoss;
	private bool bChangesStateWhenHit = false;


	//Effects
	private string strTagEffectTransferable = "Enemy";
	public float fCameraShakeIntensity = 0.004f;
	public float fCameraShakeDecay = 0.00005f;

	public GameObject transferGameObject;
    /// <summary>
    /// Set only by hits that carry an arrow. `EndEffectDuration` reads it to decide whether to
    /// chain electricity.
    /// </summary>
    private arrow.ArrowDamageEffect mv_LastArrowEffectType;

    protected bool mv_bHasHitableZones = false;
    protected int iLastInstanceIDArrowHitZone;

    public ParticleSystem DeathBlowEmitter;

	/// <summary>
	/// Multiplies living movement speed. It is refreshed from the game manager's speed modulator.
	/// </summary>
	private float mv_fTimeDialation = 1f;

	// Use this for initialization
	protected void Start () {
	}

	bool mv_CanPlaySounds = true;
	/// <summary>
	/// Each tagged object used here must exist in the scene, or the chained `GetComponent` call
	/// throws.
	/// </summary>
	public virtual void mf_InitializeEnemy(float fHeight, float fSpeed)
	{
		mv_CanPlaySounds = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().mf_GetSoundState();
		// The integer overload excludes the upper bound, so this gives 1 to 19. It is used as the
		// wobble wavelength divisor in `Update`.
		mv_MovementFrequency = Random.Range(1, 20);
		mv_fMovementSpeed = fSpeed;
		globBonusManager = GameObject.FindGameObjectWithTag("BonusManager").GetComponent<BonusManager>();

		mv_globGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		mv_PlayerHit = GameObject.FindGameObjectWithTag("Player").GetComponent<Shoot>();
        DeathBlowEmitter = GameObject.FindGameObjectWithTag("DeathBlowParticle").GetComponent<ParticleSystem>();

		if (animationComponent != null)
			animationComponent.animationEventDelegate += AnimationEventTrigger;

		if (gameobjectPath != null)
		{
			// Each enemy gets its own copy of the path, raised by `fHeight`. `mf_CleanObjects`
			// destroys that copy with the enemy.
			gameobjectPath = (GameObject)Instantiate(gameobjectPath);
			gameobjectPath.transform.Translate(0, fHeight, 0);

			if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().mf_SwapScene() == true) {
				gameobjectPath.transform.Translate(0, 0, 36);
			}

			// Index 0 is the path root. Index 2 is read below, so a path needs at least two child
			// nodes.
			mv_transAllPathNodes = gameobjectPath.GetComponentsInChildren<Transform>();

			for (int iPathIterator = 0; iPathIterator < mv_transAllPathNodes.Length; ++iPathIterator)
			{
				BaseWaypointNode clcWaypointNode = mv_transAllPathNodes[iPathIterator].GetComponent<BaseWaypointNode>();

				if (clcWaypointNode != null)
					clcWaypointNode.mf_SetAssociatedEnemy(this.gameObject);
			}

			transform.position = mv_transAllPathNodes[iCurrentNodeID].position;
			direction = mv_transAllPathNodes[iCurrentNodeID + 1].position - mv_transAllPathNodes[iCurrentNodeID].position;
			direction.Normalize();

			mv_fTimeDialation = mv_globGameManager.mf_GetSpeedModulator();
		}


		if (damageEffect != null)
			damageEffect.active = false;

		// Enables hit-point threshold checks in `DealDamage` once any threshold is configured.
		if (arrayStateChangeHitPoint.Length > 0)
			bChangesStateWhenHit = true;
	}
		
	// Update is called once per frame
	protected void Update () {
		// Living enemies always move along local -x, with a vertical component of sin(x /
		// frequency) × 0.2. With frequency 10 at x = 15.7, sin(1.57) ≈ 1 gives 0.2. The path only
		// drives node events and end-of-path handling.
		if (mv_bCharacterAllowedToMove)
		{
			if (mv_CurrentState == EnemyStates.Dead)
			{

			    // The fall ignores time dilation. At the death speed of 6, it drops 12 units per
			    // second in world -y and spins 150 degrees per second.
			    transform.Translate(mv_FallDirection * Time.deltaTime * mv_fMovementSpeed, Space.World);
				transform.Rotate(0, 0, 25f * Time.deltaTime * mv_fMovementSpeed, Space.Self);
			}
			else
			{
				Vector3 newDirection = new Vector3(-1, Mathf.Sin(1.0f / mv_MovementFrequency * transform.position.x) * 0.2f, 0);
				transform.Translate(newDirection * Time.deltaTime * mv_fMovementSpeed * mv_fTimeDialation);
			}	
		}
		
		// Arrival and advancing happen on separate frames. While the enemy is Attacking, the node
		// index holds until the attack ends.
		if (!mv_bReachedNextNode)
		{
			mv_bReachedNextNode = mf_ReachedNextNode();
		}
		else
		{
			if (mf_GetEnemyState() != EnemyStates.Attacking)
			{
				GoToNextNode();
			}
		}
	}

    /// <summary>
    /// Going forward, the direction points from the previous node to the current one; going
    /// backwards, from the next node to the current one. Nothing changes when the enemy is dead or
    /// has no path.
    /// </summary>
    private void UpdateDirectionValue()
    {
        if (mv_CurrentState != EnemyStates.Dead && mv_transAllPathNodes != null)
        {
            if (iWaypointIncrement > 0)
            {
                direction = mv_transAllPathNodes[iCurrentNodeID].position - mv_transAllPathNodes[iCurrentNodeID - 1].position;
            }
            else
            {
                direction = mv_transAllPathNodes[iCurrentNodeID].position - mv_transAllPathNodes[iCurrentNodeID + 1].position;
            }

            direction.Normalize();
        }
    }

	//child classes should return false in the overridden function' default clause - returning false for invalid input - returning true for ok input
	public virtual bool ChangeEnemyState(EnemyStates newState)
	{
		// The state is stored before the switch, so unhandled states such as Dead are still
		// recorded. Walking, Protected and Attacking require `animationComponent` to be set.
		mv_CurrentState = newState;

		switch (newState)
		{
			case EnemyStates.Walking:
				mv_fMovementSpeed = fWalkMovementSpeed;
				animationComponent.Play(strWalkingAnimationName);
				break;
			case EnemyStates.Running:
				mv_fMovementSpeed = fRunMovementSpeed;
				break;
			case EnemyStates.Idle:
				mv_fMovementSpeed = fIdleMovementSpeed;
				break;
			case EnemyStates.Protected:
				animationComponent.Play(strProtectedAnimationName);
				mv_fMovementSpeed = fIdleMovementSpeed;
				break;
			case EnemyStates.Attacking:
				animationComponent.Play(strAttackingAnimationName);
				iCurrentNumberOfAttacksInARow = 0; //Start counting attacks
				break;

			default:
				return false; //Child class takes care of this case, return false to show the function wasn't processed
		}
        return true;
	}

	public EnemyStates mf_GetEnemyState() {
		return mv_CurrentState;
	}

	public bool ChangeStateForGivenTime(EnemyStates newState, float fGivenTime)
	{
		bool bResult = ChangeEnemyState(newState);

		// Durations below epsilon make the change permanent; otherwise the enemy reverts to
		// Walking after the delay, unless it is dead by then.
		if (bResult && fGivenTime >= fEpsilon)
			StartCoroutine(PushBackChangeState(EnemyStates.Walking, fGivenTime));

		return bResult;
	}

	/// <summary>
	/// Each timed change starts its own coroutine and none is cancelled. An earlier timer can
	/// therefore revert a later change back to Walking.
	/// </summary>
	private IEnumerator PushBackChangeState(EnemyStates state, float fGivenTime)
	{
		yield return new WaitForSeconds(fGivenTime);
		if (mv_CurrentState != EnemyStates.Dead)
			ChangeEnemyState(state);
        UpdateDirectionValue();

	}

	/// <summary>
	/// The coroutine restores the speed saved here. With speed 2, `ModulateSpeed(0.5, 1)` and then
	/// `ModulateSpeed(0, 1)` half a second later restores 2 at one second and then 0.5 at one and a
	/// half seconds.
	/// </summary>
	public void ModulateSpeed(float fSpeed, float fLastingTime)
	{
		float previousSpeed = mv_fMovementSpeed;
		mv_fMovementSpeed = fSpeed;
        UpdateDirectionValue();
		if (fLastingTime >= fEpsilon)
			StartCoroutine(BackToNormalSpeed(previousSpeed, fLastingTime));
	}

	private IEnumerator BackToNormalSpeed(float fPreviousSpeed, float fLastingTime)
	{
		yield return new WaitForSeconds(fLastingTime);
		// Restores the speed saved before the change.
		mv_fMovementSpeed = fPreviousSpeed;
        UpdateDirectionValue();
	}


	/// <summary>
	/// Only stores the target and starts the animation. The move itself happens on the
	/// "teleportStartMoveGameObject" frame event.
	/// </summary>
	public void TeleportStart(Transform teleportPosition)
	{
		transTeleportLocation = teleportPosition;
		animationComponent.Play(strStartTeleportAnimationName);
	}

	public void TeleportEnded()
	{
		animationComponent.Play(strEndTeleportAnimationName);
		transTeleportLocation = null;
	}

	private void mf_MoveGameObject(Transform newLocation)
	{
		gameObject.transform.position = newLocation.position;
	}

	public void SetInvulnerability(bool bValue)
	{
		bIsInvulnerable = bValue;
	}

	public void ToggleInvulnerability()
	{
		bIsInvulnerable = !bIsInvulnerable;
	}

	/// <summary>
	/// Times at or above epsilon mark the enemy static and play the static animation; shorter times
	/// clear the flag.
	/// </summary>
	public void SetStaticMovementTime(float fTime)
	{
		fTimeBeingStatic = fTime;

		if (fTime >= fEpsilon)
		{
			bIsCurrentlyStatic = true;
			animationComponent.Play(strStaticAnimationName);
		}
		else
		{
			bIsCurrentlyStatic = false;
		}
	}


	/// <summary>
	/// Dispatches on the tk2d frame's `eventInfo` string. Unknown event names are ignored.
	/// </summary>
	protected virtual void AnimationEventTrigger(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if (frame.eventInfo == "teleportStartMoveGameObject")
		{
			mf_MoveGameObject(transTeleportLocation);
		}
		else if (frame.eventInfo == "updateProtectionRegions")
		{
			mf_UpdateProtectionRegions(frame.eventInt);
		}
		else if (frame.eventInfo == "spawnenemybullet")
		{
			if (iCurrentNumberOfAttacksInARow < iNumberOfAttacksInARow) //if only 1 attack set - attack once
			{
				// With three attacks in a row, the first two events fire and replay the attack
				// animation, and the third fires and returns to Walking. With zero, no bullet is
				// fired and the enemy walks at once.
				mf_CreateBullets();
				++iCurrentNumberOfAttacksInARow;
			}

			if (iCurrentNumberOfAttacksInARow == iNumberOfAttacksInARow)
			{ //if enough attacks were triggered, stop attacking
				ChangeEnemyState(EnemyStates.Walking);
			} //else, keep attacking
			else {
				animationComponent.Play(strAttackingAnimationName);
			}
		}
		else if (frame.eventInfo == "forbidmovement")
			mv_bCharacterAllowedToMove = false;
		else if (frame.eventInfo == "allowmovement")
			mv_bCharacterAllowedToMove = true;
			
	}

	/// <summary>
	/// Bullet spawning hook for subclasses; this version fires nothing.
	/// </summary>
	protected virtual void mf_CreateBullets()
	{
	}

	/// <summary>
	/// Arrival means being within √0.3 ≈ 0.55 units of the current node. Nodes carrying a
	/// `BaseWaypointNode` get `mf_ActivateNode` broadcast to them and their children.
	/// </summary>
	private bool mf_ReachedNextNode()
	{
		if (mv_CurrentState != EnemyStates.Dead)
		{
			if (mv_transAllPathNodes != null && iCurrentNodeID < mv_transAllPathNodes.Length)
			{
				if ((mv_transAllPathNodes[iCurrentNodeID].position - transform.position).sqrMagnitude < 0.3f)
				{
					if (mv_transAllPathNodes[iCurrentNodeID].GetComponent<BaseWaypointNode>() != null)
						mv_transAllPathNodes[iCurrentNodeID].BroadcastMessage("mf_ActivateNode", this);

					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// For a root plus four nodes (Length 5), going forward ends when the index reaches 5.
	/// `GoBackwards` flips the step, jumps to index 3 and mirrors the sprite around y; on the way
	/// back it ends at the root (index 0) and jumps to index 2. `StartAgainFromFirst` snaps to node
	/// 1. `DestroyOnLastNode` kills the enemy without player credit.
	/// </summary>
	private void GoToNextNode()
	{
		iCurrentNodeID += iWaypointIncrement;

		if (iCurrentNodeID == mv_transAllPathNodes.Length || (handlingTrajectories == WaypointInteraction.GoBackwards && iCurrentNodeID == 0))
		{ //if we're at the end
			if (handlingTrajectories == WaypointInteraction.DestroyOnLastNode)
			{
				mf_HandleEnemyDeath(false);
			}
			else if (handlingTrajectories == WaypointInteraction.StartAgainFromFirst)
			{
				iCurrentNodeID = 1;
				transform.position = mv_transAllPathNodes[iCurrentNodeID].position;
			}
			else if (handlingTrajectories == WaypointInteraction.GoBackwards)
			{
				iWaypointIncrement *= (-1);
				if (iCurrentNodeID == 0)
					iCurrentNodeID = 2;
				else
					iCurrentNodeID = mv_transAllPathNodes.Length - 2;
                animationComponent.gameObject.transform.Rotate(0, 180, 0);
				direction *= (-1);
			}
		}
		else
		{
			UpdateDirectionValue();
		}
		// Cleared so the next frame checks arrival at the new target node.
		mv_bReachedNextNode = false;
	}

	/// <summary>
	/// Sets the global time scale. `WaitForSeconds` runs on scaled time, so at scale 0.1 the 0.003
	/// s reset takes 0.03 s of real time.
	/// </summary>
	private void mf_SlowdownTime(float fTimeScale)
	{
		Time.timeScale = fTimeScale;
		StartCoroutine("mf_TimeBackToNormal");
	}

	IEnumerator mf_TimeBackToNormal()
	{
		yield return new WaitForSeconds(0.003f);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Logs the method name of each frame on the current call stack between two marker lines.
	/// </summary>
	public static void PrintStack()
	{
		System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
		System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();

		Debug.Log("----------- BEGIN STACK TRACE");
		foreach (System.Diagnostics.StackFrame stackFrame in stackFrames)
		{
			Debug.Log(stackFrame.GetMethod().Name);
		}
		Debug.Log("----------- END STACK TRACE");
	}


	/// <summary>
	/// The Dead guard makes repeat calls no-ops, so a kill is counted once even when both
	/// `DealDamage` and `EndEffectDuration` reach here. Only player kills give an explosion, a
	/// bonus (while the player is alive), a camera shake, score, kill count and shield charge. The
	/// enemy count drops in every case.
	/// </summary>
	public virtual void mf_HandleEnemyDeath(bool bKilledByPlayer = true, arrow hittingArrow = null)
	{
		if (mf_GetEnemyState() == EnemyStates.Dead)
			return;
        ChangeEnemyState(EnemyStates.Dead);
        
		if (bKilledByPlayer)
		{
            if (DieExplosionObject != null)
			{
				Instantiate(DieExplosionObject, transform.position, Quaternion.identity);
            }

			if (!mv_PlayerHit.mf_IsDead()) {
        		mf_SpawnBonus();
			}

			mv_fMovementSpeed = 6f;
		
			Camera.main.GetComponent<CameraUtilities>().mf_TriggerCameraShake(0.5f, 1f);
			mv_globGameManager.mf_AddEnemyScoreToTotal(mv_iScoreOnKill);
			mv_globGameManager.mf_IncrementNumberOfEnemiesKilled();
			mv_globGameManager.mf_ChargeShield();
            if (hittingArrow != null)
            {
                // Places the death-blow particles on the enemy, aligned with the arrow's rotation
                // and turned 90 degrees about y.
                DeathBlowEmitter.transform.position = transform.position;
                DeathBlowEmitter.transform.localRotation = hittingArrow.transform.localRotation;
                DeathBlowEmitter.transform.Rotate(0f, 90f, 0f);
                DeathBlowEmitter.Play();
            }
		}

		//if we are using enemy spawning
		mv_globGameManager.mf_AddNumberOfEnemies(-1);

		// The three-second delay lets the fall and spin from `Update` play before the object is
		// destroyed.
		StartCoroutine("mf_CleanObjects");
	}

	IEnumerator mf_CleanObjects()
	{
		yield return new WaitForSeconds(3.0f);
		Destroy(this.gameObject);
		Destroy(gameobjectPath);
	}

	private void mf_SpawnBonus()
	{
		float randomval = UnityEngine.Random.value;

		for (int i = 0; i < fPercentagesOfBonusAppearing.Length; ++i)
		{
			if (randomval < fPercentagesOfBonusAppearing[i])
			{
                globBonusManager.SpawnBonus(bonusTypesToSpawn[i], transform.position);
				return;
			}
		}
	}

	/// <summary>
	/// The first threshold at or below the current hit points wins. With thresholds {5, 2}, 6 HP
	/// picks the first state, 3 HP the second, and 1 HP none. Thresholds should therefore fall, and
	/// the states array must be at least as long.
	/// </summary>
	protected void mf_CheckHitpointForStateChange()
	{
		for (int i = 0; i < arrayStateChangeHitPoint.Length; ++i)
		{
			if (iHitPoints >= arrayStateChangeHitPoint[i])
			{
				ChangeEnemyState(arrayStatesToChangeToAfterHitpointLoss[i]);
				return;
			}
		}
	}

	private string GetDamageEffectStringFromDamageType(arrow.ArrowDamageEffect arrowDamageType)
	{
		switch (arrowDamageType)
		{
			case arrow.ArrowDamageEffect.StandardDamage:
				return strArrowDamageEffectName[0];
			case arrow.ArrowDamageEffect.IceDamage:
				return strArrowDamageEffectName[1];
			case arrow.ArrowDamageEffect.FireDamage:
				return strArrowDamageEffectName[2];
			case arrow.ArrowDamageEffect.ElectricDamage:
				return strArrowDamageEffectName[3];
			default:
				return strArrowDamageEffectName [0];
		}
	}

    /// <summary>
    /// Always returns true. For a transferred effect, the hit shows its effect and death waits for
    /// `EndEffectDuration`; otherwise, zero or fewer hit points kill at once. Threshold state
    /// changes run only when no immediate kill happened. Playing the hit sound requires an
    /// `AudioSource` on this object.
    /// </summary>
    public bool DealDamage(int iDamageDealt, arrow.ArrowDamageEffect arrowDamageType, bool bTransfersEffect, arrow hittingArrow = null)
	{
		iHitPoints -= iDamageDealt;
        // Only an arrow's own hit is passed on, so a passed-on hit does not bounce back.
        if (hittingArrow != null)
            mv_LastArrowEffectType = arrowDamageType;

		if (bTransfersEffect)
		{
			if (damageEffect != null)
			{
				damageEffect.active = true;
				damageEffect.GetComponent<tk2dAnimatedSprite>().Play(GetDamageEffectStringFromDamageType(arrowDamageType));
			}
			StartCoroutine(EndEffectDuration());
		}

		if (!bTransfersEffect && iHitPoints <= 0)
		{ //0 hp, destroy enemy
			mf_HandleEnemyDeath(true, hittingArrow);
		}
		else if(bChangesStateWhenHit)
		{
			mf_CheckHitpointForStateChange();
		}

		if (mv_CanPlaySounds) {
			GetComponent<AudioSource>().Play();
		}
		mf_TriggerColorWhenHit();
		return true;
	}

	//to be overidden by boss scripts / any subclasses / enemy scripts that might need to use a method that affects their color
	public virtual void mf_TriggerColorWhenHit()
	{
	}

	/// <summary>
	/// Resets the sprite tint to white 0.9 s after it starts; subclasses start it from their color
	/// hooks.
	/// </summary>
	public virtual IEnumerator mf_ReturnToOriginalColor()
	{
		yield return new WaitForSeconds(0.9f);
		
		// Reset back to the normal color.
		Color originalColor = new Color(1, 1, 1, 1);
        animationComponent.GetComponent<tk2dAnimatedSprite>().color = originalColor;
	}

	/// <summary>
	/// Runs only for hits with `bTransfersEffect` set. It hides the effect after
	/// `fDamageEffectDuration`, then chains electricity, then applies any kill that was deferred.
	/// </summary>
	private IEnumerator EndEffectDuration()
	{
		yield return new WaitForSeconds(fDamageEffectDuration);
		if (damageEffect != null)
			damageEffect.active = false;
        // An electric arrow's hit passes one electric damage to the nearest tagged neighbour
        // when its effect ends, once.
        if (mv_LastArrowEffectType == arrow.ArrowDamageEffect.ElectricDamage)
        {
            // Reset before transferring, so the chain fires once per electric arrow hit.
            mv_LastArrowEffectType = arrow.ArrowDamageEffect.StandardDamage;
            mf_TransferEffectToEnemy();
        }

        if (iHitPoints <= 0)
        {
            mf_HandleEnemyDeath(true);
        }
	}


	public virtual void TriggerAttack()
	{
		
	}

	/// <summary>
	/// Called by `HitableRegion` when an Arrow-tagged object enters one of this enemy's regions.
	/// This version does nothing.
	/// </summary>
	public virtual void EnemyWeaponHitRegion(HitableRegion.RegionType hitableRegionType, GameObject arrowObject)
	{
		
	}

	/// <summary>
	/// Receives the frame's `eventInt` from the "updateProtectionRegions" animation event.
	/// </summary>
	protected virtual void mf_UpdateProtectionRegions(int iFrameNumber)
	{}



	#region EffectMethods
	/// <summary>
	/// Linear scan over objects tagged "Enemy", skipping this one. Squared distances keep the same
	/// order without square roots. Returns null when no other tagged object exists.
	/// </summary>
	GameObject GetNearestTaggedObject()
	{
		float fClosestDistance = float.PositiveInfinity;
		GameObject[] gameobjCandidates = GameObject.FindGameObjectsWithTag(strTagEffectTransferable);
		GameObject gameobjResult = null;
		
		foreach (GameObject gameobjectCandidate in gameobjCandidates)
		{
			float fDistanceSqr = (gameobjectCandidate.transform.position - transform.position).sqrMagnitude;
			
			if (fDistanceSqr < fClosestDistance && gameobjectCandidate != this.gameObject)
			{
				gameobjResult = gameobjectCandidate;
				fClosestDistance = fDistanceSqr;
			}
		}		
		
		return gameobjResult;
	}

	/// <summary>
	/// The neighbour takes one electric damage with no arrow, so it shows the effect and can die
	/// when its own effect ends. Because it records no arrow type, it does not pass the chain on.
	/// Returns false if there is no neighbour, or if the nearest tagged object has no
	/// `EnemyScript`.
	/// </summary>
	protected virtual bool mf_TransferEffectToEnemy() {
        GameObject gameobjNearestTransferrable = GetNearestTaggedObject();
		if (gameobjNearestTransferrable != null)
		{
			EnemyScript enemyNearest = gameobjNearestTransferrable.GetComponent<EnemyScript>();

			if (enemyNearest)
			{
				mf_InstantiateArcEffectTransffer(enemyNearest);
				enemyNearest.DealDamage(1, arrow.ArrowDamageEffect.ElectricDamage, true);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Centers the arc between the two enemies, rotated about z by the angle from +x plus 90. A
	/// neighbour directly to the right gives 0, so the rotation is 90. `Vector3.Angle` is unsigned,
	/// so neighbours mirrored above and below get the same rotation.
	/// </summary>
	void mf_InstantiateArcEffectTransffer(EnemyScript enemy)
	{
		if (transferGameObject != null)
		{
			Vector3 midPosition = (enemy.transform.position + transform.position) * 0.5f;
			float fAngle = Vector3.Angle(Vector3.right, enemy.transform.position - transform.position);

			Instantiate(transferGameObject, midPosition, Quaternion.AngleAxis(fAngle + 90, Vector3.forward));

		}
	}

	#endregion EffectMethods

	public bool mf_HasHitableZones() {
		return mv_bHasHitableZones;
	}

	/// <summary>
	/// An explosion counts as a player kill, but no arrow is passed, so no death-blow particles
	/// play.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{ 
		if (other.gameObject.tag == "ExplosionAreaOfEffect")
		{
			mf_HandleEnemyDeath();
		}
	}


	/// <summary>
	/// Copies the manager's current modulator into this enemy. With a positive duration, it
	/// schedules the by-name coroutine that later resets the manager to 1.
	/// </summary>
	public void mf_StartTimeDialation(float fDialationPercentage, float fTimeToDialate = 0.0f)
	{
		if (mv_globGameManager != null)
		{
			mv_fTimeDialation = mv_globGameManager.mf_GetSpeedModulator();

			if (fTimeToDialate > 0.0f)
			{
				StartCoroutine("mf_EndTimeDialation", fTimeToDialate);
			}
				
		}
	}
	
	/// <summary>
	/// Resets the game manager's shared modulator, not just this enemy's cached copy.
	/// </summary>
	private IEnumerator mf_EndTimeDialation(float fTimeToDialate = 0.0f)
	{
		yield return new WaitForSeconds(fTimeToDialate);

		if (mv_globGameManager != null)
		{
			mv_globGameManager.mf_SetSpeedModulator (1.0f);
			mv_fTimeDialation = mv_globGameManager.mf_GetSpeedModulator();
		}
	}


	/// <summary>
	/// Refreshes only the cached value, without changing the game manager.
	/// </summary>
	public void mf_EndTimeDialation()
	{

		if (mv_globGameManager != null)
		{
			mv_fTimeDialation = mv_globGameManager.mf_GetSpeedModulator();
		}
	}
	
}
