/*
 * Runs as a single persistent object that starts three jobs at launch: AppsFlyer tracking, a
 * Firebase Remote Config fetch for "generalsale", and a download of a JSON config from url_ads.
 * The JSON fills the GlobalVariable ad ids and a list of cross-promotion entries (jdiad). One
 * entry at a time is shown on the iconlogoqagame button: a random entry is picked, its logo image
 * is downloaded once and cached on the entry, and its name and promo text go into the child
 * labels. Update rotates to another entry after ten unscaled seconds on screen, and callshowmyad,
 * callhidemyad and calldownlinkgamemyad let the UI show, hide or follow the current entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Firebase.RemoteConfig;
using System;
using System.Threading.Tasks;

public class PELSAREXGlobal : MonoBehaviour
{
    public GameObject iconlogoqagame;
    /// <summary>
    /// Promo entries in the order the JSON lists them; indexmyad points at the entry currently on
    /// the icon.
    /// </summary>
    List<jdiad> limyad = new List<jdiad>();
    int idad;
    int indexmyad;
    /// <summary>
    /// Unscaled time at which the current showing started, so rotation still advances when
    /// Time.timeScale is 0.
    /// </summary>
    float timeshowingmyad;
    /// <summary>
    /// Set only after the first logo has loaded, so show and hide calls do nothing before then.
    /// </summary>
    bool isreadymyad;
    bool isshowingmyad;
	/// <summary>
	/// Records a hide request, so a rotation that finishes after the hide leaves the icon hidden.
	/// </summary>
	bool iscallhidemyad;
    private static PELSAREXGlobal mInstance = null;
    // reference to this instance
    public static PELSAREXGlobal Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<PELSAREXGlobal>();
            }
            return mInstance;
        }
    }
    public string url_ads;

    void Start()
    {
        // Later copies destroy themselves, so downloads and SDK setup run only once across scene
        // loads.
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            mInstance = this;
            indexmyad = 0;
            timeshowingmyad = -1;
            isreadymyad = false;
            isshowingmyad = false;
			iscallhidemyad = false;
            StartCoroutine(initializedads(url_ads));
			FetchData();
            initAppsflyer();

            DontDestroyOnLoad(gameObject);
        }
    }


    /// <summary>
    /// Sets the key and app id, then init, then records the launch.
    /// </summary>
    public void initAppsflyer()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        AppsFlyer.trackAppLaunch();

    }

	public void FetchData()
	{
		Dictionary<string, object> defaults = new Dictionary<string, object>();
		// Until a fetch is activated, generalsale reads as 0.
		defaults.Add ("generalsale", 0);

		FirebaseRemoteConfig.SetDefaults(defaults);

		Debug.Log("Fetching data...");
		// A zero cache expiration asks for fresh values on every launch instead of reusing cached
		// ones.
		Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
		fetchTask.ContinueWith(FetchComplete);

    }

	/// <summary>
	/// Logs how the task ended, then acts on LastFetchStatus rather than on the task state.
	/// </summary>
	void FetchComplete(Task fetchTask) {
		if (fetchTask.IsCanceled) {
			Debug.Log("Fetch canceled.");
		} else if (fetchTask.IsFaulted) {
			Debug.Log("Fetch encountered an error.");
		} else if (fetchTask.IsCompleted) {
			Debug.Log("Fetch completed successfully!");
		}
		var info = FirebaseRemoteConfig.Info;
		switch (info.LastFetchStatus) {
		case LastFetchStatus.Success:

			// Activation must come before the reads below, or they would still return the
			// defaults.
			FirebaseRemoteConfig.ActivateFetched();

			IEnumerable<string> keys = FirebaseRemoteConfig.Keys;
			// Only "generalsale" is copied; its string is parsed as an integer, so "20" gives 20.
			foreach (string k in keys) {
				if (k.Equals ("generalsale"))
					GlobalVariable.generalsale = Int32.Parse (FirebaseRemoteConfig.GetValue (k).StringValue);
			}


			break;
		case LastFetchStatus.Failure:
			switch (info.LastFetchFailureReason) 
			{
			case FetchFailureReason.Error:
				Debug.Log("Fetch failed for unknown reason");
				break;
			case FetchFailureReason.Throttled:
				Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
				break;
			}
			break;
		case LastFetchStatus.Pending:
			Debug.Log("Latest Fetch call still pending.");
			break;
		default:
			Debug.Log ("default roi");
			break;
		}
	}
    /// <summary>
    /// Expects "idad", a "jdiad" array of entries, an "admob" object, "unityads.rewardvideo" and
    /// "timer". If the download fails, the error is only logged and GlobalVariable keeps its
    /// current values.
    /// </summary>
    IEnumerator initializedads(string url_ads)
    {
        WWW www = new WWW(url_ads);
        yield return www;
        if (www.error == null || www.error.Equals(string.Empty))
        {
            limyad.Clear();
            isreadymyad = false;
            JSONNode json = JSON.Parse(www.text);
            idad = int.Parse(json["idad"].Value);
            for (int i = 0; i < json["jdiad"].Count; i++)
                limyad.Add(new jdiad(json["jdiad"][i]["linkimage"].Value, json["jdiad"][i]["linkdownload"].Value, json["jdiad"][i]["namegame"].Value, json["jdiad"][i]["promotext"].Value));
			GlobalVariable.banneradmob = json ["admob"] ["banner"].Value;
			GlobalVariable.interadmob = json ["admob"] ["interads"].Value;
			GlobalVariable.mediationinteradmob = json ["admob"] ["intermediation"].Value;
			GlobalVariable.mediationrewardedvideoadmob = json ["admob"] ["rewardedmediation"].Value;
			// Mediation is enabled only by the exact lowercase text "true".
			GlobalVariable.mediationadmob = (json ["admob"] ["mediation"].Value).Equals ("true");
			GlobalVariable.unityadsrewardvideo = json ["unityads"] ["rewardvideo"].Value;
            GlobalVariable.timerad = long.Parse(json["timer"].Value);
            if (limyad.Count > 0)
            {
                indexmyad = 0;
                // indexmyad is 0 here, so with two or more entries the first entry shown is never
                // entry 0.
                callsetupmyad();
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }


    /// <summary>
    /// Opens the current entry's download link, slides the icon out and moves on to another entry.
    /// </summary>
    public void calldownlinkgamemyad()
    {
        Application.OpenURL(limyad[indexmyad].linkdownload);
        isshowingmyad = false;
        iconlogoqagame.GetComponent<Animator>().Play("iconlogoqagameide");
        timeshowingmyad = Time.unscaledTime;
        callrefreshmyad();
    }
		
    /// <summary>
    /// Stops every coroutine on this component, including a pending refresh or image load, then
    /// loads the next entry's image without showing it.
    /// </summary>
    public void callhidemyad()
    {
        if (isreadymyad)
        {
            isshowingmyad = false;
			iscallhidemyad = true;
            StopAllCoroutines();
            iconlogoqagame.GetComponent<Animator>().Play("iconlogoqagameide");
            callsetupmyad();
        }
    }

    /// <summary>
    /// Shows the current entry and starts its ten-second display window.
    /// </summary>
    public void callshowmyad()
    {
        if (isreadymyad)
        {
            isshowingmyad = true;
			iscallhidemyad = false;
            timeshowingmyad = Time.unscaledTime;
            iconlogoqagame.GetComponent<Animator>().Play("iconlogogamebottomcenter");
        }
    }
    /// <summary>
    /// Picks a random index different from the current one. For example, with 3 entries and
    /// indexmyad 1, a roll of 1 is rerolled until 0 or 2 comes up. With a single entry, that entry
    /// is reused.
    /// </summary>
    public void callsetupmyad()
    {
        if (limyad.Count > 0)
        {
            Debug.Log("callsetupmyad");
            int randomIndex = UnityEngine.Random.Range(0, limyad.Count);
            while (indexmyad == randomIndex && limyad.Count > 1)
                randomIndex = UnityEngine.Random.Range(0, limyad.Count);
            indexmyad = randomIndex;
            StartCoroutine(GetTextureLogoMyAd(limyad[indexmyad].linkimage, iconlogoqagame.GetComponent<UI2DSprite>()));
        }
    }
    /// <summary>
    /// Uses the same pick as callsetupmyad, but reuses the entry's cached sprite when present and
    /// downloads it otherwise.
    /// </summary>
    public void callrefreshmyad()
    {
        if (limyad.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, limyad.Count);
            while (indexmyad == randomIndex && limyad.Count > 1)
                randomIndex = UnityEngine.Random.Range(0, limyad.Count);
            indexmyad = randomIndex;
            if (limyad[indexmyad].spmyad == null)
                StartCoroutine(RefreshTextureLogoMyAd(limyad[indexmyad].linkimage, iconlogoqagame.GetComponent<UI2DSprite>()));
            else
                StartCoroutine(RefreshMyAd());
        }
    }
    IEnumerator RefreshMyAd()
    {
        // WaitForSeconds counts scaled time, unlike the unscaled clock used for the display
        // window.
        yield return new WaitForSeconds(1.5f);
        isshowingmyad = true;
        timeshowingmyad = Time.unscaledTime;
        iconlogoqagame.GetComponent<UI2DSprite>().sprite2D = limyad[indexmyad].spmyad;
        iconlogoqagame.GetComponent<UIButton>().normalSprite2D = limyad[indexmyad].spmyad;
        iconlogoqagame.transform.GetChild(0).GetComponent<UILabel>().text = limyad[indexmyad].namegame;
        iconlogoqagame.transform.GetChild(1).GetComponent<UILabel>().text = limyad[indexmyad].promotext;
		if (!iscallhidemyad) {
			iconlogoqagame.GetComponent<Animator>().Play("iconlogogamebottomcenter");
		} else {
			isshowingmyad = false;
		}
    }
    /// <summary>
    /// First-load path: caches the sprite and fills the icon and labels, but does not play the show
    /// animation. isreadymyad only becomes true here.
    /// </summary>
    IEnumerator GetTextureLogoMyAd(string linkurl, UI2DSprite iconlogogamemyad)
    {
        WWW www = new WWW(linkurl);
        yield return www;
        // LoadImageIntoTexture replaces these initial dimensions and format with those of the
        // downloaded image.
        Texture2D logoTexture = new Texture2D(230, 70, TextureFormat.RGB24, false);
        www.LoadImageIntoTexture(logoTexture);
        if (logoTexture != null)
        {
            if (www.error == null || www.error.Equals(string.Empty))
            {
                // The sprite is cut using the rect of the icon's existing sprite, not the image's
                // full size.
                Sprite sp = Sprite.Create(logoTexture, iconlogogamemyad.sprite2D.rect, new Vector2(0.5f, 0.5f));

                limyad[indexmyad].spmyad = sp;
                iconlogogamemyad.sprite2D = sp;
                iconlogoqagame.GetComponent<UIButton>().normalSprite2D = sp;
                iconlogoqagame.transform.GetChild(0).GetComponent<UILabel>().text = limyad[indexmyad].namegame;
                iconlogoqagame.transform.GetChild(1).GetComponent<UILabel>().text = limyad[indexmyad].promotext;
                isreadymyad = true;
            }
        }
    }

    /// <summary>
    /// Rotation path: the same as GetTextureLogoMyAd, but it also starts a display window and
    /// slides the icon in unless a hide was requested.
    /// </summary>
    IEnumerator RefreshTextureLogoMyAd(string linkurl, UI2DSprite iconlogogamemyad)
    {
        WWW www = new WWW(linkurl);
        yield return www;
        Texture2D logoTexture = new Texture2D(230, 70, TextureFormat.RGB24, false);
        www.LoadImageIntoTexture(logoTexture);
        if (logoTexture != null)
        {
            if (www.error == null || www.error.Equals(string.Empty))
            {
                isshowingmyad = true;
                timeshowingmyad = Time.unscaledTime;
                Sprite sp = Sprite.Create(logoTexture, iconlogogamemyad.sprite2D.rect, new Vector2(0.5f, 0.5f));
                limyad[indexmyad].spmyad = sp;
                iconlogogamemyad.sprite2D = sp;
                iconlogoqagame.GetComponent<UIButton>().normalSprite2D = sp;
                iconlogoqagame.transform.GetChild(0).GetComponent<UILabel>().text = limyad[indexmyad].namegame;
                iconlogoqagame.transform.GetChild(1).GetComponent<UILabel>().text = limyad[indexmyad].promotext;
				if (!iscallhidemyad) {
					iconlogoqagame.GetComponent<Animator>().Play("iconlogogamebottomcenter");
				} else {
					isshowingmyad = false;
				}
            }
        }
    }
		
	// Update is called once per frame
	void Update () {
		// Once an entry has been visible for more than 10 unscaled seconds, it rotates. For
		// example, if it was shown at 100.0, it hides at 110.1 and the next entry appears about
		// 1.5 seconds later if its sprite is cached.
		if (isshowingmyad && Time.unscaledTime-timeshowingmyad > 10)
        {
            isshowingmyad = false;
            iconlogoqagame.GetComponent<Animator>().Play("iconlogoqagameide");
            timeshowingmyad = Time.unscaledTime;
            callrefreshmyad();
        }
	}
}

/// <summary>
/// One promo entry from the config; spmyad is null until its logo has been downloaded, then reused
/// on later rotations.
/// </summary>
public class jdiad{
    public string linkimage;
    public string linkdownload;
    public string namegame;
    public string promotext;
    public Sprite spmyad;
    public jdiad(string li, string ld, string name, string prom)
    {
        this.linkimage = li;
        this.linkdownload = ld;
        this.namegame = name;
        this.promotext = prom;

    }
}
