/*
 * Drives the battle screen's panels through simulated clicks and checks what they show and change:
 * turret slots, class and income upgrades, the diamond exchanges, game speed, pause and settings,
 * and the one-time notices. Every test starts a battle through Battle, which also finds the canvas
 * root C. Almost every click path is resolved under C. Checks that involve gold accept one extra
 * coin above the exact figure. Each test ends with NoExceptions, so a logged exception anywhere
 * along the click path also fails it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle's panels (turrets, upgrades, income, exchange, speed, notices), driven by clicks.</summary>
public class PanelTests : GameTest
{
    /// <summary>
    /// Full scene path of the canvas that holds the speed control; empty until Battle runs, so the
    /// path helpers below only work after it.
    /// </summary>
    string C; // the battle canvas

    static TurretsManager Tm => Player.turretManager;

    /// <summary>
    /// Builds a slash-separated hierarchy path by walking up through parents to the root, e.g.
    /// Root/Panel/Button, in the form the "click" command accepts.
    /// </summary>
    static string PathOf(Component c)
    {
        var t = c.transform;
        string p = t.name;
        while ((t = t.parent) != null) p = t.name + "/" + p;
        return p;
    }

    /// <summary>
    /// Path-based click relative to the battle canvas; the component overload clicks by the
    /// component's full path instead.
    /// </summary>
    void Click(string path) => Run("click " + C + "/" + path);
    void Click(Component c) => Run("click " + PathOf(c));
    /// <summary>
    /// These hide the base helpers so that test paths can be written relative to the canvas; Shown
    /// is true only for objects GameObject.Find can reach, which means active ones.
    /// </summary>
    new string T(string path) => GameTest.T(C + "/" + path);
    new bool Shown(string path) => GameObject.Find(C + "/" + path) != null;

    /// <summary>Starts an endless battle on easy as the menu does, then (war) the ready panel's war.</summary>
    void Battle(bool war = true)
    {
        // The base battle is always started without war, so the canvas can be located before the
        // optional Ready click below.
        base.Battle(war: false);
        Run("wait 0.5");
        C = PathOf(UnityEngine.Object.FindObjectOfType<ChangeGameSpeed>().transform.parent);
        if (war) Ready();
    }

    void Ready()
    {
        // Picks the ready panel's button by its serialized onClick target method rather than by
        // name; First throws if no listener calls "Ready".
        var ready = GameManager.Instance.readPanel.GetComponentsInChildren<Button>().First(b => b.onClick.persistentCalls.Any(c => c.method == "Ready"));
        Click(ready);
        Run("wait 0.5");
    }

    [Fact]
    public void TurretSlotsOpenInOrderThenBuildSellRebuildAndShoot()
    {
        Battle();
        // Slot prices go 500 for the first slot and 1500 for the next. The second slot's button
        // stays hidden until the first slot is bought.
        int gold = Player.gold;
        Click("TurretBtn");
        Assert.Equal("500", T("TurretPanel/BuySlot/Buy/Cost"));
        Assert.True(Shown("TurretPanel/BuySlot"));
        Assert.False(Tm.slots[1].myBtn.gameObject.activeInHierarchy);
        Click("TurretPanel/BuySlot/Buy");
        Assert.True(Tm.slots[0].bought);
        Assert.InRange(Player.gold, gold - 500, gold - 499);
        var prefabs = GameManager.Instance.getTurretPrefabs(0);
        // The weapon cards list the age-0 turret prefabs in order, and card 1 shows the first
        // prefab's name and cost.
        Assert.Equal(prefabs[0].turretName, T("TurretPanel/Weapons/Card1/Name"));
        Assert.Equal(prefabs[0].cost + "", T("TurretPanel/Weapons/Card1/Buy/Cost"));
        gold = Player.gold;
        Click("TurretPanel/Weapons/Card1/Buy");
        var turret = Tm.slots[0].currentTurret;
        Assert.True(turret && Tm.slots[0].built);
        Assert.InRange(Player.gold, gold - prefabs[0].cost, gold - prefabs[0].cost + 1);
        // Building closes the panel and places the turret on its slot's position.
        Assert.False(Shown("TurretPanel"));
        Assert.Equal(Tm.slots[0].transform.position, turret.transform.position);

        Click("TurretBtn");
        Assert.True(Shown("TurretPanel/BuySlot"));
        Assert.Equal("1500", T("TurretPanel/BuySlot/Buy/Cost"));
        // Clicking the built slot switches the panel to the sell view.
        Click(Tm.slots[0].myBtn);
        Assert.Equal(prefabs[0].cost * 40 / 100 + "", T("TurretPanel/Sell/SellBtn/Cost"));
        gold = Player.gold;
        Click("TurretPanel/Sell/SellBtn");
        Run("wait 0.1");
        // Unity's overloaded bool on a destroyed object is false, so this passes once the turret
        // is destroyed after the short wait.
        Assert.False(turret);
        Assert.InRange(Player.gold, gold + prefabs[0].cost / 2, gold + prefabs[0].cost / 2 + 1);
        Assert.True(Shown("TurretPanel/Weapons/Card1"));
        Click("TurretPanel/Weapons/Card1/Buy");
        turret = Tm.slots[0].currentTurret;
        // Rebuilding fills the same slot, and the player's turret list then holds only the new
        // turret and not the sold one.
        Assert.True(turret && Player.turrets.SequenceEqual(new[] { turret }));

        var bot = GameManager.Instance.bases[1];
        bool Hurt() => bot.trainedSoldiers.Any(s => s.health.health < s.health.maxHealth);
        // Polls for up to 80 × 0.5 = 40 seconds until any trained enemy soldier has lost health,
        // then requires the turret's effect to be playing.
        for (int i = 0; i < 80 && !Hurt(); i++) Run("wait 0.5");
        Assert.True(Hurt() && turret.effect.isPlaying);
        NoExceptions();
    }

    [Fact]
    public void SlotsNeedThePreviousOneBoughtAndEnoughGold()
    {
        Battle();
        // Sets gold to exactly 300, below the 500 slot price, so the purchase must be refused.
        Player.addGold(300 - Player.gold);
        Click("TurretBtn");
        Click("TurretPanel/BuySlot/Buy");
        Run("wait 0.05");
        Assert.False(Tm.slots[0].bought);
        // A refused purchase pulses the gold display: its parent is scaled above 1 shortly after
        // the click.
        Assert.True(Player.info.goldText.transform.parent.localScale.x > 1.01f);
        Assert.False(Shown("TurretPanel/Weapons"));
        // Calling the second slot directly must not reveal its button while the first slot is
        // unbought.
        Tm.slots[1].Click();
        Assert.False(Tm.slots[1].myBtn.gameObject.activeInHierarchy);
        Click("TurretPanel/Close");
        Run("wait 0.3");
        // After closing, both the panel and the first slot's button are hidden.
        Assert.False(Shown("TurretPanel") || Tm.slots[0].myBtn.gameObject.activeInHierarchy);
        NoExceptions();
    }

    [Fact]
    public void EveryClassUpgradeGoesToItsTopLevelAndHiredUnitsTakeIt()
    {
        Battle();
        var hire = GameManager.Instance.hireButtons[0];
        Click(hire);
        // The hired unit may still be in preparation or already trained, so both lists are
        // searched.
        var soldier = Player.prepareSoldiers.Concat(Player.trainedSoldiers).First();
        int damage = soldier.minDamage;
        Player.addGold(200000);
        Click("UpgradesBtn");
        var sp = Get<SwitchPanels>(C + "/Upgrades");
        int kinds = 0;
        // Every tab except the last is treated as a class upgrade tab.
        foreach (var tab in sp.buttons.Take(sp.buttons.Count - 1))
        {
            Click(tab);
            // The selected tab is disabled while its page is active.
            Assert.False(tab.interactable);
            var page = sp.panels[sp.buttons.IndexOf(tab)].GetComponent<UpgradePanel>();
            Assert.True(page.gameObject.activeInHierarchy);
            Assert.Equal("500", page.costText.text);
            int gold = Player.gold;
            // Distinct keeps a page whose two buttons are the same object from being clicked six
            // times. Three clicks per button reach the top level, with a total cost between 8000
            // and 16000.
            foreach (var b in new[] { page.buildUpBtn, page.buildUpBtn2 }.Distinct())
                for (int i = 0; i < 3; i++) Click(b);
            Assert.InRange(gold - Player.gold, 8000, 16000);
            // At the top level both buttons are hidden, both bars are full, the "next" text is
            // empty and the current bonus reads +100% or +50%.
            Assert.False(page.buildUpBtn.gameObject.activeSelf || page.buildUpBtn2.gameObject.activeSelf);
            Assert.Equal(1f, page.fill1.fillAmount);
            Assert.Equal(1f, page.smallFill2.fillAmount);
            Assert.Equal("", page.nextText.text);
            Assert.Matches(@"current \+(100|50)%", page.currentText.text);
            // Collects each page's two enum values as bits. The check of 15 below needs bits 0 to
            // 3 all set, so the tabs together cover four distinct values.
            kinds |= 1 << (int)page.truongphai1 | 1 << (int)page.truongphai2;
        }
        Assert.Equal(15, kinds);
        // A soldier hired before the upgrades ends at double its original minimum damage, so the
        // upgrades also apply to units already on the field.
        Assert.Equal((int)(soldier.originMinDamage * 2f), soldier.minDamage);
        Assert.NotEqual(damage, soldier.minDamage);
        NoExceptions();
    }

    [Fact]
    public void IncomeUpgradesToLevelThreeWithGoldAndAlertsWithout()
    {
        Battle();
        Click("UpgradesBtn");
        Click("Upgrades/Tabs/Income");
        // Income level costs go 700, then 1400. With gold set to 1000, the first purchase leaves
        // 300, so the second is refused and the gold display pulses.
        Assert.Equal("700", T("Upgrades/Pages/Income/Gold/Buy/Cost"));
        Player.addGold(1000 - Player.gold);
        Click("Upgrades/Pages/Income/Gold/Buy");
        Assert.Equal(1, Player.incomeLvl);
        Assert.Equal("current +10 %", T("Upgrades/Pages/Income/Gold/Current"));
        Assert.Equal("next +20 %", T("Upgrades/Pages/Income/Gold/Next"));
        Assert.Equal("1400", T("Upgrades/Pages/Income/Gold/Buy/Cost"));
        Click("Upgrades/Pages/Income/Gold/Buy");
        Run("wait 0.05");
        Assert.Equal(1, Player.incomeLvl);
        Assert.True(Player.info.goldText.transform.parent.localScale.x > 1.01f);
        Player.addGold(5000);
        // With 5000 more gold, two clicks in one run reach level 3. The buy button then
        // disappears, and the tab's first bar reports fill 1.
        Run("click " + C + "/Upgrades/Pages/Income/Gold/Buy", "click " + C + "/Upgrades/Pages/Income/Gold/Buy");
        Assert.Equal(3, Player.incomeLvl);
        Assert.False(Shown("Upgrades/Pages/Income/Gold/Buy"));
        Assert.Contains("Bar1 fill=1", Show(C + "/Upgrades/Tabs/Income"));
        NoExceptions();
    }

    [Fact]
    public void DiamondsBuyGoldAndExpOnTheirLadders()
    {
        Battle();
        // Sets diamonds to exactly 100. The gold ladder then spends 5, 10 and 20 (100 → 65), and
        // the exp ladder spends the same steps, leaving 30.
        GameController.Instance.addDiamond(100 - GameController.Instance.diamond);
        var info = Player.info;
        string[] golds = { "5 diamonds</color> to get <color=#FFCA1CFF>500", "10 diamonds</color> to get <color=#FFCA1CFF>1500", "20 diamonds</color> to get <color=#FFCA1CFF>2500" };
        int diamonds = 100;
        // Each opening offers the next step of the gold ladder. One exchange pays that step's gold
        // and closes the dialog within 0.3 seconds.
        foreach (var (text, spend, earn) in new[] { (golds[0], 5, 500), (golds[1], 10, 1500), (golds[2], 20, 2500) })
        {
            Click(info.addGoldBtn);
            Assert.Contains(text, T("ExchangeGold/Content"));
            int gold = Player.gold;
            Click("ExchangeGold/Exchange");
            Assert.Equal(diamonds -= spend, GameController.Instance.diamond);
            Assert.InRange(Player.gold - gold, earn, earn + 1);
            Run("wait 0.3");
            Assert.False(Shown("ExchangeGold"));
        }
        Assert.Equal(diamonds + "", info.diamondText.text);
        foreach (var (spend, exp) in new[] { (5, 10), (10, 20), (20, 30) })
        {
            int before = Player.exp;
            Click(info.addExpBtn);
            // The offer text shows half the exp gained as a percentage, e.g. 10 exp shows as 5%.
            Assert.Contains($"Use <color=#07E90FFF>{spend} diamonds</color> to get {exp / 2}% Exp.", T("ExchangeExp/Content"));
            Click("ExchangeExp/Exchange");
            Assert.Equal(before + exp, Player.exp);
            Assert.Equal(diamonds -= spend, GameController.Instance.diamond);
            Run("wait 0.3");
        }
        // The remaining diamonds are persisted to PlayerPrefs under "Diamond".
        Assert.Equal(diamonds, PlayerPrefs.GetInt("Diamond"));
        NoExceptions();
    }

    [Fact]
    public void ExchangeRefusesWithoutDiamondsAndExpAtTheCap()
    {
        Battle();
        // With 4 diamonds, below the 5 needed, the dialog shows the requirement and the diamond
        // display pulses.
        GameController.Instance.addDiamond(4 - GameController.Instance.diamond);
        Click(Player.info.addGoldBtn);
        Assert.Equal("Require <color=#E7492BFF>5</color> diamonds.", T("ExchangeGold/Content"));
        Run("wait 0.05");
        Assert.True(Player.info.diamondText.transform.parent.localScale.x > 1.01f);
        int gold = Player.gold;
        // Pressing exchange while short changes neither diamonds nor gold.
        Click("ExchangeGold/Exchange");
        Assert.Equal(4, GameController.Instance.diamond);
        Assert.InRange(Player.gold - gold, 0, 1);
        Run("wait 0.3");
        GameController.Instance.addDiamond(96);
        // Exp is pushed to the cap of 200, so the exp exchange must refuse even with 100 diamonds
        // and keep them all. The dialog still closes.
        Player.AddExp(200);
        Click(Player.info.addExpBtn);
        Click("ExchangeExp/Exchange");
        Assert.Equal(100, GameController.Instance.diamond);
        Run("wait 0.3");
        Assert.False(Shown("ExchangeExp"));
        NoExceptions();
    }

    [Fact]
    public void SpeedCyclesPauseStopsTimeAndResumesThenPlayAgainAndMenu()
    {
        // Starts out of war so that Pause can be checked before Ready: it must not open Settings
        // yet.
        Battle(war: false);
        Click("Pause");
        Assert.False(Shown("Settings"));
        Ready();
        var speed = Get<ChangeGameSpeed>(C + "/Speed");
        // Each Speed click steps the scale 1 → 1.5 → 2 → 1 → 1.5 and scales the fixed timestep
        // from 0.02. The two images show how many speed-ups are lit: none, one or both.
        foreach (var (scale, on) in new[] { (1.5f, 1), (2f, 2), (1f, 0), (1.5f, 1) })
        {
            Click("Speed");
            Assert.Equal(scale, Time.timeScale);
            Assert.Equal(0.02f * scale, Time.fixedDeltaTime, 5);
            Assert.Equal(on >= 1 ? speed.spr2 : speed.spr1, speed.img1.sprite);
            Assert.Equal(on == 2 ? speed.spr2 : speed.spr1, speed.img2.sprite);
        }
        Click("Pause");
        Assert.Contains("AdMob: an interstitial would show", log.ToString());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("Settings/Resume"));
        // While paused the scale is 0, so game time stays the same across a one-second wait.
        float t = Time.time;
        Run("wait 1");
        Assert.Equal(t, Time.time);
        // Resume restores the last speed of 1.5 and not 1.
        Click("Settings/Resume");
        Assert.Equal(1.5f, Time.timeScale);
        Run("wait 0.3");
        Assert.False(Shown("Settings"));
        // Escape opens Settings and pauses, like the Pause button.
        Run("key Escape");
        Assert.True(Shown("Settings") && Time.timeScale == 0);
        var gm = GameManager.Instance;
        Click("Settings/PlayAgain");
        Run("wait 1");
        // Play again replaces the GameManager with a new one that is not at war and resets the
        // scale to 1.
        Assert.True(GameManager.Instance && GameManager.Instance != gm && !GameManager.Instance.inWar);
        Assert.Equal(1f, Time.timeScale);
        Ready();
        // Leaving to the main menu loads build index 0 and also leaves the time scale at 1.
        Run("click " + C + "/Pause", "click " + C + "/Settings/MainMenu", "wait 2");
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        NoExceptions();
    }

    [Fact]
    public void EachNoticeShowsOnItsButtonHidesAfterTenSecondsAndStopsAfterItsCount()
    {
        var notices = new[] { "Skill", "UpgradeAge", "GameSpeed", "Info", "Turret", "Units", "Training" };
        // Four battles in a row, where later ones are restarted through Settings. Notices stay
        // hidden until Ready. The same seven actions then show all seven notices in the first two
        // battles, only Skill in the third and none in the fourth.
        for (int run = 1; run <= 4; run++)
        {
            if (run == 1) Battle(war: false); else { Run("click " + C + "/Pause", "click " + C + "/Settings/PlayAgain", "wait 1.5"); }
            Assert.DoesNotContain(notices, n => Shown("Notices/" + n));
            Ready();
            Click(Player.info.skillBtn);
            Click(Player.info.upgradeBtn);
            Click("Speed");
            // Finds the button wired to "OpenSoldierDetail" anywhere under the ready panel's root
            // canvas.
            Click(GameManager.Instance.readPanel.transform.root.GetComponentsInChildren<Button>().First(b => b.onClick.persistentCalls.Any(c => c.method == "OpenSoldierDetail")));
            Click("TurretBtn");
            Click(GameManager.Instance.hireButtons[0]);
            int max = run <= 2 ? 7 : run == 3 ? 1 : 0;
            Assert.Equal(max, notices.Count(n => Shown("Notices/" + n)));
            if (run == 3) Assert.True(Shown("Notices/Skill"));
            if (run == 1)
            {
                // In the first battle, notices are still shown after 9.5 seconds and all are gone
                // by 10.1 seconds.
                Click("Speed");
                Run("wait 9.5");
                Assert.True(Shown("Notices/GameSpeed"));
                Run("wait 0.6");
                Assert.DoesNotContain(notices, n => Shown("Notices/" + n));
            }
        }
        // The per-notice counters persist across battles: Skill ends at 3 showings and Turret at
        // 2.
        Assert.Equal(3, PlayerPrefs.GetInt("NoticeSkill"));
        Assert.Equal(2, PlayerPrefs.GetInt("NoticeTurret"));
        NoExceptions();
    }
}
