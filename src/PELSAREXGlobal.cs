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
    List<jdiad> limyad = new List<jdiad>();
    int idad;
    int numbercountmyad;
    float timeshowingmyad;
    bool isreadymyad;
    bool isshowingmyad;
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
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            mInstance = this;
            numbercountmyad = 0;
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
		defaults.Add ("generalsale", 0);

		FirebaseRemoteConfig.SetDefaults(defaults);

		Debug.Log("Fetching data...");
		Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
		fetchTask.ContinueWith(FetchComplete);

    }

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

			FirebaseRemoteConfig.ActivateFetched();

			IEnumerable<string> keys = FirebaseRemoteConfig.Keys;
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
    IEnumerator initializedads(string url_ads)
    {
        WWW www = new WWW(url_ads);
        yield return www;
        if (www.error == null || www.error.Equals(string.Empty))
        {
            limyad.Clear();
            isreadymyad = false;
            JSONNode xml = JSON.Parse(www.text);
            idad = int.Parse(xml["idad"].Value);
            for (int i = 0; i < xml["jdiad"].Count; i++)
                limyad.Add(new jdiad(xml["jdiad"][i]["linkimage"].Value, xml["jdiad"][i]["linkdownload"].Value, xml["jdiad"][i]["namegame"].Value, xml["jdiad"][i]["promotext"].Value));
			GlobalVariable.banneradmob = xml ["admob"] ["banner"].Value;
			GlobalVariable.interadmob = xml ["admob"] ["interads"].Value;
			GlobalVariable.mediationinteradmob = xml ["admob"] ["intermediation"].Value;
			GlobalVariable.mediationrewardedvideoadmob = xml ["admob"] ["rewardedmediation"].Value;
			GlobalVariable.mediationadmob = (xml ["admob"] ["mediation"].Value).Equals ("true");
			GlobalVariable.unityadsrewardvideo = xml ["unityads"] ["rewardvideo"].Value;
            GlobalVariable.timerad = long.Parse(xml["timer"].Value);
            if (limyad.Count > 0)
            {
                numbercountmyad = 0;
                callsetupmyad();
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }


    public void calldownlinkgamemyad()
    {
        Application.OpenURL(limyad[numbercountmyad].linkdownload);
        isshowingmyad = false;
        iconlogoqagame.GetComponent<Animator>().Play("iconlogoqagameide");
        timeshowingmyad = Time.unscaledTime;
        callrefreshmyad();
    }
		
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
    public void callsetupmyad()
    {
        if (limyad.Count > 0)
        {
            Debug.Log("callsetupmyad");
            int idad = UnityEngine.Random.Range(0, limyad.Count);
            while (numbercountmyad == idad && limyad.Count > 1)
                idad = UnityEngine.Random.Range(0, limyad.Count);
            numbercountmyad = idad;
            StartCoroutine(GetTextureLogoMyAd(limyad[numbercountmyad].linkimage, iconlogoqagame.GetComponent<UI2DSprite>()));
        }
    }
    public void callrefreshmyad()
    {
        if (limyad.Count > 0)
        {
            int idad = UnityEngine.Random.Range(0, limyad.Count);
            while (numbercountmyad == idad && limyad.Count > 1)
                idad = UnityEngine.Random.Range(0, limyad.Count);
            numbercountmyad = idad;
            if (limyad[numbercountmyad].spmyad == null)
                StartCoroutine(RefreshTextureLogoMyAd(limyad[numbercountmyad].linkimage, iconlogoqagame.GetComponent<UI2DSprite>()));
            else
                StartCoroutine(RefreshMyAd());
        }
    }
    IEnumerator RefreshMyAd()
    {
        yield return new WaitForSeconds(1.5f);
        isshowingmyad = true;
        timeshowingmyad = Time.unscaledTime;
        iconlogoqagame.GetComponent<UI2DSprite>().sprite2D = limyad[numbercountmyad].spmyad;
        iconlogoqagame.GetComponent<UIButton>().normalSprite2D = limyad[numbercountmyad].spmyad;
        iconlogoqagame.transform.GetChild(0).GetComponent<UILabel>().text = limyad[numbercountmyad].namegame;
        iconlogoqagame.transform.GetChild(1).GetComponent<UILabel>().text = limyad[numbercountmyad].promotext;
		if (!iscallhidemyad) {
			iconlogoqagame.GetComponent<Animator>().Play("iconlogogamebottomcenter");
		} else {
			isshowingmyad = false;
		}
    }
    IEnumerator GetTextureLogoMyAd(string linkurl, UI2DSprite iconlogogamemyad)
    {
        WWW url = new WWW(linkurl);
        yield return url;
        Texture2D textFbOther = new Texture2D(230, 70, TextureFormat.RGB24, false);
        url.LoadImageIntoTexture(textFbOther);
        if (textFbOther != null)
        {
            if (url.error == null || url.error.Equals(string.Empty))
            {
                Sprite sp = Sprite.Create(textFbOther, iconlogogamemyad.sprite2D.rect, new Vector2(0.5f, 0.5f));

                limyad[numbercountmyad].spmyad = sp;
                iconlogogamemyad.sprite2D = sp;
                iconlogoqagame.GetComponent<UIButton>().normalSprite2D = sp;
                iconlogoqagame.transform.GetChild(0).GetComponent<UILabel>().text = limyad[numbercountmyad].namegame;
                iconlogoqagame.transform.GetChild(1).GetComponent<UILabel>().text = limyad[numbercountmyad].promotext;
                isreadymyad = true;
            }
        }
    }

    IEnumerator RefreshTextureLogoMyAd(string linkurl, UI2DSprite iconlogogamemyad)
    {
        WWW url = new WWW(linkurl);
        yield return url;
        Texture2D textFbOther = new Texture2D(230, 70, TextureFormat.RGB24, false);
        url.LoadImageIntoTexture(textFbOther);
        if (textFbOther != null)
        {
            if (url.error == null || url.error.Equals(string.Empty))
            {
                isshowingmyad = true;
                timeshowingmyad = Time.unscaledTime;
                Sprite sp = Sprite.Create(textFbOther, iconlogogamemyad.sprite2D.rect, new Vector2(0.5f, 0.5f));
                limyad[numbercountmyad].spmyad = sp;
                iconlogogamemyad.sprite2D = sp;
                iconlogoqagame.GetComponent<UIButton>().normalSprite2D = sp;
                iconlogoqagame.transform.GetChild(0).GetComponent<UILabel>().text = limyad[numbercountmyad].namegame;
                iconlogoqagame.transform.GetChild(1).GetComponent<UILabel>().text = limyad[numbercountmyad].promotext;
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
		if (isshowingmyad && Time.unscaledTime-timeshowingmyad > 10)
        {
            isshowingmyad = false;
            iconlogoqagame.GetComponent<Animator>().Play("iconlogoqagameide");
            timeshowingmyad = Time.unscaledTime;
            callrefreshmyad();
        }
	}
}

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
