/*
 * Drives a fired arrow. Start applies an initial force and sets up timers, then Update moves the
 * arrow in one of three ways: along a waypoint path spawned when it touches ground, homing on the
 * nearest Enemy-tagged object, or in free flight while pointing along its velocity. Single-target
 * hits come from triggers, the transmission zone or proximity scans, and go through HitEnemi,
 * which counts down the remaining hits. Area-of-effect arrows instead damage every tagged object
 * in range when they detonate. Proximity arrows delay their destruction until an animation event
 * and a coroutine wait have passed.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class arrow : MonoBehaviour {

	public enum ArrowDamageEffect {
		StandardDamage,
		IceDamage,
		FireDamage,
		ElectricDamage
	};

	public bool bIsProximityArrow;
	public string strProximityDetectedAnimation;
	public string strProximityLeavingAnimation;
	/// <summary>
	/// Compared against the squared planar distance to the nearest enemy, so a value of 4 triggers
	/// within 2 units.
	/// </summary>
	public float fEnemyDetectionDistance;
	Transform target;
	bool bIsCloseToEnemy;
	/// <summary>
	/// Set when the hit animation starts and never cleared in this class, so from then on the
	/// leaving animation is not played over it.
	/// </summary>
	bool bLockedBecauseHitEnemyPlaying;

	public float fWaitSecondsProximityHitTarget = 1f;
	public bool bHitOnProximityDetection;
	public string strAnimationWhenHittingEnemy;
	tk2dAnimatedSprite animationComponent;

	public GameObject gameobjectPath;
	Transform[] mv_transAllPathNodes;
	bool bUsingWaypointPath;
	/// <summary>
	/// Index into mv_transAllPathNodes. It starts at 1 because GetComponentsInChildren also returns
	/// the path root's own transform at index 0.
	/// </summary>
	int iCurrentNodeID = 1;
	public GameObject dragPart;
	public GameObject centerofMass;
	bool bAlreadyPlayedAnimation;
	/// <summary>
	/// Time.time at Start, used to measure the initial inactivity window.
	/// </summary>
	float fTimeWhenArrowWasCreated;

	public GameObject ArrowExplosion;

	public float fInactivityDurationAtStart;
	public bool bPlayAnimationWhenBecomingActive;
	public string strActivationAnimation;
	public string strArrowActivatedAnimation;
	public bool bIsInactive;
	public bool bIsAreaOfEffect;
	public tk2dTextMesh GUIDetonationTimer;

	string strTagHittableByArrow = "Enemy";
	public int iDamageValue = 1;

	public Vector3 initialForce = new Vector3 (20000, 0, 0);
	float fEpsilon = 0.0001f;
	public Vector2 direction  = new Vector2 (-1,0);
    public float mv_fMovementSpeed = 2.0f;
	/// <summary>
	/// Remaining hits: each dealt effect decrements it, and at zero the arrow is destroyed or
	/// deactivated.
	/// </summary>
	public int iCanHitNumberOfEnemies = 1;
	public float fAreaOfEffectDistance = 5f;

	public float fTimeToDetonation = 2f;

	public bool bIsSeekerArrow;
	Transform seekerTarget;

	public ArrowDamageEffect DamageEffect;
	public bool bTransfersEffect;
	public float fTransferDistance;
	public GameObject transferGameObject;

	// Use this for initialization
	void Start () {
		animationComponent = GetComponent<tk2dAnimatedSprite>();
		animationComponent.animationEventDelegate += ArrowAnimationEventTrigger;
		rigidbody.AddRelativeForce(initialForce);
		
		fTimeWhenArrowWasCreated = Time.time;
		// A positive inactivity duration starts the arrow disabled, and Update re-enables it once
		// that time has passed.
		if (fInactivityDurationAtStart > fEpsilon) {
			bIsInactive = true;
		}

		// Only area-of-effect arrows show the countdown. Other arrows hide the timer object, so
		// GUIDetonationTimer must be assigned either way.
		if (bIsAreaOfEffect) {
			GUIDetonationTimer.text = fTimeToDetonation.ToString();
			GUIDetonationTimer.Commit();
		}
		else {
			GUIDetonationTimer.active = false;	
		}

		if (bIsSeekerArrow) {
			seekerTarget = GetNearestTaggedObject();
			// Seekers fly at a fixed speed that overrides the inspector value.
			mv_fMovementSpeed = 10f;
		}
	}
	
	void Update () {
		// Becomes active once fInactivityDurationAtStart seconds have passed since Start; a proximity
		// arrow made inactive by its last hit stays inactive.
		if (bIsInactive && iCanHitNumberOfEnemies > 0 && Time.time-fTimeWhenArrowWasCreated > fInactivityDurationAtStart) {
				//activate weapon
			if (!bAlreadyPlayedAnimation && bPlayAnimationWhenBecomingActive) {
				animationComponent.Play(strActivationAnimation);
				bAlreadyPlayedAnimation = true;
			}
			bIsInactive = false;
		}

		// The countdown subtracts frame time and detonates on the frame it reaches zero; for
		// example, 2 seconds at 60 frames per second takes about 120 frames. Detonation destroys
		// the arrow.
		if (bIsAreaOfEffect) {
			if (fTimeToDetonation > 0.0f) {
				fTimeToDetonation -= Time.deltaTime;
				GUIDetonationTimer.text = "" + fTimeToDetonation;
				GUIDetonationTimer.Commit();
			}
			if (fTimeToDetonation <= 0.0f) {
				mf_DetonateAreaOfEffect();
			}
		}

		if (bIsProximityArrow && !bIsInactive) {
			ScanForTarget();
		}

		// Path mode clears gravity and velocity on all three bodies every frame, so the arrow
		// moves only by Translate along its local x axis, which LookAt plus the -90 degree yaw
		// turns toward the next node.
		if (bUsingWaypointPath) {
			centerofMass.rigidbody.useGravity =false;
			dragPart.rigidbody.useGravity = false;
			centerofMass.rigidbody.velocity = Vector3.zero;
			dragPart.rigidbody.velocity = Vector3.zero;

			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
			transform.Translate(1*Time.deltaTime * mv_fMovementSpeed, 0,0);

			// Within the node radius the index advances, and direction is recomputed from the
			// previous node to the new one before the arrow is re-aimed.
			if (iCurrentNodeID < mv_transAllPathNodes.Length && mf_ReachedNextNode()) {
				iCurrentNodeID++;
				if (iCurrentNodeID < mv_transAllPathNodes.Length) {
					direction = mv_transAllPathNodes[iCurrentNodeID].position - mv_transAllPathNodes[iCurrentNodeID-1].position;
					transform.LookAt(transform.position + new Vector3(direction.x,direction.y,0));
					transform.Rotate(0,-90,0);
					direction.Normalize();
					direction *= mv_fMovementSpeed;
				}
			}
			else if (iCurrentNodeID >= mv_transAllPathNodes.Length) {//arrived to final node
				Vector3 forceToApply = new Vector3(5000,0,0);//because the origin of the arrow is behind the tip, when the arrow starts to fall down because of gravity it rotates again.
				bUsingWaypointPath = false;

				centerofMass.rigidbody.useGravity = true;
				dragPart.rigidbody.useGravity = true;
				rigidbody.useGravity = true;
				rigidbody.AddRelativeForce(forceToApply);
				Destroy(gameobjectPath);
			}
		}
		else if (bIsSeekerArrow) {
			// Without a target, gravity is switched off and a new target is searched for each
			// frame, while the arrow keeps whatever velocity it has.
			if (seekerTarget == null) {
				centerofMass.rigidbody.useGravity =false;
				dragPart.rigidbody.useGravity = false;
				rigidbody.useGravity = false;
				seekerTarget = mf_ScanForSeekerTarget();
			}
			else {
				// With a target, physics velocities are zeroed and the arrow translates along its
				// local x axis after aiming at the target's position flattened to z = 0.
				centerofMass.rigidbody.useGravity =false;
				dragPart.rigidbody.useGravity = false;
				centerofMass.rigidbody.velocity = Vector3.zero;
				dragPart.rigidbody.velocity = Vector3.zero;
				
				rigidbody.useGravity = false;
				rigidbody.velocity = Vector3.zero;
				transform.Translate(1*Time.deltaTime * mv_fMovementSpeed, 0,0);
				transform.LookAt(new Vector3(seekerTarget.transform.position.x,seekerTarget.transform.position.y,0));
				transform.Rotate(0,-90,0);
				direction.Normalize();
				direction *= mv_fMovementSpeed;
			}
		}
		else {
			if (fEnemyDetectionDistance <= fEpsilon) {
				ScanForTarget();
			}
			
			// In free flight the arrow is aimed along its current velocity, and the -90 degree yaw
			// maps the LookAt forward axis onto the arrow's x axis.
			transform.LookAt(transform.position + rigidbody.velocity * Time.deltaTime);
			transform.Rotate(0,-90,0);
		}

	}

	void OnTriggerEnter(Collider other) {
		if (!bIsInactive) {
			// Inactive arrows ignore enemies but still react to enemy weapons and to the ground.
			if (other.tag == strTagHittableByArrow) {
				if (!bIsAreaOfEffect) {//normal hit
					// An enemy with hitable zones is hit only through its HitableRegion zones.
					if (!other.GetComponent<EnemyScript>().mf_HasHitableZones())
						HitEnemi(other.gameObject);
				}
				else{//Area of effect arrow
					mf_DetonateAreaOfEffect();
				}

			}
		}
		// Enemy weapons are told about the hit through SendMessage, and a missing receiver is not
		// an error.
		if (other.tag == "EnemyWeapon") {
			other.SendMessage("mf_HitByArrow", this, SendMessageOptions.DontRequireReceiver);
		}
		// Touching the ground starts path following when a path prefab is assigned.
		if (other.tag == "Ground") {
			ActivatePath();
		}
	}

	//Activates the effect on a single enemy. Returns true if the effect was dealt
	//Returns false if the arrow power is exhausted.
	public bool HitEnemi(GameObject enemy){

		EnemyScript scriptEnemyHit = enemy.GetComponent<EnemyScript>();
		// The enemy decides whether the effect lands; a false result consumes no hit.
		bool bEffectWasDealt = scriptEnemyHit.DealDamage(iDamageValue, DamageEffect, bTransfersEffect,this);
		// The transfer effect is placed midway between arrow and enemy and rotated to span the
		// line between them, and it is spawned whether or not the effect landed. For an enemy
		// directly to the right the angle is 0 and the effect is rotated 90 degrees.
		Vector3 location = (enemy.transform.position + transform.position)*0.5f;
		float fAngle = Vector3.Angle(Vector3.right, enemy.transform.position - transform.position);
		if (transferGameObject != null) {
			Instantiate(transferGameObject,location,Quaternion.AngleAxis(fAngle+90f,Vector3.forward));
		}

		if (bEffectWasDealt) {
			--iCanHitNumberOfEnemies;

			// Proximity arrows are not destroyed here: they go inactive at zero hits and play the
			// hit animation, whose arrowHitEnemy frame event later runs ProximityArrowHitTarget.
			if (bIsProximityArrow){
				if (iCanHitNumberOfEnemies == 0) {
					bIsInactive = true;
				}
				bLockedBecauseHitEnemyPlaying = true;
				animationComponent.Play(strAnimationWhenHittingEnemy);
			}
			else {
				// Other arrows explode and are destroyed on their last hit, along with any spawned
				// path.
				if (iCanHitNumberOfEnemies == 0) {
					TriggerArrowExplosionAnimation();
					Destroy(gameobjectPath);
					Destroy(gameObject);
				}
			}
			return true;
		}
		else if (bTransfersEffect) {
			return false;//wasn`t because the arrow has exhausted it`s power
		}
		else {
			return false;
		}
	}

	void ScanForTarget(){

		// Only the single nearest enemy is considered. Entering range plays the detected animation
		// and may hit at once, while leaving range plays the leaving animation unless a hit
		// animation holds the lock.
		target = GetNearestTaggedObject();
		if (target!=null) {
			if(((Vector2)(target.position - transform.position)).sqrMagnitude < fEnemyDetectionDistance){
				animationComponent.Play(strProximityDetectedAnimation);
				bIsCloseToEnemy = true;

				if (bHitOnProximityDetection) {
					HitEnemi(target.gameObject);
				}
			}
			else if (bIsCloseToEnemy) {
				if (!bLockedBecauseHitEnemyPlaying) {
					animationComponent.Play(strProximityLeavingAnimation);
				}
				bIsCloseToEnemy = false;
			}	

		}
		else {
			if (!bLockedBecauseHitEnemyPlaying) {
				animationComponent.Play(strProximityLeavingAnimation);
			}
			bIsCloseToEnemy = false;
		}
	}

	Transform GetNearestTaggedObject()
	{
		// Scans squared distances one by one and returns null when no object carries the tag.
		float distance = Mathf.Infinity;
		GameObject[] allWithTag = GameObject.FindGameObjectsWithTag(strTagHittableByArrow);
		Transform nearest = null;
		
		foreach(GameObject go in allWithTag) {
			Vector3 diff = go.transform.position - transform.position;
			float curDistance = diff.sqrMagnitude;
			if (curDistance < distance)
			{
				nearest = go.transform;
				distance = curDistance;
			}
		}
		return nearest;
	}

	List<GameObject> GetListClosestTaggedObject(float fDistance){
		
		GameObject[] allWithTag = GameObject.FindGameObjectsWithTag(strTagHittableByArrow);
		List<GameObject> theList = new List<GameObject>();
		// The radius is squared once so it can be compared with squared distances; a radius of 5
		// accepts objects under 25 squared units away, with the boundary excluded.
		float fDistanceSquared = fDistance * fDistance;
		
		foreach(GameObject go in allWithTag) {
			Vector3 diff = go.transform.position - transform.position;
			float curDistance = diff.sqrMagnitude;
			if (curDistance < fDistanceSquared)
			{
				theList.Add(go);
			}
		}
		return theList;
	}

	void ActivatePath(){

		if (!bUsingWaypointPath && gameobjectPath!= null) {//Instantiates only the first time, bUsingWaypointPath is only set to true on the second time
			iCurrentNodeID = 1;
			// The field is replaced by the spawned instance, so later Destroy calls remove the
			// instance and not the prefab.
			gameobjectPath = (GameObject)Instantiate(gameobjectPath);
			gameobjectPath.transform.position = transform.position;//instantiating at 0,0 is messing things up

			// Path speed keeps the arrow's current speed magnitude.
			mv_fMovementSpeed = Mathf.Sqrt(rigidbody.velocity.sqrMagnitude);
			mv_transAllPathNodes = gameobjectPath.GetComponentsInChildren<Transform>();
			transform.position = mv_transAllPathNodes[iCurrentNodeID].position;// this will fix the origin of the arrow when it touchs the ground. As a result it`ll turn around the centermost point on the arrow

			// The path needs at least three transforms, the root plus two nodes, because node 2 is
			// read here.
			direction = mv_transAllPathNodes[iCurrentNodeID+1].position - mv_transAllPathNodes[iCurrentNodeID].position;

			bUsingWaypointPath = true;
		}
	}

	bool mf_ReachedNextNode()
	{
		// A node counts as reached within a squared distance of 0.3, about 0.55 units.
		if ((mv_transAllPathNodes [iCurrentNodeID].position - transform.position).sqrMagnitude < 0.3f) {
			return true;}
		else{
			return false;
		}
	}

	void TriggerArrowExplosionAnimation() {
		Instantiate(ArrowExplosion,transform.position,Quaternion.identity);
	}

	void ArrowAnimationEventTrigger(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		// Animation frame events trigger the proximity hit follow-up and the switch to the
		// activated animation.
		if (frame.eventInfo == "arrowHitEnemy"){
			StartCoroutine(ProximityArrowHitTarget());
		}
		else if (frame.eventInfo == "activateArrow") {
			animationComponent.Play(strArrowActivatedAnimation);
		}
	}

	/// <summary>
	/// After the delay the arrow is destroyed only if it has no hits left; otherwise it stays
	/// active for further hits.
	/// </summary>
	IEnumerator ProximityArrowHitTarget() {
		yield return new WaitForSeconds(fWaitSecondsProximityHitTarget);
		if (iCanHitNumberOfEnemies == 0) {
			TriggerArrowExplosionAnimation();
			if (bUsingWaypointPath)
				Destroy(gameobjectPath);
			Destroy(gameObject);
		}
	}

	public void mf_DetonateAreaOfEffect(bool bDetonatedByCarrier = false) {
		// Every enemy in range is damaged regardless of what DealDamage returns, then the arrow
		// explodes and is destroyed.
		List<GameObject> listOfGameObjectsInArea = GetListClosestTaggedObject(fAreaOfEffectDistance);
		foreach(GameObject go in listOfGameObjectsInArea) {
			EnemyScript enemyScript = go.GetComponent<EnemyScript>();
			enemyScript.DealDamage(iDamageValue,DamageEffect,bTransfersEffect,this);
		}
		
		TriggerArrowExplosionAnimation();
		if (bUsingWaypointPath)
			Destroy(gameobjectPath);
		Destroy(gameObject);
	}

	/// <summary>
	/// An enemy entering the transmission zone is hit while the arrow transfers its effect and can
	/// still hit.
	/// </summary>
	public void EnemyInsideTransmissionEffectZone(GameObject enemy) {
		if (bTransfersEffect && iCanHitNumberOfEnemies > 0) {
			HitEnemi(enemy);
		}
	}

	Transform mf_ScanForSeekerTarget() {
		return GetNearestTaggedObject();
	}
}
