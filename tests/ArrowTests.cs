/*
 * Drives the game through EngineHost frames and Program.mf_Run tap commands to check each arrow
 * kind: equipping from the inventory, falling flight, single hits, explosions, activation and
 * proximity clips, area damage, hovering and homing, ground paths, electric arcs and set-off
 * bombs. Each test first calls mf_Start, then fires with mf_Shoot, which equips the kind's prefab
 * from its inventory slot and taps the screen point matching a world position. Targets are held
 * still with mf_Hold on the arrow's straight-line course a fraction of a second ahead (mf_Ahead),
 * so the tests' timings rest on those short look-aheads.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class ArrowTests : GameTest
{
	/// <summary>
	/// Returns the object the slot's InventorySlot holds; setting fields on it, as the proximity
	/// test does, changes the copies fired afterwards.
	/// </summary>
	static GameObject mf_Prefab(string strKind) => mf_Named("Slot" + strKind).GetComponent<InventorySlot>().AssociatedGameObject;

	// Equips the kind and shoots at world (fX, fY); returns the arrow after one frame of flight.
	static arrow mf_Shoot(string strKind, float fX, float fY)
	{
		mf_Find<Shoot>("Player").EquipArrow(mf_Prefab(strKind));
		// Maps world x over a 15-unit width and y over a 10-unit height, both centred on 0, onto a
		// 960 by 640 screen: (0, 0) gives "tap 480 320", and (-5.5, 5) gives "tap 128 640".
		Program.mf_Run("tap " + (int)((fX / 15f + 0.5f) * 960f) + " " + (int)((fY / 10f + 0.5f) * 640f));
		RunFrame();
		// The last object tagged Arrow is taken as the one just fired.
		return GameObject.FindGameObjectsWithTag("Arrow").Last().GetComponent<arrow>();
	}

	// Where the arrow will be in fSeconds, going straight on.
	static Vector3 mf_Ahead(arrow arrowShot, float fSeconds) => arrowShot.transform.position + arrowShot.rigidbody.velocity * fSeconds;

	static EnemyScript mf_Enemy(string strName) => mf_Named(strName + "(Clone)").GetComponent<EnemyScript>();

	// The spawned enemy, held still at vec3Position.
	static EnemyScript mf_Hold(string strName, Vector3 vec3Position)
	{
		EnemyScript enemy = mf_Enemy(strName);
		enemy.ModulateSpeed(0f, 0f);
		enemy.transform.position = vec3Position;
		return enemy;
	}

	static bool mf_Dead(EnemyScript enemy) => enemy.mf_GetEnemyState() == EnemyScript.EnemyStates.Dead;

	/// <summary>
	/// Null while no clip is set, before any Play or after Stop, so string concatenation then adds
	/// an empty entry.
	/// </summary>
	static string mf_Clip(GameObject gameobj) => gameobj.GetComponent<tk2dAnimatedSprite>().CurrentClip?.name;

	[Fact]
	public void InventoryShowsSlotsAndAVisibleSlotEquips()
	{
		mf_Start();
		Shoot shoot = mf_Find<Shoot>("Player");
		Renderer slot = mf_Named("SlotSeeker").renderer;
		// The slots start hidden, so this tap leaves the standard arrow equipped; InventoryButton
		// shows and hides the slots' renderers.
		Program.mf_Run("tap SlotSeeker");
		Assert.False(slot.enabled);
		Assert.Equal("ArrowStandard", shoot.mv_EquippedArrow.name);
		Program.mf_Run("tap InventoryButton");
		Assert.True(slot.enabled);
		Program.mf_Run("tap SlotSeeker");
		Assert.Equal("ArrowSeeker", shoot.mv_EquippedArrow.name);
		Program.mf_Run("tap InventoryButton");
		Assert.False(slot.enabled);
	}

	[Fact]
	public void StandardArrowFallsHitsOneEnemyThenExplodes()
	{
		mf_Start();
		RunSeconds(1.1f);
		arrow arrowShot = mf_Shoot("Standard", 0f, 0f);
		float fVelocityY = arrowShot.rigidbody.velocity.y;
		RunFrames(5);
		Assert.True(arrowShot.rigidbody.velocity.y < fVelocityY - 0.9f);
		// The arrow's right axis must follow its velocity to within a degree, so it points along
		// its flight.
		Assert.True(Vector3.Angle(arrowShot.transform.right, arrowShot.rigidbody.velocity) < 1f);
		// The bull sits 0.1 s and the bird 0.2 s down the course; after 0.15 s the arrow must have
		// been destroyed at the bull, leaving the bird alive.
		EnemyScript bull = mf_Hold("Bull", mf_Ahead(arrowShot, 0.1f)), bird = mf_Hold("YellowBird", mf_Ahead(arrowShot, 0.2f));
		RunSeconds(0.15f);
		Assert.True(mf_Dead(bull));
		Assert.False(mf_Dead(bird));
		Assert.True(arrowShot == null);
		Assert.NotNull(mf_Named("ArrowExplosion(Clone)"));
		RunSeconds(0.3f);
		Assert.Null(mf_Named("ArrowExplosion(Clone)"));
	}

	[Fact]
	public void InactiveArrowHitsNothingUntilItActivates()
	{
		mf_Start();
		RunSeconds(1.1f);
		arrow arrowShot = mf_Shoot("Inactive", 0f, 0f);
		// The bull lies 0.05 s ahead, so the arrow passes it while still inactive; activation
		// comes between 0.2 s and 0.34 s with the Activation clip, then Activated by 0.48 s.
		EnemyScript bull = mf_Hold("Bull", mf_Ahead(arrowShot, 0.05f));
		RunSeconds(0.2f);
		Assert.False(mf_Dead(bull));
		Assert.True(arrowShot.bIsInactive);
		RunSeconds(0.14f);
		Assert.False(arrowShot.bIsInactive);
		Assert.Equal("Activation", mf_Clip(arrowShot.gameObject));
		RunSeconds(0.14f);
		Assert.Equal("Activated", mf_Clip(arrowShot.gameObject));
		EnemyScript bird = mf_Hold("YellowBird", mf_Ahead(arrowShot, 0.05f));
		RunSeconds(0.1f);
		Assert.True(mf_Dead(bird));
	}

	[Fact]
	public void ProximityArrowPlaysClipsHitsOnDetectionThenGoes()
	{
		mf_Start();
		RunSeconds(1.1f);
		mf_Hold("YellowBird", new Vector3(8f, 4f));
		// Set on the prefab before firing, so this shot only detects; it is set back to true
		// before the second shot.
		mf_Prefab("Proximity").GetComponent<arrow>().bHitOnProximityDetection = false;
		arrow arrowShot = mf_Shoot("Proximity", 0f, 0f);
		// A 1.5-unit offset at right angles to the flight in the XY plane: a velocity of (10, 0,
		// 0) gives a cross product of (0, -10, 0), scaled to (0, -1.5, 0), so the bull is near the
		// course but off it.
		Vector3 vec3Aside = Vector3.Cross(arrowShot.rigidbody.velocity, Vector3.forward).normalized * 1.5f;
		EnemyScript bull = mf_Hold("Bull", mf_Ahead(arrowShot, 0.2f) + vec3Aside);
		string strClips = "";
		// The frame runs after each record, so the first entry is the clip before any frame; the
		// pattern needs one or more leading entries with no clip, then ProximityDetected at least
		// once, then ProximityLeaving.
		for (int i = 0; i < 20; ++i, RunFrame())
			strClips += mf_Clip(arrowShot.gameObject) + " ";
		Assert.Matches("^ +(ProximityDetected )+ProximityLeaving", strClips);
		Assert.False(mf_Dead(bull));

		mf_Prefab("Proximity").GetComponent<arrow>().bHitOnProximityDetection = true;
		arrowShot = mf_Shoot("Proximity", 0f, 0f);
		bull.transform.position = mf_Ahead(arrowShot, 0.2f) + vec3Aside;
		while (!mf_Dead(bull))
			RunFrame();
		// More than a unit apart when the bull dies, so the hit came from detection, not contact.
		Assert.True(Vector3.Distance(arrowShot.transform.position, bull.transform.position) > 1f);
		RunFrame();
		Assert.Equal("HitEnemy", mf_Clip(arrowShot.gameObject));
		// The arrow must still exist a second after the hit clip shows and be gone 0.2 s later,
		// leaving an explosion.
		RunSeconds(1f);
		Assert.True(arrowShot != null);
		RunSeconds(0.2f);
		Assert.True(arrowShot == null);
		Assert.NotNull(mf_Named("ArrowExplosion(Clone)"));
	}

	[Fact]
	public void AreaOfEffectArrowDetonatesAtZeroOrOnAnEnemy()
	{
		mf_Start();
		arrow arrowShot = mf_Shoot("AreaOfEffect", -5.5f, 5f);
		RunSeconds(1f);
		// A second after the shot the shown detonation timer must read about 1, and the arrow must
		// have blown up by itself before 2.1 s.
		Assert.InRange(float.Parse(arrowShot.GUIDetonationTimer.text), 0.9f, 1.1f);
		RunSeconds(1.1f);
		Assert.True(arrowShot == null);
		Assert.NotNull(mf_Named("ArrowExplosion(Clone)"));

		RunSeconds(1f);
		arrowShot = mf_Shoot("AreaOfEffect", 0f, 0f);
		Vector3 vec3Bull = mf_Ahead(arrowShot, 0.2f);
		// The bird 2 units above the bull is inside the blast and dies with it; the rabbit 3 units
		// to the side is outside it.
		EnemyScript bull = mf_Hold("Bull", vec3Bull), bird = mf_Hold("YellowBird", vec3Bull + new Vector3(0f, 2f)), rabbit = mf_Hold("GangsterRabbit", vec3Bull + new Vector3(3f, 0f));
		RunSeconds(0.3f);
		Assert.True(mf_Dead(bull) && mf_Dead(bird));
		Assert.False(mf_Dead(rabbit));
	}

	[Fact]
	public void SeekerArrowHoversThenHomesOnTheNearestEnemy()
	{
		mf_Start();
		arrow arrowShot = mf_Shoot("Seeker", -5.5f, 5f);
		RunSeconds(0.3f);
		float fVelocityY = arrowShot.rigidbody.velocity.y;
		RunSeconds(0.5f);
		// Exact equality: for 0.5 s the vertical speed does not change at all, so no gravity acts
		// while it hovers.
		Assert.Equal(fVelocityY, arrowShot.rigidbody.velocity.y);
		RunSeconds(2.5f);
		Assert.True(mf_Dead(mf_Enemy("YellowBird")));
		Assert.False(mf_Dead(mf_Enemy("Bull")));
	}

	[Fact]
	public void GroundPathArrowFollowsItsPathCopyOnceThenFalls()
	{
		mf_Start();
		RunSeconds(1.1f);
		arrow arrowShot = mf_Shoot("GroundPath", 0f, 0f);
		EnemyScript bull = mf_Hold("Bull", mf_Ahead(arrowShot, 0.1f));
		RunSeconds(1f);
		Assert.True(mf_Dead(bull));
		GameObject gameobjPrefabPath = mf_Prefab("GroundPath").GetComponent<arrow>().gameobjectPath;
		Assert.True(gameobjPrefabPath != null);

		arrowShot = mf_Shoot("GroundPath", 0f, -4.5f);
		// Waits until the fired arrow holds its own path object instead of the prefab's.
		while (arrowShot.gameobjectPath == gameobjPrefabPath)
			RunFrame();
		// Index 0 is the path object itself, whose destruction ends the loop below; nodes 1 and 4
		// give the start and end points checked afterwards.
		Transform[] transNodes = arrowShot.gameobjectPath.GetComponentsInChildren<Transform>();
		Vector3 vec3Start = transNodes[1].position, vec3End = transNodes[4].position;
		float fTopY = vec3Start.y;
		while (transNodes[0] != null)
		{
			fTopY = Mathf.Max(fTopY, arrowShot.transform.position.y);
			RunFrame();
		}
		// The arrow must have climbed more than 0.4 above the first node and ended within a unit
		// of node 4.
		Assert.True(fTopY > vec3Start.y + 0.4f);
		Assert.True(Vector3.Distance(arrowShot.transform.position, vec3End) < 1f);
		RunSeconds(0.5f);
		// Half a second after the path is gone the arrow falls faster than 4 units per second and
		// holds no path.
		Assert.True(arrowShot.rigidbody.velocity.y < -4f);
		Assert.True(arrowShot.gameobjectPath == null);
	}

	[Fact]
	public void ElectricArrowHitsThroughItsZoneAndPassesOnWithAnArc()
	{
		mf_Start();
		RunSeconds(1.1f);
		arrow arrowShot = mf_Shoot("Electric", 0f, 0f);
		Vector3 vec3Bull = mf_Ahead(arrowShot, 0.2f), vec3Bird = vec3Bull + new Vector3(0f, 3f);
		EnemyScript bull = mf_Hold("Bull", vec3Bull), bird = mf_Hold("YellowBird", vec3Bird);
		// Runs until the bull has no hit points left, then checks the arrow is already over a unit
		// past it, so it went through.
		while (bull.iHitPoints > 0)
			RunFrame();
		Assert.True(Vector3.Distance(arrowShot.transform.position, vec3Bull) > 1f);
		Assert.Equal("electricityImpact", mf_Clip(bull.damageEffect));
		RunSeconds(0.52f);
		// The arc sits halfway between the two enemies: with the bird 3 units above the bull, that
		// is 1.5 units above the bull.
		Assert.True(Vector3.Distance(mf_Named("ElectricArc(Clone)").transform.position, (vec3Bull + vec3Bird) / 2f) < 0.01f);
		Assert.True(mf_Dead(bull) && bird.damageEffect.activeSelf);
		int iBullHitPoints = bull.iHitPoints;
		RunSeconds(0.5f);
		Assert.True(mf_Dead(bird));
		RunSeconds(0.5f);
		Assert.Equal(iBullHitPoints, bull.iHitPoints);	// the bird does not pass it back
	}

	[Fact]
	public void ArrowSetsOffABombAndAHeldRockHitsItsBird()
	{
		mf_Start();
		while (mf_Named("Bomb(Clone)") == null)
			RunFrame();
		Bomb bomb = mf_Named("Bomb(Clone)").GetComponent<Bomb>();
		mf_Hold("Bull", new Vector3(8f, -2f));
		arrow arrowShot = mf_Shoot("Standard", 0f, 0f);
		// The bomb is stopped 0.1 s down the course; the rock, its turning stopped, goes 0.25 s
		// down it while its bird sits 1.5 units right of and below that point.
		bomb.rigidbody.velocity = Vector3.zero;
		bomb.transform.position = mf_Ahead(arrowShot, 0.1f);
		EnemyScript bird = mf_Hold("YellowBird", mf_Ahead(arrowShot, 0.25f) + new Vector3(1.5f, -1.5f));
		Rock rock = bird.GetComponentInChildren<Rock>();
		rock.mf_ShouldRotate(false);
		rock.transform.position = mf_Ahead(arrowShot, 0.25f);
		RunSeconds(0.4f);
		// The explosion effect must be active and no longer a child of the bomb.
		Assert.True(bomb.bombEffect.activeSelf && bomb.bombEffect.transform.parent == null);
		Assert.True(mf_Dead(bird) && arrowShot == null);
	}

	[Fact]
	public void CarapassDogIsHitOnlyThroughItsVulnerableZone()
	{
		mf_Start(strLevel: "script");
		RunSeconds(2.5f);
		EnemyScript dog = mf_Hold("CarapassDog", Vector3.zero);
		// The same dog takes both shots: the +0.6 shot must leave it alive and the -0.6 shot must
		// kill it.
		foreach (float fSide in new float[] { 0.6f, -0.6f })
		{
			arrow arrowShot = mf_Shoot("Standard", -3f, 2f);
			dog.transform.position = mf_Ahead(arrowShot, 0.15f) + new Vector3(fSide, 0f, 0f);
			RunSeconds(0.4f);
			Assert.Equal(fSide < 0f, mf_Dead(dog));
		}
	}
}
