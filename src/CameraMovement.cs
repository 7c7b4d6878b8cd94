/*
 * Slides this object horizontally between the x values of two inspector-set positions, using an
 * overshooting ease. mf_TransitionRight and mf_TransitionLeft reset the clock, pick a direction
 * flag and record the current position. Update then rewrites only x each frame, leaving y and z as
 * recorded, until the span elapses.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	public Vector3 mv_vec3PositionStart = new Vector3(0.0f, -13.0f, 0.0f);
	
	public Vector3 mv_vec3PositionFinish = new Vector3(0.0f,0.0f, 0.0f);
	
	
	private bool mv_bStartMovement = false;
	
	private bool mv_bStartReverseMovement = false;
	
	private float mv_fTotalTime = 0;
	
	private Vector3 mv_vec3CurrentPosition = new Vector3(0.0f, 1.0f, 0.0f);
	
	private Vector3 mv_vec3MovementDestinationPosition = new Vector3(0.0f, 0.0f, 0.0f);
	
	private float mv_fTimeSpanAnimation = 1.0f;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Both flags are cleared once the span elapses, so Update does nothing between
		// transitions.
		if(mv_bStartMovement || mv_bStartReverseMovement)
		{
			if(mv_bStartMovement)
			{
				// x is computed from the fixed endpoint, so a transition started mid-way jumps to
				// that endpoint rather than easing from the current x.
				mv_vec3CurrentPosition.x = EaseOutBack(mv_fTotalTime, mv_vec3PositionStart.x, (mv_vec3PositionFinish - mv_vec3PositionStart).x, mv_fTimeSpanAnimation, 1.70158f);
			}
			else if(mv_bStartReverseMovement)
			{
				mv_vec3CurrentPosition.x = EaseOutBack(mv_fTotalTime, mv_vec3PositionFinish.x, (mv_vec3PositionStart - mv_vec3PositionFinish).x, mv_fTimeSpanAnimation, 1.70158f);
			}
			transform.position = mv_vec3CurrentPosition;
			mv_fTotalTime += Time.deltaTime;
			if(mv_fTotalTime >= mv_fTimeSpanAnimation)
			{
				mv_bStartMovement = false;
				mv_bStartReverseMovement = false;
			}
		}
	}
	
	public void mf_TransitionRight()
	{
		mv_fTotalTime = 0;
		mv_bStartMovement = true;
		mv_bStartReverseMovement = false;
		gameObject.SetActive(true);
		mv_vec3CurrentPosition = this.transform.position;
		mv_vec3MovementDestinationPosition = mv_vec3PositionFinish;
	}
	
	public void mf_TransitionLeft()
	{
		mv_fTotalTime = 0;
		mv_bStartMovement = false;
		mv_bStartReverseMovement = true;
		gameObject.SetActive(true);
		mv_vec3CurrentPosition = this.transform.position;
		mv_vec3MovementDestinationPosition = mv_vec3PositionStart;
	}
	
	float EaseOutBack (float t, float b , float c, float d, float s ) 
	{
		// With s = 1.70158, t = 0 makes t −1 and the bracket 0, returning b; t = d makes t 0,
		// returning b + c.
		return c*((t=t/d-1)*t*((s+1)*t + s) + 1) + b;
	}
	
	float EaseInBack (float t, float b , float c, float d, float s ) {
		t = t / d;
	    return c*t*t*((s+1)*t - s) + b;
	}
}
