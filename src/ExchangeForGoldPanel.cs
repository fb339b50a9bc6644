/*
 * Trades diamonds for gold once per opening of its panel, on the same rising price ladder as
 * ExchangeForExp. The purchase count solanmua lives in this instance and picks both the diamond
 * price and the gold amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeForGoldPanel : MonoBehaviour
{
    public GameObject panel;
    public Text contentText;
    int currentDiamond;
    int solanmua;
    bool bought;
    int earnGold = 500;
    void OnEnable()
    {
        bought = false;
        currentDiamond = GameController.Instance.diamond;
        if(currentDiamond >= getSpendDiamonds())
        {
            contentText.text = "Use <color=#07E90FFF>" + getSpendDiamonds() + " diamonds</color> to get <color=#FFCA1CFF>" + getEarnedGolds() + " golds</color>.";
        }
        else
        {
            contentText.text = "Require <color=#E7492BFF>" + getSpendDiamonds() + "</color> diamonds.";
            AlertCenter.current.Alert(GameManager.Instance.bases[0].info.diamondText.transform.parent.gameObject);
        }
    }
    public void Exchange()
    {
        if(bought)
        {
            return;
        }
        bought = true;
        // Reads the balance again because it may have changed since OnEnable.
        currentDiamond = GameController.Instance.diamond;
        if(currentDiamond >= getSpendDiamonds())
        {
            GameController.Instance.addDiamond(-getSpendDiamonds());
            GameManager.Instance.bases[0].addGold(getEarnedGolds());
            solanmua++;
        }
        // The panel closes whether or not the trade went through.
        panel.transform.GetChild(0).GetComponent<ClosePanel>().Close();
    }
    int getSpendDiamonds()
    {
        switch(solanmua)
        {
            case 0: return 5;
            case 1: return 10;
            case 2: return 20;
            case 3: return 40;
            case 4: return 60;
            case 5: return 80;
            default: return 80;
        }
    }
    /// <summary>
    /// E.g. the third purchase costs 20 diamonds for 2500 gold; from the sixth on it is 80 diamonds
    /// for 13000 gold.
    /// </summary>
    int getEarnedGolds()
    {
        switch(solanmua)
        {
            case 0: return 500;
            case 1: return 1500;
            case 2: return 2500;
            case 3: return 4500;
            case 4: return 7000;
            case 5: return 13000;
            default: return 13000;
        }
    }
}
