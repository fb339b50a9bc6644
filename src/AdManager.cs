using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Unity Ads. One instance is kept across scenes.
/// </summary>
public class AdManager : MonoBehaviour {

	public static AdManager Instance;

	// Used when a caller passes no placement.
	public string rewardedPlacement = "rewardedVideo";

	void Awake () {
		if (Instance) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
		Advertisement.Initialize (GlobalVariable.unityadsrewardvideo);
	}

	/// <summary>
	/// The reward is invoked only when the video was watched to the end.
	/// </summary>
	public void ShowAd (UnityEvent onRewarded, string placement) {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = delegate (ShowResult result) {
			if (result == ShowResult.Finished) {
				onRewarded.Invoke ();
			}
		};
		Advertisement.Show (string.IsNullOrEmpty (placement) ? rewardedPlacement : placement, options);
	}
}
