/*
 * Card for one general in the selection list. A tap fills a shared info panel under generalInfo
 * with this general's name and text, and moves the highlight arrow to this card. GeneralsPanel
 * sets canWar and the Rival or Conquered label on each card before clicking one, and ChooseBoss
 * reads that label back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChooseGeneral : MonoBehaviour
{
    public int age;
    public int cost;
    public int salePercent;
    public Image lockImg;
    public Image unlockedImg;
    public Image arrowImg;
    public GameObject unlock;
    public bool canWar;
    public bool conqued;
    public string generalName;
    public string info;
    public string conqueredInfo;
    public Transform generalInfo;
    public void ChooseBoss()
    {
        Transform infoPanel = this.generalInfo.GetChild(1);
        Text nameText = infoPanel.GetChild(1).GetComponent<Text>();
        Text infoText = infoPanel.GetChild(2).GetComponent<Text>();
        Button warButton = infoPanel.GetChild(0).GetComponent<Button>();
        // If the label is neither word, conqued and the info text keep their earlier values.
        if(unlock.GetComponentInChildren<Text>().text == "Rival")
        {
            infoText.text = this.info;
            conqued = false;
        }
        else if(unlock.GetComponentInChildren<Text>().text == "Conquered")
        {
            infoText.text = conqueredInfo;
            conqued = true;
        }
        nameText.text = this.generalName;
        arrow();
        // Only a card with canWar set registers its age as the boss and enables the war button.
        if(canWar)
        {
            GameController.Instance.ChoseBoss(age);
            warButton.interactable = true;
        }
        else
        {
            warButton.interactable = false;
        }
    }
    void arrow()
    {
        StartCoroutine(showarrow());
    }
    IEnumerator showarrow()
    {
        foreach(Transform child in transform.parent)
        {
            if(child != transform)
            {
                ChooseGeneral childcg = child.GetComponent<ChooseGeneral>();
                if(childcg)
                    childcg.arrowImg.enabled = false;
            }
        }
        // Sibling arrows go off at once, and this card's arrow comes back after 0.2 scaled
        // seconds; the loop below sets that same arrow once per sibling.
        yield return new WaitForSeconds(0.2f);
        foreach(Transform child in transform.parent)
        {
            GetComponent<ChooseGeneral>().arrowImg.enabled = true;
        }
    }
}
