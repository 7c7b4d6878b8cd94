/*
 * Runs gameplay on the "multiple" level or the default scene, placing enemies directly with
 * mf_Spawn instead of waiting for the spawner, and firing with mf_Fire. The tests follow play end
 * to end: player hit points and when shooting is blocked, enemy damage and death, score and kill
 * counts, bonuses picked by mf_Kill's thresholds, the shield's charge and parts, and the game over
 * that writes BestScore, TotalKills and the death count to PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	// The "multiple" spawner's bull (0) or bird (1) at a point, still unless given a speed.
	static EnemyScript mf_Spawn(int iEnemy, Vector3 vec3Position, float fSpeed = 0f)
	{
		GameObject gameobjPrefab = mf_Named("Spawner").GetComponent<RandomLevelSpawnerMultipleEnemies>().listOfAllEnemies[iEnemy];
		EnemyScript enemy = ((GameObject)Object.Instantiate(gameobjPrefab)).GetComponent<EnemyScript>();
		// The position is set after one frame has run, so it replaces wherever that frame left the
		// enemy.
		enemy.mf_InitializeEnemy(0f, fSpeed);
		EngineHost.RunFrame();
		enemy.transform.position = vec3Position;
		return enemy;
	}

	// Taps above the enemies' way; the arrows then at the bow.
	static int mf_Fire()
	{
		Program.mf_Run("tap 720 448");
		// Only arrows left of x -4 are counted, so arrows already on their way are not; 0 means
		// the tap shot nothing.
		return GameObject.FindGameObjectsWithTag("Arrow").Count(gameobj => gameobj.transform.position.x < -4f);
	}

	[Fact]
	public void FingerReleaseFiresTowardTheFingerButNotWhileTrampledRunningOrDead()
	{
		mf_Start(strLevel: "multiple");
		Shoot player = mf_Find<Shoot>("Player");
		mf_Fire();
		GameObject gameobjArrow = GameObject.FindGameObjectWithTag("Arrow");
		Assert.Equal("ArrowStandard(Clone)", gameobjArrow.name);
		EngineHost.RunFrames(5);
		Vector3 vec3Flight = gameobjArrow.transform.position - player.mv_transBow.position;
		// The arrow's rise over run from the bow lies between 0.45 and 0.6 after five frames,
		// heading toward the tapped point.
		Assert.InRange(vec3Flight.y / vec3Flight.x, 0.45f, 0.6f);

		// A bull on the player tramples it (a hit point off) and blocks shooting until it leaves.
		EnemyScript bull = mf_Spawn(0, new Vector3(-6.5f, -4.3f, 0f));
		EngineHost.RunFrame();
		Assert.Equal(4, player.iHitPoints);
		Assert.Equal(0, mf_Fire());
		// Moving the bull off the player frees shooting on the next frame.
		bull.transform.position = new Vector3(0f, 4f, 0f);
		EngineHost.RunFrame();
		Assert.Equal(1, mf_Fire());

		EngineHost.RunFrames(10);
		// Running with a ground transform blocks a shot, null ends the run, and 4 more damage
		// leaves the player dead and unable to shoot.
		player.mf_Running(mf_Named("Ground").transform);
		Assert.Equal(0, mf_Fire());
		player.mf_Running(null);
		player.DealDamage(Shoot.DamageType.EnemyWeaponHit, 4);
		Assert.Equal(0, mf_Fire());
	}

	[Fact]
	public void ArrowsDamageAndKillOnceWithEveryEffectAndThePathEndGivesNoScore()
	{
		mf_Start(strLevel: "multiple");
		GameManager manager = mf_Find<GameManager>("GameManager");
		int iEnemies = manager.mf_GetNumberOfEnemies();
		EnemyBull bull = (EnemyBull)mf_Spawn(0, new Vector3(0f, -3f, 0f));
		// Two hit points take two arrows, and the { 1 } thresholds give no bonus on the kill.
		bull.iHitPoints = 2;
		bull.fPercentagesOfBonusAppearing = new float[] { 1f };
		Program.mf_Run("tap 480 128");
		EngineHost.RunSeconds(0.4f);
		Assert.Equal(1, bull.iHitPoints);
		Assert.True(bull.GetComponent<AudioSource>().isPlaying);
		Assert.True(bull.SpriteBullBody.color == Color.red);

		Program.mf_Run("tap 480 128");
		for (int i = 0; i < 30 && bull.mf_GetEnemyState() != EnemyScript.EnemyStates.Dead; ++i)
			EngineHost.RunFrame();
		Vector3 vec3Death = bull.transform.position;
		Assert.True(mf_Named("BullExplosion(Clone)").transform.position == vec3Death);
		// A blow to the dead bull counts nothing more: score 1, kills 1, shield charge 1 and one
		// enemy fewer all come from the arrow kill alone.
		bull.DealDamage(1, arrow.ArrowDamageEffect.StandardDamage, false);
		Assert.Equal(new int[] { 1, 1, 1, iEnemies - 1 }, new int[] { manager.mf_GetCurrentScore(), manager.mf_GetNumberOfEnemiesKilled(), manager.mf_GetShieldCharge(), manager.mf_GetNumberOfEnemies() });
		EngineHost.RunFrame();
		Assert.False(Camera.main.transform.position == new Vector3(0f, 0f, -10f));
		EngineHost.RunSeconds(0.5f);
		Assert.True(bull.transform.position.y < vec3Death.y - 2f);

		// The arrow's kill of the bird places and plays the death-blow particles.
		mf_Spawn(1, new Vector3(0f, -3f, 0f));
		Program.mf_Run("tap 480 128");
		EngineHost.RunSeconds(0.4f);
		Assert.True(mf_Find<ParticleSystem>("DeathBlowParticle").isPlaying);

		// At speed 3 from x -8.5, this bull reaches its path end within 0.3 s and dies; the score
		// stays 2 (bull and bird), and the enemy count is down by 3.
		EnemyScript leaving = mf_Spawn(0, new Vector3(-8.5f, 0.5f, 0f), 3f);
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(EnemyScript.EnemyStates.Dead, leaving.mf_GetEnemyState());
		Assert.Equal(new int[] { 2, iEnemies - 3 }, new int[] { manager.mf_GetCurrentScore(), manager.mf_GetNumberOfEnemies() });
		EngineHost.RunSeconds(3f);
		// Unity's == reports destroyed objects as null, so this shows the leaving bull's path copy
		// was destroyed along with it.
		Assert.True(bull == null && leaving == null && leaving.gameobjectPath == null);
	}

	// Cumulative thresholds: { 1 } gives no bonus, { 0, 1 } a battery, { 0, 0, 1 } a shield charge.
	static void mf_Kill(params float[] fPercentages)
	{
		EnemyScript enemy = mf_Spawn(0, Vector3.zero);
		enemy.fPercentagesOfBonusAppearing = fPercentages;
		enemy.DealDamage(1, arrow.ArrowDamageEffect.StandardDamage, false);
	}

	[Fact]
	public void KillsSpawnTheBonusThePercentagesPickWithItsRisingText()
	{
		mf_Start(strLevel: "multiple");
		GameManager manager = mf_Find<GameManager>("GameManager");
		GameData data = mf_Find<GameData>("GameData");
		mf_Kill(1f);
		// The { 1 } thresholds give no bonus text and no battery.
		Assert.True(mf_Named("BatteryBonus(Clone)") == null && mf_Named("RechargeBonus(Clone)") == null && data.mf_GetNumberOfBatteries() == 0);

		mf_Kill(0f, 1f);
		Assert.Equal(1, data.mf_GetNumberOfBatteries());
		Assert.Equal(2, manager.mf_GetShieldCharge());
		GameObject gameobjText = mf_Named("BatteryBonus(Clone)");
		EngineHost.RunSeconds(0.3f);
		// The battery text rises from the origin to between 0.5 and 0.7 in 0.3 s, and is gone by
		// 0.8 s.
		Assert.InRange(gameobjText.transform.position.y, 0.5f, 0.7f);
		EngineHost.RunSeconds(0.5f);
		Assert.True(gameobjText == null);

		mf_Kill(0f, 0f, 1f);
		Assert.NotNull(mf_Named("RechargeBonus(Clone)"));
		// The third kill, with the recharge bonus, takes the charge from 2 to 4.
		Assert.Equal(4, manager.mf_GetShieldCharge());

		// After 5 damage, a kill with the battery thresholds no longer adds a battery, so the
		// count stays 1.
		mf_Find<Shoot>("Player").DealDamage(Shoot.DamageType.EnemyWeaponHit, 5);
		mf_Kill(0f, 1f);
		Assert.Equal(1, data.mf_GetNumberOfBatteries());
	}

	[Fact]
	public void AFullChargeRaisesTheShieldWhosePartsBreakAndTheGroundPartEndsIt()
	{
		mf_Start(strLevel: "multiple");
		GameManager manager = mf_Find<GameManager>("GameManager");
		Shoot player = mf_Find<Shoot>("Player");
		// Charging stops one short of iShieldChargeNeeded; the last charge then raises the shield
		// and resets the charge to 0.
		for (int i = 1; i < manager.iShieldChargeNeeded; ++i)
			manager.mf_ChargeShield();
		Assert.False(player.mf_IsProtectedByShield());
		manager.mf_ChargeShield();
		Assert.True(player.mf_IsProtectedByShield());
		Assert.Equal(0, manager.mf_GetShieldCharge());
		Shield shield = mf_Named("Shield(Clone)").GetComponent<Shield>();
		Assert.Equal(player.transform, shield.transform.parent);

		// The top part: a bird's rock hits it first, then two more hits; it breaks on the last
		// clip's event frame and the shield stays.
		GameObject gameobjRock = ((EnemyYellowBird)mf_Spawn(1, new Vector3(0f, 3f, 0f))).mv_BirdRock;
		// The rock is kept from rotating and moved onto the top part.
		gameobjRock.GetComponent<Rock>().mf_ShouldRotate(false);
		gameobjRock.transform.position = shield.topPart.transform.position;
		tk2dAnimatedSprite spriteTop = shield.topPart.GetComponent<tk2dAnimatedSprite>();
		List<string> listClips = new List<string>();
		for (int i = 0; i < 3; ++i)
		{
			if (i > 0)
				shield.topPart.mf_HandleHit();
			EngineHost.RunFrame();
			listClips.Add(spriteTop.CurrentClip.name);
			// The part still exists right after each hit; it is gone only once the third clip has
			// played.
			Assert.True(shield.topPart != null);
			EngineHost.RunSeconds(0.2f);
		}
		Assert.Equal(new string[] { "ShieldHitOne", "ShieldHitTwo", "ShieldHitThree" }, listClips);
		Assert.True(shield.topPart == null && player.mf_IsProtectedByShield());

		// Three trample hits, 0.2 s apart, end the shield itself.
		for (int i = 0; i < 3; ++i)
		{
			player.mf_DealDamageToShield(Shoot.DamageType.HammerTrampled);
			EngineHost.RunSeconds(0.2f);
		}
		Assert.True(shield == null && !player.mf_IsProtectedByShield());
	}

	[Fact]
	public void WeaponsHurtThePlayerUntilTheGameOverRecordsTheRunOnceAndCountsTheScore()
	{
		File.WriteAllText(strPrefsPath, "BestScore 2\nTotalKills 10\n");
		mf_Start();
		Shoot player = mf_Find<Shoot>("Player");
		GameManager manager = mf_Find<GameManager>("GameManager");
		GameObject gameobjBomb = mf_Named("Spawner").GetComponent<TestLevelOne>().listOfAllEnemies[2].GetComponent<EnemyGangsterRabbit>().bulletObject;
		string[] strExplosions = new string[2];
		for (int i = 0; i < 2; ++i)
		{
			Bomb bomb = ((GameObject)Object.Instantiate(gameobjBomb, player.transform.position, Quaternion.identity)).GetComponent<Bomb>();
			EngineHost.RunFrame();
			// Hit points read 4 after both bombs, so the bomb that meets the raised shield costs
			// none.
			Assert.Equal(4, player.iHitPoints);
			strExplosions[i] = bomb.bombEffect.GetComponent<tk2dAnimatedSprite>().CurrentClip.name;
			player.mf_RaiseShield();
		}
		Assert.Equal(new string[] { "Explode", "ShieldExplosion" }, strExplosions);
		Assert.True(player.mf_IsCloseToGround());
		// Lifting the player 2 units takes it out of close-to-ground range.
		player.transform.Translate(0f, 2f, 0f);
		Assert.False(player.mf_IsCloseToGround());

		manager.mf_AddEnemyScoreToTotal(3);
		manager.mf_IncrementNumberOfEnemiesKilled();
		player.DealDamage(Shoot.DamageType.EnemyWeaponHit, 4);
		Assert.True(player.mf_IsDead() && player.iHitPoints == 0);
		mf_Find<ShieldGUI>("ShieldGUI").mf_TriggerGameOver();
		// The run's score of 3 beats BestScore 2, kills go from 10 to 11, and one death is
		// recorded.
		Assert.Equal(new int[] { 3, 11, 1 }, new int[] { PlayerPrefs.GetInt("BestScore"), PlayerPrefs.GetInt("TotalKills"), PlayerPrefs.GetInt("TotalNumberOfPlayerDeath") });

		// The panel slides in, then its score counts up to the run's score.
		TextMesh textScore = mf_Named("ScoreGuiText").GetComponent<TextMesh>();
		List<string> listShown = new List<string>();
		// Keeps each new non-empty score text over 100 frames, so the count-up shows as 1, 2, 3.
		for (int i = 0; i < 100; ++i)
		{
			EngineHost.RunFrame();
			if (textScore.text != listShown.LastOrDefault() && textScore.text != "")
				listShown.Add(textScore.text);
		}
		Assert.Equal(2.2f, mf_Named("GameOverPanel").transform.position.y);
		Assert.Equal(new string[] { "1", "2", "3" }, listShown);
	}
}
