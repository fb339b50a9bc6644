/*
 * Shows the assigned panel, registering it with CurrentUI when one exists; with no panel assigned
 * it does nothing.
 */
using UnityEngine;

public class OpenPanel : MonoBehaviour {
	public GameObject panel;


	public void Open() {
		if (panel == null) {
			return;
		}
		if (CurrentUI.Instance) {
			CurrentUI.Instance.ChangeCurrentUI(panel);
		}
		panel.SetActive(true);
	}
}
