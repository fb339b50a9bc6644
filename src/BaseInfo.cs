/*
 * Holds references to the base HUD widgets and handles the age-upgrade button, which asks the
 * first entry of GameManager.Instance.bases to upgrade its age.
 */
using UnityEngine;
using UnityEngine.UI;
public class BaseInfo : MonoBehaviour {

	public Image healthBar;
	public Image expBar;
	public Image skillStone;
	public Image ageStone;
	public Image skillFill;
	public Button skillBtn;
	public Button upgradeBtn;
	public Button addGoldBtn;
	public Button addExpBtn;
	public Text diamondText;
	public Text goldText;
	public Text populationText;

    public Transform goldPos;

    void Awake () {
       
        // Without this null check, a HUD copy with no upgrade button would throw on start.
        if(upgradeBtn)
    		upgradeBtn.onClick.AddListener(UpgradeBase);
    
    }
	public void UpgradeBase () {
        bool upgraded = GameManager.Instance.bases[0].UpgradeAge();
        if(!upgraded) { 
            // A failed upgrade flashes the age stone instead of the button.
            AlertCenter.current.Alert(ageStone.gameObject);
        } else { 
            upgradeBtn.GetComponent<Animation>().Stop();
            upgradeBtn.GetComponent<Animation>().enabled=false;
        }
    }
}
