/*
 * Counts a displayed score up from zero to the GameManager's current score, one step per coroutine
 * wait, once mf_MenuInPosition is called. The step delay shrinks as the score grows, so large
 * scores finish quickly.
 */
using UnityEngine;
using System.Collections;

public class GUIUpdateScore : MonoBehaviour {

	bool mv_bMenuInPositionStartUpdate = false;

	public tk2dTextMesh mv_ScoreToUpdate;
	public TextMesh mv_GuiTextScoreToUpdate;
	int mv_iValueToUpdateTo;

	int mv_iCurrentValue; 

	float mv_fTimer = 0.1f;


	protected GameManager mv_globGameManager;
	
	// Use this for initialization
	void Start () {
		mv_globGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void mf_MenuInPosition()
	{	
		mv_bMenuInPositionStartUpdate = true;
		mv_iCurrentValue = 0;
		mv_iValueToUpdateTo = mv_globGameManager.mf_GetCurrentScore();
		// For example, a score of 50 waits 0.05 s per step, about 2.5 s in all.
		if(mv_iValueToUpdateTo < 10)
		{
			mv_fTimer = 0.1f;
		}
		else if(mv_iValueToUpdateTo < 100)
		{
			mv_fTimer = 0.05f;
		}	
		else
		{
			mv_fTimer = 0.0001f;
		}
		StartCoroutine("mf_IncrementScoreCounter");
	}

		IEnumerator mf_IncrementScoreCounter()
	{
		yield return new WaitForSeconds(mv_fTimer);
		if(mv_bMenuInPositionStartUpdate)
		{
			if(mv_ScoreToUpdate != null)
			{
			mv_iCurrentValue++;
			// The value is raised before this check, so the step one past the target stops without
			// writing, and a score of 0 leaves the text unchanged.
			if(mv_iCurrentValue > mv_iValueToUpdateTo)
			{
				mv_bMenuInPositionStartUpdate = false;
			}
			else
			{
				mv_ScoreToUpdate.text = mv_iCurrentValue.ToString();
					mv_ScoreToUpdate.Commit();
				
				
				mv_GuiTextScoreToUpdate.text = mv_iCurrentValue.ToString();
				// Each step starts the next, chaining one wait per point.
				StartCoroutine("mf_IncrementScoreCounter");
			}
			}
		}

	}
}
