/*
 * Fills one UIWeapon entry for each turret prefab of the slot's current age, so weaponsUI needs at
 * least that many entries. Disabling the panel hides every entry.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIBuyWeapon : MonoBehaviour {
	public UIWeapon[] weaponsUI;
	public void Show (TurretSlot slot) {
		CurrentUI.Instance.ChangeUpgradeUI(this.gameObject);
		List<Turret> turretPrefabs =GameManager.Instance.getTurretPrefabs(slot.manager.bm.currentAge);
		for (int i=0;i<turretPrefabs.Count;i++) {
			weaponsUI[i].slot=slot;
			weaponsUI[i].Show(turretPrefabs[i]);
		}
		Debug.Log("mua");
		slot.myBtn.image.sprite=slot.manager.shopSprs[4];
	}
	void OnDisable () {
		foreach(var weaponUI in weaponsUI)
			weaponUI.gameObject.SetActive(false);
	}
}
