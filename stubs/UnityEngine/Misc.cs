// Stand-in for Unity's engine: Time, Input, Screen, Camera, PlayerPrefs, Application, Debug, Renderer/Material/Texture, TextMesh, audio, particles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Static engine state (time, input, screen, loaded level, quit flags) is read from or written
	/// to EngineHost static fields, while the component classes keep only minimal state such as a
	/// texture dictionary, playback flags and start times.
	/// </summary>
	public static class Time
	{
		public static float time { get { return (float)EngineHost.s_dTime; } }
		public static float deltaTime { get { return EngineHost.s_fDeltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>State fed by EngineHost.SetFinger / SetKey.</summary>
	public static class Input
	{
		internal static bool s_bFinger;
		internal static Vector2 s_vec2Finger;
		internal static HashSet<KeyCode> s_setKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_setKeysLastFrame = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return s_setKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_setKeys.Contains(key) && !s_setKeysLastFrame.Contains(key); }
		/// <summary>
		/// Only button 0 is reported, taken from the finger state; Unity also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_bFinger; }
		public static Vector3 mousePosition { get { return s_vec2Finger; } }

		internal static void mf_Reset()
		{
			s_bFinger = false;
			s_vec2Finger = Vector2.zero;
			s_setKeys.Clear();
			s_setKeysLastFrame.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	/// <summary>Orthographic: screen x, y map across 2 * orthographicSize (times aspect) along the camera's right and up; z is the distance along forward.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Fixed at 5 with no setter, unlike Unity's settable orthographicSize; the screen mapping
		/// below always treats the camera as orthographic and ignores rect.
		/// </summary>
		public float orthographicSize { get; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first active scene object tagged "MainCamera" with an enabled Camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.s_listScene)
					if (go.CompareTag("MainCamera") && EngineHost.mf_IsActiveInScene(go))
					{
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled)
							return cam;
					}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float fDy = (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
			float fDx = (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
			Transform t = transform;
			return t.position + t.right * fDx + t.up * fDy + t.forward * position.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float fDx = Vector3.Dot(d, t.right), fDy = Vector3.Dot(d, t.up);
			return new Vector3((fDx / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (fDy / (2f * orthographicSize) + 0.5f) * Screen.height, Vector3.Dot(d, t.forward));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
		}
	}

	/// <summary>Kept in a plain text file (one "key value" line each), written on every SetInt.</summary>
	public static class PlayerPrefs
	{
		internal static string s_strPath = "playerprefs.txt";
		internal static Dictionary<string, int> s_dictValues;	// null: read the file first

		static Dictionary<string, int> mf_Values()
		{
			if (s_dictValues == null)
			{
				s_dictValues = new Dictionary<string, int>();
				if (File.Exists(s_strPath))
					foreach (string strLine in File.ReadAllLines(s_strPath))
					{
						int iSpace = strLine.LastIndexOf(' ');
						int iValue;
						if (iSpace > 0 && int.TryParse(strLine.Substring(iSpace + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
							s_dictValues[strLine.Substring(0, iSpace)] = iValue;
					}
			}
			return s_dictValues;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int iValue;
			return mf_Values().TryGetValue(key, out iValue) ? iValue : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			mf_Values()[key] = value;
			// Writes the file on every call, whereas Unity's SetInt only changes memory until Save
			// or application quit.
			Save();
		}
		public static void Save()
		{
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, int> kv in mf_Values())
				list.Add(kv.Key + " " + kv.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(s_strPath, list);
		}
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int loadedLevel { get { return EngineHost.s_iLoadedLevel; } }
		public static string loadedLevelName { get { return EngineHost.s_strLoadedLevelName; } }

		/// <summary>At the end of the frame.</summary>
		public static void LoadLevel(string name) { EngineHost.s_strPendingLevel = name; }

		/// <summary>OnApplicationQuit to every live behaviour, then EngineHost.bQuit (at the end of the frame when called in one).</summary>
		public static void Quit()
		{
			EngineHost.s_bQuitPending = true;
			if (!EngineHost.s_bInFrame)
				EngineHost.mf_Quit();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Material : Object
	{
		Dictionary<string, Texture> mv_dictTextures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source) { name = source.name; mv_dictTextures = new Dictionary<string, Texture>(source.mv_dictTextures); }

		public void SetTexture(string propertyName, Texture texture) { mv_dictTextures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture tex;
			return mv_dictTextures.TryGetValue(propertyName, out tex) ? tex : null;
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } }
	}

	/// <summary>Each renderer has its own material (a clone gets a copy).</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mv_material;

		public Material material { get { return mv_material ?? (mv_material = new Material()); } }

		internal void mf_OwnMaterial()
		{
			if (mv_material != null)
				mv_material = new Material(mv_material);
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float fLength) { this.name = name; length = fLength; }
	}

	/// <summary>isPlaying: after Play until the clip's length of scaled time has passed (forever with loop).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		bool mv_bPlaying;
		double mv_dStartTime;

		public void Play()
		{
			mv_bPlaying = true;
			mv_dStartTime = EngineHost.s_dTime;
		}
		public bool isPlaying { get { return mv_bPlaying && clip != null && (loop || EngineHost.s_dTime - mv_dStartTime < clip.length); } }
	}

	public class ParticleSystem : Component
	{
		bool mv_bPlaying;

		/// <summary>
		/// isPlaying stays true forever after Play, unlike Unity, where a non-looping system stops
		/// once its particles finish.
		/// </summary>
		public void Play() { mv_bPlaying = true; }
		public bool isPlaying { get { return mv_bPlaying; } }
	}
}
