using UnityEngine;

public class TutorialNotice : MonoBehaviour
{
    public GameObject skillNotice;
    public GameObject upgradeAgeNotice;
    public GameObject gamespeedNotice;
    public GameObject infoNotice;
    public GameObject turretNotice;
    public GameObject unitsNotice;
    public GameObject trainingNotice;

    /// <summary>
    /// Per-instance flags keep each hint to one showing per session; the saved counts cap it across
    /// sessions.
    /// </summary>
    bool sn;
    bool uan;
    bool gsn;
    bool iN;
    bool tN;
    bool uuN;
    bool trN;

    public void NoticeSkill()
    {
        // A missing key reads as 0, so the skill hint shows on the first three calls across
        // sessions (counts 0, 1, 2).
        if (sn) return; int n = PlayerPrefs.GetInt("NoticeSkill"); if (n < 3) { skillNotice.SetActive(true); sn = true; PlayerPrefs.SetInt("NoticeSkill", n + 1); } }
    public void NoticeUpgradeAge()
    {
        // This hint and those below stop after two showings; the count is saved before the notice
        // is ever closed.
        if (uan) return; int n = PlayerPrefs.GetInt("NoticeUpgradeAge") ; if (n < 2) { uan = true; upgradeAgeNotice.SetActive(true); PlayerPrefs.SetInt("NoticeUpgradeAge", n + 1); } }
    public void NoticeGameSpeed()
    {
        if (gsn) return; int n = PlayerPrefs.GetInt("NoticeGameSpeed") ; if (n < 2) { gsn = true; gamespeedNotice.SetActive(true); PlayerPrefs.SetInt("NoticeGameSpeed", n + 1); } }
    public void NoticeInfo()
    {
        if (iN) return; int n = PlayerPrefs.GetInt("NoticeInfo"); if (n < 2) { iN = true; infoNotice.SetActive(true); PlayerPrefs.SetInt("NoticeInfo", n + 1); } }
    public void NoticeTurret()
    {
        if (tN) return; int n = PlayerPrefs.GetInt("NoticeTurret") ; if (n < 2) { tN = true; turretNotice.SetActive(true); PlayerPrefs.SetInt("NoticeTurret", n + 1); } }
    public void NoticeUnits()
    {
        if (uuN) return; int n = PlayerPrefs.GetInt("NoticeUnits") ; if (n < 2) { uuN = true; unitsNotice.SetActive(true); PlayerPrefs.SetInt("NoticeUnits", n + 1); } }
    public void NoticeTraining()
    {
        if (trN) return; int n = PlayerPrefs.GetInt("NoticeTraining") ; if (n < 2) { trN = true; trainingNotice.SetActive(true); PlayerPrefs.SetInt("NoticeTraining", n+1); } }
}
