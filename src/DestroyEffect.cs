/*
 * Plays destroySound at its position, then removes itself after two seconds.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour {
	public AudioClip destroySound;

	void Start () {
		Destroy(gameObject, 2f);
		SoundManager.Instance.PlayEffect (destroySound, false, transform.position);
	}
}
