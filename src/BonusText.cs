using UnityEngine;
using System.Collections;

public class BonusText : MonoBehaviour
{
	private float mv_fTimeToLive = 0.7f;
	
	// Use this for initialization
	public void mf_Activate()
	{
		// Detached so the text no longer follows its former parent while rising.
		transform.parent = null;
		gameObject.SetActive(true);
		StartCoroutine("mf_KillAfterSeconds");

	}

	// Update is called once per frame
	void Update()
	{
		if(enabled)
		{
			transform.Translate(0f, 2.0f * Time.deltaTime, 0f);
		}
	
	}
	/// <summary>
	/// Lives 0.7 seconds. At 2 units per second it rises about 1.4 units.
	/// </summary>
	IEnumerator mf_KillAfterSeconds()
	{
		yield return new WaitForSeconds(mv_fTimeToLive);
		Destroy(gameObject);
	}
}
