using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily-mission panel. Each time it shows, it reads the mission from the kept DailyMission.
/// </summary>
public class TodayMission : MonoBehaviour {

	public Text missionText;
	public Text progressionText;

	void OnEnable () {
		DailyMission dm = GameController.Instance.dm;
		// The reward animation starts from this scene's panel.
		dm.tm = this;
		missionText.text = dm.getTheSentence ();
		dm.CheckMission ();
	}
}
