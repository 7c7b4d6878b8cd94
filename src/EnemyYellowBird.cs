/*
 * Enemy that carries a rock and lets it fall once the rock reaches the player's x position. Each
 * frame runs base movement, compares positions and, if allowed, turns on the rock's gravity and
 * unparents it, only once. Birds initialized below height -4 never drop and stop the rock's swing.
 * On death, both its collider and the rock's collider are disabled.
 */
using UnityEngine;

public class EnemyYellowBird : EnemyScript
{
	public GameObject mv_BirdRock;

	private GameObject gameobj_Player;
	private float epsilonDistance = 0.05f;
	public bool mv_ShouldDropHead = true;
	private bool mv_CanDropHead = true;

	void Start () {
		gameobj_Player = GameObject.FindGameObjectWithTag("Player");
		if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().mf_SwapScene() == true) {
			mv_BirdRock.transform.Translate(0, 0, 0.1f);
		}

		mv_CanDropHead = true;
	}

	public override void mf_InitializeEnemy(float fHeight, float fSpeed)
	{
		base.mf_InitializeEnemy(fHeight, fSpeed);
		if (fHeight < -4.0f)
		{
			mv_BirdRock.GetComponent<EnemyWeapon>().mf_ShouldRotate(false);
			mv_ShouldDropHead = false;
		}
	}

	private bool mf_bIsOnTopOfPlayer(GameObject gameobj_Player)
	{
		if (mv_BirdRock != null)
		{
			// The difference is signed, so this is true as soon as the rock is less than 0.05
			// units to the right of the player, and stays true after it passes.
			if ( mv_BirdRock.transform.position.x - gameobj_Player.transform.position.x  < epsilonDistance )
			{
				return true;
			}
		}
		return false;
	}

	private void mf_DropRock()
	{
		if (mv_CanDropHead && !gameobj_Player.GetComponent<Shoot>().mf_IsDead() && mv_BirdRock != null && mv_ShouldDropHead)
		{ //the bird is on mid-air - drop the rock
			mv_BirdRock.rigidbody.useGravity = true;
			mv_BirdRock.transform.parent = null;
			mv_CanDropHead = false;
		}

	}

	public override bool ChangeEnemyState(EnemyStates newState)
	{
		
		// The base returns false only for states it leaves to subclasses, so only those reach this
		// switch; Dead is the one handled here.
		bool bResult = base.ChangeEnemyState(newState);
		
		if (bResult == false)
		{
			switch (newState)
			{
			case EnemyStates.Dead:
				collider.enabled = false;
				if (mv_BirdRock != null && mv_BirdRock.collider != null)
				{
					mv_BirdRock.collider.enabled = false;
				}
				break;
			default:
				return false;
			}
			bResult = true;
		}
		return bResult;
	}


	// Update is called once per frame
	protected void Update () {
		base.Update();
		if (mf_bIsOnTopOfPlayer(gameobj_Player))
		{
			mf_DropRock();
		}
	}
}
