using UnityEngine;

/// <summary>
/// The menu tutorial step, saved as "Tutorials": 0 points at a classic battle, 1 at a generals
/// battle, 2 is done.
/// </summary>
public class Tutorials : MonoBehaviour {

	public static Tutorials Instance;

	public int tutorials { get; private set; }

	void Awake () {
		Instance = this;
		tutorials = PlayerPrefs.GetInt ("Tutorials");
	}

	/// <summary>
	/// Called by the buttons that start a battle: classic ones with 0, the generals war button
	/// with 1.
	/// </summary>
	public void Done (int step) {
		if (tutorials == step) {
			tutorials = step + 1;
			PlayerPrefs.SetInt ("Tutorials", tutorials);
		}
	}
}
