/*
 * Pans the main camera's SwipeCamera to a fixed point, then has TurretsManager show its options.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenTurretsPanels : MonoBehaviour {
	public TurretsManager tm;

	public void Open() {
		Camera.main.GetComponent<SwipeCamera>().MoveTo(new Vector3(-4.565f, 0, -10));
		tm.ShowOptions();
	}
}
