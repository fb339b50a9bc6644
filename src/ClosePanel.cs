/*
 * Closes panelToClose with an optional shrink to half size and a fade of an overlay Image to
 * clear, all on real time so it runs while paused. Like CloseOrDestroy, it registers its Button as
 * GameController.currentBack1 while enabled and restores the saved panel scale on enable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ClosePanel : MonoBehaviour
{

    public GameObject panelToClose;
    public bool igronreScale;
    Vector3 originScale;
    public Image image;
    float originAlpha;
    void Awake()
    {
        // Needs an Image, either assigned or on this object, since its alpha is read just below.
        if(!image)
        {
            image = GetComponent<Image>();
        }
        originAlpha = image.color.a;
        originScale = panelToClose.transform.localScale;
        transform.localScale = Vector3.one;
    }
    void OnEnable()
    {
        GameController.Instance.currentBack1 = GetComponent<UnityEngine.UI.Button>();
        panelToClose.transform.localScale = originScale;
    }
    void OnDisable()
    {
        GameController.Instance.currentBack1 = null;
    }
    public void Close()
    {
        StartCoroutine(DoIt());
    }
    /// <summary>
    /// Called by iTween.ValueTo on each step; it writes black with the given alpha, so the Image's
    /// own RGB is replaced.
    /// </summary>
    void fade(float alpha)
    {
        image.color = new Color(0, 0, 0, alpha);
    }
    IEnumerator DoIt()
    {
        if(!igronreScale)
        {
            iTween.ScaleTo(panelToClose, iTween.Hash("scale",new Vector3(0.5f,0.5f,1f),"time",0.2f,"ignoretimescale", true,"easeType",iTween.EaseType.easeInBack));
        }
        if (image)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", image.color.a, "to", 0, "time", 0.15f, "easetype", iTween.EaseType.linear, "onupdate", "fade", "onupdatetarget", gameObject,"ignoretimescale",true));
        }
        yield return new WaitForSecondsRealtime(0.2f);
        iTween it = panelToClose.GetComponent<iTween>();
        if(it)
        {
            Destroy(it);
        }
        panelToClose.SetActive(false);
        if (image)
        {
            // Puts back the starting alpha, again in black, ready for the next opening.
            image.color = new Color(0, 0, 0, originAlpha);
        }
    }
}
