/*
 * Slides this object vertically from a start height to a finish height with an overshooting ease
 * once mf_Activate is called, stepping it in Update over one second of scaled time. On arrival it
 * either starts the score count-up on the GUIUpdateScore beside it, when flagged as the game-over
 * screen, or loads GameSetup, sets time scale to 1 and fades music in.
 */
using UnityEngine;


public class GUIMovement : MonoBehaviour {

	public Vector3 mv_vec3PositionStart = new Vector3(0,-13,0); 
	public Vector3 mv_vec3PositionFinish = new Vector3(0,0,0);
	Vector3 mv_vec3CurrentPosition = new Vector3(0,1,0);

	bool mv_bStartMovement = false;

	float mv_fTotalTime = 0.0f;
	float mv_fTimeSpanAnimation = 1;
	public bool bGameOverScreen = false;
	bool mv_bDisplayAdAtEnd = false;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(mv_bStartMovement)
		{
			// With the defaults (start -10.8, finish 2.2, so c = 13), at t = 0.5 this gives about
			// 3.34, past 2.2, before settling back.
			mv_vec3CurrentPosition.y = EaseOutBack(mv_fTotalTime, mv_vec3PositionStart.y, (mv_vec3PositionFinish - mv_vec3PositionStart).y, mv_fTimeSpanAnimation , 1.70158f);

			transform.position = mv_vec3CurrentPosition;
			// Time advances after drawing, so the first frame shows the start height exactly.
			mv_fTotalTime += Time.deltaTime;
			if(mv_fTotalTime >= mv_fTimeSpanAnimation )
			{

				mv_bStartMovement = false;
				// Snaps to the exact finish, since the last eased frame can stop short of it.
				transform.position = mv_vec3PositionFinish;
				if(bGameOverScreen)
				{
					GetComponent<GUIUpdateScore>().mf_MenuInPosition();

					if(mv_bDisplayAdAtEnd)
					{
						mv_bDisplayAdAtEnd = false;
					}
				}
				else
				{

					Application.LoadLevel("GameSetup");
					Time.timeScale = 1.0f;
					Camera.main.GetComponent<DontDestroyBetweenScene>().mf_FadeInMusic();
				}
			}

			
		}


	}
	
	public void mf_Activate(float fPositionStartY = -10.8f, float fPositionFinishY = 2.2f, bool bDisplayAdsAtEnd = false)

	{
		mv_bDisplayAdAtEnd = bDisplayAdsAtEnd;
		// Keeps the object's depth at the finish point.
		mv_vec3PositionFinish.z = transform.position.z;
		mv_vec3PositionStart.y = fPositionStartY;
		mv_vec3PositionFinish.y = fPositionFinishY;
		mv_fTotalTime = 0;
		mv_bStartMovement = true;
		gameObject.SetActive(true);
		
		
		// Taken before the jump to the start point, so its x and z stay as they were; Update only
		// rewrites y.
		mv_vec3CurrentPosition = transform.position;
		
		transform.position = mv_vec3PositionStart;
		
		
		
	}

	float EaseOutBack(float t, float b, float c, float d, float s) 
	{
	  	// Shifts t so that t = d maps to 0 and the result is b + c; s sets how far it
	  	// overshoots.
	  	t = t / d - 1;
        // At t = 0 the bracket is 0, giving b; at t = d it is 1, giving b + c.
        return c * (t * t * ((s + 1) * t + s) + 1) + b;
	
	}
	
	float EaseInBack(float t, float b, float c, float d, float s) 
	{
	  t = t / d;
      return c * t * t * ((s + 1) * t - s) + b;
	
	}
}
