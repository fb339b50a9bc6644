/*
 * Runs tabs where buttons[i] shows panels[i]: clicking a listed button re-enables the previous
 * button, hides its panel, disables the clicked button and shows the matching panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SwitchPanels : MonoBehaviour {
	public List<Button> buttons = new List<Button>();
	public List<GameObject> panels = new List<GameObject>();

    private GameObject currentActivePanel;
    private Button currentActiveBtn;

	// Use this for initialization
	void Start () {
        // Both lists must be non-empty and matched by index; the first pair is treated as active
        // at start.
        currentActivePanel = panels[0];
        currentActiveBtn = buttons[0];
    }

    public void buttonClick(Button button)
    {
        // Buttons not in the list are ignored and leave the current tab unchanged.
        if (buttons.Contains(button))
        {
            currentActiveBtn.interactable = true;
            currentActivePanel.SetActive(false);
            buttons[buttons.IndexOf(button)].interactable = false;
            panels[buttons.IndexOf(button)].SetActive(true);

            currentActiveBtn = buttons[buttons.IndexOf(button)];
            currentActivePanel = panels[buttons.IndexOf(button)];
        }
    }
}
