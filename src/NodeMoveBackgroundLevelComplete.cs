/*
 * Runs the level-complete transition. ActivateNode finds the tagged backgrounds, player and game
 * manager, records both background start positions and sets the active flag. Update then scrolls
 * both backgrounds each frame until the secondary reaches the primary's start position. At that
 * point it puts the new texture on the primary, restores both positions and hides the secondary.
 * Update does nothing until ActivateNode has run.
 */
using UnityEngine;

public class NodeMoveBackgroundLevelComplete : NodeLevelSpawnerScript {

	private GameObject primaryBackgroundObject;
	private GameObject secondaryBackgroundObject;
	private Vector3 orignalPrimaryBackgroundCoordinates = new Vector3(0,0,0);
	private Vector3 orignalSecondaryBackgroundCoordinates = new Vector3(0,0,0);
	public float fTransitionSpeed = 5;
	private Shoot mv_Player;
	private bool bNodeActive;
	public Vector3 TransitionSpeed = new Vector3(1,0,0);
	public Texture newLevelTexture;
	private GameManager mv_globGameManager;

	void Update () {
		if (bNodeActive) {

			// Both backgrounds move by the same step, so their spacing stays fixed; for example
			// (1,0,0) * 5 * 0.02 s is 0.1 units per frame.
			primaryBackgroundObject.transform.Translate (TransitionSpeed * fTransitionSpeed * Time.deltaTime);
			secondaryBackgroundObject.transform.Translate (TransitionSpeed * fTransitionSpeed * Time.deltaTime);
							
			// Clearing bNodeActive here makes this block run only once per activation, so the
			// player reload and level advance each happen once.
			if (secondaryBackgroundObject.transform.position.x <= orignalPrimaryBackgroundCoordinates.x) {
				primaryBackgroundObject.renderer.material.SetTexture("_MainTex", newLevelTexture);
				primaryBackgroundObject.transform.position = orignalPrimaryBackgroundCoordinates;
				secondaryBackgroundObject.transform.position = orignalSecondaryBackgroundCoordinates;
				bNodeActive = false;
				mv_Player.mf_Reload();
				secondaryBackgroundObject.active = false;

				mv_globGameManager.mf_GoToNextLevel();
			}
		}
	}
	public override bool ActivateNode() {
		primaryBackgroundObject = GameObject.FindGameObjectWithTag ("PrimaryBackground");
		secondaryBackgroundObject = GameObject.FindGameObjectWithTag ("SecondaryBackground");
		mv_globGameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager>();

		orignalPrimaryBackgroundCoordinates = primaryBackgroundObject.transform.position;
		orignalSecondaryBackgroundCoordinates = secondaryBackgroundObject.transform.position;

		mv_Player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Shoot> ();
		bNodeActive = true;

		mv_Player.mf_StaticRunning ();

		return false;
	}

}
