/*
 * Runs the end-of-battle reward chest. A tap swaps the closed chest for the open one, then shows
 * and pays the diamond reward through EndGamePanel. If the fight was against a general not yet
 * owned, a second tap unlocks that general. OpenChest and OpenUnlockGeneral run the same
 * Generals-mode ownership test, so the open chest becomes tappable only in the case where
 * OpenUnlockGeneral will act.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Chest : MonoBehaviour
{
    public GameObject chest1, chest2;
    public AudioClip openchestClip;
    AudioSource audioSource;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = openchestClip;
    }
    /// <summary>
    /// Each time the panel turns on, chest1 bounces in from zero scale over half a second.
    /// </summary>
    void OnEnable()
    {
        iTween.ScaleFrom(chest1,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.easeOutBounce));
    }
    public void OpenChest()
    {
        // Stops further taps on the closed chest, so the opening coroutine starts only once.
        chest1.GetComponent<Image>().raycastTarget = false;
        // unlockGeneral is true only in Generals mode when GetGeneral reports the bossOfAge
        // general as not yet held; every other case opens the plain reward.
        if(GameController.Instance.gameMode == GameMode.Generals)
        {
            if(!GameController.Instance.GetGeneral(GameController.Instance.bossOfAge))
            {
                StartCoroutine(openchest(true));
            }
            else
            {
                StartCoroutine(openchest(false));
            }
        }
        else
        {
            StartCoroutine(openchest(false));
        }
    }
    public void OpenUnlockGeneral()
    {
        Debug.Log(GameController.Instance.bossOfAge);
        if(GameController.Instance.gameMode == GameMode.Generals)
        {
            if(!GameController.Instance.GetGeneral(GameController.Instance.bossOfAge))
            {
                transform.GetChild(3).gameObject.SetActive(true);
                transform.GetChild(3).GetChild(0).GetComponent<Image>().sprite = GameManager.Instance.generalSprs[GameController.Instance.bossOfAge];
                transform.GetChild(3).GetChild(0).GetComponent<Image>().SetNativeSize();
                StartCoroutine(openUnlockGeneral());
            }
        }
    }
    void fade(float a)
    {
        chest2.transform.GetChild(2).GetComponent<CanvasGroup>().alpha = a;
    }
    IEnumerator openchest(bool unlockGeneral)
    {
        // Hides the closed chest's contents first, then swaps in chest2 after a quarter second.
        // These waits use scaled time, so they stall while Time.timeScale is 0.
        foreach(Transform child in chest1.transform)
        {
            child.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.25f);
        chest1.SetActive(false);
        chest2.SetActive(true);
        if(SoundManager.Instance.muteEffect == 0)
        {
            audioSource.Play();
        }
        yield return new WaitForSeconds(0.5f);
        // The label is written before GetReward, which pays at most one of EndGamePanel's two
        // payouts.
        chest2.transform.GetChild(2).GetComponentInChildren<Text>().text = "+" + GameManager.Instance.endGamePanel.reward;
        GameManager.Instance.endGamePanel.GetReward();
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleFrom(chest2.transform.GetChild(4).gameObject,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeOutBounce,"ignoretimescale",true));
        // With a general to unlock, enabling chest2's Image lets the open chest catch the next
        // tap; otherwise the children at index 4 and 5 under this object are shown straight away.
        if(unlockGeneral)
        {
            chest2.GetComponent<Image>().enabled = true;
        }
        else
        {
            transform.GetChild(4).gameObject.SetActive(true);
            transform.GetChild(5).gameObject.SetActive(true);
            iTween.ScaleFrom(transform.GetChild(4).gameObject,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeOutBounce,"ignoretimescale",true));
            iTween.ScaleFrom(transform.GetChild(5).gameObject,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeOutBounce,"ignoretimescale",true));
        }
    }
    IEnumerator openUnlockGeneral()
    {
        GameController.Instance.EarnGeneral();
        chest2.SetActive(false);
        // The portrait drops from world y = 4 to its placed position while fading in; the waits
        // here use real time, unlike those in openchest.
        iTween.MoveFrom(transform.GetChild(3).GetChild(0).gameObject, iTween.Hash("position", new Vector3(transform.GetChild(3).GetChild(0).position.x,4,0), "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce,"ignoretimescale",true));
        iTween.FadeFrom(transform.GetChild(3).GetChild(0).gameObject, 0f, 0.5f);
        yield return new WaitForSecondsRealtime(0.2f);
        iTween.ScaleFrom(transform.GetChild(3).GetChild(1).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce, "ignoretimescale", true));
        transform.GetChild(4).gameObject.SetActive(true);
        transform.GetChild(5).gameObject.SetActive(true);
        iTween.ScaleFrom(transform.GetChild(4).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "ignoretimescale", true));
        iTween.ScaleFrom(transform.GetChild(5).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "ignoretimescale", true));
    }
}
