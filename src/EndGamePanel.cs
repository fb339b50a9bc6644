/*
 * Ends a battle. setdata shows the panel, rolls a diamond reward for the current difficulty and
 * plays the victory or defeat banner. OpenBonus swaps the banner for the reward chest and stops
 * the battle. GetReward is the single paying point, called by the chest and by the doubling ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndGamePanel : MonoBehaviour {
    public GameObject victoryImg, defeatImg, chest;
    int payoutsLeft;
    public int reward { get; private set; }
    void Awake()
    {
        // Two payouts per panel instance; this is set only in Awake and not in setdata, so later
        // GetReward calls pay nothing.
        payoutsLeft = 2;
    }

    public void setdata(bool victory)
    {
        gameObject.SetActive(true);
        reward = rollReward();
        StartCoroutine(openImg(victory));
    }

    public void OpenBonus()
    {
        victoryImg.SetActive(false);
        defeatImg.SetActive(false);
        chest.SetActive(true);
        GameManager.Instance.StopAllCoroutines();
        GameManager.Instance.bases[0].Stop();
        GameManager.Instance.bases[1].Stop();
        // Restores normal time, which the chest's scaled waits need in order to run.
        Time.timeScale = 1;
    }
    public void GetReward()
    {
        if(payoutsLeft > 0)
        {
            GameController.Instance.addDiamond(reward);
            payoutsLeft--;
        }
    }
    int rollReward()
    {
        switch(GameController.Instance.difficulty)
        {
            // Random.Range with ints excludes the upper bound: difficulty 0 gives 3 to 10, 3 gives
            // 35 to 49, and any other value gives 0.
            case 0: return Random.Range(3,11);
            case 1: return Random.Range(15,26);
            case 2: return Random.Range(25,36);
            case 3: return Random.Range(35,50);
            default: return 0;
        }
    }
    IEnumerator openImg(bool victory)
    {
        PELSAREXGlobal.Instance.callshowmyad();
        SoundManager.Instance.PlayWinMusic(victory);
        if(victory)
        {
            victoryImg.SetActive(true);
            iTween.ScaleFrom(victoryImg,iTween.Hash("scale",Vector3.zero,"time",0.75f,"ignoretimescale",true));
            yield return new WaitForSecondsRealtime(0.75f);
            victoryImg.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            defeatImg.SetActive(true);
            iTween.ScaleFrom(defeatImg, iTween.Hash("scale", Vector3.zero, "time", 0.75f, "ignoretimescale", true));
            yield return new WaitForSecondsRealtime(0.75f);
            defeatImg.transform.GetChild(0).gameObject.SetActive(true);
            defeatImg.transform.GetChild(1).gameObject.SetActive(true);
            iTween.ScaleFrom(defeatImg.transform.GetChild(0).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "ignoretimescale", true));
            iTween.ScaleFrom(defeatImg.transform.GetChild(1).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "ignoretimescale", true));
        }
    }
}
