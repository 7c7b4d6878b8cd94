using UnityEngine;

// The FingerUp toolbox component can be used to get a notification every time a finger goes up on the screen.
// The notification is raised by the FingerGestures within its Update function (see FingerGestures.UpdateFinger())
// To use this component, drag it onto any active object in the hierarchy. From its customization panel, you can configure
// actions that you want to be executed when a finger goes up (like SendMessage, PlayAnimation, PlaySound, etc)
[AddComponentMenu( "FingerGestures/Toolbox/FingerUp" )]
public class TBFingerUp : TBComponent
{
	// Invoked when a finger goes up on the screen
	public event EventHandler<TBFingerUp> OnFingerUp;

	// customizable message that can be sent to one or more objects
	public Message message = new Message( "OnFingerUp" );

	// time held down in seconds
	float timeHeldDown;
	/// <summary>
	/// Read-only from outside. Only RaiseFingerUp sets it, to the time the finger that just went up
	/// was held down.
	/// </summary>
	public float TimeHeldDown
	{
		get { return timeHeldDown; }
		private set { timeHeldDown = value; }
	}

	// Called by FingerGestures (see FingerGestures.UpdateFinger())
	public bool RaiseFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
	{
		// All three values are stored before notifying, so receivers see the duration of this
		// release rather than the previous one.
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;
		TimeHeldDown = timeHeldDown;

		// call delegate if necessary
		if( OnFingerUp != null )
			OnFingerUp( this );

		// send message
		Send( message );

		// let FingerGestures know that we processed the finger up event
		return true;
	}
}
