/*
 * Shows each tutorial notice at most once per component lifetime and only for a limited number of
 * runs. The limit is counted in PlayerPrefs: three for the skill notice and two for each of the
 * others.
 */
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
    /// Per-instance flags that stop a notice from being shown again while this component lives;
    /// they are not saved.
    /// </summary>
    bool skillShown;
    bool upgradeAgeShown;
    bool gameSpeedShown;
    bool infoShown;
    bool turretShown;
    bool unitsShown;
    bool trainingShown;

    public void NoticeSkill()
    {
        // GetInt gives 0 for a missing key, so the skill notice shows on calls with counts 0, 1
        // and 2, then never again.
        if (skillShown) return; int n = PlayerPrefs.GetInt("NoticeSkill"); if (n < 3) { skillNotice.SetActive(true); skillShown = true; PlayerPrefs.SetInt("NoticeSkill", n + 1); } }
    public void NoticeUpgradeAge()
    {
        // Here the limit is 2, so counts 0 and 1 show the notice.
        if (upgradeAgeShown) return; int n = PlayerPrefs.GetInt("NoticeUpgradeAge") ; if (n < 2) { upgradeAgeShown = true; upgradeAgeNotice.SetActive(true); PlayerPrefs.SetInt("NoticeUpgradeAge", n + 1); } }
    public void NoticeGameSpeed()
    {
        if (gameSpeedShown) return; int n = PlayerPrefs.GetInt("NoticeGameSpeed") ; if (n < 2) { gameSpeedShown = true; gamespeedNotice.SetActive(true); PlayerPrefs.SetInt("NoticeGameSpeed", n + 1); } }
    public void NoticeInfo()
    {
        if (infoShown) return; int n = PlayerPrefs.GetInt("NoticeInfo"); if (n < 2) { infoShown = true; infoNotice.SetActive(true); PlayerPrefs.SetInt("NoticeInfo", n + 1); } }
    public void NoticeTurret()
    {
        if (turretShown) return; int n = PlayerPrefs.GetInt("NoticeTurret") ; if (n < 2) { turretShown = true; turretNotice.SetActive(true); PlayerPrefs.SetInt("NoticeTurret", n + 1); } }
    public void NoticeUnits()
    {
        if (unitsShown) return; int n = PlayerPrefs.GetInt("NoticeUnits") ; if (n < 2) { unitsShown = true; unitsNotice.SetActive(true); PlayerPrefs.SetInt("NoticeUnits", n + 1); } }
    public void NoticeTraining()
    {
        if (trainingShown) return; int n = PlayerPrefs.GetInt("NoticeTraining") ; if (n < 2) { trainingShown = true; trainingNotice.SetActive(true); PlayerPrefs.SetInt("NoticeTraining", n+1); } }
}
