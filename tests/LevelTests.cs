using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	// Runs frame by frame; each frame that brings new enemies is a wave: time, name, height of the
	// path copy over its prefab's path, x.
	static List<(float fTime, string strName, float fHeight, float fX)[]> mf_Waves(GameObject[] prefabs, float fSeconds)
	{
		var listWaves = new List<(float, string, float, float)[]>();
		HashSet<GameObject> setSeen = new HashSet<GameObject>();
		for (int i = 0; i < fSeconds / EngineHost.fFrameTime; ++i)
		{
			EngineHost.RunFrame();
			var wave = GameObject.FindGameObjectsWithTag("Enemy").Where(setSeen.Add).Select(gameobj => (Time.time, gameobj.name,
				gameobj.GetComponent<EnemyScript>().gameobjectPath.transform.position.y - prefabs.First(prefab => gameobj.name == prefab.name + "(Clone)").GetComponent<EnemyScript>().gameobjectPath.transform.position.y,
				gameobj.transform.position.x)).ToArray();
			if (wave.Length > 0)
				listWaves.Add(wave);
		}
		return listWaves;
	}

	static void mf_AssertPairsOnDistinctHeights(List<(float, string, float fHeight, float)[]> listWaves)
	{
		foreach (var wave in listWaves)
		{
			Assert.All(wave, enemy => Assert.Contains(enemy.fHeight, new float[] { 0f, -2f, -4f }));
			Assert.Equal(wave.Length, wave.Select(enemy => enemy.fHeight).Distinct().Count());
		}
	}

	[Fact]
	public void LevelScriptRunsItsNodesInOrder()
	{
		mf_Start(strLevel: "script");
		GameManager gameManager = mf_Find<GameManager>("GameManager");
		Transform transPlayer = mf_Find<Shoot>("Player").transform;
		GameObject gameobjPrimary = mf_Named("PrimaryBackground");
		List<string> listSpawned = new List<string>();
		EnemyScript enemy = null;
		for (int i = 0; i < 8; ++i)
		{
			// Each spawn node adds its enemy and counts it; the one before is gone by then.
			if (enemy != null)
				enemy.mf_HandleEnemyDeath(false);
			EngineHost.RunFrames(i == 0 ? 1 : 100);
			enemy = GameObject.FindGameObjectsWithTag("Enemy").Select(gameobj => gameobj.GetComponent<EnemyScript>()).Single(e => e.mf_GetEnemyState() != EnemyScript.EnemyStates.Dead);
			listSpawned.Add(enemy.name);
			Assert.Equal(1, gameManager.mf_GetNumberOfEnemies());
		}
		Assert.Equal(8, listSpawned.Distinct().Count());

		// The wait node holds the script while one is alive.
		EngineHost.RunSeconds(3f);
		Assert.Equal(-6f, transPlayer.position.x);
		enemy.mf_HandleEnemyDeath(false);
		EngineHost.RunSeconds(1.5f);
		Assert.InRange(transPlayer.position.x, -5.9f, -3.1f);

		// Arrived: the backgrounds scroll, the player runs in place and shoots nothing.
		EngineHost.RunSeconds(2f);
		Assert.Equal(-3f, transPlayer.position.x);
		Assert.True(gameobjPrimary.transform.position.x < -1f);
		Program.mf_Run("tap 480 320");
		Assert.Null(GameObject.FindGameObjectWithTag("Arrow"));

		// Scrolled: positions restored, the new texture on, the player ready again.
		EngineHost.RunSeconds(3.5f);
		Assert.Equal(Vector3.forward * 5f, gameobjPrimary.transform.position);
		Assert.Equal("LevelTwo", gameobjPrimary.renderer.material.mainTexture.name);
		Assert.False(mf_Named("SecondaryBackground"));
		Program.mf_Run("tap 480 320");
		Assert.NotNull(GameObject.FindGameObjectWithTag("Arrow"));

		// The player is set back, then the next world loads with time scale 1.
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(-6f, transPlayer.position.x);
		Time.timeScale = 0.5f;
		EngineHost.RunSeconds(1.5f);
		Assert.True(gameManager == null);
		Assert.NotNull(GameObject.FindGameObjectWithTag("GameManager"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MultipleSpawnerRunsItsFourPhases()
	{
		mf_Start(strLevel: "multiple");
		var listWaves = mf_Waves(mf_Named("Spawner").GetComponent<RandomLevelSpawnerMultipleEnemies>().listOfAllEnemies, 61f);
		// Ten single waves, six of two and one, nine of two, then two for good.
		Assert.Equal("111111111121212122222222222", string.Concat(listWaves.Select(wave => wave.Length)));
		Assert.Contains(listWaves, wave => wave[0].strName == "YellowBird(Clone)");
		mf_AssertPairsOnDistinctHeights(listWaves);
	}

	[Fact]
	public void RandomSpawnerAddsASecondEnemyAfterSixWaves()
	{
		mf_Start(strLevel: "random");
		var listWaves = mf_Waves(mf_Named("Spawner").GetComponent<RandomLevelSpawner>().listOfAllEnemies, 19f);
		Assert.Equal("11111122", string.Concat(listWaves.Select(wave => wave.Length)));
		mf_AssertPairsOnDistinctHeights(listWaves);
	}

	[Fact]
	public void TestLevelSpawnsItsTimedListOneAFrame()
	{
		mf_Start();
		var listWaves = mf_Waves(mf_Named("Spawner").GetComponent<TestLevelOne>().listOfAllEnemies, 6f);
		Assert.Equal(new[] { "Bull(Clone)", "YellowBird(Clone)", "GangsterRabbit(Clone)", "Bull(Clone)" }, listWaves.Select(wave => wave.Single().strName));
		// Each starts on the first node of its own path copy.
		Assert.All(listWaves, wave => Assert.Equal(9f, wave[0].fX));
		Assert.InRange(listWaves[0][0].fTime, 1f, 1.1f);
		Assert.Equal(listWaves[0][0].fTime + EngineHost.fFrameTime, listWaves[1][0].fTime, 4);
		Assert.InRange(listWaves[2][0].fTime, 3f, 3.1f);
		Assert.InRange(listWaves[3][0].fTime, 5f, 5.1f);
	}

	[Theory]
	[InlineData(EnemyScript.WaypointInteraction.DestroyOnLastNode, false)]
	[InlineData(EnemyScript.WaypointInteraction.StartAgainFromFirst, false)]
	[InlineData(EnemyScript.WaypointInteraction.GoBackwards, true)]
	public void AtItsPathEndAnEnemyLeavesRestartsOrTurnsBack(EnemyScript.WaypointInteraction handling, bool bLeftHand)
	{
		if (bLeftHand)
			File.WriteAllText(strPrefsPath, "DeviceHandlingLeftHand 1\n");
		mf_Start();
		mf_Named("Spawner").GetComponent<TestLevelOne>().listOfAllEnemies[0].GetComponent<EnemyScript>().handlingTrajectories = handling;
		EngineHost.RunSeconds(1.1f);
		EnemyScript bull = mf_Named("Bull(Clone)").GetComponent<EnemyScript>();
		// Left-hand mode shifts the path copy by z 36.
		Assert.Equal(bLeftHand ? 36f : 0f, bull.gameobjectPath.transform.position.z);
		EngineHost.RunSeconds(6.4f);
		float fX = bull.transform.position.x;
		EngineHost.RunSeconds(0.2f);
		// It leaves, starts again at node 1, or turns round and walks back.
		Assert.Equal(handling == EnemyScript.WaypointInteraction.DestroyOnLastNode, bull.mf_GetEnemyState() == EnemyScript.EnemyStates.Dead);
		if (handling == EnemyScript.WaypointInteraction.StartAgainFromFirst)
			Assert.InRange(fX, 5f, 9f);
		if (handling == EnemyScript.WaypointInteraction.GoBackwards)
			Assert.True(bull.transform.right.x < -0.99f && bull.transform.position.x > fX);
	}
}
