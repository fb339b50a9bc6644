/*
 * Represents one turret slot that moves through three states: unbought, bought but empty, and
 * holding a turret. Click opens the manager's options only during a war and only in slot order.
 * OpenOptions styles each visible slot and opens the panel that fits the selected slot's state.
 * The buy, build and sell methods charge or refund gold through the first base.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class TurretSlot : MonoBehaviour
{
	public TurretsManager manager;
	public int increaseOrderLayer;
	public Button myBtn;
	
	public int cost;
	public bool bought=false;
	public bool built =false;
	public Turret currentTurret;
	public Image cross;
	
	void Awake () {
		myBtn.onClick.AddListener(Click);
	}
	public void Click() {
		if(GameManager.Instance.inWar){
			int currIndex =Array.IndexOf(manager.slots,this);
			// A slot is selectable only if it is the first one or the slot before it has been
			// bought.
			if(currIndex==0 || (currIndex>0 && manager.slots[currIndex-1].bought))
				manager.ShowOptions(this);
		}
	}
	public void OpenOptions(TurretSlot slot) {
		myBtn.transform.parent.gameObject.SetActive(true);
		// Slots are told apart by GameObject name, so slot names must differ.
		if(slot.name!=this.name){
			cross.gameObject.SetActive(true);
			cross.GetComponent<Animation>().Stop();
			cross.color = new Color(0,0,0,.75f);
			myBtn.transform.parent.GetComponent<Image>().color=new Color(77/255f,40/255f,12/255f,1);
			myBtn.transform.parent.GetChild(0).gameObject.SetActive(false);
			if(!bought)
				myBtn.image.sprite = manager.shopSprs[0];
			else if(!built)
				myBtn.image.sprite=manager.shopSprs[1];
			else
				myBtn.image.sprite = manager.shopSprs[2];
		} else {
			myBtn.transform.parent.GetComponent<Image>().color=new Color(147/255f,180/255f,231/255f,1);
			myBtn.transform.parent.GetChild(0).gameObject.SetActive(true);
			cross.gameObject.SetActive(true);
			cross.color = Color.white;
			cross.GetComponent<Animation>().Play();
			if(!bought)
				manager.uibuy.Show(this);
			else if(!built)
				manager.uibuyWeapon.Show(this);
			else {
				manager.uiSell.slot=this;
				manager.uiSell.Show(currentTurret);
			}
		}
	}

	public bool BuySlot(){
		bool paid = GameManager.Instance.bases[0].addGold(-cost);
		if(paid){
			GetComponent<Image>().color = Color.white;
			this.bought = true;
			GameController.Instance.dm.Build(manager.bm.currentAge);
			return true;
		}
		return false;
	}


	public bool BuildTurret(Turret turretPrefab){
		bool paid = GameManager.Instance.bases[0].addGold(-turretPrefab.cost);
		if(paid){
			Turret newTurret = Instantiate(turretPrefab,transform.position,Quaternion.identity);
			// The turret is moved onto the slot's layer because Shoot derives the enemy layer from
			// the turret's own layer.
			GameManager.Instance.MoveToLayer(newTurret.transform,gameObject.layer);
			newTurret.SetData(transform.parent.parent.GetComponentInParent<BaseManager>());
			currentTurret = newTurret;
			newTurret.AddOrderLayer(increaseOrderLayer);
			
			// Registering the turret in bm.turrets lets SellTurret remove it later.
			manager.bm.turrets.Add(currentTurret);
			built=true;
			return true;
		} 
		return false;
	}
	public void SellTurret(){
		if(currentTurret){
			// The refund is half the cost with integer division, so a cost of 25 returns 12.
			GameManager.Instance.bases[0].addGold(currentTurret.cost*50/100);
			manager.bm.turrets.Remove(currentTurret);
			Destroy(currentTurret.gameObject);
			built=false;
		}
	}
}
