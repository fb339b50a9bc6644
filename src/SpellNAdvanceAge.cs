/*
 * Only holds references for the spell and advance-age buttons, a fill image and a spell delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellNAdvanceAge : MonoBehaviour {
	public Button spellButton;
	public Button advanceAgeButton;
	public Image spellFillmage;
	public float delaySpellTime;
}
