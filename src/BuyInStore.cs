/*
 * Shows a store offer's price and diamond reward and runs its purchase through
 * PurchaseInappHandler with initpurchase as the success callback. A per-object PlayerPrefs key
 * decides whether the reward is doubled, and it is switched off after the first purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyInStore : MonoBehaviour
{
    public Transform diamondUI;
    public Text costText;
    public Text rewardText;
    public GameObject x2;
    public float cost;
    public int reward;
    bool firstTime;
    private void Awake() {
        // The flag reads true only once the key holds 1, which initpurchase sets; until then the
        // offer shows and grants double the reward.
        firstTime = PlayerPrefs.GetInt("firstTime"+gameObject.name)==1?true:false;
        if(firstTime)
        {
            x2.SetActive(false);
            rewardText.text = "+"+reward;
        }
        else
        {
            x2.SetActive(true);
            rewardText.text = "+"+2*reward;
        }
        costText.text = cost+"$";
    }
    public void Buy()
    {
        UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
        e.AddListener(initpurchase);
        PurchaseInappHandler.mInstance.Purchase(e, cost);
    }

    public void initpurchase()
    {
        // Reads the flag before it is set below, so the first purchase pays 2×reward and every
        // later one pays reward.
        GameController.Instance.AddDiamondWEffect(transform.position,diamondUI.position,firstTime?reward:2*reward);
        PlayerPrefs.SetInt("firstTime"+gameObject.name, 1);
        x2.SetActive(false);
        rewardText.text = "+"+reward;
        firstTime=true;
    }    
}
