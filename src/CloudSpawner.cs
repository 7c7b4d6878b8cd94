using UnityEngine;

public class CloudSpawner : MonoBehaviour {

	public tk2dSprite[] listOfClouds;
	public float[] mv_CloudSpeed;
	private Vector3 vec3PosCloud;
	Vector3 vec3Scale = new Vector3(1, 1, 0.1f);
	
	// Use this for initialization
	void Start () 
	{
		// Seven clouds are fixed here and in Update, so both arrays need at least seven entries.
		for(int i=0; i<7; ++i)
		{
			mv_CloudSpeed[i]=0.005f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i=0; i<7; ++i)
		{
			// A cloud past this x is moved back to the opposite edge with a new size and speed.
			if(listOfClouds[i].transform.position.x >= 18.95952f){
				mf_ResetParamCloud(i);
			}
			// Speeds are positive, so Translate moves along local x toward that edge, and the speed is
			// per frame, not scaled by time.
			listOfClouds[i].transform.Translate(mv_CloudSpeed[i], 0, 0);
		}
	}
	//Function Start Parameter
	void mf_ResetParamCloud(int iCloudID)
	{
		vec3PosCloud = listOfClouds[iCloudID].transform.position;
		vec3PosCloud.x = -18.87974f;
		listOfClouds[iCloudID].transform.position = vec3PosCloud;
		
		// Width and height share one random factor, so clouds keep their shape, while z stays at
		// 0.1.
		float fRandScale = Random.Range(0.1f, 0.4f);
		mv_CloudSpeed[iCloudID] = Random.Range(0.007f, 0.015f);
		
		vec3Scale.x = fRandScale;
		vec3Scale.y = fRandScale;
		listOfClouds[iCloudID].transform.localScale = vec3Scale;
	}
}
