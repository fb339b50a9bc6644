/*
 * Fills a soldier info card from a Soldier: the avatar comes from the matching hire button in
 * GameManager, the gold cost from the first base's class data, and the rest from the soldier's
 * origin stats with units added.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierContents : MonoBehaviour {
	public Image avatarImg;
	public Image truongPhaiImg;

	public Text costText;
	public Text populationText;
	public Text damageText;
	public Text attackSpeedText;
	public Text healthText;
	public Text movementSpeedText;
	public Text trainingTimeText;
	public Text rangeText;

	public void SetData(Soldier soldier) {
		avatarImg.sprite = GameManager.Instance.GetHireSoldierButton(soldier.sildierClass).img.sprite;

		// The cost always comes from bases[0], whichever base the soldier belongs to.
		costText.text = GameManager.Instance.bases[0].GetClass(soldier.sildierClass).goldCost + "";
		populationText.text = soldier.population + "";
		damageText.text = soldier.originMinDamage + "-" + soldier.originMaxDamage;
		attackSpeedText.text = soldier.attackSpeed;
		healthText.text = soldier.originHealth + "";
		movementSpeedText.text = soldier.originMovementSpeed + " m/s";
		trainingTimeText.text = soldier.originTrainingTime + " s";
		// Only a range of exactly 0.4 reads as "melee"; any other value, such as 2.5, reads as
		// "2.5 m".
		rangeText.text = soldier.originRange == 0.4f ? "melee" : soldier.originRange + " m";
	}
}
