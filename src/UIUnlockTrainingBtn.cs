/*
 * Panel that offers to unlock a locked hire button for its unlockCost. It disables the purchase
 * button while the first base has less gold than that, and it closes after a purchase attempt.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIUnLockTrainingBtn : MonoBehaviour {
	public Button purchaseBtn;
	HireSoldierButton btnToUnlock;
	Text costText;
	void Awake () {
		costText =purchaseBtn.GetComponentInChildren<Text>();
		purchaseBtn.onClick.AddListener(unlock);
	}
	public void SetBtn (HireSoldierButton btnToUnlock) {
		gameObject.SetActive(true);
		CurrentUI.Instance.ChangeCurrentUI(gameObject);
		this.btnToUnlock = btnToUnlock;
		costText.text=btnToUnlock.unlockCost+"";
		if(GameManager.Instance.bases[0].gold<btnToUnlock.unlockCost){
			purchaseBtn.interactable=false;
		} else {
			purchaseBtn.interactable=true;
		}
	}
	void unlock () {
		btnToUnlock.UnlockBtn();
		gameObject.SetActive(false);
	}
}
