// Shared start for the tests: the example's own scenes, a temporary PlayerPrefs file, a fixed seed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit calls Dispose after each test, so every test ends by checking the engine's error count and
/// deleting its prefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Tests write key-value lines here before mf_Start to preset PlayerPrefs.
	/// </summary>
	protected readonly string strPrefsPath = Path.GetTempFileName();

	/// <summary>
	/// The prefs path and seed are set before LoadScene, and one frame then runs.
	/// </summary>
	protected void mf_Start(string strScene = "GameSetup", string strLevel = "test", int iSeed = 1)
	{
		Scenes.mf_Register(strLevel);
		EngineHost.strPlayerPrefsPath = strPrefsPath;
		EngineHost.iRandomSeed = iSeed;
		EngineHost.LoadScene(strScene);
		EngineHost.RunFrame();
	}

	protected static T mf_Find<T>(string strTag) where T : Component
	{
		return GameObject.FindGameObjectWithTag(strTag).GetComponent<T>();
	}

	protected static GameObject mf_Named(string strName)
	{
		return EngineHost.SceneObjects().Find(gameobj => gameobj.name == strName && gameobj.activeInHierarchy);
	}

	public void Dispose()
	{
		Assert.Equal(0, EngineHost.iErrorCount);
		File.Delete(strPrefsPath);
	}
}
