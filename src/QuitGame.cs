/*
 * Exits the application through Application.Quit when Quit is called.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour {
	public void Quit() {
		Application.Quit();
	}
}
