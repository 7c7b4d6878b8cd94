// Stand-in for the FingerGestures library's FingerGestures component: reads the host's one finger (mouse button 0) each frame, raises the finger events and the toolbox gestures (TBFingerDown/Up, TBTap, TBLongPress) on the object under the finger.
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;

	public const float fMaxStillDistance = 20f;	// pixels a tap or long press may move and still count
	public const float fTapMaxDuration = 0.5f;		// a longer press is no tap
	public const float fMultiTapMaxDelay = 0.3f;	// a tap that goes down this soon after the last tap, at its place, counts up
	public const float fLongPressDuration = 1f;

	bool mv_bDown;
	bool mv_bMoved;
	bool mv_bLongPressed;
	Vector2 mv_vec2DownPos;
	float mv_fDownTime;
	int mv_iTapCount;
	float mv_fLastTapTime;
	Vector2 mv_vec2LastTapPos;

	void Update()
	{
		bool bDown = Input.GetMouseButton(0);
		Vector2 vec2Pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if (bDown && !mv_bDown)
			mf_FingerDown(vec2Pos);
		else if (bDown)
			mf_FingerHeld(vec2Pos);
		else if (mv_bDown)
			mf_FingerUp(vec2Pos);
	}

	void mf_FingerDown(Vector2 vec2Pos)
	{
		mv_bDown = true;
		mv_bMoved = false;
		mv_bLongPressed = false;
		mv_vec2DownPos = vec2Pos;
		mv_fDownTime = Time.time;

		if (OnFingerDown != null)
			OnFingerDown(0, vec2Pos);
		mf_RaiseUnderFinger(vec2Pos, "RaiseFingerDown", 0, vec2Pos);
	}

	void mf_FingerHeld(Vector2 vec2Pos)
	{
		if (Vector2.Distance(vec2Pos, mv_vec2DownPos) > fMaxStillDistance)
			mv_bMoved = true;
		if (mv_bMoved || mv_bLongPressed || Time.time - mv_fDownTime < fLongPressDuration)
			return;

		mv_bLongPressed = true;
		mf_RaiseUnderFinger(vec2Pos, "RaiseLongPress", 0, vec2Pos);
	}

	void mf_FingerUp(Vector2 vec2Pos)
	{
		mv_bDown = false;
		if (Vector2.Distance(vec2Pos, mv_vec2DownPos) > fMaxStillDistance)
			mv_bMoved = true;
		float fTimeHeldDown = Time.time - mv_fDownTime;

		if (OnFingerUp != null)
			OnFingerUp(0, vec2Pos, fTimeHeldDown);
		mf_RaiseUnderFinger(vec2Pos, "RaiseFingerUp", 0, vec2Pos, fTimeHeldDown);

		if (mv_bMoved || fTimeHeldDown >= fTapMaxDuration) {
			mv_iTapCount = 0;
			return;
		}
		if (mv_iTapCount > 0 && mv_fDownTime - mv_fLastTapTime <= fMultiTapMaxDelay
			&& Vector2.Distance(vec2Pos, mv_vec2LastTapPos) <= fMaxStillDistance)
			mv_iTapCount++;
		else
			mv_iTapCount = 1;
		mv_fLastTapTime = Time.time;
		mv_vec2LastTapPos = vec2Pos;

		mf_RaiseUnderFinger(vec2Pos, "RaiseTap", 0, vec2Pos, mv_iTapCount);
	}

	// Calls the gesture method (e.g. TBTap.RaiseTap) on the first toolbox component of the object under the finger that has it,
	// if that component is enabled. The toolbox classes are the game's own files (TB*.cs), out of this assembly's sight: found by method name.
	void mf_RaiseUnderFinger(Vector2 vec2Pos, string strMethod, params object[] args)
	{
		GameObject goUnder = mf_ObjectUnderFinger(vec2Pos);
		if (goUnder == null)
			return;
		foreach (TBComponent component in goUnder.GetComponentsInChildren<TBComponent>()) {
			if (component.gameObject != goUnder)
				continue;
			MethodInfo method = component.GetType().GetMethod(strMethod, BindingFlags.Public | BindingFlags.Instance, null, System.Type.GetTypeArray(args), null);
			if (method == null)
				continue;
			if (component.enabled) {
				try {
					method.Invoke(component, args);
				}
				catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			return;
		}
	}

	// The object whose collider is nearest under the screen point, seen from the main camera; null if none.
	GameObject mf_ObjectUnderFinger(Vector2 vec2Pos)
	{
		Camera cam = Camera.main;
		if (cam == null)
			return null;
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(new Vector3(vec2Pos.x, vec2Pos.y, 0f)), out hit))
			return null;
		return hit.collider.gameObject;
	}
}
