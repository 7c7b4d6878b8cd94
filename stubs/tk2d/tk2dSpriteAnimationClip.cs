// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame: a named clip of frames played at fps, looping or once; frames may carry an event.
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "";
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Loop;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public string eventInfo = "";
	public int eventInt;
	public bool triggerEvent;

	// The frame fires the animation event when it is marked or carries event info.
	internal bool HasEvent { get { return triggerEvent || !string.IsNullOrEmpty(eventInfo); } }
}
