// Stands in for the AdMob interstitial helper ShowAdmob: it only logs that an interstitial would show.
using UnityEngine;

public class ShowAdmob : MonoBehaviour
{
    public static ShowAdmob Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdMob: an interstitial would show");
    }
}
