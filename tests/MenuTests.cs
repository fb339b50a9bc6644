/*
 * Plays the menu scene end to end through text commands. Each test writes PlayerPrefs, restarts
 * the program on them and usually claims the daily bonus first. It then clicks, presses keys and
 * waits in game seconds, reading UI text through Show and values through Get, Diamonds and
 * PlayerPrefs. Prefs are always written before Restart so the restarted program starts from them.
 * The constructor and Dispose reset the static sale percent and the settings variables, so one
 * test's remote config or ads cannot reach the next.
 */
using System;
using System.IO;
using System.Text.Json;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>The menu scene, driven by the example's commands.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Whole days since DateTime's epoch in local time, divided from ticks by 864,000,000,000. This
    /// is the same day number the game stores in LastDayPlayed and MissionToday.
    /// </summary>
    static int Today => (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);

    /// <summary>
    /// GlobalVariable is static and outlives each test instance, so the sale percent set by the
    /// remote config test is cleared here and again in Dispose.
    /// </summary>
    public MenuTests() => GlobalVariable.generalsale = 0;

    public override void Dispose()
    {
        // Clearing these turns off the file-based ad and remote config settings for tests that
        // restart later.
        Environment.SetEnvironmentVariable("ADS_URL", null);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        GlobalVariable.generalsale = 0;
        base.Dispose();
    }

    /// <summary>Starts the program again on the same PlayerPrefs file.</summary>
    static void Restart() => Program.Setup();

    /// <summary>Claims the first daily bonus and waits for the root menu.</summary>
    void ToRoot() => Run("wait 0.1", "click Canvas/DailyBonus/Panel/Claim", "wait 4");

    /// <summary>
    /// Ints go to SetInt; any other value is cast to string, so a value of another type throws
    /// InvalidCastException.
    /// </summary>
    static void Prefs(params (string key, object value)[] values)
    {
        foreach (var (key, value) in values)
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, (string)value);
    }

    [Fact]
    public void FirstStartGivesFiveDiamondsOnceAndKeepsTheController()
    {
        // A fresh PlayerPrefs file starts at 5 diamonds, and the first daily claim adds 10, giving
        // 15. A restart must not add the starting 5 again.
        Assert.Equal(5, Diamonds);
        ToRoot();
        Assert.Contains("Text \"15\"", Show("Canvas/Diamonds"));
        Restart();
        Run("wait 1");
        Assert.Contains("Text \"15\"", Show("Canvas/Diamonds"));
        var gc = GameObject.Find("GameController");
        Run("click Canvas/Play", "wait 2.5", "click Canvas/Classic", "wait 1.5", "click Canvas/Easy", "wait 1.5");
        Assert.Equal(1, Host.ActiveScene);
        // The controller found before the battle is the very instance present after scene 1 loads,
        // so it survives the load.
        Assert.Same(gc, GameObject.Find("GameController"));
        Assert.Equal(15, Diamonds);
    }

    [Fact]
    public void DailyBonusShowsTheStreakAndPaysTheNextDay()
    {
        // Yesterday as the last day with a streak of 3 makes today day 4. Three days show Earned,
        // Day4 is at full alpha and Day5 is dimmed to 0.4.
        Prefs(("LastDayPlayed", Today - 1), ("Days", 3));
        Restart();
        Run("wait 0.1");
        var panel = Show("Canvas/DailyBonus/Panel");
        Assert.Equal(3, panel.Split("Earned").Length - 1);
        Assert.Equal(1f, Get<CanvasGroup>("Canvas/DailyBonus/Panel/Day4").alpha);
        Assert.Equal(0.4f, Get<CanvasGroup>("Canvas/DailyBonus/Panel/Day5").alpha);
        Run("click Canvas/DailyBonus/Panel/Claim", "wait 2");
        // Day 4 pays 28 on top of the starting 5.
        Assert.Equal(5 + 28, Diamonds);
        // Right after the claim the button can no longer be pressed, and about 4 seconds after the
        // click the panel is gone.
        Assert.Contains("Claim (not interactable)", Show("Canvas/DailyBonus"));
        Run("wait 2");
        Assert.Null(GameObject.Find("Canvas/DailyBonus"));
        Assert.NotNull(GameObject.Find("Canvas/Play"));
        // The streak advances to 4 and today becomes the last day played.
        Assert.Equal((4, Today), (PlayerPrefs.GetInt("Days"), PlayerPrefs.GetInt("LastDayPlayed")));
    }

    [Fact]
    public void DailyBonusRestartsAfterAGapOrTheSeventhDayAndSkipsWhenClaimedToday()
    {
        // Both a three-day gap with streak 5 and yesterday with streak 7 restart the streak. No
        // day shows Earned, day 1 pays 10 from a zero balance and Days becomes 1.
        foreach (var (last, days) in new[] { (Today - 3, 5), (Today - 1, 7) })
        {
            Prefs(("LastDayPlayed", last), ("Days", days), ("Diamond", 0));
            Restart();
            Run("wait 0.1");
            Assert.DoesNotContain("Earned", Show("Canvas/DailyBonus/Panel"));
            Run("click Canvas/DailyBonus/Panel/Claim", "wait 4");
            Assert.Equal(10, Diamonds);
            Assert.Equal(1, PlayerPrefs.GetInt("Days"));
        }
        // The last claim stored today, so a restart skips the bonus panel and shows the root menu
        // with the 10 kept.
        Restart();
        Run("wait 1");
        Assert.Null(GameObject.Find("Canvas/DailyBonus"));
        Assert.Contains("Text \"10\"", Show("Canvas/Diamonds"));
        Assert.NotNull(GameObject.Find("Canvas/Play"));
    }

    [Fact]
    public void MenuScreensShowTheirHintsAndGoBackByButtonAndEscape()
    {
        ToRoot();
        // At the root, one Escape opens the exit panel and the next closes it.
        Run("key Escape", "wait 0.5");
        Assert.NotNull(GameObject.Find("Canvas/ExitPanel"));
        Run("key Escape", "wait 0.5");
        Assert.Null(GameObject.Find("Canvas/ExitPanel"));
        // The mode screen hides the logo and shows the first tutorial hint. The difficulty screen
        // shows the second hint in its place, and Back2 restores the first.
        Run("click Canvas/Play", "wait 2.5");
        var mode = Show("Canvas");
        Assert.Contains("Hint1 \"Play a classic battle\"", mode);
        Assert.DoesNotContain("Logo", mode);
        Run("click Canvas/Classic", "wait 1.5");
        var difficulty = Show("Canvas");
        Assert.Contains("Hint2 \"Choose a difficulty\"", difficulty);
        Assert.Contains("Insane", difficulty);
        Assert.DoesNotContain("Hint1", difficulty);
        Run("click Canvas/Back2", "wait 1.5");
        Assert.Contains("Hint1 ", Show("Canvas"));
        Assert.DoesNotContain("Hint2", Show("Canvas"));
        // Escape from the mode screen returns to the root buttons.
        Run("key Escape", "wait 1");
        Assert.NotNull(GameObject.Find("Canvas/Play"));
        Assert.Null(GameObject.Find("Canvas/Classic"));
    }

    [Fact]
    public void LaterTutorialStepsShowFollowUpHintsOrNone()
    {
        // At tutorial step 1, General sits before Classic in sibling order and the follow-up b
        // hints replace the first ones.
        Prefs(("Tutorials", 1));
        Restart();
        ToRoot();
        Run("click Canvas/Play", "wait 2.5");
        var canvas = GameObject.Find("Canvas").transform;
        Assert.True(canvas.Find("General").GetSiblingIndex() < canvas.Find("Classic").GetSiblingIndex());
        Assert.Contains("Hint1b \"Now fight a general\"", Show("Canvas"));
        Run("click Canvas/General", "wait 1.5");
        Assert.Contains("Hint2b \"Pick a rival and go to war\"", Show("Canvas"));
        Run("click Canvas/Back3", "wait 1.5");
        Assert.DoesNotContain("Hint2b", Show("Canvas"));
        // Going to war from the general screen advances the tutorial to 2 and loads scene 1.
        Run("click Canvas/General", "wait 1.5", "click Canvas/Generals/GeneralInfo/Info/War", "wait 1.5");
        Assert.Equal(2, PlayerPrefs.GetInt("Tutorials"));
        Assert.Equal(1, Host.ActiveScene);
        // At step 2 the classic path shows no hint at all.
        Restart();
        Run("wait 1", "click Canvas/Play", "wait 2.5", "click Canvas/Classic", "wait 1.5");
        Assert.DoesNotContain("Hint", Show("Canvas"));
    }

    [Fact]
    public void DifficultyFadesToTheLoadingBarAndLoadsTheBattleAndTheExitPanelQuits()
    {
        ToRoot();
        // Hard is difficulty 2. At 0.4 s into the fade the loading background is partly opaque and
        // the menu canvas no longer takes clicks.
        Run("click Canvas/Play", "wait 2.5", "click Canvas/Classic", "wait 1.5", "click Canvas/Hard", "wait 0.4");
        Assert.InRange(Get<UnityEngine.UI.Image>("Loading/Bg").color.a, 0.3f, 0.7f);
        Assert.False(GameObject.Find("Canvas").GetComponent<CanvasGroup>().blocksRaycasts);
        // By 0.82 s the fade is complete and the slider shows a percentage. 0.2 s later scene 1
        // runs in Endless mode.
        Run("wait 0.42");
        Assert.Equal(1f, Get<UnityEngine.UI.Image>("Loading/Bg").color.a);
        Assert.Matches("Text \"\\d+%\"", Show("Loading/Slider"));
        Run("wait 0.2");
        Assert.Equal(1, Host.ActiveScene);
        Assert.Equal((GameMode.Endless, 2), (GameController.Instance.gameMode, GameController.Instance.difficulty));
        // A classic battle leaves the tutorial step at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorials"));

        Restart();
        // No closes the exit panel without quitting, while Yes sets Host.quit.
        Run("wait 1", "click Canvas/Exit", "click Canvas/ExitPanel/No", "wait 0.3");
        Assert.Null(GameObject.Find("Canvas/ExitPanel"));
        Assert.False(Host.quit);
        Run("click Canvas/Exit", "click Canvas/ExitPanel/Yes");
        Assert.True(Host.quit);
    }

    [Fact]
    public void GeneralsListSelectsTheFirstRivalAndQuickConquerPaysOrSendsToTheStore()
    {
        // At step 2 the list opens on General 1 with War enabled and General 2 locked. There is no
        // sale tag because generalsale is 0.
        Prefs(("Tutorials", 2));
        Restart();
        ToRoot();
        Run("click Canvas/Play", "wait 2.5", "click Canvas/General", "wait 1.5");
        var list = Show("Canvas/Generals");
        Assert.Contains("Name \"General 1\"", list);
        Assert.DoesNotContain("War (not interactable)", list);
        Assert.Contains("General2 (not interactable)", list);
        Assert.DoesNotContain("Sale", list);
        // Quick conquer of the first general costs 10, taking 15 down to 5. It stores General0 as
        // 1, logs an AppsFlyer event and moves the selection to General 2.
        Run("click Canvas/Generals/Quick");
        Assert.Contains("with <color=#07E90FFF> 10 diamonds</color>?", Show("Canvas/QuickConquer"));
        Run("click Canvas/QuickConquer/Agree", "wait 0.5");
        Assert.Equal(5, Diamonds);
        Assert.Equal(1, PlayerPrefs.GetInt("General0"));
        Assert.Contains("AppsFlyer.trackEvent af_unlockgeneral: 0 Cost: 10", log.ToString());
        list = Show("Canvas/Generals");
        Assert.Contains("Text \"Conquered\"", list);
        Assert.Contains("Name \"General 2\"", list);
        // The second general costs 20, more than the 5 left, so Agree opens the store instead,
        // takes nothing and closes the dialog.
        Run("click Canvas/Generals/Quick");
        Assert.Contains("not enough <color=#07E90FFF> 20 diamonds", Show("Canvas/QuickConquer"));
        Run("click Canvas/QuickConquer/Agree", "wait 0.5");
        Assert.Equal(5, Diamonds);
        Assert.NotNull(GameObject.Find("Canvas/StorePanel"));
        Assert.Null(GameObject.Find("Canvas/QuickConquer"));
        // War on the selected second general starts Generals mode with bossOfAge 1.
        Run("click Canvas/StorePanel/Close", "wait 0.3", "click Canvas/Generals/GeneralInfo/Info/War", "wait 1.5");
        Assert.Equal(1, Host.ActiveScene);
        Assert.Equal((GameMode.Generals, 1), (GameController.Instance.gameMode, GameController.Instance.bossOfAge));
    }

    [Fact]
    public void StoreShowsFivePacksRefusesUnpaidAndDoublesOnlyTheFirstPurchase()
    {
        ToRoot();
        Run("click Canvas/Diamonds/Store");
        var store = Show("Canvas/StorePanel");
        // Before any purchase all five packs show X2. The list includes a 29.99$ price and a +120
        // reward.
        Assert.Equal(5, store.Split("X2").Length - 1);
        Assert.Contains("Cost \"29.99$\"", store);
        Assert.Contains("Reward \"+120\"", store);
        // Without SucceedNextPurchase the purchase fails, the balance stays at 15 and the failure
        // is logged.
        Run("click Canvas/StorePanel/Pack1", "wait 2");
        Assert.Equal(15, Diamonds);
        Assert.Contains("purchaseFailedEvent", log.ToString());
        // The first successful Pack1 buy pays the doubled 120. The pack then shows +60 without X2,
        // and the next buy pays 60.
        OpenIAB.SucceedNextPurchase();
        Run("click Canvas/StorePanel/Pack1", "wait 2");
        Assert.Equal(15 + 120, Diamonds);
        Assert.Contains("Reward \"+60\"", Show("Canvas/StorePanel/Pack1"));
        Assert.DoesNotContain("X2", Show("Canvas/StorePanel/Pack1"));
        OpenIAB.SucceedNextPurchase();
        Run("click Canvas/StorePanel/Pack1", "wait 2", "key Escape", "wait 0.3");
        Assert.Equal(15 + 120 + 60, Diamonds);
        Assert.Null(GameObject.Find("Canvas/StorePanel"));
        // The doubling is saved per pack. After a restart Pack1 still lacks X2 while Pack2 keeps
        // it.
        Restart();
        Run("wait 1", "click Canvas/Diamonds/Store");
        Assert.DoesNotContain("X2", Show("Canvas/StorePanel/Pack1"));
        Assert.Contains("X2", Show("Canvas/StorePanel/Pack2"));
    }

    [Fact]
    public void SoundTogglesMuteAndAreSaved()
    {
        ToRoot();
        // Sound opens a submenu whose Music and Effects buttons mute each channel, and a second
        // Sound click closes it.
        Run("click Canvas/Buttons/Sound", "wait 0.3");
        Assert.Contains("Music [on]", Show("Canvas/Buttons/Sound"));
        Run("click Canvas/Buttons/Sound/Music", "click Canvas/Buttons/Sound/Effects");
        Assert.True(SoundManager.Instance.musicSource.mute);
        Assert.Equal(1, SoundManager.Instance.muteEffect);
        Run("click Canvas/Buttons/Sound", "wait 0.3");
        Assert.Null(GameObject.Find("Canvas/Buttons/Sound/Music"));
        // Both mutes survive a restart. Unmuting music stores MuteMusic 0 and leaves MuteEffect at
        // 1.
        Restart();
        Run("wait 1");
        Assert.True(SoundManager.Instance.musicSource.mute);
        Run("click Canvas/Buttons/Sound", "wait 0.3");
        var sound = Show("Canvas/Buttons/Sound");
        Assert.Contains("Music [off]", sound);
        Assert.Contains("Effects [off]", sound);
        Run("click Canvas/Buttons/Sound/Music");
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("MuteMusic"), PlayerPrefs.GetInt("MuteEffect")));
    }

    [Fact]
    public void RatingPaysAndOpensTheStorePageLaterAndNeverAreSavedAndTheLeaderboardOpens()
    {
        ToRoot();
        // Rate pays 20, opens a store page, closes the panel and stores Rate as 1.
        Run("click Canvas/Buttons/RateUs", "click Canvas/RatingPanel/Rate", "wait 0.3");
        Assert.Equal(15 + 20, Diamonds);
        Assert.Contains(Host.Opened, u => u.Contains("com.example.strategygame"));
        Assert.Null(GameObject.Find("Canvas/RatingPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        // Later stores a RateRemind of 2.
        Run("click Canvas/Buttons/RateUs", "click Canvas/RatingPanel/Later", "wait 0.3");
        Assert.Equal(2, PlayerPrefs.GetInt("RateRemind"));
        // Rate is cleared so that Never can be seen to set it back to 1, with no second payment.
        PlayerPrefs.SetInt("Rate", 0);
        Run("click Canvas/Buttons/RateUs", "click Canvas/RatingPanel/Never", "wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        Assert.Equal(35, Diamonds);
        // The Rate and Ranks buttons open another store page and log the leaderboard call.
        Run("click Canvas/Buttons/Rate", "click Canvas/Buttons/Ranks");
        Assert.Contains(Host.Opened, u => u.Contains("com.examplestudio.game"));
        Assert.Contains("leaderboard would open", log.ToString());
    }

    [Fact]
    public void DailyMissionIsRestoredShownAndAdvancedByBattleEvents()
    {
        // A fresh start sets mission progression to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("MissonProgression"));
        // A saved mission to use 3 spells in age 0, with 1 already used and a reward of 12, is
        // restored on restart.
        Prefs(("MissionState", "useAtLeast"), ("MissionAmout", 3), ("MissionTarget", "spell"), ("MissionTime", "atThe"),
            ("MissionAge", 0), ("MissionCurrent", 1), ("RewardAmout", 12));
        Restart();
        ToRoot();
        Run("click Canvas/Play", "wait 2.5");
        var mission = Show("Canvas/Mission");
        Assert.Contains("Text \"Use at least 3 spells at the 1st age\"", mission);
        Assert.Contains("Progress \"Spells used 1/3\"", mission);
        var dm = GameController.Instance.dm;
        // A use in age 1 resets the count to 0. A kill leaves the count unchanged, and two uses in
        // age 0 bring it to 2.
        dm.Use(1);
        Assert.Contains("Progress \"Spells used 0/3\"", Show("Canvas/Mission"));
        dm.Kill(0);
        dm.Use(0);
        dm.Use(0);
        Assert.Contains("Progress \"Spells used 2/3\"", Show("Canvas/Mission"));
        Run("click Canvas/Classic", "wait 1.5", "click Canvas/Easy", "wait 1.5");
        // The third use in the battle completes the mission. 3.5 s later the 12 is paid,
        // progression clears to 0 and today is stored.
        GameController.Instance.dm.Use(0);
        Assert.Equal("Completed", GameController.Instance.progressText.text);
        Run("wait 3.5");
        Assert.Equal(15 + 12, Diamonds);
        Assert.Equal((0, Today), (PlayerPrefs.GetInt("MissonProgression"), PlayerPrefs.GetInt("MissionToday")));
        // The next day's mission, made while the game stays open, starts from nothing.
        Prefs(("MissionToday", Today - 1));
        // The scene change reads yesterday's MissionToday and builds a new mission.
        GameController.Instance.ChangeScene(1);
        Run("wait 1.5");
        Assert.Equal(0, PlayerPrefs.GetInt("MissionCurrent"));

        // With today's mission done, the mode screen shows the completed text and removes the
        // panel within 3 s.
        Prefs(("MissionToday", Today));
        Restart();
        Run("wait 1", "click Canvas/Play", "wait 2.5");
        Assert.Contains("Text \"today's mission completed.\"", Show("Canvas/Mission"));
        Run("wait 3");
        Assert.Null(GameObject.Find("Canvas/Mission"));
    }

    [Fact]
    public void HouseAdsAndRemoteConfigComeFromTheirSettings()
    {
        // Ad settings and the remote config are read from temporary files named by the two
        // environment variables.
        var dir = Directory.CreateTempSubdirectory().FullName;
        string File(string name, string text)
        {
            var path = Path.Combine(dir, name);
            System.IO.File.WriteAllText(path, text);
            return path;
        }
        // Each image file holds only its letter; the test checks the other strings and the links.
        object Ad(string n) => new { linkimage = File(n + ".png", n), linkdownload = "https://example.com/" + n, namegame = "Game " + n, promotext = "Play " + n };
        var ads = File("ads.json", JsonSerializer.Serialize(new
        {
            idad = "1", jdiad = new[] { Ad("A"), Ad("B") }, timer = "45",
            admob = new { banner = "ban", interads = "int", intermediation = "med", rewardedmediation = "rew", mediation = "true" },
            unityads = new { rewardvideo = "vid" },
        }));
        // ADS_URL takes a file URI, while REMOTE_CONFIG_FILE takes a plain path.
        Environment.SetEnvironmentVariable("ADS_URL", new Uri(ads).AbsoluteUri);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", File("config.json", "{\"generalsale\": \"20\"}"));
        Restart();
        Assert.NotNull(PELSAREXGlobal.Instance); // read before its Start, as another script may
        Run("wait 0.5");
        // The admob and unityads strings are copied into GlobalVariable. Mediation and timer are
        // parsed from "true" and "45" to a bool and a float.
        Assert.Equal(("ban", "int", "med", "rew", true), (GlobalVariable.banneradmob, GlobalVariable.interadmob,
            GlobalVariable.mediationinteradmob, GlobalVariable.mediationrewardedvideoadmob, GlobalVariable.mediationadmob));
        Assert.Equal(("vid", 45f), (GlobalVariable.unityadsrewardvideo, GlobalVariable.timerad));
        // The promo shows the second ad first.
        Assert.Equal("Promo\n  Name \"Game B\"\n  Text \"Play B\"\n", Show("PELSAREXGlobal/Promo").Replace("\r", ""));
        // Showing the ad switches the promo to the bottom-center icon; 10 seconds later it has
        // rotated to Game A.
        PELSAREXGlobal.Instance.callshowmyad();
        Assert.Contains("Promo <iconlogogamebottomcenter>", Show("PELSAREXGlobal"));
        Run("wait 10.2");
        var rotated = Show("PELSAREXGlobal");
        Assert.Contains("Promo <iconlogogamebottomcenter>", rotated);
        Assert.Contains("Name \"Game A\"", rotated);
        // Clicking the promo opens that ad's download link and switches to the hidden icon for
        // about 2 s.
        Run("click PELSAREXGlobal/Promo");
        Assert.Equal("https://example.com/A", Host.Opened[^1]);
        Assert.Contains("Promo <iconlogoqagameide>", Show("PELSAREXGlobal"));
        Run("wait 2");
        Assert.Contains("Promo <iconlogogamebottomcenter>", Show("PELSAREXGlobal"));
        PELSAREXGlobal.Instance.callhidemyad();
        Assert.Contains("Promo <iconlogoqagameide>", Show("PELSAREXGlobal"));
        Assert.Contains("AppsFlyer.trackAppLaunch", log.ToString());

        // The fetch's continuation runs on a worker thread, as Firebase's does; wait for it in real time.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => GlobalVariable.generalsale == 20, 10000));
        // A remote sale of 20 shows a sale tag and cuts quick conquer from 10 to 8. The Quick
        // button is also absent.
        ToRoot();
        Run("click Canvas/Play", "wait 2.5", "click Canvas/General", "wait 1.5");
        Assert.Contains("Text \"sale 20%\"", Show("Canvas/Generals/Sale"));
        Assert.Equal(8, Get<GeneralsPanel>("Canvas/GeneralScript").quickConquer.cost);
        Assert.Null(GameObject.Find("Canvas/Generals/Quick"));
    }

    [Fact]
    public void LanguageTablesAreLoadedFromResources()
    {
        // Resources hold a single English table mapping play to Play.
        Run("wait 0.1");
        var table = Assert.Single(LanguageManager.Instance.datas);
        Assert.Equal("English", table.language);
        Assert.Equal("Play", table.data["play"]);
        // Pipe-separated lines with CRLF or LF endings and a trailing newline parse to the same
        // two keys.
        foreach (var newline in new[] { "\r\n", "\n" })
        {
            var other = new LanguageManager.LanguageData(new TextAsset("play|Play" + newline + "store|Store" + newline));
            Assert.Equal(("Play", "Store"), (other.data["play"], other.data["store"]));
        }
    }
}
