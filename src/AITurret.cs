using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The computer's turret slot. The computer pays no gold; building on a built slot replaces its
/// turret.
/// </summary>
public class AITurret : MonoBehaviour {

	public TurretsManager manager;
	public int increaseOrderLayer;

	public bool bought = false;
	public bool built = false;
	public Turret currentTurret;

	public bool getBuilt () {
		return built;
	}

	public void BuySlot () {
		GetComponent<Image> ().color = Color.white;
		bought = true;
	}

	public void BuildTurret (Turret turretPrefab) {
		BaseManager bm = manager.bm;
		if (currentTurret) {
			bm.turrets.Remove (currentTurret);
			Destroy (currentTurret.gameObject);
		}
		Turret newTurret = Instantiate (turretPrefab, transform.position, Quaternion.identity);
		// Turret prefabs face right; the computer's turn to face the player.
		Vector3 scale = newTurret.transform.localScale;
		newTurret.transform.localScale = new Vector3 (scale.x * bm.direction, scale.y, scale.z);
		GameManager.Instance.MoveToLayer (newTurret.transform, gameObject.layer);
		newTurret.SetData (bm);
		newTurret.AddOrderLayer (increaseOrderLayer);
		currentTurret = newTurret;
		bm.turrets.Add (currentTurret);
		built = true;
	}
}
