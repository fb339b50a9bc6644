/*
 * Back handles a back-button press: after the configured delay it either swaps one panel for
 * another or asks GameController to load a scene by index, depending on the chosen enum value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackButton : MonoBehaviour
{
    public enum backTo {Panel, Scene}

    public float delay;
    public GameObject currentPanel;
    public GameObject toPanel;
    public int toScene;
    bool pressed;
    public backTo to;
    public void Back()
    {
        // Presses are ignored while a previous one is still waiting out its delay, so repeated
        // taps cannot start overlapping transitions.
        if(pressed)return;
        StartCoroutine(back());
    }

    IEnumerator back()
    {
        pressed=true;
        Debug.Log("chay animation");

        yield return new WaitForSeconds(delay);
        if(to==backTo.Panel)
        {
            currentPanel.SetActive(false);
            toPanel.SetActive(true);
        }
        else if(to == backTo.Scene)
            GameController.Instance.ChangeScene(toScene);
        pressed=false;
    }
}
