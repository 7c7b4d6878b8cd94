// The host's part of the scenes: builds "MenuTest" and "GameSetup" in code, as Unity's scene files
// would hold them. Art is a blank placeholder: names, tags, colliders, clips and sounds only.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// These are the level names Main accepts. mf_BuildGame gives "multiple", "random" and "test"
	/// their own spawners; "script" falls to the node-script branch.
	/// </summary>
	public static readonly string[] strLevels = { "script", "multiple", "random", "test" };

	/// <summary>
	/// Arrow prefabs keyed by kind. The dictionary is rebuilt each time the game scene is built,
	/// and the inventory lays out one slot per entry in the order the dictionary enumerates.
	/// </summary>
	static Dictionary<string, GameObject> mv_Arrows;

	/// <summary>
	/// Starts afresh: registers both scenes, the game scene with the spawner that strLevel names.
	/// </summary>
	public static void mf_Register(string strLevel)
	{
		// Reset comes first so earlier registrations are cleared. The game scene is registered as
		// a lambda that captures strLevel, so every build of "GameSetup" uses the level chosen at
		// startup.
		EngineHost.Reset();
		EngineHost.RegisterScene("MenuTest", mf_BuildMenu);
		EngineHost.RegisterScene("GameSetup", () => mf_BuildGame(strLevel));
	}

	#region Helpers
	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent. For
	/// example, the Bow at (0.5, 0.5) under the Player at (-6, -3.5) ends at world (-5.5, -3) when
	/// the parent is unrotated and unscaled. A null strTag leaves the tag unset.
	/// </summary>
	public static GameObject mf_Object(string strName, string strTag, Vector3 vec3Position, GameObject parent = null)
	{
		GameObject gameobj = new GameObject(strName);
		if (strTag != null)
			gameobj.tag = strTag;
		if (parent != null)
			gameobj.transform.parent = parent.transform;
		gameobj.transform.localPosition = vec3Position;
		return gameobj;
	}

	/// <summary>
	/// Every sphere made here is a trigger.
	/// </summary>
	static SphereCollider mf_Sphere(GameObject gameobj, float fRadius)
	{
		SphereCollider sphere = gameobj.AddComponent<SphereCollider>();
		sphere.radius = fRadius;
		sphere.isTrigger = true;
		return sphere;
	}

	/// <summary>
	/// Boxes are triggers too, including the ground box and the button boxes.
	/// </summary>
	static BoxCollider mf_Box(GameObject gameobj, Vector3 vec3Size)
	{
		BoxCollider box = gameobj.AddComponent<BoxCollider>();
		box.size = vec3Size;
		box.isTrigger = true;
		return box;
	}

	static Rigidbody mf_Body(GameObject gameobj, float fMass, bool bGravity)
	{
		Rigidbody body = gameobj.AddComponent<Rigidbody>();
		body.mass = fMass;
		body.useGravity = bGravity;
		return body;
	}

	/// <summary>
	/// One frame per entry: "" carries no event, "name" or "name:int" an event.
	/// </summary>
	public static tk2dSpriteAnimationClip mf_Clip(string strName, bool bLoop, params string[] strFrameEvents)
	{
		// Each clip runs at 10 frames per second, so the three-frame explosion lasts 0.3 s. Each
		// entry is split on ':'. The part before the colon is the event name, and the frame raises
		// an event only when it is non-empty. The number after the colon becomes eventInt through
		// int.Parse, which throws on non-digits; any third part is ignored.
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = strName;
		clip.fps = 10;
		clip.wrapMode = bLoop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
		clip.frames = new tk2dSpriteAnimationFrame[strFrameEvents.Length];
		for (int i = 0; i < strFrameEvents.Length; ++i)
		{
			tk2dSpriteAnimationFrame frame = new tk2dSpriteAnimationFrame();
			string[] strParts = strFrameEvents[i].Split(':');
			frame.eventInfo = strParts[0];
			frame.triggerEvent = strParts[0] != "";
			if (strParts.Length > 1)
				frame.eventInt = int.Parse(strParts[1]);
			clip.frames[i] = frame;
		}
		return clip;
	}

	static tk2dAnimatedSprite mf_Sprite(GameObject gameobj, params tk2dSpriteAnimationClip[] clips)
	{
		// The Renderer is added before the animated sprite.
		gameobj.AddComponent<Renderer>();
		tk2dAnimatedSprite sprite = gameobj.AddComponent<tk2dAnimatedSprite>();
		sprite.clips = clips;
		return sprite;
	}

	static AudioSource mf_Audio(GameObject gameobj, string strClip, float fLength)
	{
		AudioSource audioSource = gameobj.AddComponent<AudioSource>();
		audioSource.clip = new AudioClip(strClip, fLength);
		return audioSource;
	}

	/// <summary>
	/// A button is an untagged object with a Renderer, a 2×1×1 trigger box and a TBTap whose
	/// message names strMethod on target. Callers that need a tag set it afterwards.
	/// </summary>
	static TBTap mf_Button(string strName, Vector3 vec3Position, string strMethod, GameObject target)
	{
		GameObject gameobj = mf_Object(strName, null, vec3Position);
		gameobj.AddComponent<Renderer>();
		mf_Box(gameobj, new Vector3(2f, 1f, 1f));
		TBTap tap = gameobj.AddComponent<TBTap>();
		tap.message = new Message(strMethod);
		tap.message.target = target;
		return tap;
	}

	static GameObject mf_Explosion(string strName)
	{
		GameObject gameobj = mf_Object(strName, null, Vector3.zero);
		// The explosion plays by itself, and its third frame raises "cleanupexplosion". It is
		// turned into a prefab before being returned.
		mf_Sprite(gameobj, mf_Clip("Explode", false, "", "", "cleanupexplosion")).playAutomatically = true;
		gameobj.AddComponent<Explosions>();
		return EngineHost.MakePrefab(gameobj);
	}

	/// <summary>
	/// Both scenes share this setup. The camera is tagged "MainCamera" so Camera.main finds it for
	/// mf_ScreenPoint. DontDestroyBetweenScene keeps the first camera built, and the copy from a
	/// later build destroys itself in Awake.
	/// </summary>
	static void mf_Common(GameObject gameobjCamera)
	{
		mf_Object("GameData", "GameData", Vector3.zero).AddComponent<GameData>();
		gameobjCamera.tag = "MainCamera";
		gameobjCamera.AddComponent<Camera>();
		gameobjCamera.AddComponent<CameraUtilities>();
		AudioSource music = mf_Audio(gameobjCamera, "Music", 60f);
		music.loop = true;
		gameobjCamera.AddComponent<DontDestroyBetweenScene>();
		mf_Object("FingerGestures", null, Vector3.zero).AddComponent<FingerGestures>();
	}
	#endregion

	static void mf_BuildMenu()
	{
		// CameraMovement moves between x 0 and x 19. The menu's second page lies at x 19, which is
		// where NextPage and PreviousPage send the camera.
		GameObject gameobjCamera = mf_Object("Main Camera", null, new Vector3(0f, 0f, -10f));
		mf_Common(gameobjCamera);
		CameraMovement cameraMovement = gameobjCamera.AddComponent<CameraMovement>();
		cameraMovement.mv_vec3PositionStart = new Vector3(0f, 0f, -10f);
		cameraMovement.mv_vec3PositionFinish = new Vector3(19f, 0f, -10f);

		GameObject gameobjStartPanel = mf_Object("StartPanel", "GUI", new Vector3(0f, 2.2f, 0f));
		gameobjStartPanel.AddComponent<GUIMovement>();
		// The rest of the finger toolbox: a long press on Play, a release on NextPage, a finger down
		// on PreviousPage send their button's message too; the marker follows the finger.
		TBTap tap = mf_Button("Play", new Vector3(0f, -1f, 0f), "mf_Activate", gameobjStartPanel);
		tap.gameObject.AddComponent<TBLongPress>().message = tap.message;
		tap = mf_Button("NextPage", new Vector3(6f, -4f, 0f), "mf_TransitionRight", gameobjCamera);
		tap.gameObject.AddComponent<TBFingerUp>().message = tap.message;
		tap = mf_Button("PreviousPage", new Vector3(13f, -4f, 0f), "mf_TransitionLeft", gameobjCamera);
		tap.gameObject.AddComponent<TBFingerDown>().message = tap.message;
		mf_Object("FingerMarker", null, Vector3.zero).AddComponent<MoveToFinger>();
	}

	static void mf_BuildGame(string strLevel)
	{
		mf_Common(mf_Object("Main Camera", null, new Vector3(0f, 0f, -10f)));

		// BonusManager gets its two text prefabs here. Its SpawnBonus needs both of them set.
		mf_Object("GameManager", "GameManager", Vector3.zero).AddComponent<GameManager>();
		BonusManager bonusManager = mf_Object("BonusManager", "BonusManager", Vector3.zero).AddComponent<BonusManager>();
		bonusManager.mv_BatteryBonus = mf_Bonus("BatteryBonus", "+1 battery");
		bonusManager.mv_RechargeBonus = mf_Bonus("RechargeBonus", "+shield");
		mf_Object("DeathBlowParticle", "DeathBlowParticle", Vector3.zero).AddComponent<ParticleSystem>();

		// The box is 1 high and centred 0.5 below the object at y -4.5, so it spans y -5.5 to
		// -4.5, and its top face is at -4.5.
		GameObject gameobjGround = mf_Object("Ground", "Ground", new Vector3(0f, -4.5f, 0f));
		mf_Box(gameobjGround, new Vector3(60f, 1f, 4f)).center = new Vector3(0f, -0.5f, 0f);
		// The second background sits one screen width to the right, at x 19, matching the menu
		// camera's finish point. Both backgrounds are at z 5, behind the play plane.
		mf_Object("PrimaryBackground", "PrimaryBackground", new Vector3(0f, 0f, 5f)).AddComponent<Renderer>().material.SetTexture("_MainTex", new Texture("LevelOne"));
		mf_Object("SecondaryBackground", "SecondaryBackground", new Vector3(19f, 0f, 5f)).AddComponent<Renderer>().material.SetTexture("_MainTex", new Texture("LevelTwo"));

		mv_Arrows = new Dictionary<string, GameObject>();
		// Each of the seven kinds becomes an arrow prefab. The player starts with "Standard".
		foreach (string strKind in new string[] { "Standard", "Proximity", "AreaOfEffect", "Seeker", "GroundPath", "Electric", "Inactive" })
			mv_Arrows[strKind] = mf_Arrow(strKind);

		// The player's 2-high box is centred at y -3.5, so its bottom sits at -4.5, on the
		// ground's top face. Its body has no gravity.
		GameObject gameobjPlayer = mf_Object("Player", "Player", new Vector3(-6f, -3.5f, 0f));
		mf_Box(gameobjPlayer, new Vector3(1f, 2f, 1f));
		mf_Body(gameobjPlayer, 1f, false);
		Shoot shoot = gameobjPlayer.AddComponent<Shoot>();
		shoot.mv_transBow = mf_Object("Bow", null, new Vector3(0.5f, 0.5f, 0f), gameobjPlayer).transform;
		shoot.mv_EquippedArrow = mv_Arrows["Standard"];
		shoot.mv_ShieldPrefab = mf_Shield();

		// The game-over panel waits below the screen; the angel rises once it shows.
		GameObject gameobjPanel = mf_Object("GameOverPanel", null, new Vector3(0f, -10.8f, 0f));
		GUIMovement panelMovement = gameobjPanel.AddComponent<GUIMovement>();
		panelMovement.bGameOverScreen = true;
		GUIUpdateScore updateScore = gameobjPanel.AddComponent<GUIUpdateScore>();
		updateScore.mv_ScoreToUpdate = mf_Object("ScoreText", null, new Vector3(0f, 1f, 0f), gameobjPanel).AddComponent<tk2dTextMesh>();
		updateScore.mv_GuiTextScoreToUpdate = mf_Object("ScoreGuiText", null, new Vector3(0f, 0f, 0f), gameobjPanel).AddComponent<TextMesh>();
		mf_Object("DeadAngel", null, new Vector3(0f, -2f, 0f), gameobjPanel).AddComponent<DeadAngel>();
		gameobjPanel.SetActive(false);
		mf_Object("ShieldGUI", "ShieldGUI", Vector3.zero).AddComponent<ShieldGUI>().mv_GameOverPanel = panelMovement;

		// Inventory: one slot for each arrow kind, hidden until its button is tapped.
		GameObject gameobjInventory = mf_Object("Inventory", "GameGUI", new Vector3(-4f, 4.3f, 0f));
		List<GameObject> listSlots = new List<GameObject>();
		foreach (KeyValuePair<string, GameObject> pairArrow in mv_Arrows)
		{
			GameObject gameobjSlot = mf_Object("Slot" + pairArrow.Key, null, new Vector3(1.3f * listSlots.Count, 0f, 0f), gameobjInventory);
			gameobjSlot.AddComponent<Renderer>();
			mf_Box(gameobjSlot, new Vector3(1f, 1f, 1f));
			gameobjSlot.AddComponent<InventorySlot>().AssociatedGameObject = pairArrow.Value;
			listSlots.Add(gameobjSlot);
		}
		gameobjInventory.AddComponent<InventoryMenu>().ArrowInventoryButtons = listSlots.ToArray();
		// mf_Button gives no tag, so the "GameGUI" tag is set on the button afterwards.
		mf_Button("InventoryButton", new Vector3(-6.5f, 4.3f, 0f), "ToggleActiveStateOfInventoryButtons", gameobjInventory).gameObject.tag = "GameGUI";

		// Seven clouds run from x -15 to 15 in steps of 5 and y 3 to 4.2 in steps of 0.2. The
		// speed array is created with seven zero entries.
		CloudSpawner cloudSpawner = mf_Object("Clouds", null, new Vector3(0f, 0f, 4f)).AddComponent<CloudSpawner>();
		cloudSpawner.listOfClouds = new tk2dSprite[7];
		cloudSpawner.mv_CloudSpeed = new float[7];
		for (int i = 0; i < 7; ++i)
		{
			GameObject gameobjCloud = mf_Object("Cloud" + i, null, new Vector3(-15f + 5f * i, 3f + 0.2f * i, 4f));
			gameobjCloud.AddComponent<Renderer>();
			cloudSpawner.listOfClouds[i] = gameobjCloud.AddComponent<tk2dSprite>();
		}

		Dictionary<string, GameObject> enemies = mf_Enemies();
		// "multiple" spawns Bull and YellowBird, "random" spawns Bull only, and "test" runs a
		// timed list. Any other name, which after Main's check means "script", builds the node
		// script. Its PlayerPositionOne is at the player's start (-6, -3.5) and PlayerPositionTwo
		// 3 units to its right.
		if (strLevel == "multiple")
			mf_Object("Spawner", null, Vector3.zero).AddComponent<RandomLevelSpawnerMultipleEnemies>().listOfAllEnemies = new GameObject[] { enemies["Bull"], enemies["YellowBird"] };
		else if (strLevel == "random")
			mf_Object("Spawner", null, Vector3.zero).AddComponent<RandomLevelSpawner>().listOfAllEnemies = new GameObject[] { enemies["Bull"] };
		else if (strLevel == "test")
		{
			TestLevelOne testLevel = mf_Object("Spawner", null, Vector3.zero).AddComponent<TestLevelOne>();
			testLevel.listOfAllEnemies = new GameObject[] { enemies["Bull"], enemies["YellowBird"], enemies["GangsterRabbit"] };
			// Both arrays have four entries. The indices point into listOfAllEnemies (0 Bull, 1
			// YellowBird, 2 GangsterRabbit), so the spawn order is Bull, YellowBird,
			// GangsterRabbit, Bull.
			testLevel.fListOfTimeToSpawn = new float[] { 1f, 1f, 3f, 5f };
			testLevel.iIndexOfObjectsToSpawn = new int[] { 0, 1, 2, 0 };
		}
		else
			mf_LevelScript(enemies, mf_Object("PlayerPositionOne", null, new Vector3(-6f, -3.5f, 0f)).transform, mf_Object("PlayerPositionTwo", null, new Vector3(-3f, -3.5f, 0f)).transform);
	}

	/// <summary>
	/// Every Node* class in one script: every enemy kind, the wait, the run to a new position, the
	/// background scroll and the next world.
	/// </summary>
	static void mf_LevelScript(Dictionary<string, GameObject> enemies, Transform transPositionOne, Transform transPositionTwo)
	{
		// The nodes are created as children of the script object in this order: eight spawns, wait
		// for all dead, move the player, wait for arrival, scroll the background, reset the
		// player, go to the next world.
		GameObject gameobjScript = mf_Object("LevelScript", null, Vector3.zero);
		gameobjScript.AddComponent<LevelSpawnerScript>();
		foreach (string strEnemy in new string[] { "Bull", "CarapassDog", "GangsterRabbit", "HammerMouse", "InflatedFish", "RocketFish", "YellowBird", "ExplosiveChicken" })
		{
			NodeSpawnEnemy spawnNode = mf_Object("Spawn" + strEnemy, null, Vector3.zero, gameobjScript).AddComponent<NodeSpawnEnemy>();
			spawnNode.EnemyToSpawn = enemies[strEnemy];
			// Each spawn node gets an update interval of 2.
			spawnNode.fUpdateInterval = 2f;
		}
		mf_Object("WaitAllDead", null, Vector3.zero, gameobjScript).AddComponent<NodeWaitUntilAllEnemiesDead>();
		// The move node and the node that waits after it share PositionTwo's transform, so the
		// wait ends at the very point the move aims for.
		mf_Object("MovePlayer", null, Vector3.zero, gameobjScript).AddComponent<NodeMovePlayerToPosition>().NewPlayerPosition = transPositionTwo;
		mf_Object("WaitPlayer", null, Vector3.zero, gameobjScript).AddComponent<NodePlayerReachedDestination>().transDestinationToReach = transPositionTwo;
		NodeMoveBackgroundLevelComplete backgroundNode = mf_Object("NextLevel", null, Vector3.zero, gameobjScript).AddComponent<NodeMoveBackgroundLevelComplete>();
		// The scroll moves toward negative x, shows the "LevelTwo" texture and uses an update
		// interval of 5. After it, SetPlayer puts the player back at PositionOne.
		backgroundNode.TransitionSpeed = new Vector3(-1f, 0f, 0f);
		backgroundNode.newLevelTexture = new Texture("LevelTwo");
		backgroundNode.fUpdateInterval = 5f;
		mf_Object("SetPlayer", null, Vector3.zero, gameobjScript).AddComponent<NodeSetPlayerPosition>().NewPlayerPosition = transPositionOne;
		mf_Object("NextWorld", null, Vector3.zero, gameobjScript).AddComponent<NodeTransitionToNextWorld>();
	}

	/// <summary>
	/// A bonus prefab is a TextMesh holding strText plus a BonusText.
	/// </summary>
	static GameObject mf_Bonus(string strName, string strText)
	{
		GameObject gameobj = mf_Object(strName, null, Vector3.zero);
		gameobj.AddComponent<TextMesh>().text = strText;
		gameobj.AddComponent<BonusText>();
		return EngineHost.MakePrefab(gameobj);
	}

	static GameObject mf_Shield()
	{
		GameObject gameobjShield = mf_Object("Shield", null, Vector3.zero);
		Shield shield = gameobjShield.AddComponent<Shield>();
		// The top part sits at (0.5, 1.5) and the ground part at (1.2, 0) relative to the shield.
		// The shield is made a prefab only after both parts are attached.
		shield.topPart = mf_ShieldPart("ShieldTop", new Vector3(0.5f, 1.5f, 0f), ShieldProtectionPart.eShieldProtectionType.TopProtection, gameobjShield);
		shield.groundPart = mf_ShieldPart("ShieldGround", new Vector3(1.2f, 0f, 0f), ShieldProtectionPart.eShieldProtectionType.GroundProtection, gameobjShield);
		return EngineHost.MakePrefab(gameobjShield);
	}

	static ShieldProtectionPart mf_ShieldPart(string strName, Vector3 vec3Position, ShieldProtectionPart.eShieldProtectionType protectionType, GameObject gameobjShield)
	{
		GameObject gameobj = mf_Object(strName, null, vec3Position, gameobjShield);
		mf_Box(gameobj, new Vector3(0.6f, 1.5f, 1f));
		// Each part gets three hit clips whose second frame raises
		// "shieldprotectioncheckhitpoints". mv_AnimationNames below lists the same three names.
		mf_Sprite(gameobj, mf_Clip("ShieldHitOne", false, "", "shieldprotectioncheckhitpoints"), mf_Clip("ShieldHitTwo", false, "", "shieldprotectioncheckhitpoints"), mf_Clip("ShieldHitThree", false, "", "shieldprotectioncheckhitpoints"));
		ShieldProtectionPart part = gameobj.AddComponent<ShieldProtectionPart>();
		part.shieldProtection = protectionType;
		part.mv_AnimationNames = new string[] { "ShieldHitOne", "ShieldHitTwo", "ShieldHitThree" };
		return part;
	}

	/// <summary>
	/// An arrow prefab of the given kind: flies along its local x, with its two jointed parts, its
	/// detonation timer and its clips.
	/// </summary>
	static GameObject mf_Arrow(string strKind, GameObject parent = null)
	{
		// Every arrow is tagged "Arrow". When a parent is given, the arrow stays a child object
		// instead of becoming a prefab, as with the chicken's dynamite.
		GameObject gameobj = mf_Object("Arrow" + strKind, "Arrow", Vector3.zero, parent);
		// The "HitEnemy" clip's second frame raises "arrowHitEnemy", and the "Activation" clip's
		// second frame raises "activateArrow". The string fields below name these clips.
		mf_Sprite(gameobj, mf_Clip("Fly", true, ""), mf_Clip("ProximityDetected", false, ""), mf_Clip("ProximityLeaving", false, ""),
			mf_Clip("HitEnemy", false, "", "arrowHitEnemy"), mf_Clip("Activation", false, "", "activateArrow"), mf_Clip("Activated", true, ""));
		// The arrow has mass 20 with gravity. DragPart, 0.4 behind along local x, and CenterOfMass
		// each get their own mass-1 body.
		mf_Body(gameobj, 20f, true);
		arrow arrowScript = gameobj.AddComponent<arrow>();
		arrowScript.dragPart = mf_Object("DragPart", null, new Vector3(-0.4f, 0f, 0f), gameobj);
		mf_Body(arrowScript.dragPart, 1f, true);
		arrowScript.centerofMass = mf_Object("CenterOfMass", null, Vector3.zero, gameobj);
		mf_Body(arrowScript.centerofMass, 1f, true);
		arrowScript.GUIDetonationTimer = mf_Object("DetonationTimer", null, new Vector3(0f, 0.5f, 0f), gameobj).AddComponent<tk2dTextMesh>();
		arrowScript.ArrowExplosion = mf_Explosion("ArrowExplosion");
		arrowScript.strProximityDetectedAnimation = "ProximityDetected";
		arrowScript.strProximityLeavingAnimation = "ProximityLeaving";
		arrowScript.strAnimationWhenHittingEnemy = "HitEnemy";
		arrowScript.strActivationAnimation = "Activation";
		arrowScript.strArrowActivatedAnimation = "Activated";
		// Every kind except Dynamite gets a 0.3 trigger sphere. Standard matches none of the
		// branches below. GroundPath gets a four-node path, x 0 to 6 and y up to 1, and -1 puts
		// the attack node on none of its nodes.
		if (strKind != "Dynamite")
			mf_Sphere(gameobj, 0.3f);

		// A Proximity arrow detects enemies within 4 units and counts a detection as a hit.
		if (strKind == "Proximity")
		{
			arrowScript.bIsProximityArrow = true;
			arrowScript.fEnemyDetectionDistance = 4f;
			arrowScript.bHitOnProximityDetection = true;
		}
		else if (strKind == "AreaOfEffect" || strKind == "Dynamite")
		{
			// Both kinds get a radius of 3, but only AreaOfEffect sets the flag; Dynamite keeps it
			// false.
			arrowScript.bIsAreaOfEffect = strKind == "AreaOfEffect";
			arrowScript.fAreaOfEffectDistance = 3f;
		}
		else if (strKind == "Seeker")
			arrowScript.bIsSeekerArrow = true;
		else if (strKind == "GroundPath")
			arrowScript.gameobjectPath = mf_Path("ArrowPath", 0f, new float[] { 0f, 2f, 4f, 6f }, new float[] { 0f, 0.5f, 1f, 0.5f }, -1);
		else if (strKind == "Electric")
		{
			// An Electric arrow can hit two enemies. It passes its effect on through a 1.5-radius
			// trigger zone child tagged "EffectTransmissionZone" that points back to this arrow.
			arrowScript.DamageEffect = arrow.ArrowDamageEffect.ElectricDamage;
			arrowScript.bTransfersEffect = true;
			arrowScript.iCanHitNumberOfEnemies = 2;
			arrowScript.transferGameObject = mf_Explosion("ElectricTransmission");
			GameObject gameobjZone = mf_Object("TransmissionZone", "EffectTransmissionZone", Vector3.zero, gameobj);
			mf_Sphere(gameobjZone, 1.5f);
			gameobjZone.AddComponent<effectTransmissionZone>().AssociatedArrow = arrowScript;
		}
		else if (strKind == "Inactive")
		{
			// An Inactive arrow stays inactive for its first 0.3 s and plays its activation clip
			// when it becomes active.
			arrowScript.fInactivityDurationAtStart = 0.3f;
			arrowScript.bPlayAnimationWhenBecomingActive = true;
		}
		return parent != null ? gameobj : EngineHost.MakePrefab(gameobj);
	}

	/// <summary>
	/// A path prefab: its nodes at the given x and y; the node at iAttackNode starts the enemy's
	/// attack.
	/// </summary>
	static GameObject mf_Path(string strName, float fBaseHeight, float[] fNodesX, float[] fNodesY, int iAttackNode)
	{
		// Node names count from 1, so "ArrowPath" gets ArrowPathNode1 to ArrowPathNode4. fNodesY
		// must be at least as long as fNodesX. Only the node whose index equals iAttackNode gets a
		// BaseWaypointNode, so -1 marks none.
		GameObject gameobjPath = mf_Object(strName, null, new Vector3(0f, fBaseHeight, 0f));
		for (int i = 0; i < fNodesX.Length; ++i)
		{
			GameObject gameobjNode = mf_Object(strName + "Node" + (i + 1), null, new Vector3(fNodesX[i], fNodesY[i], 0f), gameobjPath);
			if (i == iAttackNode)
				gameobjNode.AddComponent<BaseWaypointNode>();
		}
		return EngineHost.MakePrefab(gameobjPath);
	}

	/// <summary>
	/// Every enemy kind. Paths start at x 9 and end at x -9, where the left drift's wobble comes back
	/// to the start height; attack nodes sit 2 units in, within the wobble's reach.
	/// </summary>
	static Dictionary<string, GameObject> mf_Enemies()
	{
		Dictionary<string, GameObject> enemies = new Dictionary<string, GameObject>();
		// One ElectricArc prefab is shared as the transferGameObject of every enemy.
		GameObject gameobjArc = mf_Explosion("ElectricArc");

		// The Bull has no attack node and 1 hit point. Its clip array is replaced by two running
		// clips whose second frame raises "randomizeanimation". Its body sprite child at x 0.3
		// gets no clips.
		EnemyBull bull = mf_Enemy<EnemyBull>("Bull", 0.5f, -1, 1, gameobjArc);
		bull.strWalkingAnimationName = "BullRunningHeadOne";
		bull.animationComponent.clips = new tk2dSpriteAnimationClip[] { mf_Clip("BullRunningHeadOne", true, "", "randomizeanimation"), mf_Clip("BullRunningHeadTwo", true, "", "randomizeanimation") };
		bull.SpriteBullBody = mf_Sprite(mf_Object("BullBody", null, new Vector3(0.3f, 0f, 0f), bull.gameObject));
		bull.fCameraShakeIntensity = 0.1f;
		bull.fCameraShakeDecay = 0.5f;
		enemies["Bull"] = bull.gameObject;

		EnemyCarapassDog dog = mf_Enemy<EnemyCarapassDog>("CarapassDog", 0.5f, 1, 1, gameobjArc);
		// Only clips[0] is swapped. The dog's two Walk frames raise "updateProtectionRegions" with
		// 0 and 1, matching the two entries of each region-frame array below.
		dog.animationComponent.clips[0] = mf_Clip("Walk", true, "updateProtectionRegions:0", "updateProtectionRegions:1");
		dog.arrayProtectedRegionTransform = new Transform[2];
		dog.arrayVulnerableRegionTransform = new Transform[2];
		for (int i = 0; i < 2; ++i)
		{
			// The protected frames sit at x -0.4 and the vulnerable frames at x 0.4, with frame i
			// at y 0.1·i.
			dog.arrayProtectedRegionTransform[i] = mf_Object("ProtectedFrame" + i, null, new Vector3(-0.4f, 0.1f * i, 0f), dog.gameObject).transform;
			dog.arrayVulnerableRegionTransform[i] = mf_Object("VulnerableFrame" + i, null, new Vector3(0.4f, 0.1f * i, 0f), dog.gameObject).transform;
		}
		dog.ProtectedRegionTransform = mf_Region("ProtectedRegion", HitableRegion.RegionType.ProtectedRegion, dog);
		dog.VulnerableRegionTransform = mf_Region("VulnerableRegion", HitableRegion.RegionType.VulnerableRegion, dog);
		enemies["CarapassDog"] = dog.gameObject;

		EnemyGangsterRabbit rabbit = mf_Enemy<EnemyGangsterRabbit>("GangsterRabbit", 0.5f, 1, 1, gameobjArc);
		// clips[0] and clips[1] are Walk and Attack in the order mf_Enemy sets them. Attack
		// forbids movement on frame one and spawns the bomb on frame two; Walk allows movement
		// again.
		rabbit.animationComponent.clips[0] = mf_Clip("Walk", true, "allowmovement", "");
		rabbit.animationComponent.clips[1] = mf_Clip("Attack", false, "forbidmovement", "spawnenemybullet");
		rabbit.iNumberOfAttacksInARow = 3;
		rabbit.bulletObject = mf_Bomb();
		rabbit.transBulletSpawnPoint = mf_Object("BulletSpawnPoint", null, new Vector3(-0.7f, 0f, 0f), rabbit.gameObject).transform;
		// The shoot effect sits 0.1 ahead of the bullet spawn point. Each of its three clips ends
		// itself with "stopshootingeffect" on the second frame.
		rabbit.shootEffect = mf_Sprite(mf_Object("ShootEffect", null, new Vector3(-0.8f, 0f, 0f), rabbit.gameObject),
			mf_Clip("GangsterRabbitShootOne", false, "", "stopshootingeffect"), mf_Clip("GangsterRabbitShootTwo", false, "", "stopshootingeffect"), mf_Clip("GangsterRabbitShootThree", false, "", "stopshootingeffect"));
		enemies["GangsterRabbit"] = rabbit.gameObject;

		EnemyHammerMouse mouse = mf_Enemy<EnemyHammerMouse>("HammerMouse", 0.5f, 1, 1, gameobjArc);
		// The hammer attack runs over four frames: forbid movement, check the hit point, ground
		// impact, allow movement.
		mouse.animationComponent.clips[1] = mf_Clip("Attack", false, "forbidmovement", "checkhitlocation", "impactground", "allowmovement");
		mouse.mv_transCollisionPoint = mf_Object("CollisionPoint", null, new Vector3(-0.8f, -0.5f, 0f), mouse.gameObject).transform;
		mouse.fCameraShakeIntensity = 0.1f;
		mouse.fCameraShakeDecay = 0.5f;
		enemies["HammerMouse"] = mouse.gameObject;

		// This fish keeps its path and is not made a prefab here; the loop at the end of this
		// method does that.
		GameObject gameobjInflatedFish = mf_InflatedFish("InflatedFish", true, gameobjArc);
		enemies["InflatedFish"] = gameobjInflatedFish;

		EnemyRocketFish rocketFish = mf_Enemy<EnemyRocketFish>("RocketFish", 0.5f, -1, 2, gameobjArc);
		// At 1 of its 2 hit points the RocketFish switches to Morphing, and it morphs into a
		// separate pathless InflatedFish prefab.
		rocketFish.arrayStateChangeHitPoint = new int[] { 1 };
		rocketFish.arrayStatesToChangeToAfterHitpointLoss = new EnemyScript.EnemyStates[] { EnemyScript.EnemyStates.Morphing };
		rocketFish.MorphEnemy = mf_InflatedFish("MorphedRocketFish", false, gameobjArc);
		enemies["RocketFish"] = rocketFish.gameObject;

		EnemyYellowBird bird = mf_Enemy<EnemyYellowBird>("YellowBird", 3.5f, -1, 1, gameobjArc);
		// The rock hangs 0.6 below the bird, whose path runs at height 3.5. It is tagged
		// "EnemyWeapon", has a 0.3 trigger sphere and a body without gravity, and its pivot sits
		// 0.2 below the bird.
		GameObject gameobjRock = mf_Object("Rock", "EnemyWeapon", new Vector3(0f, -0.6f, 0f), bird.gameObject);
		mf_Sphere(gameobjRock, 0.3f);
		mf_Body(gameobjRock, 1f, false);
		mf_Sprite(gameobjRock, mf_Clip("Crash", false, ""));
		gameobjRock.AddComponent<Rock>().mv_pivotPoint = mf_Object("RockPivot", null, new Vector3(0f, -0.2f, 0f), bird.gameObject);
		bird.mv_BirdRock = gameobjRock;
		enemies["YellowBird"] = bird.gameObject;

		EnemyExplosiveChicken chicken = mf_Enemy<EnemyExplosiveChicken>("ExplosiveChicken", 0.5f, -1, 1, gameobjArc);
		// The dynamite stays a child of the chicken, and its initial force is zeroed.
		mf_Arrow("Dynamite", chicken.gameObject).GetComponent<arrow>().initialForce = Vector3.zero;
		enemies["ExplosiveChicken"] = chicken.gameObject;
		// Each enemy is made a prefab only after all its children and fields are set. The
		// dictionary keeps the objects as built, and the values MakePrefab returns are not stored.
		foreach (GameObject gameobjEnemy in enemies.Values)
			EngineHost.MakePrefab(gameobjEnemy);
		return enemies;
	}

	static GameObject mf_InflatedFish(string strName, bool bWithPath, GameObject gameobjArc)
	{
		// The fish sits at height 2.5 with no attack node. Gravity is switched on after mf_Enemy
		// has made the body without it.
		EnemyInflatedFish fish = mf_Enemy<EnemyInflatedFish>(strName, 2.5f, -1, 1, gameobjArc);
		fish.rigidbody.useGravity = true;
		if (!bWithPath)
			fish.gameobjectPath = null;
		return bWithPath ? fish.gameObject : EngineHost.MakePrefab(fish.gameObject);
	}

	/// <summary>
	/// Each region is a 0.35 trigger sphere that names its region type and the enemy it belongs to.
	/// </summary>
	static Transform mf_Region(string strName, HitableRegion.RegionType regionType, EnemyScript enemy)
	{
		GameObject gameobj = mf_Object(strName, null, Vector3.zero, enemy.gameObject);
		mf_Sphere(gameobj, 0.35f);
		HitableRegion region = gameobj.AddComponent<HitableRegion>();
		region.hitableRegionType = regionType;
		region.AttachedEnemyObject = enemy;
		return gameobj.transform;
	}

	/// <summary>
	/// An enemy prefab: the sprite with its clips on the root, its damage effect, its own path, its
	/// death explosion, sounds and a trigger body.
	/// </summary>
	static T mf_Enemy<T>(string strName, float fBaseHeight, int iAttackNode, int iHitPoints, GameObject gameobjArc) where T : EnemyScript
	{
		GameObject gameobj = mf_Object(strName, "Enemy", Vector3.zero);
		// The clip indices are fixed: 0 Walk, 1 Attack, 2 Protected, 3 Static, 4 Teleport. Callers
		// replace clips[0] and clips[1] by these indices. Teleport's second frame raises
		// "teleportStartMoveGameObject".
		tk2dAnimatedSprite sprite = mf_Sprite(gameobj, mf_Clip("Walk", true, "", ""), mf_Clip("Attack", false, "", ""), mf_Clip("Protected", true, ""),
			mf_Clip("Static", true, ""), mf_Clip("Teleport", false, "", "teleportStartMoveGameObject"));
		mf_Sphere(gameobj, 0.6f);
		mf_Body(gameobj, 1f, false);
		mf_Audio(gameobj, "Hit", 0.3f);
		sprite.playAutomatically = true;
		T enemy = gameobj.AddComponent<T>();
		enemy.animationComponent = sprite;
		enemy.iHitPoints = iHitPoints;
		enemy.strWalkingAnimationName = "Walk";
		enemy.strAttackingAnimationName = "Attack";
		enemy.strProtectedAnimationName = "Protected";
		enemy.strStaticAnimationName = "Static";
		// The state-change arrays start empty. The RocketFish replaces both with one-entry arrays.
		enemy.arrayStateChangeHitPoint = new int[0];
		enemy.arrayStatesToChangeToAfterHitpointLoss = new EnemyScript.EnemyStates[0];
		enemy.fWalkMovementSpeed = 3f;
		// Without an attack node, the path is x 9 to -9. With one, a node at x 7 is inserted;
		// every caller here passes -1 or 1, so the attack node is the one at x 7, 2 units in.
		enemy.gameobjectPath = iAttackNode < 0
			? mf_Path(strName + "Path", fBaseHeight, new float[] { 9f, -9f }, new float[] { 0f, 0f }, -1)
			: mf_Path(strName + "Path", fBaseHeight, new float[] { 9f, 7f, -9f }, new float[] { 0f, 0f, 0f }, iAttackNode);
		// Each enemy gets its own explosion prefab named after it. The damage effect is a child
		// with a fireball clip and a looping electricity clip.
		enemy.DieExplosionObject = mf_Explosion(strName + "Explosion");
		enemy.transferGameObject = gameobjArc;
		enemy.damageEffect = mf_Object("DamageEffect", null, Vector3.zero, gameobj);
		mf_Sprite(enemy.damageEffect, mf_Clip("FireballImpact", false, "", ""), mf_Clip("electricityImpact", true, "", ""));
		return enemy;
	}

	/// <summary>
	/// The gangster rabbit's shot: a bomb flying at the player, whose blast grows on its explosion frames.
	/// </summary>
	static GameObject mf_Bomb()
	{
		GameObject gameobj = mf_Object("Bomb", "EnemyWeapon", Vector3.zero);
		mf_Sprite(gameobj, mf_Clip("Fly", true, ""));
		mf_Sphere(gameobj, 0.3f);
		// The bomb's body has no gravity and starts at velocity (-8, -2.7), heading left and down.
		mf_Body(gameobj, 1f, false).velocity = new Vector3(-8f, -2.7f, 0f);
		Bomb bomb = gameobj.AddComponent<Bomb>();
		bomb.bombEffect = mf_Object("BombEffect", "ExplosionAreaOfEffect", Vector3.zero, gameobj);
		// The Explode clip has nine event frames, ExplodeFrame0 to ExplodeFrame6, then
		// ExplosionDissipates and ExplosionEnded. ShieldExplosion raises
		// "ShieldExplosionCompleted" on its third frame.
		mf_Sprite(bomb.bombEffect, mf_Clip("Explode", false, "ExplodeFrame0", "ExplodeFrame1", "ExplodeFrame2", "ExplodeFrame3", "ExplodeFrame4", "ExplodeFrame5", "ExplodeFrame6", "ExplosionDissipates", "ExplosionEnded"),
			mf_Clip("ShieldExplosion", false, "", "", "ShieldExplosionCompleted"));
		// The blast sphere starts at radius 0.
		mf_Sphere(bomb.bombEffect, 0f);
		mf_Audio(bomb.bombEffect, "Explosion", 1f);
		bomb.ExplosionShield = new AudioClip("ShieldExplosion", 0.5f);
		// The blast child is deactivated before the bomb becomes a prefab.
		bomb.bombEffect.SetActive(false);
		return EngineHost.MakePrefab(gameobj);
	}
}
