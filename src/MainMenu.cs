/*
 * Drives the animated main menu, which has four screens (0 main, 1 mode choice, 2 difficulty, 3
 * generals), each with a public Open/Close pair that starts a timed coroutine. raycastPrevent
 * blocks clicks while a screen moves: every close turns it on first, and every open turns it off
 * once its elements have arrived. Positions captured in Awake let each open put elements back
 * before tweening, because closes leave them off-screen. The tutorial step read from
 * Tutorials.Instance picks which hint objects appear, and the TodayMission panel is hidden or
 * shown around screen changes. Start passes this scene's labels to GameController so its later
 * updates land here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts, such as QuickConquer, can call OpenStore without holding a
	/// reference.
	/// </summary>
	public static MainMenu Instance;
	public AudioClip bgclip;
	public TodayMission tm;
	public Text diamondText;
	public GameObject logo;
	public GameObject playbtn;
	public GameObject googlebtns;
	public GameObject classic;
	public GameObject general;
	public GameObject back1;
	public GameObject back2;
	public GameObject back3;

	public GameObject easy;
	public GameObject normal;
	public GameObject hard;
	public GameObject insane;

	public GameObject generals;
	public GameObject generalScript;

	public GameObject raycastPrevent;

	public GameObject store;
	public GameObject exitPanel;
	public GameObject exitBtn;

	public GameObject[] tuto1;
	public GameObject[] tuto1b;
	public GameObject[] tuto2;
	public GameObject[] tuto2b;

	public SoundAndMusicSetting snmSetting;
	public GeneralsPanel gp;

	/// <summary>
	/// Read in Awake before any tween runs; close tweens leave objects at x ±8 or y 8 / -5, so the
	/// open coroutines restore these before animating.
	/// </summary>
	Vector3 logoStart;
	Vector3 playStart;
	Vector3 easyStart;
	Vector3 normalStart;
	Vector3 hardStart;
	Vector3 insaneStart;
	Vector3 classicStart;
	Vector3 generalStart;
	Vector3 generalsStart;
	Vector3 gi;
	Vector3 googleBtnsStart;

	void Awake() {
		Instance = this;
		logoStart = logo.transform.position;
		playStart = playbtn.transform.position;

		easyStart = easy.transform.position;
		normalStart = normal.transform.position;
		hardStart = hard.transform.position;
		insaneStart = insane.transform.position;
		classicStart = classic.transform.position;
		generalStart = general.transform.position;
		generalsStart = generals.transform.position;
		googleBtnsStart = googlebtns.transform.position;

		// GetInt returns 0 for a missing key, so the swap only happens after "Tutorials" has been
		// stored as 1.
		if (PlayerPrefs.GetInt("Tutorials") == 1) {
			// Both indices are read before either is set, because SetSiblingIndex shifts the
			// others: with classic at 2 and general at 3, moving classic to 3 pushes general to 2,
			// and general then ends at 2, completing the swap.
			int classicIndex = classic.transform.GetSiblingIndex();
			int generalIndex = general.transform.GetSiblingIndex();

			classic.transform.SetSiblingIndex(generalIndex);
			general.transform.SetSiblingIndex(classicIndex);
		}
	}
	// Use this for initialization
	void Start() {
		Application.targetFrameRate = 60;
		// Keeps the height at 720 and scales the width by aspect ratio, so 1920x1080 becomes
		// 1280x720 in fullscreen.
		float ratio = (float)Screen.width / Screen.height;

		Screen.SetResolution(Mathf.RoundToInt(720 * ratio), 720, true);

		// GameController writes diamond and mission updates to these references, so they must
		// point at this scene's objects before refreshDiamond shows the current count.
		GameController.Instance.diamondText = diamondText;
		GameController.Instance.tm = tm;
		GameController.Instance.progressText = tm.progressionText;
		refreshDiamond();
		SoundManager.Instance.ChangeBgMusic(bgclip);
	}

	public void callrate() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.game");
	}

	public void callranks() {
		Social.ShowLeaderboardUI();
	}

	public void refreshDiamond() {
		diamondText.text = GameController.Instance.diamond + "";
	}

	public void OpenStore() {
		store.SetActive(true);
	}

	public void OpenExitPanel() {
		exitPanel.SetActive(true);
	}
		
	public void Open0() {
		StartCoroutine(open0());
	}

	public void Close0() {
		// Collapses the sound settings first so the toggles are not left out while the main screen
		// slides away.
		snmSetting.Close();
		StartCoroutine(close0());
	}

	public void Open1() {
		StartCoroutine(open1());
	}

	public void Close1() {
		StartCoroutine(close1());
	}

	public void Open2() {
		StartCoroutine(open2());
	}

	public void Close2() {
		StartCoroutine(close2());
	}

	public void Open3() {
		StartCoroutine(open3());
	}

	public void Close3() {
		StartCoroutine(close3());
	}

	IEnumerator open0() {
		// Checks the component's enabled flag, not whether its object is active; the squash lasts
		// 0.5 s, matching the coroutine's 0.2 + 0.1 + 0.2 s of waits before the object is hidden.
		if (tm.enabled) {
			iTween.ScaleTo(tm.gameObject, new Vector3(1, 0, 1), 0.5f);
		}
		// Restores the layout close0 changed, then starts the logo at 0.7 scale so easeOutBack
		// overshoots it back up to 1.
		logo.transform.position = logoStart;
		playbtn.transform.position = playStart;
		logo.transform.localScale = new Vector3(0.7f, 0.7f, 1);
		playbtn.transform.localScale = new Vector3(1, 1, 1);

		exitBtn.SetActive(true);

		yield return new WaitForSeconds(0.2f);

		logo.SetActive(true);
		iTween.ScaleTo(logo, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.4f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.1f);

		playbtn.SetActive(true);
		iTween.MoveTo(playbtn, iTween.Hash("position", new Vector3(playbtn.transform.position.x, -1.2f, 0), "time", 0.2f, "easeType", iTween.EaseType.easeOutExpo));

		googlebtns.transform.position = googleBtnsStart;
		googlebtns.SetActive(true);
		// MoveFrom starts the buttons 1.5 below their stored position and animates them back up to
		// it.
		iTween.MoveFrom(googlebtns, iTween.Hash("position", googlebtns.transform.position - new Vector3(0, 1.5f), "time", 0.2f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.2f);

		raycastPrevent.SetActive(false);
		if (tm.enabled) {
			// Scale is reset to 1 after hiding so the next time the panel is shown it appears full
			// size.
			tm.gameObject.SetActive(false);
			tm.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	IEnumerator close0() {
		// Exit takes 0.5 s: the logo rises to y 8, then 0.2 s later the play and store buttons
		// drop, and after 0.3 s more everything, including the exit button, is deactivated.
		raycastPrevent.SetActive(true);
		iTween.MoveTo(logo, iTween.Hash("position", new Vector3(logo.transform.position.x, 8f, 0f), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));

		yield return new WaitForSeconds(0.2f);

		iTween.MoveTo(playbtn, iTween.Hash("position", new Vector3(playbtn.transform.position.x, -1f, 0), "time", 0.3f));
		iTween.MoveTo(googlebtns, iTween.Hash("position", new Vector3(googlebtns.transform.position.x, -5f, 0), "time", 0.2f, "easeType", iTween.EaseType.easeInBack));

		yield return new WaitForSeconds(0.3f);

		logo.SetActive(false);
		playbtn.SetActive(false);
		googlebtns.SetActive(false);
		exitBtn.SetActive(false);
	}

	IEnumerator open1() {
		yield return new WaitForSeconds(0.3f);
		// Step 0 shows the first hint set, step 1 swaps it for tuto1b, and any other step touches
		// neither.
		if (Tutorials.Instance.tutorials == 0) {
			foreach (GameObject g in tuto1) {
				g.SetActive(true);
			}
		}
		else if (Tutorials.Instance.tutorials == 1) {
			foreach (GameObject g in tuto1) {
				g.SetActive(false);
			}
            foreach (GameObject g in tuto1b) {
                g.SetActive(true);
            }
        }

        classic.transform.position = classicStart;
		general.transform.position = generalStart;
		classic.SetActive(true);
		// Classic enters from x = -8 and general from x = 8, both ending at their stored
		// positions.
		iTween.MoveFrom(classic, iTween.Hash("position", new Vector3(-8, classic.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
		general.SetActive(true);
		iTween.MoveFrom(general, iTween.Hash("position", new Vector3(8, general.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.2f);
		back1.SetActive(true);
		// Shows the diamond display by activating the parent of diamondText.
		diamondText.transform.parent.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.1f);
		raycastPrevent.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		// The mission panel appears 2.1 s after the call, but only if the main screen's logo has
		// not been brought back in the meantime.
		if (!logo.activeSelf) {
			tm.gameObject.SetActive(true);
		}
	}

	IEnumerator close1() {
		// Only the hint set that open1 showed for the current step is hidden.
		if (Tutorials.Instance.tutorials == 0) {
			foreach (GameObject g in tuto1) {
				g.SetActive(false);
			}
		}
		else if (Tutorials.Instance.tutorials == 1) {
			foreach (GameObject g in tuto1b) {
				g.SetActive(false);
			}
		}
		raycastPrevent.SetActive(true);
		iTween.MoveTo(classic, iTween.Hash("position", new Vector3(-8, classic.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		iTween.MoveTo(general, iTween.Hash("position", new Vector3(8, general.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		// Waits out the 0.3 s slide before deactivating, so the buttons are seen leaving.
		yield return new WaitForSeconds(0.3f);

		back1.SetActive(false);
		classic.SetActive(false);
		general.SetActive(false);
	}

	IEnumerator open2() {
		yield return new WaitForSeconds(0.3f);
		if (Tutorials.Instance.tutorials == 0) {
			foreach (GameObject g in tuto2) {
				g.SetActive(true);
			}
		}

		// All four buttons are reset at once, then enter one by one 0.1 s apart, alternating
		// sides: normal from the left, hard from the right, easy from the left, insane from the
		// right.
		easy.transform.position = easyStart;
		normal.transform.position = normalStart;
		hard.transform.position = hardStart;
		insane.transform.position = insaneStart;
		back2.SetActive(true);
		normal.SetActive(true);
		iTween.MoveFrom(normal, iTween.Hash("position", new Vector3(-8f, normal.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.1f);
		hard.SetActive(true);
		iTween.MoveFrom(hard, iTween.Hash("position", new Vector3(8f, hard.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.1f);
		easy.SetActive(true);
		iTween.MoveFrom(easy, iTween.Hash("position", new Vector3(-8f, easy.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.1f);
		insane.SetActive(true);
		iTween.MoveFrom(insane, iTween.Hash("position", new Vector3(8f, insane.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

		// Input is unblocked 0.8 s after the call (0.3 + 0.1 × 3 + 0.2), shortly after insane's
		// slide ends.
		yield return new WaitForSeconds(0.2f);
		raycastPrevent.SetActive(false);
	}

	IEnumerator close2() {
		// Hides on step 0, the step on which open2 shows these.
		if (Tutorials.Instance.tutorials == 0) {
			foreach (GameObject g in tuto2) {
				g.SetActive(false);
			}
		}

		raycastPrevent.SetActive(true);
		// Leaves in reverse order of entry, 0.1 s apart; the final 0.3 s wait lets normal's slide
		// finish, so everything hides 0.6 s after the call.
		iTween.MoveTo(insane, iTween.Hash("position", new Vector3(8, insane.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(easy, iTween.Hash("position", new Vector3(-8, easy.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(hard, iTween.Hash("position", new Vector3(8, hard.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(normal, iTween.Hash("position", new Vector3(-8, normal.transform.position.y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(0.3f);

		insane.SetActive(false);
		hard.SetActive(false);
		normal.SetActive(false);
		easy.SetActive(false);
		back2.SetActive(false);
	}

	IEnumerator open3() {
		yield return new WaitForSeconds(0.3f);
		// These hints belong to tutorial step 1, while tuto2 on screen 2 belongs to step 0.
		if (Tutorials.Instance.tutorials == 1) {
			foreach (GameObject g in tuto2b) {
				g.SetActive(true);
			}
		}

		back3.SetActive(true);
		generals.transform.position = generalsStart;
		generals.SetActive(true);
		// generalScript is switched on and off together with the generals panel.
		generalScript.SetActive(true);
		iTween.MoveFrom(generals, iTween.Hash("position", new Vector3(generals.transform.position.x, 7f, 0), "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(0.2f);
		raycastPrevent.SetActive(false);
		if (tm.enabled) {
			tm.gameObject.SetActive(false);
			tm.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	IEnumerator close3() {
		if (Tutorials.Instance.tutorials == 1) {
			foreach (GameObject g in tuto2b) {
				g.SetActive(false);
			}
		}

		raycastPrevent.SetActive(true);
		// Clears every general's arrow so none is still shown the next time the panel opens.
		foreach (ChooseGeneral g in gp.generals) {
			g.arrowImg.enabled = false;
		}
		iTween.MoveTo(generals, iTween.Hash("position", new Vector3(generals.transform.position.x, 7, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
		// The slide up to y 7 takes 0.3 s, but the panel stays active for 0.6 s before it is
		// deactivated.
		yield return new WaitForSeconds(0.6f);

		generals.SetActive(false);
		generalScript.SetActive(false);

		back3.SetActive(false);
	}
}
