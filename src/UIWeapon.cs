/*
 * Shows a turret's base stats in one of two roles. With a buy button it is an entry in the weapon
 * list that builds the turret into the slot. Without one it is the sell panel for the slot's built
 * turret.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeapon : MonoBehaviour {
	public TurretSlot slot;
	public Button buyBtn;
	public Button sellBtn;
	public Image icon;
	public Text nameText;
	public Text descriptionText;
	public Text damageText;
	public Text rangeText;
	public Text fireRateText;
	public Text costText;
	private Turret turret;
	void Awake () {
		if(buyBtn)
			buyBtn.onClick.AddListener(buy);
		if(sellBtn)
			sellBtn.onClick.AddListener(sell);
	}
	public void Show (Turret turret) {
		this.turret=turret;
		icon.sprite=turret.iconSpr;
		nameText.text = turret.turretName;
		if(descriptionText)
			descriptionText.text=turret.description;
		// These are the turret's origin values, not the upgraded ones from SetData.
		damageText.text = turret.originMinDamage+"-"+turret.originMaxDamage;
		rangeText.text = turret.originRange+"";
		fireRateText.text=turret.fireRate+"";
		slot.myBtn.image.sprite=slot.manager.shopSprs[5];
		// Without a buy button the cost shows 40 percent, so a cost of 150 shows 60.
		if(buyBtn)
			costText.text = turret.cost+"";
		else 
			costText.text=turret.cost*40/100+ "";
		if(buyBtn)
			gameObject.SetActive(true);
		else 
			CurrentUI.Instance.ChangeUpgradeUI(gameObject);
	}
	void buy () {
		bool bought = slot.BuildTurret(turret);
		if(bought){
			slot.manager.Close();
			transform.parent.parent.gameObject.SetActive(false);
		} else {
			AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.gameObject);
		}
	}

	void sell () {
		slot.SellTurret();
		gameObject.SetActive(false);
		// After a sale the slot is empty again, so the weapon list is reopened for it.
		slot.manager.uibuyWeapon.Show(slot);
	}
}
