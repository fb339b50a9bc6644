// Stands in for the AdMob interstitial helper ShowAdmob: it only logs that an interstitial would show. One instance is kept across scenes.
using UnityEngine;

public class ShowAdmob : MonoBehaviour
{
    public static ShowAdmob Instance;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdMob: an interstitial would show");
    }
}
