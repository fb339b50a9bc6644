/*
 * Rolls one random daily challenge, saves it in PlayerPrefs, counts progress from gameplay events
 * and pays a diamond reward when the goal is met. On each scene load, saved state decides one of
 * three things: do nothing because today's mission is already finished, restore the saved mission,
 * or roll a new one. Build, Kill, Use, SpendGold and SpendRuby all feed the shared current
 * counter. Each then calls CheckMission, which saves progress, refreshes the progress text and, on
 * success, records today's day number and starts the reward animation. getTheSentence and
 * GetProgression turn the same fields into UI text.
 */
using UnityEngine;
using System.Collections;
using System;

public class DailyMission : MonoBehaviour {

	/// <summary>
	/// The mission kind decides which event method counts progress, and through getAmout and
	/// getTarget it sets the goal size and the target.
	/// </summary>
	public enum ActionState { buildAtLeast, killAtLeast, useAtLeast, spendingAtLeast }
	public ActionState state;

	/// <summary>
	/// The goal to reach. For spending missions it is a currency sum rather than an event count.
	/// </summary>
	public int amout;

	public enum Target { enemy, layersOfTurret, spell, gold, ruby }
	public Target target;

	/// <summary>
	/// atThe counts only events at exactly the chosen age. before counts only events at an age
	/// strictly lower than it.
	/// </summary>
	public enum TimeState { before, atThe }
	public TimeState time;

	/// <summary>
	/// A zero-based age index. The mission text shows it plus one, so 0 reads as 1st.
	/// </summary>
	public int age;

	public TodayMission tm;

	/// <summary>
	/// The diamonds paid on success, rolled between 10 and 30 inclusive.
	/// </summary>
	private int rewardAmout;

	void Awake () {
		// Runs the load logic as soon as the component wakes, not only after a later scene load.
		OnLevelWasLoaded ();
	}

	/// <summary>
	/// Progress toward amout. Any counted event at a non-qualifying age resets it to 0.
	/// </summary>
	[SerializeField] private int current;
	/// <summary>
	/// The day number of the last success, read from MissionToday. When it equals today, the
	/// mission is done for today.
	/// </summary>
	[SerializeField] private int day;
	/// <summary>
	/// The saved progression flag. 1 means a mission is in progress; 0, which is also the
	/// PlayerPrefs default, means a new one must be rolled.
	/// </summary>
	[SerializeField] private int done;
	/// <summary>
	/// Whole days since DateTime's epoch in local time, so the mission turns over at local
	/// midnight.
	/// </summary>
	[SerializeField] private long today;

	void OnLevelWasLoaded () {
		// Cancels reward or closing animations still running from the previous scene.
		StopAllCoroutines ();
		today = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay;
		day = PlayerPrefs.GetInt ("MissionToday");
		// Already finished today, so no mission is restored or rolled until the day number
		// changes.
		if (today == day) {
			return;
		}
		done = PlayerPrefs.GetInt ("MissonProgression");
		if (done == 2) {
			return;
		}
		else if (done == 1) {
			// Enum.Parse throws on an empty or unknown name, so this branch relies on
			// CreateMission having saved these keys together with flag 1.
			state = (ActionState) Enum.Parse (typeof (ActionState), PlayerPrefs.GetString ("MissionState"));
			amout = PlayerPrefs.GetInt ("MissionAmout");
			target = (Target) Enum.Parse (typeof (Target), PlayerPrefs.GetString ("MissionTarget"));
			time = (TimeState) Enum.Parse (typeof (TimeState), PlayerPrefs.GetString ("MissionTime"));
			age = PlayerPrefs.GetInt ("MissionAge");
			current = PlayerPrefs.GetInt ("MissionCurrent");
			rewardAmout = PlayerPrefs.GetInt ("RewardAmout");
		}
		else {
			CreateMission ();
		}
	}

	/// <summary>
	/// Rolls every mission field and saves them with flag 1, so later loads restore the mission
	/// instead of rerolling it.
	/// </summary>
	void CreateMission () {
		state = (ActionState)UnityEngine.Random.Range (0, Enum.GetNames(typeof(ActionState)).Length);
		amout = getAmout (state);
		// getTarget reads the amout field, so this call must stay after amout is assigned. For
		// example, a spending goal of 3000 gives gold and a goal of 4 gives ruby.
		target = getTarget (state);
		time = (TimeState)UnityEngine.Random.Range (0, Enum.GetNames(typeof(TimeState)).Length);
		age = getAge (time);
		rewardAmout = UnityEngine.Random.Range (10, 31);
		current = 0;
		PlayerPrefs.SetString ("MissionState", state.ToString ());
		PlayerPrefs.SetInt ("MissionAmout", amout);
		PlayerPrefs.SetString ("MissionTarget", target.ToString ());
		PlayerPrefs.SetString ("MissionTime", time.ToString ());
		PlayerPrefs.SetInt ("MissionAge", age);
		PlayerPrefs.SetInt ("MissionCurrent", current);
		PlayerPrefs.SetInt ("MissonProgression", 1);
		PlayerPrefs.SetInt ("RewardAmout", rewardAmout);
	}

	/// <summary>
	/// Counts one built layer. Qualifying builds must come without a non-qualifying one in between,
	/// because a build at the wrong age resets current to 0. For example, with atThe, age 2 and
	/// goal 3, builds at ages 2, 2 and then 3 leave current at 0. Kill and Use follow the same
	/// rules for their kinds.
	/// </summary>
	public void Build (int age) {
		if (state != ActionState.buildAtLeast) {
			return;
		}
		// Stops counting once the goal is exactly met.
		if (current == amout) {
			return;
		}
		if (current < amout) {
			if (time == TimeState.atThe) {
				if (age == this.age) {
					current ++;
				}
				else {
					current = 0;
				}
			}
			else if (time == TimeState.before) {
				if (age < this.age) {
					current ++;
				}
				else {
					current = 0;
				}
			}
			CheckMission (true);
		}
	}

	public void Kill (int age) {
		if (state != ActionState.killAtLeast) {
			return;
		}
		if (current == amout) {
			return;
		}
		if (current < amout) {
			if (time == TimeState.atThe) {
				if (age == this.age) {
					current ++;
				}
				else {
					current = 0;
				}
			}
			else if (time == TimeState.before) {
				if (age < this.age) {
					current ++;
				}
				else {
					current = 0;
				}
			}
			CheckMission (true);
		}
	}

	public void Use (int age) {
		if (state != ActionState.useAtLeast) {
			return;
		}
		if (current == amout) {
			return;
		}
		if (current < amout) {
			if (time == TimeState.atThe) {
				if (age == this.age) {
					current ++;
				}
				else {
					current = 0;
				}
			}
			else if (time == TimeState.before) {
				if (age < this.age) {
					current ++;
				}
				else {
					current = 0;
				}
			}
			CheckMission (true);
		}
	}

	/// <summary>
	/// Adds the sum spent rather than one. Here the parameter amout is the amount spent and
	/// this.amout is the goal. A single spend can overshoot: with goal 2000, spends of 1500 and
	/// then 800 give 2300, which CheckMission still counts as success.
	/// </summary>
	public void SpendGold (int age, int amout) {
		if (state != ActionState.spendingAtLeast) {
			return;
		}
		if (target != Target.gold) {
			return;
		}
		if (current == this.amout) {
			return;
		}
		if (current < this.amout) {
			if (time == TimeState.atThe) {
				if (age == this.age) {
					current += amout;
				}
				else {
					current = 0;
				}
			}
			else if (time == TimeState.before) {
				if (age < this.age) {
					current += amout;
				}
				else {
					current = 0;
				}
			}
			CheckMission (true);
		}
	}

	public void SpendRuby (int age, int amout) {
		// Zero or negative spends are ignored. GameController.addDiamond calls this only for
		// negative changes and passes their magnitude.
		if (amout <= 0) {
			return;
		}
		if (state != ActionState.spendingAtLeast) {
			return;
		}
		if (target != Target.ruby) {
			return;
		}
		if (current == this.amout) {
			return;
		}
		if (current < this.amout) {
			if (time == TimeState.atThe) {
				if (age == this.age) {
					current += amout;
				}
				else {
					current = 0;
				}
			}
			else if (time == TimeState.before) {
				if (age < this.age) {
					current += amout;
				}
				else {
					current = 0;
				}
			}
			CheckMission (true);
		}
	}

	/// <summary>
	/// Builds the mission text. For example, buildAtLeast with amout 3, atThe and age 2 gives
	/// "Build at least 3 layers of turret at the 3rd age". Gold has no plural form.
	/// </summary>
	public string getTheSentence () {
		string sentence = String.Empty;
		if (today == day) {
			// Also starts closeMission, which hides the mission panel after 2.5 seconds.
			StartCoroutine (closeMission());
			return "today's mission completed.";
		}
		if (state == ActionState.buildAtLeast) {
			sentence += "Build at least ";
		}
		else if (state == ActionState.killAtLeast) {
			sentence += "Kill at least ";
		}
		else if (state == ActionState.spendingAtLeast) {
			sentence += "Spending at least ";
		}
		else if (state == ActionState.useAtLeast) {
			sentence += "Use at least ";
		}
		sentence += amout;

		if (target == Target.enemy) {
			if (amout > 1) {
				sentence += " enemies ";
			}
			else {
				sentence += " enemy ";
			}
		}
		else if (target == Target.gold) {
			sentence += " gold ";
		}
		else if (target == Target.layersOfTurret) {
			if (amout > 1) {
				sentence += " layers of turret ";
			}
			else {
				sentence += " layer of turret ";
			}
		}
		else if (target == Target.ruby) {
			if (amout > 1) {
				sentence += " diamonds ";
			}
			else {
				sentence += " diamond ";
			}
		}
		else if (target == Target.spell) {
			if (amout > 1) {
				sentence += " spells ";
			}
			else {
				sentence += " spell ";
			}
		}

		if (time == TimeState.atThe) {
			sentence += "at the ";
		}
		else if (time == TimeState.before) {
			sentence += "before you reach ";
		}
		// getOrder takes the zero-based age, so age 0 prints as 1st.
		sentence += (age + 1) + getOrder (age) + " age";
		return sentence;
	}

	/// <summary>
	/// Returns an empty string when the mission is finished today, and "Completed" only when the
	/// count equals the goal exactly.
	/// </summary>
	public string GetProgression () {
		if (today == day) {
			return string.Empty;
		}
		if (current == amout) {
			return "Completed";
		}
		if (state == ActionState.buildAtLeast) {
			return "Layers built " + current + "/" + amout;
		}
		else if (state == ActionState.killAtLeast) {
			return "Enemies killed " + current + "/" + amout;
		}
		else if (state == ActionState.spendingAtLeast) {
			if (target == Target.ruby) {
				return "Diamonds spent " + current + "/" + amout;
			}
			else if (target == Target.gold) {
				return "Golds spent " + current + "/" + amout;
			}
		}
		// Reached by useAtLeast missions.
		return "Spells used " + current + "/" + amout;
	}

	public GameObject rubyIcon;


	/// <summary>
	/// Saves and shows progress and can record success, but passes false, so no reward animation
	/// and no payout happen on this path.
	/// </summary>
	public void CheckMission () {
		CheckMission (false);
	}

	void CheckMission (bool showReward) {
		PlayerPrefs.SetInt ("MissionCurrent", current);
		GameController.Instance.progressText.text = GetProgression ();
		// The check uses >= because spending can overshoot the goal. Setting the flag to 0 and
		// storing today's day number makes loads skip today and roll a new mission on a later day.
		if (current >= amout) {
			Debug.Log("today's mission succeed");
			PlayerPrefs.SetInt ("MissonProgression", 0);
			PlayerPrefs.SetInt ("MissionToday", (int) today);
			if (showReward) {
				// The icon flies from the mission text to the first base's diamond counter, and
				// earnRuby pays the reward at the end.
				StartCoroutine (earnRuby (tm.progressionText.transform, GameManager.Instance.bases[0].info.diamondText.transform.parent));
			}
		}
	}

	/// <summary>
	/// Integer Random.Range excludes its maximum. The goals are therefore build 2 to 4, kill 20 to
	/// 50 and use 1 to 4. Spending goals are 2 to 5, or 2000 to 5000 half the time.
	/// </summary>
	int getAmout (ActionState state) {
		switch (state) {
		case ActionState.buildAtLeast:
			return UnityEngine.Random.Range (2, 5);
		case ActionState.killAtLeast:
			return UnityEngine.Random.Range (20, 51);
		case ActionState.useAtLeast:
			return UnityEngine.Random.Range (1, 5);
		case ActionState.spendingAtLeast:
			int inThousands = UnityEngine.Random.Range (0, 2);
			return UnityEngine.Random.Range (2, 6) * ((inThousands == 1) ? 1000 : 1);
		default:
			return 1;
		}
	}

	Target getTarget (ActionState state) {
		switch (state) {
		case ActionState.buildAtLeast:
			return Target.layersOfTurret;
		case ActionState.killAtLeast:
			return Target.enemy;
		case ActionState.useAtLeast:
			return Target.spell;
		case ActionState.spendingAtLeast:
			if (amout > 1000) {
				return Target.gold;
			}
			else {
				return Target.ruby;
			}
		default:
			return Target.gold;
		}
	}

	/// <summary>
	/// A before goal picks an age from 1 to 6, so at least age 0 lies below it. An atThe goal picks
	/// 0 to 6.
	/// </summary>
	int getAge (TimeState timeState) {
		if (timeState.Equals(TimeState.before)) {
			return UnityEngine.Random.Range (1, 7);
		}
		else {
			return UnityEngine.Random.Range (0, 7);
		}
	}

	/// <summary>
	/// Returns the ordinal suffix for the shown number age+1. Indexes above 7 get no suffix.
	/// </summary>
	string getOrder (int age) {
		switch (age) {
		case 0:
			return "st";
		case 1:
			return "nd";
		case 2:
			return "rd";
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			return "th";
		default:
			return String.Empty;
		}
	}

	/// <summary>
	/// Collapses the panel vertically, hides it, then restores its scale so it is full size when
	/// shown again. The waits use real time, so they run even while the game is paused.
	/// </summary>
	IEnumerator closeMission () {
		yield return new WaitForSecondsRealtime (2.5f);
		iTween.ScaleTo (GameController.Instance.tm.gameObject, new Vector3 (1, 0, 1), 0.5f);
		yield return new WaitForSecondsRealtime (0.5f);
		GameController.Instance.tm.gameObject.SetActive (false);
		GameController.Instance.tm.transform.localScale = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// Spawns the icon at from, grows it, springs it to to and settles it, all on real time. It
	/// then pays rewardAmout through addDiamond; as a positive change this does not count toward
	/// spending missions. Finally it closes the panel.
	/// </summary>
	IEnumerator earnRuby (Transform from, Transform to) {
		GameObject icon = Instantiate (rubyIcon, from.position, Quaternion.identity);
		yield return new WaitForSecondsRealtime (0.5f);
		iTween.ScaleTo (icon, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1), "time", 1.0f, "easeType", iTween.EaseType.easeOutCirc, "ignoretimescale", true));
		yield return new WaitForSecondsRealtime (1.0f);
		iTween.MoveTo (icon, iTween.Hash ("position", to.position, "time", 1.25f, "easeType", iTween.EaseType.spring, "ignoretimescale", true));
		yield return new WaitForSecondsRealtime (1.25f);
		iTween.ScaleTo (icon, iTween.Hash ("scale", Vector3.one * 0.956f, "time", 0.5f, "easeType", iTween.EaseType.easeOutCirc, "ignoretimescale", true));
		yield return new WaitForSecondsRealtime (0.5f);
		GameController.Instance.addDiamond (rewardAmout);
		Destroy (icon);
		StartCoroutine (closeMission());
	}
}
