/*
 * Runs a confirmation panel for unlocking a general with diamonds: Open words the prompt by
 * whether the balance covers cost, and agree either spends and grants generalIndex or sends the
 * player to the store, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickConquer : MonoBehaviour {
	public Button agreeBtn;
	public Text contentText;

	public ClosePanel close;
	public GeneralsPanel generalsPanel;

	public int cost;
	public int generalIndex;


	void Awake() {
		agreeBtn.onClick.AddListener(agree);
	}

	public void Open() {
		gameObject.SetActive(true);
		if (GameController.Instance.diamond < cost) {
			contentText.text = "You have not enough <color=#07E90FFF> " + cost + " diamonds</color>. Go to the Store now?";
		}
		else {
			contentText.text = "Quickly conquer this general with <color=#07E90FFF> " + cost + " diamonds</color>?";
		}

	}

	void agree() {
		// The bool returned by addDiamond, not the check in Open, decides the branch.
		if (GameController.Instance.addDiamond(-cost)) {
			AppsFlyer.trackEvent("af_unlockgeneral", generalIndex + " Cost: "+ cost);
			GameController.Instance.EarnGeneral(generalIndex);
			// Calls OnEnable directly so the generals panel redraws with the new unlock.
			generalsPanel.OnEnable();
		}
		else {
			MainMenu.Instance.OpenStore();
		}
		close.Close();
	}
}
