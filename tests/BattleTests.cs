/*
 * Drives the battle scene through scripted steps and checks what the screen and the two sides
 * show. Most tests set up with Battle, sometimes with a mode, difficulty or boss, then pass Run
 * strings such as "click <path>" and "wait <seconds>". They read labels, images and visibility by
 * object path and assert on the Player and Bot sides and on saved PlayerPrefs. Several raise
 * Time.timeScale to 4 so that each host step moves game time four times as far, because
 * Time.Advance multiplies dt by timeScale. Every test ends with NoExceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle scene: war, gold, hires, fights, the computer, ages, skills, crates, the end of battle, alerts and the frame rate.</summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Parses the gold label as an int, so a label that holds anything but digits fails the test
    /// with a FormatException rather than a wrong number.
    /// </summary>
    static int Gold => int.Parse(T("Canvas/Info/Gold/Text"));
    /// <summary>
    /// Reads only the x of localScale; the pulse checks treat a value above 1 as mid-pulse and
    /// exactly 1 as at rest.
    /// </summary>
    static float Scale(string path) => GameObject.Find(path).transform.localScale.x;

    [Fact]
    public void TheReadyPanelStartsTheWarUnderTheHireBarOfTheAge()
    {
        // Passes the daily bonus, the menu and the Classic and Easy choices, with waits between
        // the clicks, and ends in the battle scene with the Ready panel up.
        Run("wait 0.1", "click Canvas/DailyBonus/Panel/Claim", "wait 4", "click Canvas/Play", "wait 2.5", "click Canvas/Classic", "wait 1.5", "click Canvas/Easy", "wait 2");
        Assert.True(Shown("Canvas/Ready/Go"));
        // A hire before Go changes nothing: population stays at 0/10.
        Run("click Canvas/HireBar/Dausi");
        Assert.Equal("0/10", T("Canvas/Info/Population/Text"));
        Assert.False(Shown("Canvas/TodayMission"));
        Run("click Canvas/Ready/Go");
        Assert.False(Shown("Canvas/Ready"));
        Assert.True(Gm.inWar);
        Assert.NotEqual("", T("Canvas/TodayMission/Mission"));
        // Costs follow BattleUnits.Classes order. The first four classes start open and the rest
        // locked, and each button shows its age-0 icon.
        string[] costs = { "60", "80", "110", "140", "250", "220", "600" };
        for (int i = 0; i < 7; i++)
        {
            string b = "Canvas/HireBar/" + BattleUnits.Classes[i];
            Assert.Equal(costs[i], T(b + "/Cost"));
            Assert.Equal(i >= 4, Shown(b + "/Lock"));
            Assert.Same(Get<HireSoldierButton>(b).icons[0], Get<Image>(b).sprite);
        }
        // Tank and Fly unlock for 400 and 700 gold; the hiring test below pays both.
        Assert.Equal(new[] { 400, 700 }, new[] { "Tank", "Fly" }.Select(n => Get<HireSoldierButton>("Canvas/HireBar/" + n).unlockCost));
        Run("click Canvas/HireBar/Details");
        Assert.Equal(new[] { "melee", "4 m", "12-15", "2 s", "60" },
            new[] { "Dausi/Range", "Xathu/Range", "Dausi/Damage", "Dausi/Training", "Dausi/Cost" }.Select(p => T("Canvas/Details/Contents/" + p)));
        // With no general owned, the Boss button opens the unlock offer instead of hiring.
        Run("click Canvas/Details/Close", "click Canvas/HireBar/Boss");
        Assert.True(Shown("Canvas/UnlockGeneral"));
        NoExceptions();
    }

    [Fact]
    public void GoldFlowsByIncomeLevelAndDiamondsBuyGoldAndExp()
    {
        Battle();
        Time.timeScale = 4;
        Run("wait 2.5");
        // A range rather than an exact value leaves room for frame boundaries around the income
        // ticks.
        Assert.InRange(Gold, 2509, 2511);
        Run("click Canvas/UpgradesBtn", "click Canvas/Upgrades/Tabs/Income", "click Canvas/Upgrades/Pages/Income/Gold/Buy");
        Assert.Equal(1, Player.incomeLvl);
        int gold = Gold;
        // With income level 1, the gain over this wait lands at about 20 gold.
        Run("wait 4.25");
        Assert.InRange(Gold - gold, 19, 21);
        Time.timeScale = 1;
        GameController.Instance.addDiamond(5);
        Run("click Canvas/Info/Gold/AddGold", "click Canvas/ExchangeGold/Exchange", "wait 0.5");
        // The range holds the income counted above plus the gold exchange on top.
        Assert.InRange(Gold - gold, 519, 522);
        Run("click Canvas/Info/Exp/AddExp", "click Canvas/ExchangeExp/Exchange", "wait 0.5");
        // The diamond label reads 0 after both exchanges, so the 5 added diamonds are all spent
        // between them.
        Assert.Equal("0", T("Canvas/Info/Diamonds/Text"));
        Assert.Equal(30, Player.exp);
        NoExceptions();
    }

    [Fact]
    public void HiresPayAndTrainInTurnUntilGoldOrRoomRunsOutAndLockedOnesUnlock()
    {
        // Marks general 0 as owned, which is what opens the Boss button checked next.
        PlayerPrefs.SetInt("General0", 1);
        Battle();
        Assert.False(Shown("Canvas/HireBar/Boss/Lock"));
        Run("click Canvas/HireBar/Dausi", "click Canvas/HireBar/Dausi", "click Canvas/HireBar/Boss");
        // Two Dausi at 60 and one Boss at 600 cost 720, so 2501 − 720 = 1781 gold remains.
        Assert.Equal(2501 - 720, Gold);
        // 5 comes from 1 + 1 for the Dausi and 3 for the Boss. That is the only split that fits
        // the 8/10 reached after the later Boss clicks.
        Assert.Equal("5/10", T("Canvas/Info/Population/Text"));
        Assert.Equal("2", T("Canvas/HireBar/Dausi/Hired"));
        // Right after hiring, the training fill starts near full.
        Assert.InRange(Get<Image>("Canvas/HireBar/Dausi/Fill").fillAmount, .9f, 1);
        // After 2 s one unit is trained and after 4 s two, so hires train one at a time, 2 s each,
        // as the details panel lists.
        Run("wait 2");
        Assert.Single(Player.trainedSoldiers);
        Run("wait 2");
        Assert.Equal(2, Player.trainedSoldiers.Count);
        Assert.Equal("Boss0(Clone)", Player.prepareSoldiers.Single().name);
        // Eight more seconds finish the Boss as well.
        Run("wait 8");
        Assert.Equal(3, Player.trainedSoldiers.Count);
        // The first Boss lifts population to 8. The second would make 11 of 10 and is refused with
        // a pulse of the population label, though the 1181 gold left would still pay for it.
        Run("click Canvas/HireBar/Boss", "click Canvas/HireBar/Boss");
        Assert.Equal("8/10", T("Canvas/Info/Population/Text"));
        Assert.True(Scale("Canvas/Info/Population") > 1);
        Run("click Canvas/HireBar/Tank");
        Assert.Equal("400", T("Canvas/HireBar/Unlock/Buy/Cost"));
        // Unlocking both costs 400 + 700, leaving 1181 − 1100 = 81 gold, inside 60..100 once
        // income is added.
        Run("click Canvas/HireBar/Unlock/Buy", "click Canvas/HireBar/Fly", "click Canvas/HireBar/Unlock/Buy");
        Assert.False(Shown("Canvas/HireBar/Tank/Lock") || Shown("Canvas/HireBar/Fly/Lock"));
        Assert.InRange(Gold, 60, 100);
        // 81 gold is less than any locked class's price, so the Tank hire is refused: population
        // stays at 8 and the gold label pulses.
        Run("wait 0.5", "click Canvas/HireBar/Tank");
        Assert.Equal("8/10", T("Canvas/Info/Population/Text"));
        Assert.True(Scale("Canvas/Info/Gold") > 1);
        NoExceptions();
    }

    [Fact]
    public void UnitsMarchFightWithArmourAndPayForTheirDeathsAndBasesTakeDamage()
    {
        Battle();
        Time.timeScale = 4;
        Run("wait 2");
        // Bot units advance toward lower x, so the first one's x shrinks over a second.
        var first = Bot.trainedSoldiers[0];
        float x = first.transform.position.x;
        Run("wait 1");
        Assert.True(first.transform.position.x < x);
        // Waits until the player's base falls below 1500, its age-0 health.
        Assert.True(Until(() => Player.GetComponent<Health>().health < 1500, 60));
        Run("wait 0.1");
        Assert.True(Get<Image>("Canvas/Warning").color.a > 0);
        Assert.True(Get<Image>("Canvas/Info/Health").fillAmount < 1);
        // Fighters of the player's own kill enemies, and those deaths pay the gold and exp checked
        // below.
        Run("click Canvas/HireBar/Dausi", "click Canvas/HireBar/Dausi", "click Canvas/HireBar/Xathu");
        var numbers = new HashSet<int>();
        int g = Player.gold;
        Assert.True(Until(() =>
        {
            // Gathers every damage number on screen at each check, because the texts appear and
            // vanish while the loop waits.
            foreach (var t in UnityEngine.Object.FindObjectsOfType<DamagedText>()) numbers.Add(int.Parse(t.text.text));
            return Player.exp > 20;
        }, 60));
        // Exp rises in jumps, so the first value past 20 is exactly 24.
        Assert.Equal(24, Player.exp);
        // The gold gained lies between 57 and 117.
        Assert.InRange(Player.gold - g - 57, 0, 60);
        Assert.NotEmpty(numbers);
        // Every number shown lies in 1..13, below the 12–15 damage the details panel lists for
        // Dausi.
        Assert.All(numbers, n => Assert.InRange(n, 1, 13));
        NoExceptions();
    }

    /// <summary>Listens to the animation events on a unit's body, as AnimationCalls does.</summary>
    class Spy : MonoBehaviour
    {
        /// <summary>
        /// Static, so it collects from every unit body at once and has to be cleared at the start
        /// of the test.
        /// </summary>
        public static HashSet<AttackType> seen = new HashSet<AttackType>();
        /// <summary>
        /// Nothing in this file calls it; it is reached by name through the events on the unit's
        /// body.
        /// </summary>
        void Call(AttackType t) => seen.Add(t);
    }

    [Fact]
    public void EveryAttackTypeOfTheUnitTableFiresInBattle()
    {
        PlayerPrefs.SetInt("General0", 1);
        Battle();
        Spy.seen.Clear();
        // Raises both caps to 40 so that none of the 21 player hires over three ages is refused
        // for room.
        Player.maxPopulation = Bot.maxPopulation = 40;
        // Bases that cannot fall keep the battle going until every attack type has fired.
        foreach (var b in Gm.bases) b.GetComponent<Health>().setHealth(100000);
        Player.addGold(10000);
        for (int age = 0; age < 3; age++)
        {
            // Setting the age directly makes each round of hires use that age's prefabs.
            Player.currentAge = Bot.currentAge = age;
            foreach (var c in Enum.GetValues<SoldierClass>().Take(7))
            {
                Player.HireASoldier(c);
                Player.prepareSoldiers.Last().animator.gameObject.AddComponent<Spy>();
            }
            Bot.HireASoldier(SoldierClass.fly);
        }
        Time.timeScale = 4;
        // Its result is not asserted. The next line still fails if any type is missing, because it
        // compares the sorted set with every AttackType value in order.
        Until(() => Spy.seen.Count == 11, 400);
        Assert.Equal(Enum.GetValues<AttackType>(), Spy.seen.OrderBy(t => t));
        // A left-facing straight shooter with spawns and no target fires mirrored: up and to the left.
        var gun = new GameObject("Gun").AddComponent<Weapon>();
        (gun.banThang, gun.spawns, gun.force, gun.bullet) = (true, new[] { gun.transform }, 12, Gm.GetSoldierPrefab(SoldierClass.xathu, 3).weapon.bullet);
        gun.setData(null, 1, 1, 0, -1);
        gun.BulletAttack(null);
        // Takes the last Bullet found as the one just fired and checks only the signs of its
        // velocity.
        var shot = UnityEngine.Object.FindObjectsOfType<Bullet>().Last().rb.velocity;
        Assert.True(shot.x < 0 && shot.y > 0);
        NoExceptions();
    }

    [Fact]
    public void TheComputerHiresBuildsTurretsAndOnItsExpRetiersUpgradesCastsAndAdvances()
    {
        Battle(difficulty: 1);
        Time.timeScale = 4;
        Assert.True(Until(() => Bot.trainedSoldiers.Count > 0, 10));
        // The computer's first trained unit is a Dausi.
        Assert.Equal(SoldierClass.dausi, Bot.trainedSoldiers[0].sildierClass);
        Assert.True(Until(() => Bot.AITurretsManager.AISlots[0].built, 75));
        // The built turret sits on layer 9.
        Assert.Equal(9, Bot.AITurretsManager.AISlots[0].currentTurret.gameObject.layer);
        bool cast = false;
        // Runs up to 200 rounds of 5 exp, one every 0.1 s, and stops once a cast has been seen and
        // the age is past 0.
        for (int i = 0; i < 200 && !(cast && Bot.currentAge > 0); i++)
        {
            int exp = Bot.exp, age = Bot.currentAge;
            Bot.AddExp(5); // what the death of one of its units gives it
            // Any drop in exp without a change of age is counted as a cast.
            cast |= Bot.currentAge == age && Bot.exp < exp;
            Run("wait 0.1");
        }
        Assert.True(cast);
        // By now the computer has hired some class other than its opening Dausi.
        Assert.Contains(Bot.trainedSoldiers.Concat(Bot.prepareSoldiers), s => s.sildierClass != SoldierClass.dausi);
        Assert.Contains(Bot.soldierClasses, m => m.damageLvl + m.armorLvl + m.rangeLvl + m.armorPenLvl > 0);
        Assert.True(Shown("BotBase/Skins/Skin1") && !Shown("BotBase/Skins/Skin0"));
        // Slot 0's image follows the current age's turret sprite.
        Assert.Same(Bot.AITurretsManager.sprs[Bot.currentAge], Get<Image>("BotBase/Turrets/Slot0").sprite);
        // 1500 plus 1000 per age gives 2500 at age 1, the same maximum the player's base shows
        // after its upgrade.
        Assert.Equal(1500 + 1000 * Bot.currentAge, Bot.GetComponent<Health>().maxHealth);
        NoExceptions();
    }

    [Fact]
    public void AnAgeUpgradeTakes122ExpAndBringsTheNextAgesUnitsBaseAndMusic()
    {
        Battle();
        // With too little exp, the first click only pulses the stone and leaves the age at 0.
        Run("click Canvas/Info/Upgrade");
        Assert.Equal(0, Player.currentAge);
        Assert.True(Scale("Canvas/Info/Upgrade/Stone") > 1);
        Player.AddExp(110); // the exp of kills
        Assert.True(Get<Animation>("Canvas/Info/Upgrade").isPlaying);
        Run("click Canvas/Info/Upgrade");
        // The upgrade costs 122, so exp was 20 before the added 110: 20 + 110 − 122 = 8.
        Assert.Equal(1, Player.currentAge);
        Assert.Equal(8, Player.exp);
        Assert.False(Get<Animation>("Canvas/Info/Upgrade").isPlaying);
        Assert.Same(Get<HireSoldierButton>("Canvas/HireBar/Dausi").icons[1], Get<Image>("Canvas/HireBar/Dausi").sprite);
        // In age 1 only the fourth and sixth classes stay locked.
        Assert.Equal(new[] { false, false, false, true, false, true }, BattleUnits.Classes.Take(6).Select(c => Shown("Canvas/HireBar/" + c + "/Lock")));
        Assert.Equal(560, Get<HireSoldierButton>("Canvas/HireBar/Phuthuy").unlockCost);
        Assert.True(Shown("Backgrounds/Bg1") && !Shown("Backgrounds/Bg0"));
        Assert.True(Shown("PlayerBase/Skins/Skin1") && !Shown("PlayerBase/Skins/Skin0"));
        Assert.Equal(2500, Player.GetComponent<Health>().maxHealth);
        Assert.Equal("age1", SoundManager.Instance.musicSource.clip.name);
        Run("click Canvas/HireBar/Dausi");
        Assert.Equal("Dausi1(Clone)", Player.prepareSoldiers[0].name);
        NoExceptions();
    }

    [Fact]
    public void TheSkillRainsOnTheEnemyForItsExpThenCoolsDown()
    {
        Battle();
        Time.timeScale = 4;
        // A skill click with too little exp pulses the stone and spawns no effect.
        Run("wait 4", "click Canvas/Info/Skill");
        Assert.True(Scale("Canvas/Info/Skill/Stone") > 1);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<SkillEffect>());
        Player.AddExp(30);
        // Copies the list first, so units the skill destroys can still be checked afterwards.
        var enemies = Bot.trainedSoldiers.ToList();
        Run("click Canvas/Info/Skill");
        Assert.Equal(8, Player.exp);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<SkillEffect>());
        // The cooldown fill starts full, checked to two decimal places.
        Assert.Equal(1, Get<Image>("Canvas/Info/Skill/Fill").fillAmount, 2);
        Run("wait 1");
        // Passes if any earlier enemy is gone or has lost health.
        Assert.Contains(enemies, e => !e.health || e.health.health < e.health.maxHealth);
        Player.AddExp(50);
        int exp = Player.exp;
        // A click during the cooldown spends no exp.
        Run("click Canvas/Info/Skill");
        Assert.Equal(exp, Player.exp);
        NoExceptions();
    }

    [Fact]
    public void AGiftCrateDropsAndPaysThroughTheRewardedAdOrIsRefused()
    {
        Battle();
        Bot.AddExp(70); // its exp reaches the tier that drops gifts
        Run("click Canvas/HireBar/Dausi", "click Canvas/HireBar/Dausi", "click Canvas/HireBar/Dausi");
        Time.timeScale = 4;
        // Waits for a crate to appear; half a second later it sits with its physics off.
        Assert.True(Until(() => Shown("Crate(Clone)"), 60));
        Run("wait 0.5");
        Assert.False(Get<Rigidbody2D>("Crate(Clone)").simulated);
        Run("click Crate(Clone)/Canvas/Button");
        Assert.True(Shown("Canvas/WatchAd"));
        // Refusing the ad removes both the crate and the prompt.
        Run("click Canvas/WatchAd/Refuse", "wait 0.1");
        Assert.False(Shown("Crate(Clone)") || Shown("Canvas/WatchAd"));
        // Adding 136 minus the current exp sets it to exactly 136, four short of 140.
        Bot.AddExp(140 - Bot.exp - 4); // its next age, then the gift tier again
        Assert.True(Until(() => Bot.currentAge == 1, 60));
        Bot.AddExp(70);
        Assert.True(Until(() => Shown("Crate(Clone)"), 60));
        Time.timeScale = 1;
        Run("wait 0.5", "click Crate(Clone)/Canvas/Button", "click Canvas/WatchAd/Watch");
        var paid = new List<int>();
        // Calls Host.Frame once per check and logs the gold change across each call, so the 225
        // payout shows as a single jump.
        Assert.True(Until(() => { int g = Player.gold; Host.Frame(); paid.Add(Player.gold - g); return !Shown("Crate(Clone)"); }, 10));
        Assert.Contains(225, paid);
        Assert.True(Gm.nhanQuaNhanh);
        NoExceptions();
    }

    [Fact]
    public void AVictoryScoresOpensTheChestPaysItTwiceThroughTheAdAndGoesBack()
    {
        Battle();
        Run("wait 5");
        // 1500 is the age-0 base health, so this blow on its own ends the battle in victory.
        Bot.TakeDamage(1500); // the last blows on the computer's base
        Assert.True(Shown("Canvas/EndGame/Victory"));
        // HighScore0 holds 5 after the 5 s wait.
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore0"));
        Assert.False(Shown("Canvas/HireBar"));
        Run("wait 1", "click Canvas/EndGame/Victory/Bonus");
        Assert.True(Shown("Canvas/EndGame/Chest/Closed"));
        // The end screen leaves timeScale at 1.
        Assert.Equal(1, Time.timeScale);
        int diamonds = GameController.Instance.diamond, reward = Gm.endGamePanel.reward;
        Assert.InRange(reward, 3, 10);
        // Opening pays the reward at once; it shows as "+reward" and is added to the diamond
        // label.
        Run("click Canvas/EndGame/Chest/Closed", "wait 1.2");
        Assert.Equal("+" + reward, T("Canvas/EndGame/Chest/Opened/Reward/Text"));
        Assert.Equal((diamonds + reward).ToString(), T("Canvas/Info/Diamonds/Text"));
        // X2 pays the reward a second time, so the saved total becomes diamonds + 2 × reward and
        // the button hides.
        Run("click Canvas/EndGame/Chest/Opened/X2");
        Assert.Equal(diamonds + 2 * reward, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal("+" + 2 * reward, T("Canvas/EndGame/Chest/Opened/Reward/Text"));
        Assert.False(Shown("Canvas/EndGame/Chest/Opened/X2"));
        Run("click Canvas/EndGame/Chest/MainMenu", "wait 2");
        // Back in scene 0 after the wait.
        Assert.Equal(0, Host.ActiveScene);
        NoExceptions();
    }

    [Fact]
    public void ADefeatShowsItsBannerWithoutAScore()
    {
        Battle();
        Player.TakeDamage(1500);
        Run("wait 1");
        Assert.True(Shown("Canvas/EndGame/Defeat/Bonus") && Shown("Canvas/EndGame/Defeat/Text"));
        Assert.False(Shown("Canvas/EndGame/Victory"));
        // A defeat writes no high score key at all.
        Assert.False(PlayerPrefs.HasKey("HighScore0"));
        NoExceptions();
    }

    [Fact]
    public void AGeneralsBattleEndsWhenTheBossAtTheFallenBaseDiesAndEarnsHim()
    {
        Battle(mode: GameMode.Generals, boss: 2);
        // In Generals mode the fallen base alone does not end the battle.
        Bot.TakeDamage(1500);
        Run("wait 0.1");
        Assert.False(Shown("Canvas/EndGame"));
        // The boss is the last unit in the computer's trained list.
        var boss = Bot.trainedSoldiers.Last();
        Assert.Equal("Boss2(Clone)", boss.name);
        boss.TakeDamage(100000);
        Run("wait 1", "click Canvas/EndGame/Victory/Bonus", "click Canvas/EndGame/Chest/Closed", "wait 1.2");
        // The menu button stays hidden until the opened chest is clicked once more and the general
        // is shown.
        Assert.False(Shown("Canvas/EndGame/Chest/MainMenu"));
        Run("click Canvas/EndGame/Chest/Opened", "wait 0.5");
        Assert.True(Shown("Canvas/EndGame/Chest/General") && Shown("Canvas/EndGame/Chest/MainMenu"));
        // Winning gives the player general 2.
        Assert.True(GameController.Instance.GetGeneral(2));
        NoExceptions();
    }

    [Fact]
    public void KillsInBattleAdvanceTheDailyMissionWhichPaysItsDiamonds()
    {
        // Sets up today's mission as two enemy kills before the battle loads, as the 0/2 label
        // confirms.
        Mission("killAtLeast", 2, "enemy", 0);
        Battle();
        Assert.Equal("Enemies killed 0/2", T("Canvas/TodayMission/Progress"));
        Run("click Canvas/HireBar/Dausi", "click Canvas/HireBar/Dausi", "click Canvas/HireBar/Xathu");
        Time.timeScale = 4;
        Assert.True(Until(() => T("Canvas/TodayMission/Progress") == "Enemies killed 1/2", 60));
        Assert.True(Until(() => T("Canvas/TodayMission/Progress") == "Completed", 60));
        Time.timeScale = 1;
        // Waits for the mission's payout before reading the diamond label.
        Run("wait 3.5");
        Assert.Equal("17", T("Canvas/Info/Diamonds/Text"));
        Assert.NotEqual(0, PlayerPrefs.GetInt("MissionToday"));
        NoExceptions();
    }

    [Fact]
    public void AlertsPulseTwiceAndTheCameraShowsTheFrameRate()
    {
        Battle();
        Run("wait 1");
        // 16.7 ms is one frame at 60 fps (1000 / 60).
        Assert.Contains("[GUI] 16.7 ms (60 fps)", Show("Main Camera"));
        Assert.Equal(1, Camera.main.GetComponent<FPSComponent>().FramesPerSec);
        // Each alert pulse swells the stone to 1.1–1.2 and brings it back near 1, twice, and it
        // then rests at exactly 1. The checks fall at 0.08, 0.18, 0.28 and 0.58 s after the click.
        Run("click Canvas/Info/Upgrade", "wait 0.08");
        Assert.InRange(Scale("Canvas/Info/Upgrade/Stone"), 1.1f, 1.2f);
        Run("wait 0.1");
        Assert.InRange(Scale("Canvas/Info/Upgrade/Stone"), 1, 1.05f);
        Run("wait 0.1");
        Assert.InRange(Scale("Canvas/Info/Upgrade/Stone"), 1.1f, 1.2f);
        Run("wait 0.3");
        Assert.Equal(1, Scale("Canvas/Info/Upgrade/Stone"));
        NoExceptions();
    }
}
