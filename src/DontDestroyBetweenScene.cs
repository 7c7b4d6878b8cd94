using UnityEngine;

/// <summary>
/// Keeps its object, the main camera with the music, across scene loads, and fades the music.
/// </summary>
public class DontDestroyBetweenScene : MonoBehaviour {

	private static GameObject kKeptObject;

	public float fFadeSpeed = 1f;

	private float mv_fTargetVolume = 1f;

	void Awake () {
		// The first instance stays; later copies destroy themselves, as GameData does.
		if (kKeptObject == null)
		{
			kKeptObject = gameObject;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start () {
		if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().mf_GetMusicState())
			audio.Play();
	}

	void Update () {
		if (audio.volume < mv_fTargetVolume)
			audio.volume = Mathf.Min(mv_fTargetVolume, audio.volume + fFadeSpeed * Time.deltaTime);
		else
			audio.volume = Mathf.Max(mv_fTargetVolume, audio.volume - fFadeSpeed * Time.deltaTime);
	}

	public void mf_FadeOutMusic() {
		mv_fTargetVolume = 0f;
	}

	public void mf_FadeInMusic() {
		if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().mf_GetMusicState())
		{
			mv_fTargetVolume = 1f;
			if (!audio.isPlaying)
				audio.Play();
		}
	}
}
