/*
 * Creates one persistent object with two AudioSources, so effects play on their own source and
 * never cut off the music. Every call loads its clip from Resources; when a clip is missing, it is
 * logged and nothing plays.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects once and the looped music, clips from Resources. Kept across scenes.
/// </summary>
public class audioManager : MonoBehaviour {
	private static audioManager instance;
	AudioSource effectSource;
	AudioSource musicSource;

	public static audioManager GetInstance(){
		if (instance == null) {
			GameObject go = new GameObject ();
			go.name = "audioManager";
			DontDestroyOnLoad (go);
			instance = go.AddComponent (typeof(audioManager)) as audioManager;
			instance.effectSource = go.AddComponent<AudioSource> ();
			instance.musicSource = go.AddComponent<AudioSource> ();
		}
		return instance;
	}

	public void PlaySoundEffect(string path){
		AudioClip clip = Resources.Load (path, typeof(AudioClip)) as AudioClip;
		if (clip == null) {
			Debug.Log ("audioManager: 没有找到声音 " + path);
			return;
		}
		effectSource.PlayOneShot (clip);
	}

	public void PlayMainMuisc(string path){
		AudioClip clip = Resources.Load (path, typeof(AudioClip)) as AudioClip;
		if (clip == null) {
			Debug.Log ("audioManager: 没有找到音乐 " + path);
			return;
		}
		// Setting a new clip and calling Play replaces any music already playing and starts it
		// from the beginning.
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play ();
	}
}
