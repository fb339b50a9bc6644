/*
 * Panel that sells an empty slot for its cost. On success it goes straight on to the weapon list
 * for that slot; on failure it alerts on the gold display.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIBuyTurret : MonoBehaviour {
	TurretSlot slot;
	public Button buybtn;
	void Awake () {
		buybtn.onClick.AddListener(click);
	}
	public void Show(TurretSlot slot) {
		CurrentUI.Instance.ChangeUpgradeUI(this.gameObject);
		this.slot=slot;
		buybtn.GetComponentInChildren<Text>().text =slot.cost+"";
		slot.myBtn.image.sprite=slot.manager.shopSprs[3];
		gameObject.SetActive(true);
	}

	void click () {
		bool bought =slot.BuySlot();
		if(bought)
			slot.manager.uibuyWeapon.Show(slot);
		else 
			AlertCenter.current.Alert(slot.manager.bm.info.goldText.transform.parent.gameObject);
	}
}
