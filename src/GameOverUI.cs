/*
 * Game-over screen whose buttons reset Time.timeScale to 1; home then loads scene 0, while
 * playAgain and WonBoss only log messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour {
    public Sprite winSpr, loseSpr;
    public Image winloseImg;
    public Button playAgainBtn, homeBtn;
    void Awake()
    {
        playAgainBtn.onClick.AddListener(playAgain);
        homeBtn.onClick.AddListener(home);
    }
    public void WonBoss()
    {
        Debug.Log("you won a boss, unlock this boss");
    }
    void home()
    {
        // Time scale is global and survives scene loads.
        Time.timeScale = 1f;
        Application.LoadLevel(0);
    }
    void playAgain()
    {
        Time.timeScale = 1f;
        Debug.Log("play again");
    }
}
