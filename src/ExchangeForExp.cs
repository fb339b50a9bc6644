/*
 * Offers experience for diamonds once per opening of its panel, at a price that rises with each
 * purchase. solanmua counts purchases made through this instance and indexes both price ladders.
 */
using UnityEngine;
using UnityEngine.UI;
public class ExchangeForExp : MonoBehaviour
{
    public GameObject panel;
    public Text contentText;
    int currentDiamond;
    int solanmua;
    bool bought;
    void OnEnable()
    {
        bought = false;
        currentDiamond = GameController.Instance.diamond;
        if(currentDiamond >= getSpendDiamonds())
        {
            // The percent shown is half the exp, e.g. the first offer of 10 exp reads as 5%.
            contentText.text = "Use <color=#07E90FFF>" + getSpendDiamonds() + " diamonds</color> to get " + getEarnedExp()/2 + "% Exp.";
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
        // bought is set before any checks, so a full exp bar (200 or more) or a short balance
        // still uses up this opening and closes the panel without charging.
        bought = true;
        if(GameManager.Instance.bases[0].exp < 200)
        {
            if(GameController.Instance.diamond >= getSpendDiamonds())
            {
                GameController.Instance.addDiamond(-getSpendDiamonds());
                GameManager.Instance.bases[0].AddExp(getEarnedExp());
                solanmua++;
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.diamondText.transform.parent.gameObject);
            }
        }
        panel.transform.GetChild(0).GetComponent<ClosePanel>().Close();
    }
    /// <summary>
    /// Prices run 5, 10, 20, 40, 60, then 80 for every later purchase; exp tops out at 30 from the
    /// third purchase on.
    /// </summary>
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
    int getEarnedExp()
    {
        switch(solanmua)
        {
            case 0: return 10;
            case 1: return 20;
            case 2: return 30;
            default: return 30;
        }
    }
}
