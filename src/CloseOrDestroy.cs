/*
 * Closes a popup by shrinking it to half size over 0.2 real seconds, then either destroys it or
 * hides it and closes the linked TurretsManager. While enabled, its Button is registered as
 * GameController.currentBack1. Re-enabling restores the saved panel scale that the close animation
 * left at half.
 */
using UnityEngine;
using System.Collections;

public class CloseOrDestroy : MonoBehaviour {
    public bool destroy;
    public GameObject panel;
    public TurretsManager tm;
    Vector3 originScale;
    void Awake()
    {
        originScale = panel.transform.localScale;
        transform.localScale = Vector3.one;
    }
    void OnEnable()
    {
        GameController.Instance.currentBack1 = GetComponent<UnityEngine.UI.Button>();
        panel.transform.localScale = originScale;
    }
    void OnDisable()
    {
        GameController.Instance.currentBack1 = null;
    }
    public void doit()
    {
        StartCoroutine(DoIt());
    }
    IEnumerator DoIt()
    {
        iTween.ScaleTo(panel, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 1f), "time", 0.2f, "ignoretimescale", true, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSecondsRealtime(0.2f);
        // Removes any leftover iTween on the panel so it cannot keep scaling after the panel is
        // shown again.
        iTween it = panel.GetComponent<iTween>();
        if (it)
        {
            Destroy(it);
        }
        if(destroy)
        {
            Destroy(panel);
        }
        else
        {
            panel.SetActive(false);
            if(tm)
            {
                tm.Close();
            }
        }
    }
}
