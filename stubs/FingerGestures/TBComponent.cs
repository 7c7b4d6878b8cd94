// Stand-in for the FingerGestures toolbox base (TBComponent), its Message and its EventHandler<T>: a gesture component keeps the finger it was raised for and can send a message.
using System;
using UnityEngine;

public delegate void EventHandler<T>(T source);

// A method to call by name on a target object (by default the sending component's own object).
[Serializable]
public class Message
{
	public bool enabled = true;
	public string methodName = "MethodToCall";
	public GameObject target;

	public Message(string methodName)
	{
		this.methodName = methodName;
	}
}

public class TBComponent : MonoBehaviour
{
	int fingerIndex = -1;
	Vector2 fingerPos;

	// The finger of the last gesture this component raised.
	public int FingerIndex
	{
		get { return fingerIndex; }
		protected set { fingerIndex = value; }
	}

	public Vector2 FingerPos
	{
		get { return fingerPos; }
		protected set { fingerPos = value; }
	}

	// Calls msg.methodName, with no argument, on msg.target or else on this component's object. False when the message is off.
	protected bool Send(Message msg)
	{
		if (msg == null || !msg.enabled || string.IsNullOrEmpty(msg.methodName))
			return false;
		GameObject target = msg.target;
		if (target == null)
			target = gameObject;
		target.SendMessage(msg.methodName, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
