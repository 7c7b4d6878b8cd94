// Stand-in for the FingerGestures GestureRecognizer base: a gesture state that raises OnStateChanged when it changes (no recognition logic here; whoever drives it sets State).
using UnityEngine;

public class GestureRecognizer : MonoBehaviour
{
	public enum GestureState { Ready, Started }

	public event EventHandler<GestureRecognizer> OnStateChanged;

	GestureState state = GestureState.Ready;

	public GestureState State
	{
		set
		{
			if (state == value)
				return;
			state = value;
			if (OnStateChanged != null)
				OnStateChanged(this);
		}
	}
}
