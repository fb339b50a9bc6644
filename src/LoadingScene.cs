/*
 * Runs a loading screen whose black background fades out over 0.8 seconds from Start, while
 * GameController, handed this object, calls Loading to fill the slider and label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {
	public GameObject loader;
	public Image bg;
	public Slider slider;
	public Text progessText;
	// Use this for initialization
	void Awake () {
		bg.color = new Color(0, 0, 0, 1);
	}

	void Start () {
		GameController.Instance.SetLoading(this);
		iTween.ValueTo(bg.gameObject, iTween.Hash("from", bg.color.a, "to", 0, "time", 0.8f, "onupdate", "fading", "onupdatetarget", gameObject, "ignoretimescale", true));

	}
	public void Loading(float progress) {
		slider.value = progress;
		// The cast truncates rather than rounds, so a progress of 0.456 shows as 45%.
		progessText.text = (int)(progress * 100) + "%";
	}
	void fading(float alpha) {
		bg.color = new Color(0, 0, 0, alpha);
	}
	
}
