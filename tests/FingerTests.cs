/*
 * Drives finger input through Program.mf_Run commands (tap, down, up, or screen coordinates) on a
 * started scene, steps time with EngineHost, and checks both the event each touch component raises
 * and what its message does to the scene. Event handlers bump mv_iRaised, so the count shows how
 * often an event fired. The last test asserts nothing after setting a state, so it passes only if
 * that runs without an exception and Dispose in GameTest finds no engine errors.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FingerTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this count starts at 0 in every one.
	/// </summary>
	int mv_iRaised;

	/// <summary>
	/// The camera's Vector3 result is narrowed to Vector2, which drops its depth.
	/// </summary>
	static Vector2 mf_ScreenPoint(string strName)
	{
		return Camera.main.WorldToScreenPoint(mf_Named(strName).transform.position);
	}

	/// <summary>
	/// Each command targets an object by name, so the finger should sit on that object's screen
	/// point as finger 0.
	/// </summary>
	static void mf_AssertFinger(TBComponent component, string strName)
	{
		Assert.Equal(0, component.FingerIndex);
		Assert.Equal(mf_ScreenPoint(strName), component.FingerPos);
	}

	[Fact]
	public void FingerDownRaisesItsEventAndMessage()
	{
		mf_Start("MenuTest");
		// The first page turn puts the camera at x 19, so PreviousPage's message has somewhere to
		// pan back from.
		Program.mf_Run("tap NextPage");
		EngineHost.RunSeconds(1.1f);
		TBFingerDown fingerDown = mf_Named("PreviousPage").GetComponent<TBFingerDown>();
		fingerDown.OnFingerDown += source => ++mv_iRaised;
		Program.mf_Run("down PreviousPage");
		Assert.Equal(1, mv_iRaised);
		mf_AssertFinger(fingerDown, "PreviousPage");
		// Its message pans the menu back while the finger is still down.
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(0f, Camera.main.transform.position.x);
	}

	[Fact]
	public void FingerUpRaisesItsEventAndMessageWithTheTimeHeld()
	{
		mf_Start("MenuTest");
		TBFingerUp fingerUp = mf_Named("NextPage").GetComponent<TBFingerUp>();
		fingerUp.OnFingerUp += source => ++mv_iRaised;
		Program.mf_Run("down NextPage");
		EngineHost.RunSeconds(0.6f);
		Program.mf_Run("up NextPage");
		Assert.Equal(1, mv_iRaised);
		mf_AssertFinger(fingerUp, "NextPage");
		// Precision 4 compares both values rounded to four decimals.
		Assert.Equal(0.62f, fingerUp.TimeHeldDown, 4);
		// Held too long for a tap: the page turns by its message alone.
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(19f, Camera.main.transform.position.x);
	}

	[Fact]
	public void ASingleTapButtonTakesTheFirstTapOfADoubleTap()
	{
		mf_Start();
		TBTap tap = mf_Named("InventoryButton").GetComponent<TBTap>();
		tap.OnTap += source => ++mv_iRaised;
		Program.mf_Run("tap InventoryButton");
		Program.mf_Run("tap InventoryButton");
		Assert.Equal(1, mv_iRaised);
		mf_AssertFinger(tap, "InventoryButton");
		// Its message showed the slots once; the second tap of the two left them shown.
		Assert.True(mf_Named("SlotStandard").renderer.enabled);
	}

	[Fact]
	public void LongPressRaisesItsEventAndMessage()
	{
		mf_Start("MenuTest");
		TBLongPress longPress = mf_Named("Play").GetComponent<TBLongPress>();
		longPress.OnLongPress += source => ++mv_iRaised;
		Program.mf_Run("down Play");
		EngineHost.RunSeconds(0.9f);
		// The event needs the press to last more than 0.9 s but no more than 1.1 s.
		Assert.Equal(0, mv_iRaised);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(1, mv_iRaised);
		mf_AssertFinger(longPress, "Play");
		Program.mf_Run("up Play");
		EngineHost.RunSeconds(1.1f);
		Assert.Equal("GameSetup", Application.loadedLevelName);
	}

	[Fact]
	public void MoveToFingerFollowsTheFingerDownUntilDisabled()
	{
		mf_Start("MenuTest");
		Transform transMarker = mf_Named("FingerMarker").transform;
		transMarker.position = new Vector3(0f, 0f, 2f);
		Program.mf_Run("down 720 480");
		// Screen point 720, 480 maps to world x 3.75, y 2.5, and the marker keeps its own z of 2.
		Assert.Equal(new Vector3(3.75f, 2.5f, 2f), transMarker.position);
		Program.mf_Run("up 720 480");
		transMarker.GetComponent<MoveToFinger>().enabled = false;
		Program.mf_Run("down 240 160");
		Assert.Equal(new Vector3(3.75f, 2.5f, 2f), transMarker.position);
	}

	[Fact]
	public void GestureStateTrackerTakesItsRecognizerAndListensWhileEnabled()
	{
		mf_Start("MenuTest");
		GameObject gameobj = mf_Named("Play");
		GestureRecognizer recognizer = gameobj.AddComponent<GestureRecognizer>();
		GestureStateTracker tracker = gameobj.AddComponent<GestureStateTracker>();
		Assert.Same(recognizer, tracker.gesture);
		FieldInfo field = typeof(GestureRecognizer).GetField("OnStateChanged", BindingFlags.NonPublic | BindingFlags.Instance);
		// Reads the recognizer's non-public OnStateChanged delegate and looks for an invocation
		// whose target is the tracker, so subscribing can be checked without raising the event.
		Func<bool> bListening = () => field.GetValue(recognizer) is Delegate handler && handler.GetInvocationList().Any(d => d.Target == (object)tracker);
		Assert.True(bListening());
		tracker.enabled = false;
		Assert.False(bListening());
		tracker.enabled = true;
		Assert.True(bListening());
		recognizer.State = GestureRecognizer.GestureState.Started;
	}
}
