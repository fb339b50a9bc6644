/*
 * When enabled, stops all coroutines on the qua of GameManager.Instance.bases[1]; watch calls its
 * NhanQua, and refuse calls its destroy(0f) if qua is set.
 */
using UnityEngine;

public class WatchAnAd : MonoBehaviour
{
    private void OnEnable()
    {
        if (GameManager.Instance.bases[1].qua)
        {
            GameManager.Instance.bases[1].qua.StopAllCoroutines();
        }
    }
    public void watch()
    {
        GameManager.Instance.bases[1].qua.NhanQua();
    }
    public void refuse()
    {
        if (GameManager.Instance.bases[1].qua)
        {
            GameManager.Instance.bases[1].qua.destroy(0f);
        }
    }
}
