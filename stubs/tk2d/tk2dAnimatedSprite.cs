// Stand-in for 2D Toolkit's tk2dAnimatedSprite: plays its clips by time (Time.deltaTime * fps) and fires the frames' events; nothing is drawn here.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimationClip[] clips;
	public int clipId;
	public bool playAutomatically;

	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);
	public AnimationEventDelegate animationEventDelegate;

	tk2dSpriteAnimationClip mv_CurrentClip;
	bool mv_bPlaying;
	float mv_fClipFrames;	// playback position in frames since the clip started
	int mv_iNextFrame;		// next frame (counted since the start, not wrapped) whose event is due
	int mv_iGeneration;		// counts Play and Stop calls, so an event handler that plays or stops ends the current pass

	public tk2dSpriteAnimationClip CurrentClip { get { return mv_CurrentClip; } }

	void Start()
	{
		// A clip played before Start (e.g. right after Instantiate) is kept.
		if (playAutomatically && mv_iGeneration == 0)
			Play();
	}

	// Replays the current clip (clips[clipId]) from its start. Frame 0's event fires at the next Update.
	public void Play()
	{
		if (clips == null || clipId < 0 || clipId >= clips.Length || clips[clipId] == null
			|| clips[clipId].frames == null || clips[clipId].frames.Length == 0) {
			Stop();
			return;
		}
		mv_iGeneration++;
		mv_CurrentClip = clips[clipId];
		mv_bPlaying = true;
		mv_fClipFrames = 0f;
		mv_iNextFrame = 0;
	}

	// Starts the named clip from its start; an unknown name plays nothing (stops).
	public void Play(string name)
	{
		int iId = mf_GetClipIdByName(name);
		if (iId < 0) {
			Stop();
			return;
		}
		clipId = iId;
		Play();
	}

	public void Stop()
	{
		mv_iGeneration++;
		mv_bPlaying = false;
		mv_CurrentClip = null;
	}

	int mf_GetClipIdByName(string name)
	{
		if (clips == null)
			return -1;
		for (int i = 0; i < clips.Length; i++)
			if (clips[i] != null && clips[i].name == name)
				return i;
		return -1;
	}

	void Update()
	{
		if (!mv_bPlaying)
			return;
		tk2dSpriteAnimationClip clip = mv_CurrentClip;
		int iFrameCount = clip.frames.Length;
		bool bOnce = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
		int iGeneration = mv_iGeneration;

		mv_fClipFrames += Time.deltaTime * clip.fps;
		int iReached = (int)mv_fClipFrames;
		int iLastDue = bOnce ? Mathf.Min(iReached, iFrameCount - 1) : iReached;

		// Every frame passed since the last Update fires its event, in order (a loop wraps and fires them again).
		while (mv_iNextFrame <= iLastDue) {
			int iFrame = mv_iNextFrame % iFrameCount;
			mv_iNextFrame++;
			tk2dSpriteAnimationFrame frame = clip.frames[iFrame];
			if (frame != null && frame.HasEvent && animationEventDelegate != null) {
				animationEventDelegate(this, clip, frame, iFrame);
				if (iGeneration != mv_iGeneration)
					return;
			}
		}

		if (bOnce) {
			// Stays on the last frame once its time is over.
			if (iReached >= iFrameCount) {
				mv_bPlaying = false;
			}
		}
		else {
			while (mv_iNextFrame >= iFrameCount && mv_fClipFrames >= iFrameCount) {
				mv_iNextFrame -= iFrameCount;
				mv_fClipFrames -= iFrameCount;
			}
		}
	}
}
