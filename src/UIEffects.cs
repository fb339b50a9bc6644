/*
 * Gives buttons press feedback: pressing scales a button to 1.1 and releasing scales it back to 1,
 * then calls GameController.Click; both take 0.1 s and ignore time scale, so they still run when
 * it is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEffects : MonoBehaviour {

	public void ButtonPushEffect(GameObject btn) {
		iTween.ScaleTo(btn, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1f), "time", 0.1f, "ignoretimescale", true));
	}

	public void ButtonReleaseEffect(GameObject btn) {
		iTween.ScaleTo(btn, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.1f, "ignoretimescale", true));
		GameController.Instance.Click();
	}

}
