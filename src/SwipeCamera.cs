using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera: pans to a point, and the player base's background follows.
/// </summary>
public class SwipeCamera : MonoBehaviour {

	// Units per second.
	public float speed = 20f;

	IEnumerator moving;

	public void MoveTo (Vector3 target) {
		if (moving != null) {
			StopCoroutine (moving);
		}
		moving = moveTo (target);
		StartCoroutine (moving);
	}

	IEnumerator moveTo (Vector3 target) {
		while (true) {
			float x = Mathf.MoveTowards (transform.position.x, target.x, speed * Time.deltaTime);
			transform.position = new Vector3 (x, target.y, target.z);
			BackgroundController bg = GameManager.Instance.bases[0].currentBg;
			if (bg) {
				bg.move (x);
			}
			if (x == target.x) {
				yield break;
			}
			yield return null;
		}
	}
}
