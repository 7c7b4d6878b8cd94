/*
 * Checks each enemy kind and the shared EnemyScript state rules by spawning prefabs by hand and
 * running frames and seconds through EngineHost. The constructor, run by xUnit for each test,
 * starts the "script" level, collects the prefabs by name from the level script's NodeSpawnEnemy
 * nodes and only then deactivates it. The tests then spawn with mf_Spawn, drop arrows with
 * mf_Shoot or bombs with mf_Bomb, and read hit points, states, clips, colours and speeds. mf_Speed
 * and mf_Shake advance time themselves, so each call measures the next stretch of play.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using EnemyStates = EnemyScript.EnemyStates;

// The level script's enemy prefabs, spawned by hand (as the spawners do) with the script stopped.
public class EnemyTests : GameTest
{
	/// <summary>
	/// Keyed by the spawned prefab's name; if several nodes spawn prefabs of one name, the last one
	/// found wins.
	/// </summary>
	readonly Dictionary<string, GameObject> mv_Prefabs = new Dictionary<string, GameObject>();
	readonly Shoot mv_Player;

	public EnemyTests()
	{
		mf_Start(strLevel: "script");
		GameObject gameobjScript = mf_Named("LevelScript");
		foreach (NodeSpawnEnemy node in gameobjScript.GetComponentsInChildren<NodeSpawnEnemy>())
			mv_Prefabs[node.EnemyToSpawn.name] = node.EnemyToSpawn;
		gameobjScript.SetActive(false);
		mv_Player = mf_Find<Shoot>("Player");
	}

	// fHeight -4 puts a ground enemy at the player's height.
	T mf_Spawn<T>(string strKind, float fX, float fHeight = 0f) where T : EnemyScript
	{
		T enemy = ((GameObject)Object.Instantiate(mv_Prefabs[strKind])).GetComponent<T>();
		// Initialises at the given height and the prefab's walking speed; x is set afterwards, y
		// stays where initialisation put it and z becomes 0.
		enemy.mf_InitializeEnemy(fHeight, enemy.fWalkMovementSpeed);
		enemy.transform.position = new Vector3(fX, enemy.transform.position.y, 0f);
		return enemy;
	}

	GameObject mf_Shoot(Vector3 vec3Position)
	{
		// No tap and no flight: a copy of the equipped arrow appears right at the point, so a
		// target there is struck without the arrow travelling.
		return (GameObject)Object.Instantiate(mv_Player.mv_EquippedArrow, vec3Position, Quaternion.identity);
	}

	/// <summary>
	/// Speed to the left in units per second over the next 0.2 s: moving from x 6 to x 5 gives (6 -
	/// 5) / 0.2 = 5.
	/// </summary>
	static float mf_Speed(EnemyScript enemy)
	{
		float fX = enemy.transform.position.x;
		EngineHost.RunSeconds(0.2f);
		return (fX - enemy.transform.position.x) / 0.2f;
	}

	static int mf_Arrows()
	{
		return GameObject.FindGameObjectsWithTag("Arrow").Length;
	}

	// The camera's widest shake from its rest point over the frames.
	static float mf_Shake(int iFrames)
	{
		float fMax = 0f;
		for (int i = 0; i < iFrames; ++i)
		{
			EngineHost.RunFrame();
			// Distance of the main camera from (0, 0, -10), taken as its rest point.
			fMax = Mathf.Max(fMax, (Camera.main.transform.position - new Vector3(0f, 0f, -10f)).magnitude);
		}
		return fMax;
	}

	Bomb mf_Bomb()
	{
		// The rabbit's own projectile, placed on the player so it goes off at once.
		GameObject gameobjBomb = mv_Prefabs["GangsterRabbit"].GetComponent<EnemyGangsterRabbit>().bulletObject;
		return ((GameObject)Object.Instantiate(gameobjBomb, mv_Player.transform.position, Quaternion.identity)).GetComponent<Bomb>();
	}

	[Fact]
	public void BullShakesSwitchesHeadsTintsAndTramples()
	{
		EnemyBull bull = mf_Spawn<EnemyBull>("Bull", -1.6f, -4f);
		Assert.True(mf_Shake(2) > 0f);
		HashSet<string> setHeads = new HashSet<string>();
		for (int i = 0; i < 60; ++i)
		{
			EngineHost.RunFrame();
			// Over 60 frames the bull's animation must show exactly two clip names.
			setHeads.Add(bull.animationComponent.CurrentClip.name);
		}
		Assert.Equal(2, setHeads.Count);
		// Trampled: hurt, and a tap fires nothing (an arrow would kill the bull at the bow).
		Assert.Equal(4, mv_Player.iHitPoints);
		Program.mf_Run("tap 900 500");
		Assert.Equal(EnemyStates.Walking, bull.mf_GetEnemyState());
		mf_Shoot(bull.transform.position);
		EngineHost.RunFrame();
		// The arrow dropped on the bull tints its body red in the next frame; a second later the
		// tint is white again.
		Assert.Equal(new Color(1, 0, 0, 1), bull.SpriteBullBody.color);
		Program.mf_Run("tap 900 500");
		Assert.Equal(1, mf_Arrows());
		EngineHost.RunSeconds(1f);
		Assert.Equal(new Color(1, 1, 1, 1), bull.animationComponent.color);
		// The dead bull fell out of the player uncounted once; a second one blocks, then leaves.
		EnemyBull bullTwo = mf_Spawn<EnemyBull>("Bull", -4.4f, -4f);
		EngineHost.RunSeconds(0.3f);
		Program.mf_Run("tap 900 500");
		Assert.Equal(EnemyStates.Walking, bullTwo.mf_GetEnemyState());
		EngineHost.RunSeconds(1f);
		Program.mf_Run("tap 900 500");
		Assert.Equal(2, mf_Arrows());
	}

	[Fact]
	public void CarapassDogCountsOnlyItsVulnerableZoneAndCharges()
	{
		EnemyCarapassDog dog = mf_Spawn<EnemyCarapassDog>("CarapassDog", 0f);
		EngineHost.RunFrames(3);
		Vector3 vec3Zone = dog.VulnerableRegionTransform.localPosition;
		// Precision 3 rounds both to three decimals: after three frames the zone's local x must be
		// 0.400, and five frames later it must have moved.
		Assert.Equal(0.4f, vec3Zone.x, 3);
		EngineHost.RunFrames(5);
		Assert.NotEqual(vec3Zone, dog.VulnerableRegionTransform.localPosition);
		// Through the shell and on through the vulnerable zone: one arrow, no hit.
		mf_Shoot(dog.ProtectedRegionTransform.position);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(1, dog.iHitPoints);
		// Placed on the zone itself, the arrow takes the last hit point within one frame.
		mf_Shoot(dog.VulnerableRegionTransform.position);
		EngineHost.RunFrame();
		Assert.Equal(0, dog.iHitPoints);
		EnemyCarapassDog dogTwo = mf_Spawn<EnemyCarapassDog>("CarapassDog", 9f, -4f);
		EngineHost.RunSeconds(0.8f);
		// The second dog, on the ground at x 9, charges within 0.8 s at 5 units per second
		// (precision 1 lets 5.04 pass, not 5.06), and 2.2 s later the player is at 4 hit points.
		Assert.Equal(EnemyStates.Attacking, dogTwo.mf_GetEnemyState());
		Assert.Equal(5f, mf_Speed(dogTwo), 1);
		EngineHost.RunSeconds(2.2f);
		Assert.Equal(4, mv_Player.iHitPoints);
	}

	[Fact]
	public void GangsterRabbitStopsShootsThreeBombsAndWalksOn()
	{
		EnemyGangsterRabbit rabbit = mf_Spawn<EnemyGangsterRabbit>("GangsterRabbit", 9f);
		EngineHost.RunSeconds(0.6f);
		// Between 0.6 and 0.7 s the rabbit stands still with its shoot effect on; by 1 s three
		// enemy weapons exist, the effect is off and it walks on at 3 units per second.
		float fX = rabbit.transform.position.x;
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(fX, rabbit.transform.position.x);
		Assert.True(rabbit.shootEffect.gameObject.activeSelf);
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("EnemyWeapon").Length);
		Assert.False(rabbit.shootEffect.gameObject.activeSelf);
		Assert.Equal(3f, mf_Speed(rabbit), 1);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(2, mv_Player.iHitPoints);
	}

	[Fact]
	public void HammerMouseHitsTheShieldOrTheGroundedPlayer()
	{
		mf_Spawn<EnemyHammerMouse>("HammerMouse", 9f);
		EngineHost.RunSeconds(0.74f);
		Assert.True(mf_Shake(1) > 0f);
		Assert.Equal(4, mv_Player.iHitPoints);
		// Raised to y 0 the player is not hurt for 2 s; back on the ground at y -3.5 behind a
		// raised shield, the blow lands on the shield, which plays ShieldHitOne.
		mv_Player.transform.position = new Vector3(-6f, 0f, 0f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(4, mv_Player.iHitPoints);
		mv_Player.transform.position = new Vector3(-6f, -3.5f, 0f);
		mv_Player.mf_RaiseShield();
		EngineHost.RunSeconds(2f);
		Assert.Equal(4, mv_Player.iHitPoints);
		Assert.Equal("ShieldHitOne", mf_Named("ShieldGround").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
	}

	[Fact]
	public void InflatedFishSlidesOnTheGroundAndTramples()
	{
		EnemyInflatedFish fish = mf_Spawn<EnemyInflatedFish>("InflatedFish", 0f);
		EngineHost.RunSeconds(1.3f);
		// After 1.3 s the fish slides with gravity off at exactly (-10, 0, 0).
		Assert.False(fish.rigidbody.useGravity);
		Assert.Equal(new Vector3(-10f, 0f, 0f), fish.rigidbody.velocity);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(4, mv_Player.iHitPoints);
	}

	[Fact]
	public void RocketFishMorphsIntoAWorkingInflatedFish()
	{
		EnemyRocketFish rocketFish = mf_Spawn<EnemyRocketFish>("RocketFish", 0f);
		Vector3 vec3Position = rocketFish.transform.position;
		mf_Shoot(vec3Position);
		EngineHost.RunFrame();
		// Shot, the rocket fish is gone within one frame and a MorphedRocketFish copy stands
		// within 0.1 of its place; shooting that copy brings the score to 1.
		Assert.True(rocketFish == null);
		GameObject gameobjMorph = mf_Named("MorphedRocketFish(Clone)");
		Assert.True((gameobjMorph.transform.position - vec3Position).magnitude < 0.1f);
		mf_Shoot(gameobjMorph.transform.position);
		EngineHost.RunFrame();
		Assert.Equal(1, mf_Find<GameManager>("GameManager").mf_GetCurrentScore());
	}

	[Fact]
	public void YellowBirdDropsItsSwungRockOverThePlayer()
	{
		EnemyYellowBird bird = mf_Spawn<EnemyYellowBird>("YellowBird", 9f);
		EnemyYellowBird birdLow = mf_Spawn<EnemyYellowBird>("YellowBird", 9f, -4.5f);
		EngineHost.RunSeconds(6.5f);
		Assert.Null(bird.mv_BirdRock.transform.parent);
		// Precision 0 rounds to whole numbers, so an x of -6.4 passes and -6.6 fails; the dropped
		// rock must be detached, turned a right angle from the x axis and below y -2.
		Assert.Equal(90f, Vector3.Angle(bird.mv_BirdRock.transform.right, Vector3.right), 0);
		Assert.Equal(-6f, bird.mv_BirdRock.transform.position.x, 0);
		Assert.True(bird.mv_BirdRock.transform.position.y < -2f);
		// Spawned low: rock kept, unturned; dead at its path's end, both colliders off.
		Assert.Equal(birdLow.transform, birdLow.mv_BirdRock.transform.parent);
		Assert.Equal(new Vector3(0f, -0.6f, 0f), birdLow.mv_BirdRock.transform.localPosition);
		Assert.Equal(EnemyStates.Dead, birdLow.mf_GetEnemyState());
		Assert.False(birdLow.collider.enabled || birdLow.mv_BirdRock.collider.enabled);
	}

	[Fact]
	public void ExplosiveChickenDiesOnceAndItsDynamiteKillsAround()
	{
		EnemyExplosiveChicken chicken = mf_Spawn<EnemyExplosiveChicken>("ExplosiveChicken", 0f);
		EnemyScript mouse = mf_Spawn<EnemyScript>("HammerMouse", 2f);
		// The dynamite is an arrow carried as a child of the chicken.
		arrow dynamite = chicken.GetComponentInChildren<arrow>();
		mf_Shoot(chicken.transform.position);
		EngineHost.RunFrame();
		GameManager gameManager = mf_Find<GameManager>("GameManager");
		// One shot kills the chicken and, through the dynamite, the mouse 2 units away: two kills,
		// the enemy count at -2 and the dynamite gone; the chicken object lasts until about 3.1 s.
		Assert.Equal(2, gameManager.mf_GetNumberOfEnemiesKilled());
		Assert.Equal(-2, gameManager.mf_GetNumberOfEnemies());
		Assert.Equal(EnemyStates.Dead, mouse.mf_GetEnemyState());
		Assert.True(dynamite == null);
		EngineHost.RunSeconds(3.1f);
		Assert.True(chicken == null);
	}

	[Fact]
	public void StatesOnHitPointsTimedStatesSpeedsTeleportAndDilation()
	{
		EnemyScript prefab = mv_Prefabs["GangsterRabbit"].GetComponent<EnemyScript>();
		// Changed on the prefab before spawning, so the copy starts with 3 hit points and turns
		// Running at 2 and Idle at 1; the prefab keeps this for the later spawn in this test.
		prefab.iHitPoints = 3;
		prefab.arrayStateChangeHitPoint = new int[] { 2, 1 };
		prefab.arrayStatesToChangeToAfterHitpointLoss = new EnemyStates[] { EnemyStates.Running, EnemyStates.Idle };
		EnemyScript enemy = mf_Spawn<EnemyScript>("GangsterRabbit", 6f);
		enemy.DealDamage(1, arrow.ArrowDamageEffect.StandardDamage, false);
		Assert.Equal(5f, mf_Speed(enemy), 1);
		enemy.DealDamage(1, arrow.ArrowDamageEffect.StandardDamage, false);
		Assert.Equal(EnemyStates.Idle, enemy.mf_GetEnemyState());
		enemy.ChangeStateForGivenTime(EnemyStates.Running, 0.2f);
		EngineHost.RunSeconds(0.2f);
		// After the 0.2 s timed Running the speed is back to 3, the walking speed seen in the
		// rabbit test.
		Assert.Equal(3f, mf_Speed(enemy), 1);
		// ModulateSpeed gives back the speed from before it, here the running one.
		enemy.ChangeEnemyState(EnemyStates.Running);
		enemy.ModulateSpeed(1f, 0.2f);
		// For ModulateSpeed's 0.2 s the speed is 1; the next window shows the running 5 again.
		Assert.Equal(1f, mf_Speed(enemy), 1);
		Assert.Equal(5f, mf_Speed(enemy), 1);
		GameManager gameManager = mf_Find<GameManager>("GameManager");
		gameManager.mf_SetSpeedModulator(0.5f);
		enemy.mf_StartTimeDialation(50f, 0.2f);
		// With the global modulator at 0.5 the window measures 2.5, half the running speed;
		// afterwards it is 5 again and the modulator is back at 1.
		Assert.Equal(2.5f, mf_Speed(enemy), 1);
		Assert.Equal(5f, mf_Speed(enemy), 1);
		Assert.Equal(1f, gameManager.mf_GetSpeedModulator());
		Transform transTarget = mf_Named("PlayerPositionTwo").transform;
		enemy.TeleportStart(transTarget);
		enemy.animationComponent.Play("Teleport");
		EngineHost.RunSeconds(0.12f);
		// Precision 0: the enemy must be at the target's x to the nearest whole unit within 0.12 s
		// of the Teleport clip starting.
		Assert.Equal(transTarget.position.x, enemy.transform.position.x, 0);
		// A timed state does not bring back an enemy killed before it ends.
		enemy.ChangeStateForGivenTime(EnemyStates.Running, 0.2f);
		enemy.mf_HandleEnemyDeath();
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(EnemyStates.Dead, enemy.mf_GetEnemyState());
		// Without a path or a damage effect, speeds and effect hits still work.
		prefab.gameobjectPath = null;
		prefab.damageEffect = null;
		enemy = mf_Spawn<EnemyScript>("GangsterRabbit", 6f);
		enemy.ModulateSpeed(1f, 0.2f);
		// Three fire damage, the copy's full 3 hit points, kill it within a second even without a
		// path or damage effect.
		enemy.DealDamage(3, arrow.ArrowDamageEffect.FireDamage, true);
		EngineHost.RunSeconds(1f);
		Assert.Equal(EnemyStates.Dead, enemy.mf_GetEnemyState());
	}

	[Fact]
	public void BombExplodesOnThePlayerAndBreaksOnTheShield()
	{
		// The mouse stands on the ground by the player, so the bomb's blast on the player reaches
		// it.
		EnemyScript mouse = mf_Spawn<EnemyScript>("HammerMouse", -4.5f, -4f);
		Bomb bomb = mf_Bomb();
		EngineHost.RunFrame();
		Assert.Equal(4, mv_Player.iHitPoints);
		// In the first frame the blast effect is detached and its sound plays.
		Assert.Null(bomb.bombEffect.transform.parent);
		Assert.True(bomb.bombEffect.audio.isPlaying);
		SphereCollider sphere = bomb.bombEffect.GetComponent<SphereCollider>();
		Assert.True(mf_Shake(32) > 1f);
		// The blast sphere's radius is 1 while the camera shakes over a unit, then 0 thirteen
		// frames later.
		Assert.Equal(1f, sphere.radius);
		Assert.Equal(EnemyStates.Dead, mouse.mf_GetEnemyState());
		EngineHost.RunFrames(13);
		Assert.Equal(0f, sphere.radius);
		// Hidden at "ExplosionEnded"; with sound on it goes when the clip ends.
		Assert.False(bomb.renderer.enabled);
		Assert.True(bomb != null);
		EngineHost.RunSeconds(0.3f);
		Assert.True(bomb == null);

		mf_Find<GameData>("GameData").mf_SetSoundState(false);
		mv_Player.mf_RaiseShield();
		bomb = mf_Bomb();
		tk2dAnimatedSprite sprite = bomb.bombEffect.GetComponent<tk2dAnimatedSprite>();
		EngineHost.RunFrame();
		// With sound off and the shield up, the bomb plays ShieldExplosion, shakes the camera only
		// between 0.01 and 1, and is gone within 15 frames.
		Assert.Equal("ShieldExplosion", sprite.CurrentClip.name);
		Assert.InRange(mf_Shake(15), 0.01f, 1f);
		Assert.True(bomb == null);
		Assert.Equal(4, mv_Player.iHitPoints);
	}
}
