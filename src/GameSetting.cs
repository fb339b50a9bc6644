/*
 * Pause button for battles. A click during a war opens the settings panel, shows an interstitial
 * and freezes time, keeping the prior time scale for UnPause. Start registers the button with
 * GameController.back.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSetting : MonoBehaviour
{
    public GameObject gamesettingpanel;
    Button thisBtn;
    float lastTimeScale = 1;
    void Awake()
    { 
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(pause);
    }
    void Start()
    {
        GameController.Instance.back = thisBtn;
    }
    void OnEnable()
    {
    }
    void OnApplicationPause(bool paused)
    {
    }
    public void OpenGameSetting()
    {
        gamesettingpanel.SetActive(true);
    }
    public void Pause()
    {
        ShowAdmob.Instance.ShowInterstitial();
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }
    void pause()
    {
        if(GameManager.Instance.inWar)
        {
            OpenGameSetting();
            Pause();
        }
    }
    public void UnPause()
    {
        // If Pause ran twice, lastTimeScale holds 0, so this falls back to 1.
        if (lastTimeScale > 0)
            Time.timeScale = lastTimeScale;
        else Time.timeScale = 1;
        // Keeps physics steps in proportion to time, e.g. timeScale 2 gives 0.04.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }
    public void PlayAgain()
    {
        ShowAdmob.Instance.ShowInterstitial();
        PELSAREXGlobal.Instance.callhidemyad();
        // Time is reset before reloading because timeScale carries across scene loads.
        Time.timeScale = 1;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void MainMenu()
    {
        ShowAdmob.Instance.ShowInterstitial();
        PELSAREXGlobal.Instance.callhidemyad();
        Time.timeScale = 1;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        GameController.Instance.ChangeScene(0);
    }
}
