using UnityEngine;

// The FingerDown toolbox component can be used to get a notification every time a finger goes down on the screen.
// The notification is raised by the FingerGestures within its Update function (see FingerGestures.UpdateFinger())
// To use this component, drag it onto any active object in the hierarchy. From its customization panel, you can configure
// actions that you want to be executed when a finger goes down (like SendMessage, PlayAnimation, PlaySound, etc)
[AddComponentMenu("FingerGestures/Toolbox/FingerDown")]
public class TBFingerDown : TBComponent
{
	// Invoked when a finger goes down on the screen
	public event EventHandler<TBFingerDown> OnFingerDown;

	// customizable message that can be sent to one or more objects
	public Message message = new Message( "OnFingerDown" );

	// Called by FingerGestures (see FingerGestures.UpdateFinger())
	public bool RaiseFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		// The finger data is stored before the event and message go out, so handlers read this
		// finger's index and position from the component. This always reports the finger down as
		// handled.
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// call delegate if necessary
		if( OnFingerDown != null )
			OnFingerDown( this );

		// send message
		Send( message );

		// let FingerGestures know that we processed the finger down event
		return true;
	}
}
