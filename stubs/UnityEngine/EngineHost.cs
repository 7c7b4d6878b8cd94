// Stand-in for Unity's engine: the player loop, scenes, messages, coroutines, Instantiate/Destroy; EngineHost is the host's API (example, tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Unity's deltaTime follows the real frame rate; here every frame has the same length, so
		/// 50 frames make one second at timeScale 1, or half a second at timeScale 0.5.
		/// </summary>
		public const float fFrameTime = 0.02f;	// every frame is this long (unscaled); Time.deltaTime = fFrameTime * Time.timeScale

		internal static readonly object[] s_aNoArgs = new object[0];
		internal static List<GameObject> s_listScene = new List<GameObject>();			// creation order
		internal static List<GameObject> s_listPrefabs = new List<GameObject>();
		internal static List<GameObject> s_listLoadingCreated;	// not null while a scene builds: Awake/OnEnable deferred
		internal static List<Object> s_listPendingDestroy = new List<Object>();
		internal static List<Coroutine> s_listCoroutines = new List<Coroutine>();
		static List<KeyValuePair<string, Action>> s_listScenes = new List<KeyValuePair<string, Action>>();
		internal static string s_strPendingLevel;
		internal static int s_iLoadedLevel;
		internal static string s_strLoadedLevelName = "";
		internal static bool s_bQuitPending, s_bInFrame;
		internal static int s_iFrame;
		internal static double s_dTime;
		internal static float s_fDeltaTime;
		static Dictionary<(Type, string, int, bool), MethodInfo> s_dictMethods = new Dictionary<(Type, string, int, bool), MethodInfo>();

		public static bool bQuit { get; private set; }
		public static int iErrorCount { get; private set; }
		public static int iRandomSeed { set { Random.s_rand = new System.Random(value); } }
		public static string strPlayerPrefsPath { set { PlayerPrefs.s_strPath = value; PlayerPrefs.s_dictValues = null; } }

		/// <summary>Start afresh: every object is dropped (OnDisable sent, then it equals null), scenes, input, time, flags and counts cleared.</summary>
		public static void Reset()
		{
			s_listLoadingCreated = null;
			foreach (GameObject go in s_listScene.ToArray())
				if (go.transform.parent == null)
					mf_DestroyNow(go);
			foreach (GameObject go in s_listPrefabs.ToArray())
				mf_DestroyNow(go);
			s_listScene.Clear();
			s_listPrefabs.Clear();
			s_listPendingDestroy.Clear();
			s_listCoroutines.Clear();
			s_listScenes.Clear();
			s_strPendingLevel = null;
			s_iLoadedLevel = 0;
			s_strLoadedLevelName = "";
			s_bQuitPending = s_bInFrame = false;
			bQuit = false;
			iErrorCount = 0;
			s_iFrame = 0;
			s_dTime = 0;
			s_fDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.mf_Reset();
			Physics.mf_Reset();
			// Screen size and platform are fixed values here, where Unity reports the real display
			// and the platform the build runs on.
			Screen.width = 960;
			Screen.height = 640;
			Application.platform = RuntimePlatform.Android;
			PlayerPrefs.s_dictValues = null;
			Random.s_rand = new System.Random();
		}

		/// <summary>Build index = order of registration (a second registration of a name replaces its build).</summary>
		public static void RegisterScene(string strName, Action build)
		{
			int i = mf_SceneIndex(strName);
			if (i >= 0)
				s_listScenes[i] = new KeyValuePair<string, Action>(strName, build);
			else
				s_listScenes.Add(new KeyValuePair<string, Action>(strName, build));
		}

		internal static int mf_SceneIndex(string strName)
		{
			return s_listScenes.FindIndex(delegate(KeyValuePair<string, Action> kv) { return kv.Key == strName; });
		}

		/// <summary>Loads now: all but DontDestroyOnLoad objects go (OnDisable, no trigger exits), build() runs, then Awake/OnEnable of the new objects.</summary>
		public static void LoadScene(string strName)
		{
			int iIndex = mf_SceneIndex(strName);
			if (iIndex < 0)
				throw new ArgumentException("scene not registered: " + strName);
			foreach (GameObject go in s_listScene.ToArray())
				if (go.transform.parent == null && !go.mv_bDontDestroyOnLoad)
					mf_DestroyNow(go);
			s_iLoadedLevel = iIndex;
			s_strLoadedLevelName = strName;
			List<GameObject> listCreated = new List<GameObject>();
			s_listLoadingCreated = listCreated;
			try
			{
				s_listScenes[iIndex].Value();
			}
			finally
			{
				s_listLoadingCreated = null;
			}
			foreach (GameObject go in listCreated)
				mf_Sync(go);
			mf_ProcessDestroys();
		}

		/// <summary>Time advances; Start; Update; coroutines; physics; then pending Destroys, LoadLevel, Quit.</summary>
		public static void RunFrame()
		{
			s_bInFrame = true;
			s_iFrame++;
			s_fDeltaTime = fFrameTime * Time.timeScale;
			s_dTime += s_fDeltaTime;
			for (int iPass = 0; iPass < 100; iPass++)
			{
				bool bAny = false;
				foreach (MonoBehaviour mb in mf_LiveBehaviours())
					if (!mb.mv_bStarted && mf_IsLive(mb) && !mb.mv_bDestroyPending && !mf_IsDying(mb.gameObject))
					{
						bAny = true;
						mb.mv_bStarted = true;
						mf_Invoke(mb, "Start", s_aNoArgs);
					}
				if (!bAny)
					break;
			}
			foreach (MonoBehaviour mb in mf_LiveBehaviours())
				if (mb.mv_bStarted && mf_IsLive(mb))
					mf_Invoke(mb, "Update", s_aNoArgs);
			mf_RunCoroutines();
			mf_ProcessDestroys();	// as in Unity, what Update destroyed is gone before the physics step
			// Physics advances once per frame by that frame's delta, after Update and coroutines;
			// Unity runs its physics on a fixed timestep before Update, zero or more times in a
			// frame.
			Physics.mf_Step(s_fDeltaTime);
			mf_ProcessDestroys();
			if (s_strPendingLevel != null)
			{
				string strLevel = s_strPendingLevel;
				s_strPendingLevel = null;
				if (mf_SceneIndex(strLevel) >= 0)
					LoadScene(strLevel);
				else
					Debug.LogError("Application.LoadLevel: scene not registered: " + strLevel);
			}
			if (s_bQuitPending)
				mf_Quit();
			Input.s_setKeysLastFrame = new HashSet<KeyCode>(Input.s_setKeys);
			s_bInFrame = false;
		}

		public static void RunFrames(int iCount)
		{
			for (int i = 0; i < iCount && !bQuit; i++)
				RunFrame();
		}

		/// <summary>Frames of fFrameTime until that much unscaled time has passed (stops early once quit).</summary>
		public static void RunSeconds(float fSeconds)
		{
			RunFrames((int)Math.Ceiling(fSeconds / fFrameTime - 1e-3));
		}

		/// <summary>The host's one finger: mouse button 0 and Input.mousePosition.</summary>
		public static void SetFinger(bool bDown, Vector2 vec2ScreenPos)
		{
			Input.s_bFinger = bDown;
			Input.s_vec2Finger = vec2ScreenPos;
		}

		public static void SetKey(KeyCode key, bool bDown)
		{
			if (bDown)
				Input.s_setKeys.Add(key);
			else
				Input.s_setKeys.Remove(key);
		}

		/// <summary>Takes root and its children out of the scene: no messages, no updates, not found by tag. Returns root.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			root.transform.parent = null;
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				t.gameObject.mv_bInScene = false;
			s_listScene.RemoveAll(delegate(GameObject go) { return !go.mv_bInScene; });
			s_listPrefabs.Add(root);
			mf_SyncTree(root);
			return root;
		}

		/// <summary>All objects in the scene (DontDestroyOnLoad ones too), creation order; not destroyed, not prefabs.</summary>
		public static List<GameObject> SceneObjects() { return new List<GameObject>(s_listScene); }

		// ---- lifecycle ----

		internal static void mf_AddToScene(GameObject go)
		{
			go.mv_bInScene = true;
			s_listScene.Add(go);
			if (s_listLoadingCreated != null)
				s_listLoadingCreated.Add(go);
		}

		internal static bool mf_IsActiveInScene(GameObject go) { return go.mv_bInScene && !go.mv_bDestroyed && go.activeInHierarchy; }

		static bool mf_IsLive(MonoBehaviour mb) { return mb.mv_bLive && !mb.mv_bDestroyed && mf_IsActiveInScene(mb.gameObject); }

		/// <summary>Destroy was called on the object or one of its parents.</summary>
		internal static bool mf_IsDying(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.mv_bDestroyPending)
					return true;
			return false;
		}

		static List<MonoBehaviour> mf_LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_listScene)
				if (mf_IsActiveInScene(go))
					foreach (Component c in go.mv_listComponents)
						if (c is MonoBehaviour && ((MonoBehaviour)c).mv_bLive)
							list.Add((MonoBehaviour)c);
			return list;
		}

		/// <summary>Brings the object's behaviours in line with its state: Awake the first time it is active in the scene, OnEnable/OnDisable as they go live or stop.</summary>
		internal static void mf_Sync(GameObject go)
		{
			if (s_listLoadingCreated != null || go.mv_bDestroyed)
				return;
			foreach (Component c in go.mv_listComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mv_bDestroyed)
					continue;
				bool bActive = mf_IsActiveInScene(go);
				if (bActive && !mb.mv_bAwoken)
				{
					mb.mv_bAwoken = true;
					mf_Invoke(mb, "Awake", s_aNoArgs);
					bActive = mf_IsActiveInScene(go);
				}
				bool bLive = bActive && mb.mv_bEnabled && !mb.mv_bDestroyed;
				if (bLive != mb.mv_bLive)
				{
					mb.mv_bLive = bLive;
					mf_Invoke(mb, bLive ? "OnEnable" : "OnDisable", s_aNoArgs);
				}
				if (!bActive)
					mf_StopCoroutines(mb, null);
			}
		}

		internal static void mf_SyncTree(GameObject go)
		{
			mf_Sync(go);
			foreach (Transform child in go.transform.mv_listChildren.ToArray())
				mf_SyncTree(child.gameObject);
		}

		internal static void mf_ProcessDestroys()
		{
			while (s_listPendingDestroy.Count > 0)
			{
				Object[] aObjects = s_listPendingDestroy.ToArray();
				s_listPendingDestroy.Clear();
				foreach (Object o in aObjects)
					mf_DestroyNow(o);
			}
		}

		static void mf_DestroyNow(Object o)
		{
			if (o.mv_bDestroyed)
				return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				Transform[] aAll = go.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in aAll)
					t.gameObject.mv_bInScene = false;
				foreach (Transform t in aAll)
					mf_Sync(t.gameObject);
				if (go.transform.parent != null)
					go.transform.parent.mv_listChildren.Remove(go.transform);
				go.transform.mv_parent = null;
				foreach (Transform t in aAll)
				{
					// Destroyed behaviours only get the OnDisable sent above; Unity would also
					// send OnDestroy to each of them, which nothing here does.
					t.gameObject.mv_bDestroyed = true;
					foreach (Component comp in t.gameObject.mv_listComponents)
						comp.mv_bDestroyed = true;
				}
				s_listScene.RemoveAll(delegate(GameObject g) { return g.mv_bDestroyed; });
				s_listPrefabs.Remove(go);
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
				c.mv_bDestroyPending = false;
			}
			else if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					// As with whole objects, a destroyed component gets OnDisable and no
					// OnDestroy, unlike Unity.
					if (mb.mv_bLive)
					{
						mb.mv_bLive = false;
						mf_Invoke(mb, "OnDisable", s_aNoArgs);
					}
					mf_StopCoroutines(mb, null);
				}
				c.mv_bDestroyed = true;
				c.gameObject.mv_listComponents.Remove(c);
			}
			else
				o.mv_bDestroyed = true;
		}

		internal static void mf_Quit()
		{
			s_bQuitPending = false;
			foreach (MonoBehaviour mb in mf_LiveBehaviours())
				mf_Invoke(mb, "OnApplicationQuit", s_aNoArgs);
			bQuit = true;
		}

		// ---- messages ----

		static MethodInfo mf_FindMethod(Type type, string strName, int iArgCount, bool bEnumerator)
		{
			(Type, string, int, bool) key = (type, strName, iArgCount, bEnumerator);
			MethodInfo found;
			if (s_dictMethods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != strName || m.IsGenericMethodDefinition || (bEnumerator && m.ReturnType != typeof(IEnumerator)))
						continue;
					ParameterInfo[] aParams = m.GetParameters();
					bool bFits = aParams.Length >= iArgCount;
					for (int i = iArgCount; i < aParams.Length; i++)
						bFits &= aParams[i].IsOptional;
					if (bFits)
					{
						found = m;
						break;
					}
					if (aParams.Length == 0 && !bEnumerator)
						found = m;	// Unity calls a parameterless receiver even when given an argument
				}
			s_dictMethods[key] = found;
			return found;
		}

		static object[] mf_FillArgs(MethodInfo m, object[] aArgs)
		{
			ParameterInfo[] aParams = m.GetParameters();
			object[] aCall = new object[aParams.Length];
			for (int i = 0; i < aParams.Length; i++)
			{
				Type t = aParams[i].ParameterType;
				object o = i < aArgs.Length ? aArgs[i] : (aParams[i].HasDefaultValue ? aParams[i].DefaultValue : null);
				if (o != null && t.IsEnum && !t.IsInstanceOfType(o))
					o = Enum.ToObject(t, o);
				if (o == null && t.IsValueType)
					o = Activator.CreateInstance(t);
				aCall[i] = o;
			}
			return aCall;
		}

		/// <summary>Calls the message on the behaviour if it has one (most derived first, any visibility); exceptions are reported.</summary>
		internal static bool mf_Invoke(MonoBehaviour mb, string strName, object[] aArgs)
		{
			MethodInfo m = mf_FindMethod(mb.GetType(), strName, aArgs.Length, false);
			if (m == null)
				return false;
			try
			{
				m.Invoke(mb, mf_FillArgs(m, aArgs));
			}
			catch (Exception ex)
			{
				mf_ReportError(strName, mb, ex);
			}
			return true;
		}

		internal static void mf_ReportError(string strWhat, Component c, Exception ex)
		{
			if (ex is TargetInvocationException && ex.InnerException != null)
				ex = ex.InnerException;
			iErrorCount++;
			Console.Error.WriteLine("Exception in " + strWhat + " of " + c.GetType().Name + " on '" + (c.gameObject == null ? "?" : c.gameObject.name) + "': " + ex);
		}

		/// <summary>SendMessage / BroadcastMessage: to every MonoBehaviour of the object (and its children), active objects only.</summary>
		internal static void mf_SendMessage(GameObject go, string strName, object[] aArgs, bool bRequireReceiver, bool bBroadcast)
		{
			bool bFound = false;
			if (bBroadcast)
			{
				foreach (Transform t in go.GetComponentsInChildren<Transform>())
					bFound |= mf_SendToObject(t.gameObject, strName, aArgs);
			}
			else
				bFound = mf_SendToObject(go, strName, aArgs);
			if (!bFound && bRequireReceiver)
				Debug.LogError("SendMessage " + strName + " has no receiver! (" + go.name + ")");
		}

		internal static bool mf_SendToObject(GameObject go, string strName, object[] aArgs)
		{
			bool bFound = false;
			foreach (Component c in go.mv_listComponents.ToArray())
				if (c is MonoBehaviour && !c.mv_bDestroyed && mf_IsActiveInScene(go))
					bFound |= mf_Invoke((MonoBehaviour)c, strName, aArgs);
			return bFound;
		}

		// ---- coroutines ----

		internal static Coroutine mf_StartCoroutine(MonoBehaviour mb, string strName, object[] aArgs)
		{
			MethodInfo m = mf_FindMethod(mb.GetType(), strName, aArgs.Length, true);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + strName + "' couldn't be started: no such IEnumerator method on " + mb.GetType().Name);
				return null;
			}
			IEnumerator e;
			try
			{
				e = (IEnumerator)m.Invoke(mb, mf_FillArgs(m, aArgs));
			}
			catch (Exception ex)
			{
				mf_ReportError("coroutine " + strName, mb, ex);
				return null;
			}
			return mf_StartCoroutine(mb, e, strName);
		}

		internal static Coroutine mf_StartCoroutine(MonoBehaviour mb, IEnumerator e, string strName)
		{
			if (e == null)
				return null;
			if (mb.mv_bDestroyed || !mf_IsActiveInScene(mb.gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mv_owner = mb;
			co.mv_bByName = strName != null;
			co.mv_strName = strName ?? mf_IteratorName(e);
			co.mv_stack.Push(e);
			s_listCoroutines.Add(co);
			mf_Step(co);
			return co;
		}

		/// <summary>"&lt;mf_Foo&gt;d__3" gives "mf_Foo".</summary>
		static string mf_IteratorName(IEnumerator e)
		{
			string s = e.GetType().Name;
			int iEnd = s.IndexOf('>');
			return s.StartsWith("<") && iEnd > 1 ? s.Substring(1, iEnd - 1) : s;
		}

		/// <summary>Runs the coroutine to its next yield that waits.</summary>
		static void mf_Step(Coroutine co)
		{
			co.mv_iLastStepFrame = s_iFrame;
			co.mv_dWaitUntil = 0;
			co.mv_waitFor = null;
			while (!co.mv_bDone)
			{
				IEnumerator e = co.mv_stack.Peek();
				bool bMore;
				try
				{
					bMore = e.MoveNext();
				}
				catch (Exception ex)
				{
					mf_ReportError("coroutine " + co.mv_strName, co.mv_owner, ex);
					co.mv_bDone = true;
					return;
				}
				if (co.mv_bDone)
					return;
				if (!bMore)
				{
					co.mv_stack.Pop();
					co.mv_bDone = co.mv_stack.Count == 0;
					continue;
				}
				object yielded = e.Current;
				if (yielded is IEnumerator)
				{
					co.mv_stack.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is WaitForSeconds)
					co.mv_dWaitUntil = s_dTime + ((WaitForSeconds)yielded).mv_fSeconds;
				else if (yielded is Coroutine)
					co.mv_waitFor = (Coroutine)yielded;
				// Any other yielded object waits exactly one frame, so an instruction Unity times
				// differently, such as one waiting for the end of the frame or the next fixed
				// update, simply resumes on the next frame here.
				return;
			}
		}

		static void mf_RunCoroutines()
		{
			foreach (Coroutine co in s_listCoroutines.ToArray())
			{
				if (co.mv_bDone)
					continue;
				if (co.mv_owner.mv_bDestroyed || !mf_IsActiveInScene(co.mv_owner.gameObject))
				{
					co.mv_bDone = true;
					continue;
				}
				if (co.mv_iLastStepFrame == s_iFrame || (co.mv_waitFor != null && !co.mv_waitFor.mv_bDone) || s_dTime + 1e-5 < co.mv_dWaitUntil)
					continue;
				mf_Step(co);
			}
			s_listCoroutines.RemoveAll(delegate(Coroutine co) { return co.mv_bDone; });
		}

		/// <summary>Stops the behaviour's coroutines: those started by that name, or all (null).</summary>
		internal static void mf_StopCoroutines(MonoBehaviour mb, string strName)
		{
			foreach (Coroutine co in s_listCoroutines)
				if (ReferenceEquals(co.mv_owner, mb) && (strName == null || (co.mv_bByName && co.mv_strName == strName)))
					co.mv_bDone = true;
		}

		// ---- Instantiate ----

		internal static Object mf_Instantiate(Object original, bool bPose, Vector3 vec3Position, Quaternion qRotation)
		{
			if (Object.mf_IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject goOriginal = original as GameObject;
			if (goOriginal == null && original is Component)
				goOriginal = ((Component)original).gameObject;
			if (goOriginal == null)
				throw new ArgumentException("Instantiate clones GameObjects and Components only");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject goClone = mf_CloneTree(goOriginal, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					mf_CopyFields((Component)kv.Key, (Component)kv.Value, map);
			goClone.name = goOriginal.name + "(Clone)";
			goClone.transform.mv_vec3LocalPosition = bPose ? vec3Position : goOriginal.transform.position;
			goClone.transform.mv_qLocalRotation = bPose ? qRotation : goOriginal.transform.rotation;
			mf_SyncTree(goClone);
			return map[original];
		}

		static GameObject mf_CloneTree(GameObject goOriginal, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(goOriginal.name);
			go.tag = goOriginal.tag;
			go.mv_bActiveSelf = goOriginal.mv_bActiveSelf;
			map[goOriginal] = go;
			map[goOriginal.transform] = go.transform;
			Transform t = go.transform, tOriginal = goOriginal.transform;
			t.mv_vec3LocalPosition = tOriginal.mv_vec3LocalPosition;
			t.mv_qLocalRotation = tOriginal.mv_qLocalRotation;
			t.mv_vec3LocalScale = tOriginal.mv_vec3LocalScale;
			if (parent != null)
			{
				t.mv_parent = parent;
				parent.mv_listChildren.Add(t);
			}
			foreach (Component c in goOriginal.mv_listComponents)
				if (!(c is Transform))
				{
					Component cClone = (Component)Activator.CreateInstance(c.GetType(), true);
					cClone.mv_gameObject = go;
					go.mv_listComponents.Add(cClone);
					map[c] = cClone;
				}
			foreach (Transform child in tOriginal.mv_listChildren)
				mf_CloneTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>Every instance field of the type and its bases, except the engine's bookkeeping (Object, Component, MonoBehaviour).</summary>
		static void mf_CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every declared field is copied, private and non-serialized ones too, so a clone
			// carries the original's runtime state; Unity copies only serialized fields and leaves
			// the rest at the values the class's constructor gives.
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				if (t != typeof(MonoBehaviour))
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(to, mf_CopyValue(f.GetValue(from), map, 0));
			if (from is Renderer)
				((Renderer)to).mf_OwnMaterial();
		}

		/// <summary>References into the cloned hierarchy go to the clone's parts; arrays are new arrays; [Serializable] plain classes are copied; delegates are dropped.</summary>
		static object mf_CopyValue(object value, Dictionary<Object, Object> map, int iDepth)
		{
			if (value == null || value is Delegate)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsArray && ((Array)value).Rank == 1)
			{
				Array a = (Array)value;
				Array aCopy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					aCopy.SetValue(mf_CopyValue(a.GetValue(i), map, iDepth), i);
				return aCopy;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && iDepth < 10 && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				for (Type tt = t; tt != null && tt != typeof(object); tt = tt.BaseType)
					foreach (FieldInfo f in tt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(copy, mf_CopyValue(f.GetValue(value), map, iDepth + 1));
				return copy;
			}
			// Anything else, such as a List<T> or Dictionary from the System namespaces or a class
			// without [Serializable], is handed over as the same reference, so original and clone
			// share it; Unity gives the clone its own copy of a serialized list and does not carry
			// over fields it cannot serialize.
			return value;
		}
	}
}
