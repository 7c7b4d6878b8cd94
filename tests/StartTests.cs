/*
 * Two engine-driven tests: one taps Play in the menu scene and expects the game scene with a
 * Player after about a second; the other runs a spawner level and checks that one enemy walks left
 * along its own scene copy of the path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void PlaySlidesThePanelAndLoadsTheGame()
	{
		mf_Start("MenuTest");
		Program.mf_Run("tap Play");
		Assert.Equal("MenuTest", Application.loadedLevelName);
		// Right after the tap the menu is still loaded, so the engine must advance past one second
		// before the switch shows.
		EngineHost.RunSeconds(1.1f);
		Assert.Equal("GameSetup", Application.loadedLevelName);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
	}

	[Fact]
	public void EnemiesSpawnAndWalkTheirOwnPathCopy()
	{
		mf_Start(strLevel: "multiple");
		EngineHost.RunSeconds(3.1f);
		// Single() fails unless exactly one enemy exists after 3.1 seconds.
		EnemyScript enemy = GameObject.FindGameObjectsWithTag("Enemy").Select(gameobj => gameobj.GetComponent<EnemyScript>()).Single();
		float fStartX = enemy.transform.position.x;
		EngineHost.RunSeconds(1f);
		// One second must carry the enemy more than 2 units left.
		Assert.True(enemy.transform.position.x < fStartX - 2f);
		// Its own path copy, in the scene and shifted by its height; the prefab's stays untouched.
		Assert.Contains(enemy.gameobjectPath, EngineHost.SceneObjects());
		GameObject gameobjPrefabPath = mf_Named("Spawner").GetComponent<RandomLevelSpawnerMultipleEnemies>().listOfAllEnemies[0].GetComponent<EnemyScript>().gameobjectPath;
		Assert.NotEqual(gameobjPrefabPath, enemy.gameobjectPath);
		Assert.Equal(0.5f, gameobjPrefabPath.transform.position.y);
	}
}
