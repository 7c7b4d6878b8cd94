/*
 * An enemy bomb that explodes when hit or when it meets a shield. On explosion, it detaches its
 * effect object, plays the effect's animation, shakes the camera and plays a sound if sound is on.
 * Frame events from that animation set the blast collider's radius and hide both objects at the
 * end. With sound off, the end frame event destroys both objects. With sound on, AudioClipEnded
 * destroys them once the clip has had time to finish.
 */
using UnityEngine;
using System.Collections;

public class Bomb : EnemyWeapon {
	public GameObject bombEffect;
	private SphereCollider myCollider;
	public AudioClip ExplosionShield;
	// Use this for initialization
	void Start () {
		mv_PlayerHit=GameObject.FindGameObjectWithTag("Player").GetComponent<Shoot>();
		if (bombEffect!=null)
		{
			myCollider=bombEffect.transform.GetComponent<SphereCollider>();
			GameData GD=GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
			// When GameData reports a scene swap, the effect is moved 0.5 along its local Z axis
			// and turned 180 degrees around Y.
			if (GD.mf_SwapScene())
			{
				bombEffect.transform.Translate(0f,0f,0.5f);
				bombEffect.transform.Rotate(0f,180f,0f);
			}
		}
	
	}
	/// <summary>
	/// bombEffect must be assigned before enabling, or GetComponent is called on null.
	/// </summary>
	void OnEnable() {
		tk2dAnimatedSprite sprite = bombEffect.GetComponent<tk2dAnimatedSprite>();
		// Remember to unregister to prevent memory leaks
		sprite.animationEventDelegate += BombAnimationEventTrigger;
		
	}
	
	void OnDisable() {
		tk2dAnimatedSprite sprite = bombEffect.GetComponent<tk2dAnimatedSprite>();
		// Unregister
		sprite.animationEventDelegate -= BombAnimationEventTrigger;
	}
	/// <summary>
	/// Grows the blast collider radius frame by frame from 0 to 1, then drops it to 0 when the
	/// explosion dissipates.
	/// </summary>
	void BombAnimationEventTrigger(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum) {
		if (frame.eventInfo == "ExplodeFrame0"){
			myCollider.radius=0f;
		}
		if (frame.eventInfo == "ExplodeFrame1"){
			myCollider.radius=0.15f;
		}
		if (frame.eventInfo == "ExplodeFrame2"){
			myCollider.radius=0.24f;
		}
		if (frame.eventInfo == "ExplodeFrame3"){
			myCollider.radius=0.33f;
		}
		if (frame.eventInfo == "ExplodeFrame4"){
			myCollider.radius=0.52f;
		}
		if (frame.eventInfo == "ExplodeFrame5"){
			myCollider.radius=0.76f;
		}
		if (frame.eventInfo == "ExplodeFrame6"){
			myCollider.radius=1f;
		}
		if (frame.eventInfo == "ExplosionDissipates"){
			myCollider.radius=0f;
		}
		// Destruction happens here only with sound off, so the explosion clip is not cut short.
		if (frame.eventInfo == "ExplosionEnded"){
			gameObject.renderer.enabled=false;
			bombEffect.renderer.enabled=false;
			GameData GD=GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
			if (GD.mf_GetSoundState()==false)
				{
					Destroy(bombEffect);
					Destroy(gameObject);
				}

		}
		if (frame.eventInfo == "ShieldExplosionCompleted"){
			gameObject.renderer.enabled=false;
			bombEffect.renderer.enabled=false;
			GameData GD=GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
			if (GD.mf_GetSoundState()==false)
				{
				Destroy(bombEffect);
				Destroy(gameObject);
				}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	void mf_HitPlayer(){
	}


	public override void mf_Destroy () {
		if (bombEffect!=null)
		{
			// Unparenting lets the effect play as its own object, independent of the bomb's
			// transform.
			bombEffect.transform.parent=null;
			bombEffect.SetActive(true);

			// Removing the rigidbody stops the bomb's physics movement while the effect plays.
			Destroy(rigidbody);
			bombEffect.GetComponent<tk2dAnimatedSprite>().Play();

			GameData GD=GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
			if (GD.mf_GetSoundState())
			{
				bombEffect.audio.Play();
				StartCoroutine("AudioClipEnded");
			}

			Camera.main.GetComponent<CameraUtilities>().mf_TriggerCameraShake(2f,3f);
		}
	}

	/// <summary>
	/// An arrow hit follows the same explosion path as mf_Destroy.
	/// </summary>
	public void mf_HitByArrow(arrow hittingArrow){
		mf_Destroy();
	}


	IEnumerator AudioClipEnded() {
	    // Waits for the clip's full length, then destroys the effect and the bomb together.
	    yield return new WaitForSeconds(bombEffect.audio.clip.length);
		Destroy(bombEffect);
		Destroy(gameObject);
	}

	public override void mf_DestroyOnShield () {
		if (bombEffect!=null)
		{
			bombEffect.transform.parent=null;
			bombEffect.SetActive(true);
			bombEffect.GetComponent<tk2dAnimatedSprite>().Play("ShieldExplosion");
			
			
			// The clip is swapped before Play, so the shield variant plays the ExplosionShield
			// sound.
			bombEffect.audio.clip = ExplosionShield;
			GameData GD=GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
			if (GD.mf_GetSoundState())
			{
				bombEffect.audio.Play();
				StartCoroutine("AudioClipEnded");
			}
			Camera.main.GetComponent<CameraUtilities>().mf_TriggerCameraShake(1f,3f);
		}
	}



}
