using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/LongPress")]
public class TBLongPress : TBComponent
{
	public event EventHandler<TBLongPress> OnLongPress;

	// customizable message that can be sent to one or more objects
	public Message message = new Message( "OnLongPress" );

	// Called by the FingerGestures MonoBehaviour
	public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
	{
		// Stored before notifying so listeners read this press's finger. This always reports the
		// long press as handled.
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// call delegate if necessary
		if( OnLongPress != null )
			OnLongPress( this );

		// send message
		Send( message );

		// let the caller know we've handled the long press action
		return true;
	}
}
