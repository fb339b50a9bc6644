/*
 * Scene-wide switcher that keeps one UI panel shown at a time: each change hides the previous
 * panel and shows the new one. ChangeCurrentUI also closes the TurretsManager if one exists.
 * Passing the current panel again hides it and then shows it.
 */
using UnityEngine;

public class CurrentUI : MonoBehaviour
{
    public static CurrentUI Instance;
    public GameObject currentUI { get; private set; }
    public GameObject currentUI2;
    void Awake()
    {
        Instance = this;
    }
    public void ChangeUpgradeUI(GameObject ui)
    {
        if(currentUI)
        {
            currentUI.SetActive(false);
        }
        currentUI = ui;
        ui.SetActive(true);
    }
    public void ChangeCurrentUI(GameObject ui)
    {
        if(currentUI)
        {
            currentUI.SetActive(false);
        }
        if(TurretsManager.Instance)
        {
            TurretsManager.Instance.Close();
        }
        currentUI = ui;
        ui.SetActive(true);
    }
}
