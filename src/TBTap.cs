using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent
{
	// Invoked when a tap action is detected
	public event EventHandler<TBTap> OnTap;

	public int tapCount = 1;

	// customizable message that can be sent to one or more objects
	public Message message = new Message( "OnTap" );

	// Called by the FingerGestures MonoBehaviour
	public bool RaiseTap( int fingerIndex, Vector2 fingerPos, int tapCount )
	{
		// Only taps whose count equals tapCount are handled. With tapCount 1, a double tap returns
		// false and stays unhandled.
		if( tapCount != this.tapCount )
			return false;

		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// call delegate if necessary
		if( OnTap != null )
			OnTap( this );

		// send message
		Send( message );

		// let the caller know we've handled the tap action
		return true;
	}
}
