/*
 * Plays a unit's sound cues, mostly as one-shot clips through SoundManager at the unit's position.
 * When lientuc is set, each attack cue instead plays tanCong on this object's own AudioSource.
 * That playback starts only when the source is idle and effects are unmuted, and NgungTanCong
 * stops it. Start collects every AudioSource on the object and applies the global muteEffect
 * setting, and noitaiSource plays from Start if it is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierSounds : MonoBehaviour {

	public bool lientuc;

	public AudioClip chanChamDat;
	public AudioClip diChuyen;
	public AudioClip chet;
	public AudioClip chuanBiTanCong;
	public AudioClip tanCong;
	public AudioClip tanCong1;
	public AudioClip tanCongXa;
	public AudioClip lua;
	public AudioClip biTanCong;

	public AudioSource source;

	List<AudioSource> audioSources;

	public AudioSource noitaiSource;

    /// <summary>
    /// Stops every AudioSource on the object, whereas Unmute restarts only the looping ones.
    /// </summary>
    public void Mute () {
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.Stop();
        }
    }

    public void Unmute () {
        foreach (AudioSource audioSource in audioSources)
        {
            if (audioSource.loop) {
                audioSource.Play();
            }
        }
    }

	// Use this for initialization
	void Start () {
		// Must run before Mute or Unmute, which iterate this list.
		audioSources = new List<AudioSource> (GetComponents <AudioSource> ());

        if (lientuc)
        {
            // With lientuc set, source is replaced by the first AudioSource on the object and
            // loaded with tanCong.
            source = gameObject.GetComponent<AudioSource>();
            source.clip = tanCong;
        }

        if (noitaiSource) {
            noitaiSource.Play();
        }

        if (SoundManager.Instance.muteEffect == 1) {
            Mute ();
        } else {
            Unmute ();
        }
	}

	public void ChanChamDat() {
		if (!chanChamDat)
			return;
		SoundManager.Instance.PlayEffect (chanChamDat, false, transform.position);
	}

	public void DiChuyen() {
			if (!diChuyen)
				return;

			SoundManager.Instance.PlayEffect (diChuyen, false, transform.position);
	}

	public void Chet() {
		if (!chet)
			return;
		SoundManager.Instance.PlayEffect (chet, false, transform.position);
	}

	public void ChuanBiTanCong() {
		if (chuanBiTanCong) {
			SoundManager.Instance.PlayEffect (chuanBiTanCong, false, transform.position);
		}
	}

	/// <summary>
	/// Falls back to tanCong1 when tanCong is unassigned, and TanCong1 falls back the other way.
	/// The null checks stop the pair from calling each other without end.
	/// </summary>
	public void TanCong() {
		if (lientuc) {
			if (!source.isPlaying && SoundManager.Instance.muteEffect == 0)
				source.Play();
		} else {
			if (!tanCong) {
				if (tanCong1)
				{
					TanCong1();
				}
				return;
			}
			SoundManager.Instance.PlayEffect (tanCong, false, transform.position);
		}
	}

	public void TanCong1() {
		if (lientuc) {
            if (!source.isPlaying && SoundManager.Instance.muteEffect == 0)
                source.Play();
		} else {
			if (!tanCong1) {
				if (tanCong)
				{
					TanCong();
				}
				return;
			}
			SoundManager.Instance.PlayEffect (tanCong1, false, transform.position);
		}
	}

	/// <summary>
	/// Without its own clip, this cue uses the TanCong path.
	/// </summary>
	public void TanCongXa() {
		if (lientuc) {
			if (!source.isPlaying && SoundManager.Instance.muteEffect == 0)
				source.Play();
		} else {
			if (!tanCongXa) {
				if (tanCong)
				{
					TanCong();
				}
				return;
			}
			SoundManager.Instance.PlayEffect (tanCongXa, false, transform.position);
		}
	}
	public void PhunLua() {
		
	}
	public void NgungTanCong() {
		if (lientuc) {
			source.Stop ();
		}
	}

    /// <summary>
    /// Muting stops the passive and continuous attack sources. Unmuting restarts only noitaiSource;
    /// the attack source resumes on the next attack cue.
    /// </summary>
    public void muteEffect (bool mute) {
        if (mute) {
            if (noitaiSource) {
                noitaiSource.Stop();
            }
            if (lientuc) {
                source.Stop();
            }
        } else {
            if (noitaiSource) {
                noitaiSource.Play();
            }
        }
    }
}
