using UnityEngine;

/// <summary>
/// Plays the background music, the music jingles and the effects. One instance is kept across
/// scenes; the copy in a reloaded menu destroys itself. A saved value of 1 means muted.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioSource musicSource;
	public AudioSource jingleSource;
	public AudioSource effectSource;

	// One background clip per age.
	public AudioClip[] bgMusics;
	public AudioClip readyMusic;
	public AudioClip winMusic;
	public AudioClip loseMusic;

	// Share of the music volume left by ReduceVolume(true).
	public float reducedVolume = 0.3f;

	public int muteEffect { get; private set; }

	float musicVolume;

	void Awake () {
		if (Instance) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
		musicVolume = musicSource.volume;
		muteEffect = PlayerPrefs.GetInt ("MuteEffect");
		musicSource.mute = jingleSource.mute = PlayerPrefs.GetInt ("MuteMusic") == 1;
	}

	public void MuteMusic (bool mute) {
		musicSource.mute = jingleSource.mute = mute;
		PlayerPrefs.SetInt ("MuteMusic", mute ? 1 : 0);
	}

	public void MuteEffect (bool mute) {
		muteEffect = mute ? 1 : 0;
		PlayerPrefs.SetInt ("MuteEffect", muteEffect);
		if (mute) {
			effectSource.Stop ();
		}
		// Units play their looping sounds on their own sources.
		foreach (SoldierSounds s in FindObjectsOfType<SoldierSounds> ()) {
			s.muteEffect (mute);
		}
	}

	public void ChangeBgMusic (int age) {
		ChangeBgMusic (bgMusics[age]);
	}

	public void ChangeBgMusic (AudioClip clip) {
		// The same clip keeps playing, so a reloaded menu doesn't restart it.
		if (musicSource.clip == clip && musicSource.isPlaying) {
			return;
		}
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play ();
	}

	public void PlayReadyMusic () {
		playJingle (readyMusic);
	}

	public void PlayWinMusic (bool victory) {
		playJingle (victory ? winMusic : loseMusic);
	}

	public void ReduceVolume (bool reduce) {
		musicSource.volume = reduce ? musicVolume * reducedVolume : musicVolume;
	}

	/// <summary>
	/// Effects play on one 2D source, so position does not change the sound. A looped effect
	/// replaces the previous looped one.
	/// </summary>
	public void PlayEffect (AudioClip clip, bool loop, Vector3 position) {
		if (muteEffect == 1 || !clip) {
			return;
		}
		if (loop) {
			effectSource.clip = clip;
			effectSource.loop = true;
			effectSource.Play ();
		}
		else {
			effectSource.PlayOneShot (clip);
		}
	}

	void playJingle (AudioClip clip) {
		jingleSource.clip = clip;
		jingleSource.loop = false;
		jingleSource.Play ();
	}
}
