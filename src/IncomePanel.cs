/*
 * Shows the player's income upgrade level (0 to 3, each level adding 10%) and buys the next level
 * through the base's UpgradeIncome. The display is built once in Awake and refreshed only after a
 * successful upgrade here.
 */
using UnityEngine;
using UnityEngine.UI;
public class IncomePanel : MonoBehaviour
{
    public Image smallFill, fill;
    public Text currentText, nextText, costText;
    public Button upgradeBtn;
    int cost;
    void Awake()
    {
        upgradeBtn.onClick.AddListener(upgrade);
        show();
    }
    void show()
    {
        // E.g. level 1 fills a third of the bar, costs 1400 and reads current +10 %, next +20 %.
        smallFill.fillAmount = GameManager.Instance.bases[0].incomeLvl / 3f;
        fill.fillAmount = smallFill.fillAmount;
        if(GameManager.Instance.bases[0].incomeLvl == 0)
        {
            cost = 700;
        }
        else if(GameManager.Instance.bases[0].incomeLvl == 1)
        {
            cost = 1400;
        }
        else if(GameManager.Instance.bases[0].incomeLvl == 2)
        {
            cost = 2500;
        }
        else if(GameManager.Instance.bases[0].incomeLvl == 3)
        {
            upgradeBtn.gameObject.SetActive(false);
        }
        costText.text = cost + string.Empty;
        currentText.text = "current +" + GameManager.Instance.bases[0].incomeLvl * 10 + " %";   
        if(GameManager.Instance.bases[0].incomeLvl < 3)
            nextText.text = "next +" + (GameManager.Instance.bases[0].incomeLvl + 1) * 10 + " %";
        else  nextText.text = string.Empty;
    }
    void upgrade()
    {
        bool upgraded = GameManager.Instance.bases[0].UpgradeIncome();
        if(upgraded)
        {
            show();
        }
        else
        {
            AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
        }
    }
}
