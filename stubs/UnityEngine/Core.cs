// Stand-in for Unity's engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenuAttribute : Attribute
	{
		/// <summary>
		/// The menu name is ignored here; in Unity the attribute lists the component under that
		/// path in the Add Component menu.
		/// </summary>
		public AddComponentMenuAttribute(string strMenuName) { }
	}

	public class Object
	{
		internal static int s_iNextInstanceID;

		internal int mv_iInstanceID;
		internal bool mv_bDestroyed;		// gone: compares equal to null
		internal bool mv_bDestroyPending;	// Destroy was called; it takes effect at the end of the frame
		string mv_strName = "";

		public Object() { mv_iInstanceID = ++s_iNextInstanceID; }

		public virtual string name { get { return mv_strName; } set { mv_strName = value; } }
		public int GetInstanceID() { return mv_iInstanceID; }

		/// <summary>Clones a GameObject's hierarchy (or a Component's object, returning the matching component) into the scene.</summary>
		public static Object Instantiate(Object original) { return EngineHost.mf_Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.mf_Instantiate(original, true, position, rotation); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (mf_IsNull(obj) || obj.mv_bDestroyPending)
				return;
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null && !go.mv_bInScene)
			{
				Debug.LogError("Destroying assets is not permitted: " + go.name);	// as Unity: a prefab stays
				return;
			}
			obj.mv_bDestroyPending = true;
			EngineHost.s_listPendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (!mf_IsNull(go))
				go.transform.root.gameObject.mv_bDontDestroyOnLoad = true;
		}

		internal static bool mf_IsNull(Object o) { return ReferenceEquals(o, null) || o.mv_bDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = mf_IsNull(a), bBNull = mf_IsNull(b);
			if (bANull || bBNull)
				return bANull && bBNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !mf_IsNull(o); }

		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && mv_bDestroyed); }
		public override int GetHashCode() { return mv_iInstanceID; }
		public override string ToString() { return mv_bDestroyed ? "null" : name + " (" + GetType().FullName + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mv_listComponents = new List<Component>();
		internal bool mv_bActiveSelf = true;
		internal bool mv_bInScene;			// false for prefabs and for objects being torn down
		internal bool mv_bDontDestroyOnLoad;
		readonly Transform mv_transform;
		string mv_strTag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			mv_transform = new Transform();
			mv_transform.mv_gameObject = this;
			mv_listComponents.Add(mv_transform);
			EngineHost.mf_AddToScene(this);
		}

		public Transform transform { get { return mv_transform; } }
		/// <summary>
		/// Any string can be set as a tag here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get { return mv_strTag; } set { mv_strTag = value; } }
		/// <summary>
		/// An undefined tag simply compares false here, where Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return mv_strTag == tag; }

		public bool activeSelf { get { return mv_bActiveSelf; } }
		public bool activeInHierarchy { get { return mv_bActiveSelf && (mv_transform.parent == null || mv_transform.parent.gameObject.activeInHierarchy); } }
		public bool active { set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (mv_bActiveSelf == value)
				return;
			mv_bActiveSelf = value;
			EngineHost.mf_SyncTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>On an active scene object (outside scene loading), Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				throw new ArgumentException("a GameObject has exactly one Transform");
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mv_gameObject = this;
			mv_listComponents.Add(c);
			EngineHost.mf_Sync(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mv_listComponents)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] arr = GetComponentsInChildren<T>(false);
			return arr.Length > 0 ? arr[0] : default(T);
		}

		/// <summary>Self first, then children pre-order; only active objects.</summary>
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			mf_CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void mf_CollectInChildren<T>(List<T> list, bool bIncludeInactive)
		{
			if (!bIncludeInactive && !activeInHierarchy)
				return;
			foreach (Component c in mv_listComponents)
				if (c is T)
					list.Add((T)(object)c);
			foreach (Transform child in mv_transform.mv_listChildren)
				child.gameObject.mf_CollectInChildren(list, bIncludeInactive);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.s_listScene)
				if (go.mv_strTag == tag && go.activeInHierarchy && !go.mv_bDestroyed)
					return go;
			return null;
		}

		/// <summary>Active scene objects only, in creation order.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.s_listScene)
				if (go.mv_strTag == tag && go.activeInHierarchy && !go.mv_bDestroyed)
					list.Add(go);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value) { EngineHost.mf_SendMessage(this, methodName, new object[] { value }, true, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.mf_SendMessage(this, methodName, EngineHost.s_aNoArgs, options == SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.mf_SendMessage(this, methodName, new object[] { value }, options == SendMessageOptions.RequireReceiver, false); }
		public void BroadcastMessage(string methodName, object parameter) { EngineHost.mf_SendMessage(this, methodName, new object[] { parameter }, true, true); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		internal GameObject mv_gameObject;

		public GameObject gameObject { get { return mv_gameObject; } }
		public Transform transform { get { return mv_gameObject.transform; } }
		public string tag { get { return mv_gameObject.tag; } }
		public override string name { get { return mv_gameObject.name; } set { mv_gameObject.name = value; } }
		public bool active { set { mv_gameObject.active = value; } }

		public T GetComponent<T>() { return mv_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mv_gameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, object value) { mv_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mv_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter) { mv_gameObject.BroadcastMessage(methodName, parameter); }

		public Renderer renderer { get { return mv_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return mv_gameObject.rigidbody; } }
		public Collider collider { get { return mv_gameObject.collider; } }
		public AudioSource audio { get { return mv_gameObject.audio; } }
	}

	public class Behaviour : Component
	{
		internal bool mv_bEnabled = true;

		/// <summary>Setting it sends OnEnable / OnDisable as the behaviour goes live or stops.</summary>
		public bool enabled
		{
			get { return mv_bEnabled; }
			set
			{
				if (mv_bEnabled == value)
					return;
				mv_bEnabled = value;
				EngineHost.mf_Sync(gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mv_bAwoken, mv_bStarted, mv_bLive;	// Awake sent; Start sent; OnEnable sent and no OnDisable since

		/// <summary>Runs at once to its first yield, then resumes each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.mf_StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return EngineHost.mf_StartCoroutine(this, methodName, EngineHost.s_aNoArgs); }
		public Coroutine StartCoroutine(string methodName, object value) { return EngineHost.mf_StartCoroutine(this, methodName, new object[] { value }); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mv_fSeconds;
		public WaitForSeconds(float seconds) { mv_fSeconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mv_owner;
		internal string mv_strName;			// method name (for messages and StopCoroutine)
		internal bool mv_bByName;			// started by name: StopCoroutine(name) applies
		internal Stack<IEnumerator> mv_stack = new Stack<IEnumerator>();
		internal bool mv_bDone;
		internal int mv_iLastStepFrame;
		internal double mv_dWaitUntil;
		internal Coroutine mv_waitFor;
	}
}
