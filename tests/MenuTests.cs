/*
 * Tests the menu pages, the in-game camera, GameData across scenes and some scene effects by
 * tapping, pressing keys and stepping time. mf_Log redirects Console output for the length of an
 * action so the analytics and ad lines written there can be checked. mf_Kept reads private
 * GameManager fields by reflection. Music and CameraPosition look up Camera.main on every read, so
 * they follow the camera of whichever scene is loaded.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static AudioSource Music { get { return Camera.main.audio; } }

	static Vector3 CameraPosition { get { return Camera.main.transform.position; } }

	/// <summary>
	/// The finally block puts the old writer back even when the action throws, so later output
	/// still reaches the console.
	/// </summary>
	static string mf_Log(Action action)
	{
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(stdout);
		}
		return log.ToString();
	}

	// What the GameManager keeps of the leaderboards and the sign-in: read by nobody, so read here.
	static object mf_Kept(string strField)
	{
		// Only non-public instance fields are searched, and the GameManager is found by its tag on
		// each call.
		return typeof(GameManager).GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mf_Find<GameManager>("GameManager"));
	}

	[Fact]
	public void PageButtonsPanTheMenuCameraAndEscapeQuits()
	{
		mf_Start("MenuTest");
		Program.mf_Run("tap NextPage");
		EngineHost.RunSeconds(0.5f);
		// Half-way through the pan the camera is past 19.5, beyond the rest at x 19 that it
		// reaches by 1.1 s.
		Assert.True(CameraPosition.x > 19.5f);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(new Vector3(19f, 0f, -10f), CameraPosition);
		Program.mf_Run("tap PreviousPage");
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(new Vector3(0f, 0f, -10f), CameraPosition);
		Assert.Contains("FlurryAgent: session ended", mf_Log(() => Program.mf_Run("key escape")));
		Assert.True(EngineHost.bQuit);
	}

	[Fact]
	public void LeftHandModeMirrorsAndEscapeRecordsTheRunRestoresTheCameraAndFadesTheMusic()
	{
		File.WriteAllText(strPrefsPath, "DeviceHandlingLeftHand 1\n");
		mf_Start("MenuTest");
		Assert.True(Music.isPlaying);
		Program.mf_Run("tap Play");
		EngineHost.RunSeconds(0.5f);
		Assert.True(mf_Named("StartPanel").transform.position.y > 2.5f);
		EngineHost.RunSeconds(5.6f);
		GameData gameData = mf_Find<GameData>("GameData");
		Assert.True(gameData.mf_StateOfCamera());
		Assert.Equal(10f, CameraPosition.z, 0);	// to the unit: a bull's arrival shakes the camera
		Assert.Equal(-1f, Camera.main.transform.forward.z, 3);
		// Paths, the bird's rock and the bomb blast take their swapped offsets.
		Assert.Equal(36f, mf_Named("Bull(Clone)").transform.position.z, 3);
		Assert.Equal(36.1f, mf_Named("Rock").transform.position.z, 3);
		Assert.Equal(0.5f, mf_Named("Bomb(Clone)").GetComponent<Bomb>().bombEffect.transform.localPosition.z, 3);

		GameObject gameobjInventory = mf_Named("Inventory");
		// Halving the time scale lets the test see the return to the menu set it back to 1.
		Time.timeScale = 0.5f;
		// Held for frames, Escape goes back to the menu once and does not quit there.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.RunFrames(3);
		EngineHost.SetKey(KeyCode.Escape, false);
		Assert.False(EngineHost.bQuit);
		Assert.Equal("MenuTest", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gameData.mf_StateOfCamera());
		Assert.Equal(-10f, CameraPosition.z, 0);
		Assert.Equal(1f, Camera.main.transform.forward.z, 3);
		Assert.False(gameobjInventory.activeSelf);
		// Leaving the run with Escape counts as one player death.
		Assert.Equal(1, gameData.mv_iTotalNumberOfPlayerDeath);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(0f, Music.volume);

		// Back in: the music fades in again and the camera is mirrored again.
		Program.mf_Run("tap Play");
		EngineHost.RunSeconds(1.5f);
		Assert.InRange(Music.volume, 0.1f, 0.9f);
		EngineHost.RunSeconds(1f);
		Assert.Equal(1f, Music.volume);
		Assert.Equal(10f, CameraPosition.z, 0);
	}

	[Fact]
	public void CameraSetsItsViewportAndShakeAndPushBackReturnIt()
	{
		Assert.Contains("FlurryAgent: session started", mf_Log(() => mf_Start()));
		Assert.Equal(new Rect(0f, 0.1f, 2.86f, 0.81f), Camera.main.rect);
		CameraUtilities cameraUtilities = Camera.main.GetComponent<CameraUtilities>();
		Vector3 vec3Rest = CameraPosition;
		cameraUtilities.mf_TriggerCameraShake(0.5f, 1f);
		cameraUtilities.mf_TriggerCameraShake(5f, 0.1f);	// a running shake is not restarted
		EngineHost.RunFrames(2);
		Assert.NotEqual(vec3Rest, CameraPosition);
		// After 0.6 s more, the 0.5 s shake is over and the camera is back exactly at rest.
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(vec3Rest, CameraPosition);
		cameraUtilities.mf_PushBack(90f);
		EngineHost.RunSeconds(0.08f);
		// The push back lowers the camera by more than 0.01 within 0.08 s and has returned it by
		// 0.18 s.
		Assert.True(CameraPosition.y < vec3Rest.y - 0.01f);
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(vec3Rest, CameraPosition);
	}

	[Fact]
	public void GameDataKeepsItsDataAcrossScenesAndRestartsAndTakesReports()
	{
		// MusicState 0 keeps the music off in the game scene, and the 2 batteries carry into
		// GameData.
		File.WriteAllText(strPrefsPath, "MusicState 0\nBestScore 5\nTotalKills 3\nNumberOfBatteries 2\n");
		mf_Start("MenuTest");
		GameData gameData = mf_Find<GameData>("GameData");
		Program.mf_Run("tap Play");
		EngineHost.RunSeconds(1.1f);
		// The same GameData instance survives the scene load, and no second one exists.
		Assert.Same(gameData, mf_Find<GameData>("GameData"));
		Assert.Single(GameObject.FindGameObjectsWithTag("GameData"));
		Assert.False(Music.isPlaying);
		Assert.Equal(2, gameData.mf_GetNumberOfBatteries());

		// The sign-in status reaches a GameManager once the callback fires in the game scene.
		Program.mf_Run("signin connected");
		Assert.True((bool)mf_Kept("mv_bPlayerSignedIn"));
		Program.mf_Run("report 1 BEST_SCORE_LEADERBOARD_ID 4");
		// A status 0 report of 50 does not raise the best score of 5, and a status 1 report of 4
		// is below it.
		Program.mf_Run("report 0 BEST_SCORE_LEADERBOARD_ID 50");
		Assert.Equal(5, gameData.mf_GetBestScore());
		Program.mf_Run("report 1 BEST_SCORE_LEADERBOARD_ID 9");
		Program.mf_Run("report 1 TOTAL_KILLS_LEADERBOARD_ID 4");
		Assert.Equal(9, mf_Kept("mv_iReportedBestScore"));
		Assert.Equal(4, mf_Kept("mv_iReportedTotalKills"));
		Assert.Contains("FlurryAds: ad fetch", mf_Log(() =>
		{
			// A failed banner makes GameData fetch another ad within 1.1 s, as the log shows.
			gameData.SendMessage("FailedToReceiveAdBanner", "no ad");
			EngineHost.RunSeconds(1.1f);
		}));

		// After the menu starts again, GameData holds the reported best score 9 and kills 4, with
		// the batteries still 2.
		mf_Start("MenuTest");
		gameData = mf_Find<GameData>("GameData");
		Assert.Equal(9, gameData.mf_GetBestScore());
		Assert.Equal(4, gameData.mv_iTotalKills);
		Assert.Equal(2, gameData.mf_GetNumberOfBatteries());
	}

	[Fact]
	public void CloudsWrapAndTheAngelTheBonusTextAndExplosionsGoTheirWay()
	{
		mf_Start();
		Transform transCloud = mf_Named("Cloud6").transform;
		float fX = transCloud.position.x;
		EngineHost.RunFrames(10);
		Assert.Equal(fX + 0.05f, transCloud.position.x, 3);
		transCloud.position = new Vector3(19f, 4.2f, 4f);
		EngineHost.RunFrame();
		// Placed at x 19, the cloud wraps to between about -18.873 and -18.865 and gets a uniform
		// scale from 0.1 to 0.4.
		Assert.InRange(transCloud.position.x + 18.87974f, 0.007f, 0.015f);
		Assert.InRange(transCloud.localScale.x, 0.1f, 0.4f);
		Assert.Equal(transCloud.localScale.x, transCloud.localScale.y);

		// All three are started together: by 0.6 s the battery text has risen to about 1.2 and the
		// explosion is gone, and by 1.1 s the text is gone too.
		mf_Find<BonusManager>("BonusManager").SpawnBonus(BonusManager.eBonusType.ebt_ShieldBattery, Vector3.zero);
		UnityEngine.Object.Instantiate(mf_Find<Shoot>("Player").mv_EquippedArrow.GetComponent<arrow>().ArrowExplosion);
		mf_Find<ShieldGUI>("ShieldGUI").mf_TriggerGameOver();
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(1.2f, mf_Named("BatteryBonus(Clone)").transform.position.y, 1);
		Assert.Null(mf_Named("ArrowExplosion(Clone)"));
		EngineHost.RunSeconds(0.5f);
		Assert.Null(mf_Named("BatteryBonus(Clone)"));
		float fAngelY = mf_Named("DeadAngel").transform.localPosition.y;
		EngineHost.RunSeconds(0.5f);
		// The angel rises 1 unit over the next 0.5 s.
		Assert.Equal(fAngelY + 1f, mf_Named("DeadAngel").transform.localPosition.y, 3);
	}
}
