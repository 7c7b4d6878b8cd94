using UnityEngine;

/// <summary>
/// Plays an explosion animation and destroys itself on its cleanup frame event.
/// </summary>
public class Explosions : MonoBehaviour {

	tk2dAnimatedSprite animationComponent; // 2D sprite script

	// Use this for initialization
	void Start () {
		animationComponent = GetComponent<tk2dAnimatedSprite>();
		animationComponent.animationEventDelegate += ExplosionEvenHandler;

	}
	
	// Update is called once per frame
	void Update () {
	}

	void ExplosionEvenHandler(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if (frame.eventInfo == "cleanupexplosion")
		{
			// Unsubscribes before destroying so the sprite holds no handler for the destroyed
			// object.
			animationComponent.animationEventDelegate -= ExplosionEvenHandler;

			Destroy(this.gameObject);
		}
	}
}
