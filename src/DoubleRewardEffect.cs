/*
 * Doubles the end-of-battle diamond reward after a rewarded ad. x2 shows the ad with
 * initx2rewarded as its callback. The callback pays a second time, updates the label and, if a
 * general is still waiting to be unlocked, types a prompt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
public class DoubleRewardEffect : MonoBehaviour
{
    public GameObject disableGO;
    public Text contentText;
    public Text contentText2;
    public EndGamePanel egp;

    public void x2()
    {
        UnityEvent _rewarded = new UnityEvent ();  
  		_rewarded.AddListener (initx2rewarded); 
  		AdManager.Instance.ShowAd (_rewarded, string.Empty);
        AppsFlyer.trackEvent("af_videorewared","call video rewarded x2 coins");
    }
    public void initx2rewarded()
    {
        GetComponent<Animator>().enabled = false;
        // Pays the second reward through EndGamePanel.GetReward, so the label matches the total
        // granted, e.g. a reward of 12 shows "+24".
        egp.GetReward();
        contentText.text = "+" + egp.reward * 2;
        // Slides the label's parent 1.234 units right over one second, on real time.
        iTween.MoveTo(contentText.transform.parent.gameObject,iTween.Hash("position",new Vector3(contentText.transform.parent.position.x + 1.234f,contentText.transform.parent.position.y),"time",1f,"ignoretimescale",true));
        disableGO.SetActive(false);
        if(GameController.Instance.gameMode == GameMode.Generals)
        {
            if(!GameController.Instance.GetGeneral(GameController.Instance.bossOfAge))
            {
                StartCoroutine(runtext2("TAP ANY WHERE TO CONTINUE"));
            }
        }
    }
    /// <summary>
    /// Erases the current text one character at a time from the end, then types content one
    /// character at a time, waiting 0.01 real seconds (at least one frame) per step.
    /// </summary>
    IEnumerator runtext2(string content)
    {
        string oldContent = contentText2.text;
        while(oldContent.Length >0)
        {
            oldContent = oldContent.Remove(oldContent.Length - 1);
            contentText2.text = oldContent;
            yield return new WaitForSecondsRealtime(0.01f);
        }
        string newContent = string.Empty;
        for(int i = 0;i<content.Length;i++)
        {
            newContent += content[i];
            contentText2.text = newContent;
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }
}
