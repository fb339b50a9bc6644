/*
 * Records the player's answer to a rating prompt in PlayerPrefs; rating also grants 20 diamonds
 * and opens a store page.
 */
using UnityEngine;

public class Rating : MonoBehaviour
{

	public void Rate()
	{
		PlayerPrefs.SetInt("Rate", 1);
        gainDiamond();
		Debug.Log("rate here.");
	}

	public void Later()
	{
		PlayerPrefs.SetInt("RateRemind", 2);
	}

	public void Never()
	{
		PlayerPrefs.SetInt("Rate", 1);
	}

    private void gainDiamond()
    {
        GameController.Instance.addDiamond(20);

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.strategygame");
    }
}
