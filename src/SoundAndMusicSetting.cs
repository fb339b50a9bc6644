/*
 * Runs music and sound toggles that slide out above this object when Click opens them, then slide
 * back and hide when closed. Each toggle change mutes or unmutes SoundManager's music or effects.
 * Starting states come from PlayerPrefs "MuteMusic" and "MuteEffect", where 1 means muted. The
 * open flag, the coroutine stop in Open and the delayed hide in close keep rapid clicking
 * consistent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundAndMusicSetting : MonoBehaviour {
	public Toggle musicToggle;
	public Toggle soundToggle;

	bool open = false;

	void Awake() {
		// The listeners are added before isOn is set below, so when those assignments change a
		// toggle's value they also push the stored state to SoundManager.
		musicToggle.onValueChanged.AddListener(delegate (bool a) {
			music(musicToggle.isOn);
		});
		soundToggle.onValueChanged.AddListener(delegate (bool a) {
			sound(soundToggle.isOn);
		});
		int muteMusic = PlayerPrefs.GetInt("MuteMusic");
		int muteEffect = PlayerPrefs.GetInt("MuteEffect");
		// A missing key reads as 0, so both toggles start on, that is unmuted.
		musicToggle.isOn = muteMusic != 1;
		soundToggle.isOn = muteEffect != 1;
	}

	public void music(bool on) {
		SoundManager.Instance.MuteMusic(!on);
	}

	public void sound(bool on) {
		SoundManager.Instance.MuteEffect(!on);
	}

	public void Click() {
		if (!open) {
			Open();
		}
		else {
			Close();
		}
	}

	void Open() {
		if (!open) {
			// A close still sliding back must not hide the toggles after this.
			StopAllCoroutines();
			// Stacks the toggles 0.8 and 1.6 units above this object over 0.2 s.
			iTween.MoveTo(musicToggle.gameObject, iTween.Hash("position", transform.position + new Vector3(0, 0.8f), "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.MoveTo(soundToggle.gameObject, iTween.Hash("position", transform.position + new Vector3(0, 1.6f), "time", 0.2f, "easeType", iTween.EaseType.linear));

			musicToggle.gameObject.SetActive(true);
			soundToggle.gameObject.SetActive(true);


			open = true;
		}

	}

	public void Close() {
		if (open) {
			// The flag is cleared before the coroutine runs, so a quick reopen is allowed while
			// the toggles are still sliding back; Open stops the coroutine.
			open = false;
			StartCoroutine(close());

		}
	}

	/// <summary>
	/// Both toggles slide back onto this object, and the 0.2 s wait matches the tween so they are
	/// hidden only once they arrive.
	/// </summary>
	IEnumerator close() {
		iTween.MoveTo(musicToggle.gameObject, iTween.Hash("position", transform.position, "time", 0.2f, "easeType", iTween.EaseType.linear));
		iTween.MoveTo(soundToggle.gameObject, iTween.Hash("position", transform.position, "time", 0.2f, "easeType", iTween.EaseType.linear));

		yield return new WaitForSeconds(0.2f);
		musicToggle.gameObject.SetActive(false);
		soundToggle.gameObject.SetActive(false);
	}
}
