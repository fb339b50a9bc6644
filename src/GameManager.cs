/*
 * Coordinates one battle scene between two bases. Awake wires this scene's UI into the persistent
 * GameController, or reloads scene 0 when no controller exists. Start then sets up the hire
 * buttons for age 0. The prefab arrays are shared by both sides and indexed by age, so
 * UpdateAgeData (player buttons) and AIUpdateHolderList (AI side) read the same data. Ready starts
 * both bases and a play timer. GameOver records the time to Ranking only on a player win, shows
 * the end panel and slows time toward a near stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the manager through it, as Health does for damagedText.
    /// </summary>
    public static GameManager Instance;
    public GameObject readPanel;
    public Image warningImg;
    public QuaTangTuNhaSanSuat hopqua;
    public GameObject watchVideoPanel;
    public TodayMission tm;
    public Transform plane;
    public GameObject bloodEffect;
    public List<TurretsOfAge> turretPrefabs = new List<TurretsOfAge>();
    /// <summary>
    /// Index 0 is the side whose UI this manager updates (skill button, diamond text); index 1 is
    /// the side filled by AIUpdateHolderList.
    /// </summary>
    public BaseManager[] bases;
    /// <summary>
    /// Positions follow GetHireSoldierButton: 0 dausi, 1 xathu, 2 xuyengiap, 3 phuthuy, 4 tank, 5
    /// fly, 6 boss; showData reads contents at the same indexes.
    /// </summary>
    public HireSoldierButton[] hireButtons;
    public SoldierContents[] contents;
    /// <summary>
    /// Each array is indexed by age. A null entry marks a class unavailable in that age, and
    /// UpdateAgeData and AIUpdateHolderList skip it.
    /// </summary>
    public Soldier[] dausiPrefabs;
    public Soldier[] xathuPrefabs;
    public Soldier[] xuyengiapPrefabs;
    public Soldier[] phuthuyPrefabs;
    public Soldier[] tankPrefabs;
    public Soldier[] flyPrefabs;
    public Soldier[] bossPrefabs;
    public UIUnLockTrainingBtn uiunlockbtn;
    public GameObject uiunlockGeneral;
    public DamagedText damagedText;
    public EndGamePanel endGamePanel;
    public Sprite[] generalSprs;
    public Sprite[] skillIconSprs;
    [HideInInspector]
    public bool nhanQuaNhanh;
    float startTime;
    float endTime;

    public bool inWar { get; private set; }
    void Awake()
    {
        // The scene was opened without the persistent controller, so it loads scene 0 and returns
        // before the wiring below dereferences it; Instance stays unset.
        if (GameController.Instance == null)
        {
            SceneManager.LoadScene(0);
            return;
        }
        Application.targetFrameRate = 60;
        Instance = this;
        Camera.main.aspect = 1.7791667f;
        GameController.Instance.progressText = tm.progressionText;
        GameController.Instance.tm = tm;
        GameController.Instance.diamondText = bases[0].info.diamondText;
        readPanel.SetActive(true);
    }
    void Start ()
    {
        UpdateAgeData(0);
        SoundManager.Instance.ReduceVolume(false);
    }
    void timeStart()
    {
        startTime = Time.time;
    }
    void timeStop()
    {
        endTime = Time.time;
        // Score is whole seconds between Ready and GameOver, e.g. 83.6 rounds to 84.
        Ranking.Instance.AddScore(GetPlayTime(), GameController.Instance.difficulty);
    }
    int GetPlayTime()
    {
        return Mathf.RoundToInt(endTime - startTime);
    }
    public void Ready()
    {
        inWar = true;
        bases[0].StartWar(true);
        bases[1].StartWar(true);
        tm.gameObject.SetActive(true);
        SoundManager.Instance.PlayReadyMusic();
        timeStart();
    }
    public void GameOver(bool playerWin)
    {
        AppsFlyer.trackEvent("af_gameover", "Mode: " + GameController.Instance.gameMode.ToString() + " Difficulty: " + GameController.Instance.difficulty + " player win " + playerWin);
        // Only a win stops the timer and submits a score; a loss sends nothing to Ranking.
        if (playerWin)
        {
            timeStop();
        }
        SoundManager.Instance.ReduceVolume(true);
        endGamePanel.setdata(playerWin);
        uiunlockbtn.transform.parent.gameObject.SetActive(false);
        if (CurrentUI.Instance.currentUI)
        {
            CurrentUI.Instance.currentUI.SetActive(false);
        }
        // Time is eased down over several frames instead of stopping at once.
        StartCoroutine(freezeTime());
    }
    /// <summary>
    /// Direction 1 maps to bases[0]; every other value, including 0 and -1, maps to bases[1].
    /// </summary>
    public BaseManager GetBase(int direction)
    {
        if (direction == 1)
        {
            return bases[0];
        }
        else
        {
            return bases[1];
        }
    }
    /// <summary>
    /// currentAge must be a valid index into every prefab array; an unknown class gives null.
    /// </summary>
    public Soldier GetSoldierPrefab(SoldierClass sc, int currentAge)
    {
        switch (sc)
        {
            case SoldierClass.dausi:
                return dausiPrefabs[currentAge];
            case SoldierClass.xathu:
                return xathuPrefabs[currentAge];
            case SoldierClass.xuyengiap:
                return xuyengiapPrefabs[currentAge];
            case SoldierClass.phuthuy:
                return phuthuyPrefabs[currentAge];
            case SoldierClass.tank:
                return tankPrefabs[currentAge];
            case SoldierClass.fly:
                return flyPrefabs[currentAge];
            case SoldierClass.boss:
                return bossPrefabs[currentAge];
            default:
                return null;
        }
    }
    public void UpdateAgeData(int age)
    {
        // Clears locks left from the previous age before new ones are applied.
        foreach (HireSoldierButton btn in hireButtons)
        {
            btn.LockTheBtn(false, 0);
        }

        // Holds only the classes available in this age, in hireButtons order. The indexes from
        // getLockedClass are positions in this list, not in hireButtons.
        List<HireSoldierButton> buttonList = new List<HireSoldierButton>();

        if (GetSoldierPrefab(SoldierClass.dausi, age) != null)
        {
            buttonList.Add(hireButtons[0]);
        }

        if (GetSoldierPrefab(SoldierClass.xathu, age) != null)
        {
            buttonList.Add(hireButtons[1]);
        }
        if (GetSoldierPrefab(SoldierClass.xuyengiap, age) != null)
        {
            buttonList.Add(hireButtons[2]);
        }
        if (GetSoldierPrefab(SoldierClass.phuthuy, age) != null)
        {
            buttonList.Add(hireButtons[3]);
        }
        if (GetSoldierPrefab(SoldierClass.tank, age) != null)
        {
            buttonList.Add(hireButtons[4]);
        }
        if (GetSoldierPrefab(SoldierClass.fly, age) != null)
        {
            buttonList.Add(hireButtons[5]);
        }
        if (GetSoldierPrefab(SoldierClass.boss, age) != null)
        {
            buttonList.Add(hireButtons[6]);
        }

        // Row layout is {list position, list position, value for first, value for second}. For age
        // 1, list positions 3 and 5 are locked with 560 and 980. The list needs at least six
        // entries.
        int[] lockIndex = getLockedClass(age);
        buttonList[lockIndex[0]].LockTheBtn(true, lockIndex[2]);
        buttonList[lockIndex[1]].LockTheBtn(true, lockIndex[3]);

        // The last list entry is treated as the general button. If generalLevel equals age, it
        // shows this age's icon unlocked. If it is lower but not negative, it shows the older icon
        // unlocked: age 3 with level 1 shows icon 1. Otherwise it shows icon 0, locked.
        int generalLevel = bases[0].getAvaiableGeneral(age);
        buttonList[buttonList.Count - 1].gameObject.SetActive(true);

        if (generalLevel == age)
        {
            buttonList[buttonList.Count - 1].updateIcon(age, bases[0].GetClass(buttonList[buttonList.Count - 1].soldierClass).goldCost);
            buttonList[buttonList.Count - 1].LockTheBtn(false);
        }
        else if (generalLevel < age && generalLevel >= 0)
        {
            buttonList[buttonList.Count - 1].updateIcon(generalLevel, bases[0].GetClass(buttonList[buttonList.Count - 1].soldierClass).goldCost);
            buttonList[buttonList.Count - 1].LockTheBtn(false);
        }
        else
        {
            buttonList[buttonList.Count - 1].updateIcon(0, bases[0].GetClass(buttonList[buttonList.Count - 1].soldierClass).goldCost);
            buttonList[buttonList.Count - 1].LockTheBtn(true);
        }

        // Stops before the last entry, which was already set up as the general button.
        for (int i = 0; i < buttonList.Count - 1; i++)
        {
            buttonList[i].gameObject.SetActive(true);
            buttonList[i].updateIcon(age, bases[0].GetClass(buttonList[i].soldierClass).goldCost);
        }
        bases[0].info.skillBtn.image.sprite = skillIconSprs[age];
        bases[0].ChangeBg();
        showData();
    }
    /// <summary>
    /// Any age outside 1 to 7, including 0, uses the default row.
    /// </summary>
    int[] getLockedClass(int age)
    {
        switch (age)
        {
            default:
                return new int[] { 4, 5, 400, 700 };
            case 1:
                return new int[] { 3, 5, 560, 980 };
            case 2:
                return new int[] { 4, 5, 730, 1275 };
            case 3:
                return new int[] { 0, 5, 910, 1600 };
            case 4:
                return new int[] { 2, 5, 1100, 1910 };
            case 5:
                return new int[] { 2, 5, 1260, 2200 };
            case 6:
                return new int[] { 4, 5, 1390, 2420 };
            case 7:
                return new int[] { 3, 5, 1450, 2540 };
        }
    }
    /// <summary>
    /// Rebuilds the AI side's class list for an age. It starts a new list, adds each class whose
    /// prefab is non-null, then calls HoldersStart after the list is filled.
    /// </summary>
    public void AIUpdateHolderList(int age)
    {
        bases[1].NewHolderList();
        if (dausiPrefabs[age] != null)
        {
            bases[1].AddToHolderList(dausiPrefabs[age].sildierClass);
        }
        if (xathuPrefabs[age] != null)
        {
            bases[1].AddToHolderList(xathuPrefabs[age].sildierClass);
        }
        if (xuyengiapPrefabs[age] != null)
        {
            bases[1].AddToHolderList(xuyengiapPrefabs[age].sildierClass);
        }
        if (phuthuyPrefabs[age] != null)
        {
            bases[1].AddToHolderList(phuthuyPrefabs[age].sildierClass);
        }
        if (tankPrefabs[age] != null)
        {
            bases[1].AddToHolderList(tankPrefabs[age].sildierClass);
        }
        if (flyPrefabs[age] != null)
        {
            bases[1].AddToHolderList(flyPrefabs[age].sildierClass);
        }
        if (bossPrefabs[age] != null)
        {
            bases[1].AddToHolderList(bossPrefabs[age].sildierClass);
        }
        bases[1].HoldersStart();
    }
    public void OpenSoldierDetail()
    {
        // Registers the detail panel as the current UI before showing it, so GameOver can hide it
        // later through CurrentUI.
        CurrentUI.Instance.ChangeCurrentUI(contents[0].transform.parent.parent.gameObject);
        contents[0].transform.parent.parent.gameObject.SetActive(true);
        showData();
    }
    /// <summary>
    /// Recurses depth-first, so the whole hierarchy under root ends up on the layer.
    /// </summary>
    public void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            MoveToLayer(child, layer);
        }
    }
    /// <summary>
    /// Any layer not named "Player", not only "Bot", yields the Player layer index.
    /// </summary>
    public int GetEnemyLayer(int layer)
    {
        if (LayerMask.LayerToName(layer) == "Player")
        {
            return LayerMask.NameToLayer("Bot");
        }
        else
        {
            return LayerMask.NameToLayer("Player");
        }
    }
    /// <summary>
    /// Returns a bitmask for physics queries rather than a layer index.
    /// </summary>
    public LayerMask GetEnemyLayers(int layer)
    {
        if (LayerMask.LayerToName(layer) == "Player")
        {
            return LayerMask.GetMask("Bot");
        }
        else
        {
            return LayerMask.GetMask("Player");
        }
    }
    public HireSoldierButton GetHireSoldierButton(SoldierClass soldierClass)
    {
        switch (soldierClass)
        {
            case SoldierClass.dausi:
                return hireButtons[0];
            case SoldierClass.xathu:
                return hireButtons[1];
            case SoldierClass.xuyengiap:
                return hireButtons[2];
            case SoldierClass.phuthuy:
                return hireButtons[3];
            case SoldierClass.tank:
                return hireButtons[4];
            case SoldierClass.fly:
                return hireButtons[5];
            case SoldierClass.boss:
                return hireButtons[6];
            default:
                // An unmatched class falls back to the first button rather than null.
                return hireButtons[0];
        }
    }
    public void Warning()
    {
        StartCoroutine(warning());
    }
    public List<Turret> getTurretPrefabs(int age)
    {
        return turretPrefabs[age].turrets;
    }
    /// <summary>
    /// Needs at least as many contents as hireButtons. Classes unavailable at bases[0].currentAge
    /// pass a null prefab to SetData.
    /// </summary>
    void showData()
    {
        for (int i = 0; i < hireButtons.Length; i++)
        {
            contents[i].SetData(GetSoldierPrefab(hireButtons[i].soldierClass, bases[0].currentAge));
        }
    }
    /// <summary>
    /// Moves timeScale toward 0.01 by 0.2 times deltaTime each frame. Because deltaTime is itself
    /// scaled, the slowdown decelerates. fixedDeltaTime follows the same scale, so physics steps
    /// stay proportional. The loop ends once 0.01 is reached, never 0.
    /// </summary>
    IEnumerator freezeTime()
    {
        while (Time.timeScale > 0.01f)
        {
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.01f, 0.2f * Time.deltaTime);
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Flashes the warning image: fades alpha to 0.8 over 0.2s, waits 0.2s, then fades to 0.
    /// Real-time waiting and ignoretimescale keep the flash working after freezeTime has slowed the
    /// game.
    /// </summary>
    IEnumerator warning()
    {
        iTween.ValueTo(warningImg.gameObject, iTween.Hash("from", warningImg.color.a, "to", 0.8f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", "fade", "onupdatetarget", gameObject, "ignoretimescale", true));
        yield return new WaitForSecondsRealtime(0.2f);
        iTween.ValueTo(warningImg.gameObject, iTween.Hash("from", warningImg.color.a, "to", 0f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", "fade", "onupdatetarget", gameObject, "ignoretimescale", true));
    }
    void fade(float alpha)
    {
        // iTween calls this by name each update with the tweened value; the image is tinted red at
        // that alpha.
        warningImg.color = new Color(1f, 0f, 0f, alpha);
    }
    /// <summary>
    /// Level 1 gives 20%, 2 gives 50% and 3 gives 100%; every other value, including 0, gives 0.
    /// </summary>
    public float GetUpgradePercent(int lvl)
    {
        switch (lvl)
        {
            default:
                return 0;
            case 1 :
                return 0.2f;
            case 2 :
                return 0.5f;
            case 3 :
                return 1f;

        }
    }
}
