using UnityEngine;

// Advanced example demonstrating gesture state tracking.. having that information can lead to interesting user experiences

public class GestureStateTracker : MonoBehaviour
{
	public GestureRecognizer gesture;

	/// <summary>
	/// Falls back to a recognizer on the same object when none is assigned.
	/// </summary>
	void Awake()
	{
		if( !gesture )
			gesture = GetComponent<GestureRecognizer>();
	}

	/// <summary>
	/// Paired with OnDisable so the handler is attached only while enabled.
	/// </summary>
	void OnEnable()
	{
		if( gesture )
			gesture.OnStateChanged += gesture_OnStateChanged;
	}

	void OnDisable()
	{
		if( gesture )
			gesture.OnStateChanged -= gesture_OnStateChanged;
	}

	void gesture_OnStateChanged( GestureRecognizer source )
	{

	}
}
