/*
 * Sets up the generals selection screen and prices the quick-conquer option for the chosen
 * general. OnEnable labels the cards in order and clicks the first rival, which runs that card's
 * handlers. ChoseGeneral then computes the sale price, passes it and the general's age to
 * QuickConquer, and scales the chosen card up and the rest down.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralsPanel : MonoBehaviour
{
    public static GeneralsPanel Instance;
    public QuickConquer quickConquer;
    public ChooseGeneral[] generals;
    public Text saleText;
    public Button quickButton;
    public Sprite rivalPrs;
    public Sprite conqueredSpr;
    void Awake()
    {
        Instance = this;
    }
    public void OnEnable()
    {
        for(int i = 0;i<generals.Length;i++)
        {
            generals[i].canWar = true;
            generals[i].salePercent = GlobalVariable.generalsale;
            generals[i].GetComponent<Button>().interactable = true;
            generals[i].lockImg.gameObject.SetActive(false);
            // Labels are set before the click because ChooseBoss reads the label text.
            bool conquered = GameController.Instance.GetGeneral(generals[i].age) ;
            if(conquered)
            {
                generals[i].unlock.GetComponentInChildren<Text>().text = "Conquered";
                generals[i].unlock.GetComponent<Image>().sprite = conqueredSpr;
            }
            else
            {
                generals[i].unlock.GetComponentInChildren<Text>().text = "Rival";
                generals[i].unlock.GetComponent<Image>().sprite = rivalPrs;
                generals[i].GetComponent<Button>().onClick.Invoke();
                // Stops at the first unconquered card, so cards after it keep whatever labels they
                // had.
                return;
            }
        }
        // Reached only when every card is conquered; needs a non-empty array.
        generals[generals.Length - 1].GetComponent<Button>().onClick.Invoke();
    }
    public void ChoseGeneral(ChooseGeneral general)
    {
        // E.g. cost 1000 at 25% off gives 750; 999 at 15% off gives 849.15, rounded to 849.
        int cost = Mathf.RoundToInt(general.cost * ((100 - general.salePercent) / 100f));
        quickConquer.cost = cost;
        quickConquer.generalIndex = general.age;
        if(general.salePercent > 0)
        {
            saleText.transform.parent.gameObject.SetActive(true);
            saleText.text = "sale " + general.salePercent + "%";
        }
        else
        {
            saleText.transform.parent.gameObject.SetActive(false);
        }

        // The quick button shows only when the Tutorials preference is 2 and the general is not
        // conquered.
        if(PlayerPrefs.GetInt("Tutorials") == 2)
        {
            if(general.conqued)
            {
                quickButton.gameObject.SetActive(false);
            }
            else
            {
                quickButton.gameObject.SetActive(true);
            }
        }
        else
        {
            quickButton.gameObject.SetActive(false);
        }

        foreach(ChooseGeneral card in generals)
        {
            if(card == general)
            {
                iTween.ScaleTo(card.gameObject,Vector3.one,0.25f);
            }
            else
            {
                iTween.ScaleTo(card.gameObject,Vector3.one * 0.8f,0.25f);
            }
        }
    }
}
