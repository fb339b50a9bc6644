/*
 * Holds static ad unit ids, ad timing and a sale flag that startup code overwrites from a
 * downloaded config and remote config, and other code reads.
 */
using UnityEngine;

public class GlobalVariable {
	public static string banneradmob = "YOUR_ADMOB_BANNER_UNIT_ID";
	public static string interadmob = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static string unityadsrewardvideo = "YOUR_UNITY_ADS_GAME_ID"; //get from unity console
	public static bool mediationadmob;
	public static string mediationinteradmob = "YOUR_ADMOB_MEDIATION_INTERSTITIAL_UNIT_ID";
	public static string mediationrewardedvideoadmob = "YOUR_ADMOB_MEDIATION_REWARDED_UNIT_ID";
	public static int numbercalladsunity;
	/// <summary>
	/// Ad interval in seconds; replaced by the config's integer "timer" value.
	/// </summary>
	public static float timerad = 30f;
	public static int generalsale;
}
