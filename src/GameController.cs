/*
 * A hub that persists across scene loads and keeps the diamond balance, the chosen mode,
 * difficulty and boss age, and per-age general unlocks. Other scripts reach it through the static
 * Instance. Diamond changes go through addDiamond, which refuses to go negative, reports spending
 * to the daily mission, updates the counter and saves. It also sends the Escape key to the
 * innermost back button and plays diamond reward animations. Scene changes fade and load through a
 * LoadingScene that must be registered with SetLoading first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour {

	public static GameController Instance;

	public DailyMission dm;
	public TodayMission tm;


	public Text progressText;

	public int diamond { get; private set; }

	public GameObject diamondPrefab;
	public Text diamondText;

	public GameMode gameMode { get; private set; }
	public int difficulty { get; private set; }
	public int bossOfAge { get; private set; }

	public Button back;
	public Button currentBack;
	public Button currentBack1;

	public AudioClip click;
	private AudioSource audiosource;

	void Awake () {
		// Instance is assigned before the duplicate check, so the latest Awake holds the static
		// reference and the older copy is destroyed.
		Instance = this;
		DontDestroyOnLoad(this);

		GameController[] objs = FindObjectsOfType (typeof (GameController)) as GameController[];
		if (FindObjectsOfType(GetType ()).Length > 1) {
			// Destroys the first found copy that is not this one.
			Destroy ((objs[0] == this ? objs[1] : objs[0]).gameObject);
		}

		// A missing key reads as 0, so the first run grants 5 starting diamonds once.
		bool firstLaunch = PlayerPrefs.GetInt ("landauchoi") == 0;
		if (firstLaunch) {
			PlayerPrefs.SetInt ("Diamond", 5);
			PlayerPrefs.SetInt ("landauchoi", 1); // completed sign
		}



		diamond = PlayerPrefs.GetInt ("Diamond");
		audiosource = GetComponent<AudioSource> ();
	}

	void Update() {
		// Unity's Button truthiness treats destroyed buttons as absent, so Escape falls through to
		// the next back button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (currentBack1) {
				currentBack1.onClick.Invoke ();
			}
			else if (currentBack) {
				currentBack.onClick.Invoke ();
			}
			else {
				back.onClick.Invoke ();
			}
		}
	}

	LoadingScene loading;

	public void SetLoading (LoadingScene ls) {
		loading = ls;
	}

	public void EarnGeneral () {
		EarnGeneral (bossOfAge);
	}

	public void EarnGeneral (int age) {
		// Stores one unlock flag per age, under keys General0, General1 and so on.
		PlayerPrefs.SetInt ("General" + age, 1);
	}

	public bool GetGeneral (int age) {
		if (PlayerPrefs.GetInt ("General" + age) == 1) {
			return true;
		}
		else {
			return false;
		}
	}

	public void ChoseGameMode (GameMode mod) {
		gameMode = mod;
	}

	public void ChooseDifficulty (int d) {
		difficulty = d;
	}

	public void ChoseBoss (int age) {
		bossOfAge = age;
	}

	/// <summary>
	/// Returns false and changes nothing when the balance would go below zero, for example 5
	/// diamonds with -8. A negative change made while a match's GameManager exists counts as ruby
	/// spending for the daily mission.
	/// </summary>
	public bool addDiamond (int amout) {
		if (diamond + amout >= 0) {
			if (GameManager.Instance && amout < 0) {
				dm.SpendRuby (GameManager.Instance.bases [0].currentAge, -amout);
			}
			diamond += amout;
			if (diamondText) {
				diamondText.text = diamond + string.Empty;
				AddSomething (diamondText.gameObject);
			}
			PlayerPrefs.SetInt ("Diamond", diamond);
			return true;
		}
		else {
			return false;
		}
	}

	public void ChangeScene (int scene) {
		// A scene of -1 quits the application after the fade instead of loading a scene.
		StartCoroutine (changeScene (scene));
	}

	public void AddSomething (GameObject content) {
		StartCoroutine (addSomething (content));
	}

	public void AddDiamondWEffect (Vector3 from, Vector3 toPos, int amount) {
		diamondText.transform.parent.gameObject.SetActive (true);
		StartCoroutine (addDiamondEffect (from, toPos, amount));
	}

	public void Click () {
		SoundManager.Instance.PlayEffect (click, false, Camera.main.transform.position);
	}


	/// <summary>
	/// iTween's onupdate calls this by name in changeScene, so renaming it breaks the fade.
	/// </summary>
	void fading (float a) {
		loading.bg.color = new Color (0, 0, 0, a);
	}

	IEnumerator changeScene (int scene) {
		if (EventSystem.current.currentSelectedGameObject != null) {
			// Blocks raycasts on the clicked UI's root canvas during the fade, so that UI cannot
			// be clicked again.
			EventSystem.current.currentSelectedGameObject.transform.root.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
		iTween.ValueTo(loading.bg.gameObject, iTween.Hash(new object[] { "from", loading.bg.color.a, "to", 1, "time", 0.8f,"onupdate","fading" ,"onupdatetarget",gameObject,"ignoretimescale",true}));
		yield return new WaitForSecondsRealtime(0.8f);
		if (EventSystem.current.currentSelectedGameObject != null) {
			EventSystem.current.currentSelectedGameObject.transform.root.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		}
		if (scene != -1) {
			loading.slider.gameObject.SetActive (true);
			AsyncOperation operation = Application.LoadLevelAsync (scene);
			while (!operation.isDone) {
				// Async load progress stops at 0.9 until the scene activates, so dividing by 0.9
				// maps the bar to the range 0 to 1.
				float progress = Mathf.Clamp01 (operation.progress / 0.9f);
				loading.Loading (progress);
				yield return null;
			}
		}
		else {
			Application.Quit ();
		}
	}

	IEnumerator addSomething (GameObject content) {
		iTween.ScaleTo (content, iTween.Hash ("scale", Vector3.one * 1.2f, "time", 0.25f, "ignoretimescale", true));
		yield return new WaitForSecondsRealtime (0.25f);
		iTween.ScaleTo (content, iTween.Hash ("scale", Vector3.one, "time", 0.25f, "ignoretimescale", true));
	}

	/// <summary>
	/// Spawns 12 diamonds 0.05 s apart, each jittered up to 0.4 units around from, then pauses 0.2
	/// s. It then flies them all to toPos over 0.5 s and credits amount once through addDiamond.
	/// </summary>
	IEnumerator addDiamondEffect (Vector3 from, Vector3 toPos, int amount) {
		List<GameObject> diamonds = new List<GameObject>();
		int diamondCount = 12;
		while (diamondCount > 0) {
			GameObject flyingDiamond = Instantiate (diamondPrefab, from + 
				new Vector3 (UnityEngine.Random.Range (-0.4f, 0.4f), UnityEngine.Random.Range (-0.4f, 0.4f), 0), Quaternion.identity);
			iTween.ScaleTo (flyingDiamond, iTween.Hash ("scale", Vector3.one, "time", 0.1f, "easeType", iTween.EaseType.linear, "ignoretimescale", true));
			diamonds.Add (flyingDiamond);
			diamondCount--;
			yield return new WaitForSecondsRealtime (0.05f);
		}
		yield return new WaitForSecondsRealtime (0.2f);
		foreach (GameObject flyingDiamond in diamonds) {
			iTween.MoveTo (flyingDiamond, iTween.Hash ("position", toPos, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", true));
			StartCoroutine (destroyFlyDiamond (flyingDiamond, 0.5f));
		}
		yield return new WaitForSecondsRealtime (0.5f);
		addDiamond (amount);
	}

	/// <summary>
	/// Removes a flying diamond when its move should have ended.
	/// </summary>
	IEnumerator destroyFlyDiamond (GameObject obj, float inTime) {
		yield return new WaitForSeconds (inTime);
		Destroy (obj);
	}
}
