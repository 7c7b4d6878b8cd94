using UnityEngine;

// Example class showing how to subscribe to MonoBehaviour events triggered by the FingerGestures helper object
public class MoveToFinger : MonoBehaviour
{
	/// <summary>
	/// The event is static, so OnDisable must remove the handler to detach this object.
	/// </summary>
	void OnEnable()
	{
		FingerGestures.OnFingerDown += OnFingerDown;
	}

	void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
	}

	void OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		transform.position = GetWorldPos( fingerPos );
	}

	Vector3 GetWorldPos( Vector2 screenPos )
	{
		// Camera.main is null when no camera is tagged MainCamera. The depth keeps the object's
		// distance: camera at z -10 and object at z 0 give depth 10.
		Camera cam = Camera.main;

		// all we have to do to get a world position is ask the camera for a ScreenToWorldPoint() conversion, ws
		// specifying the distance between the camera and the point we want to find the world position at (we want the
		// distance to be the distance between the camera and this transform's current position)
		return cam.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, Mathf.Abs( transform.position.z - cam.transform.position.z ) ) );
	}
}
