/*
 * Stores one score per difficulty in PlayerPrefs under "HighScore" plus the difficulty number, and
 * keeps the lowest nonzero score.
 */
using UnityEngine;

public class Ranking : MonoBehaviour
{
    public static Ranking Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void AddScore(int score, int difficulty)
    {
        int high = GetHighScore(difficulty);
        // 0 is the unset default, so any score replaces it; after that only a smaller score does.
        if (high == 0 || score < high)
            PlayerPrefs.SetInt("HighScore" + difficulty, score);
    }

    public int GetHighScore(int difficulty)
    {
        return PlayerPrefs.GetInt("HighScore" + difficulty);
    }
}
