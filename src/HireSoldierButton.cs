/*
 * Drives one soldier-hire button. When it is unlocked, a press asks its BaseManager to hire a
 * soldier of its class and raises a pending count. When it is locked, a press opens the unlock
 * panel, and for the boss class it first checks GameController.GetGeneral. Each Show run drains
 * the fill image over the given time and then lowers the pending count shown in hireText. Icons
 * are indexed by age.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public enum SoldierClass{dausi,xathu,xuyengiap,phuthuy,tank,fly, boss,turret}
public class HireSoldierButton : MonoBehaviour
{
    public SoldierClass soldierClass;
    public BaseManager baseManager;
    public Image img{get;private set;}
    public Image fillImg;
    public Image lockImg;
    public bool locked{get;private set;}
    public Text hireText;
    public Text costText;
    public int unlockCost;
    public Sprite[] icons;
    int soldierHired;
    void Awake () {
        img=GetComponent<Image>();
    }
    public void updateIcon(int age,int cost) {
        costText.text=cost+"";
        img.sprite = icons[age];
    }
    public Sprite geIcon (int age) {
        return icons[age];
    }
    public void LockTheBtn(bool isLocked){
        // This overload also resets unlockCost to 0.
        LockTheBtn(isLocked,0);
    }
    public void LockTheBtn(bool isLocked,int unlockCost){
        this.unlockCost=unlockCost;
        locked=isLocked;
        lockImg.gameObject.SetActive(locked);
    }
    /// <summary>
    /// Mở khóa nút tạo quân
    /// </summary>
    /// <returns>Trả về true khi mở thành công</returns>
    public bool UnlockBtn(){
        // Gold is charged as a negative addGold amount, and the button unlocks only when that call
        // returns true.
        bool bought = GameManager.Instance.bases[0].addGold(-unlockCost);
        if(bought){
            LockTheBtn(false,0);
            return true;
        }
        return false;
    }
    public void hire () {
        if(!locked){
            bool hired=baseManager.HireASoldier(soldierClass);
            if(hired) {
                soldierHired++;
                hireText.text =soldierHired.ToString();
            }
        } else {
            // For the boss class, a false GetGeneral for the current age opens the general-unlock
            // panel and returns. Otherwise the press falls through to the ordinary unlock panel.
            if(soldierClass==SoldierClass.boss){
                bool gotIt =GameController.Instance.GetGeneral(baseManager.currentAge);
                if(!gotIt){
                    GameManager.Instance.uiunlockGeneral.gameObject.SetActive(true);
                    CurrentUI.Instance.ChangeCurrentUI(GameManager.Instance.uiunlockGeneral.gameObject);
                    return;
                }
            }
            GameManager.Instance.uiunlockbtn.SetBtn(this);
        }
    }

    public void show (float time) {
        if(enabled)
            StartCoroutine(Show(time));
    }
    void OnDisable () {
        // Stopping coroutines here ends any running fill countdown.
        StopAllCoroutines();
    }
    IEnumerator Show(float time){
        float leftTime=time;
        while(leftTime>0){   
                // Example: a time of 4 gives a fill of 1 at the start and 0.75 one second later. A
                // time of 0 skips the loop.
                fillImg.fillAmount = leftTime/time;
                leftTime-=Time.deltaTime;
                yield return new WaitForEndOfFrame();
        }
        fillImg.fillAmount=0;
        soldierHired--;
        if(soldierHired>0)
            hireText.text = soldierHired.ToString();
        else 
            hireText.text=string.Empty;
    }
}
