/*
 * Checks the game rules behind the battle: the exp cap and age upgrades, unit stats by difficulty
 * and mode, armour and damage, free computer upgrades against paid player ones, the daily mission,
 * the end-of-battle ranking and chest, and the exchange ladders. Each scenario starts a fresh
 * battle through the base helpers, sets up gold, diamonds, exp or PlayerPrefs directly, and checks
 * exact numbers. Unlike PanelTests, paths here are full scene paths starting at Canvas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the battle jobs rest on: exp, ages, unit stats, class upgrades, daily mission, end of battle, exchange.</summary>
public class RulesTests : GameTest
{

    [Fact]
    public void ExpStopsAt200AndTheLastAgeRefusesWhileHealthKeepsItsRatioPlusTenPercent()
    {
        Battle();
        // Six upgrades at 122 exp each take the player from age 0 to age 6 at full health of 7500.
        for (int age = 1; age < 7; age++)
        {
            Player.AddExp(122);
            Run("click Canvas/Info/Upgrade");
        }
        var health = Player.GetComponent<Health>();
        Assert.Equal((6, 7500, 7500), (Player.currentAge, health.maxHealth, health.health));
        // Halving health and then upgrading to age 7 keeps the ratio and adds 10% of the new
        // maximum: 0.5 × 8500 + 850 = 5100. Exp is capped at 200, and the upgrade spends 122,
        // leaving 78.
        Player.TakeDamage(3750);
        Player.AddExp(500);
        Assert.Equal(200, Player.exp);
        Run("click Canvas/Info/Upgrade");
        Assert.Equal((7, 78), (Player.currentAge, Player.exp));
        Assert.Equal((8500, 5100), (health.maxHealth, health.health));
        Assert.False(Shown("Canvas/Info/Upgrade"));
        // At the last age the button is gone and UpgradeAge returns false without spending exp, so
        // 78 + 122 stays at the 200 cap.
        Player.AddExp(122);
        Assert.False(Player.UpgradeAge());
        Assert.Equal((7, 200), (Player.currentAge, Player.exp));
        NoExceptions();
    }

    [Fact]
    public void TheComputersUnitsScaleByDifficultyOrGeneralArmourCutsDamageAndKillsPayByIncome()
    {
        // The same hired class gets different stats in Generals mode than in a normal battle on
        // the same difficulty, and both differ from the player's own unit.
        Battle(difficulty: 3, mode: GameMode.Generals, boss: 5);
        Bot.HireASoldier(SoldierClass.dausi);
        var s = Bot.prepareSoldiers.Last();
        Assert.Equal((66, 13, 54), (s.health.maxHealth, s.minDamage, s.armorPenPercent));

        Battle(difficulty: 3);
        Bot.HireASoldier(SoldierClass.dausi);
        s = Bot.prepareSoldiers.Last();
        Assert.Equal((73, 15, 18, 6, 54), (s.health.maxHealth, s.minDamage, s.maxDamage, s.armor, s.armorPenPercent));
        Run("click Canvas/HireBar/Dausi");
        var mine = Player.prepareSoldiers.Last();
        Assert.Equal((60, 12, 5, 50), (mine.health.maxHealth, mine.minDamage, mine.armor, mine.armorPenPercent));

        Run("wait 4.1");
        Assert.Contains(s, Bot.trainedSoldiers);
        var hits = new List<int>();
        // Against the player's unit with armour 5, these hits cost 17, 20 and 1 health. A hit of 3
        // still costs 1, and its damage text reads "1" in cyan.
        foreach (var (d, ap) in new[] { (20, 40), (20, 100), (3, 0) })
        {
            int before = mine.health.health;
            mine.TakeDamage(d, ap);
            hits.Add(before - mine.health.health);
        }
        Assert.Equal(new[] { 17, 20, 1 }, hits);
        var shown = UnityEngine.Object.FindObjectsOfType<DamagedText>().Last().text;
        Assert.Equal(("1", Color.cyan), (shown.text, shown.color));

        // Two income upgrades, after which killing the enemy unit pays 68 gold and 4 exp.
        Assert.True(Player.UpgradeIncome() && Player.UpgradeIncome());
        int gold = Player.gold, exp = Player.exp;
        s.TakeDamage(100000);
        Assert.Equal((gold + 68, exp + 4), (Player.gold, Player.exp));
        NoExceptions();
    }

    [Fact]
    public void TheComputerUpgradesForFreeInOrderUpToItsMaxAndThePlayerPaysOnlyForAvailableStats()
    {
        Battle();
        var bot = Bot.GetClass(SoldierClass.dausi);
        int playerGold = Player.gold, botGold = Bot.gold;
        // With a limit of 2, free AI upgrades raise damage twice, then armour twice, then return
        // false. A limit of 5 allows exactly two more steps, to 3/3, and leaves range and armour
        // penetration untouched. Neither side's gold changes.
        var steps = Enumerable.Range(0, 5).Select(_ => (bot.AIUpgrade(2), bot.damageLvl, bot.armorLvl)).ToList();
        Assert.Equal(new[] { (true, 1, 0), (true, 2, 0), (true, 2, 1), (true, 2, 2), (false, 2, 2) }, steps);
        Assert.True(bot.AIUpgrade(5) && bot.AIUpgrade(5));
        Assert.False(bot.AIUpgrade(5));
        Assert.Equal((3, 3, 0, 0), (bot.damageLvl, bot.armorLvl, bot.rangeLvl, bot.armorPenLvl));
        Assert.Equal((playerGold, botGold), (Player.gold, Bot.gold));

        var mine = Player.GetClass(SoldierClass.dausi);
        // A player damage upgrade costs exactly 500: at 499 it is refused with gold unchanged, and
        // at 500 it succeeds and leaves 0.
        Player.addGold(499 - Player.gold);
        Assert.False(mine.UpgradeDamage());
        Assert.Equal((0, 499), (mine.damageLvl, Player.gold));
        Player.addGold(1);
        Assert.True(mine.UpgradeDamage());
        Assert.Equal((1, 0), (mine.damageLvl, Player.gold));
        Player.addGold(10000);
        // Range and armour penetration refuse even with 10000 gold, leaving levels and gold
        // unchanged.
        Assert.False(mine.UpgradeRange() || mine.UpgradeArmorPen());
        Assert.Equal((0, 0, 10000), (mine.rangeLvl, mine.armorPenLvl, Player.gold));
        NoExceptions();
    }

    [Fact]
    public void SpendingMissionsCountBeforeTheirAgeResetAtItAndPayOncePastTheGoal()
    {
        const string progress = "Canvas/TodayMission/Progress";
        // The mission goal is 300 gold spent before an age threshold. Each Dausi hire adds 60 (two
        // hires make 120), an age upgrade keeps the count, and reaching currentAge 2 resets the
        // progress to 0.
        Mission("spendingAtLeast", 300, "gold", 2, "before");
        Battle();
        Assert.Equal("Spending at least 300 gold before you reach 3rd age", T("Canvas/TodayMission/Mission"));
        Run("click Canvas/HireBar/Dausi", "click Canvas/HireBar/Dausi");
        Assert.Equal("Golds spent 120/300", T(progress));
        Player.AddExp(122);
        Run("click Canvas/Info/Upgrade", "click Canvas/HireBar/Dausi");
        Assert.Equal("Golds spent 180/300", T(progress));
        Player.AddExp(122);
        Run("click Canvas/Info/Upgrade", "click Canvas/HireBar/Dausi");
        Assert.Equal(2, Player.currentAge);
        Assert.Equal("Golds spent 0/300", T(progress));

        GameController.Instance.addDiamond(20 - Diamonds);
        // Diamond goal 12 with 20 owned: exchanges spend 5, then 10, passing the goal at 15. The
        // reward is paid once, 20 − 15 + 12 = 17, and the stored progress returns to 0.
        Mission("spendingAtLeast", 12, "ruby", 0);
        Battle();
        Player.addGold(-100);
        Assert.Equal("Diamonds spent 0/12", T(progress));
        Run("click Canvas/Info/Gold/AddGold", "click Canvas/ExchangeGold/Exchange", "wait 0.3");
        Assert.Equal("Diamonds spent 5/12", T(progress));
        Run("click Canvas/Info/Gold/AddGold", "click Canvas/ExchangeGold/Exchange", "wait 3.5");
        Assert.Equal(20 - 15 + 12, Diamonds);
        Assert.Equal(0, PlayerPrefs.GetInt("MissonProgression"));
        NoExceptions();
    }

    [Fact]
    public void ABetterTimeReplacesTheRankingAWorseOneDoesNotAndTheChestPaysAtMostTwice()
    {
        // A stored best of 100 is replaced by the faster 5, while adding 9 afterwards keeps 5.
        PlayerPrefs.SetInt("HighScore3", 100);
        Battle(difficulty: 3);
        Run("wait 5");
        Bot.TakeDamage(1500);
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore3"));
        Ranking.Instance.AddScore(9, 3);
        Assert.Equal(5, Ranking.Instance.GetHighScore(3));
        int diamonds = Diamonds, reward = Gm.endGamePanel.reward;
        Assert.InRange(reward, 35, 49);
        // The chest is claimed three times but pays only twice.
        for (int i = 0; i < 3; i++) Gm.endGamePanel.GetReward();
        Assert.Equal(diamonds + 2 * reward, Diamonds);
        NoExceptions();
    }

    [Fact]
    public void ExchangeLaddersClimbToTheirTopStepOneTradePerOpeningAndExpRefusesWithoutDiamonds()
    {
        Battle();
        // 589 diamonds covers the gold ladder (5+10+20+40+60+80+80 = 295) and the first six exp
        // steps (215), leaving 79. The ladders repeat their top step.
        GameController.Instance.addDiamond(589 - Diamonds);
        int[] price = { 5, 10, 20, 40, 60, 80, 80 }, golds = { 500, 1500, 2500, 4500, 7000, 13000, 13000 }, exps = { 10, 20, 30, 30, 30, 30 };
        for (int i = 0; i < 7; i++)
        {
            Run("click Canvas/Info/Gold/AddGold");
            int gold = Player.gold, diamonds = Diamonds;
            // Pressing exchange twice in one opening trades only once.
            Run("click Canvas/ExchangeGold/Exchange", "click Canvas/ExchangeGold/Exchange");
            Assert.Equal(diamonds - price[i], Diamonds);
            Assert.InRange(Player.gold - gold, golds[i], golds[i] + 1);
            Run("wait 0.3");
        }
        for (int i = 0; i < 7; i++)
        {
            Run("click Canvas/Info/Exp/AddExp");
            int exp = Player.exp, diamonds = Diamonds;
            Run("click Canvas/ExchangeExp/Exchange", "click Canvas/ExchangeExp/Exchange");
            // The seventh exp trade is refused because 79 is below 80, leaving diamonds at 79 and
            // exp at 170.
            Assert.Equal(i < 6 ? (diamonds - price[i], exp + exps[i]) : (79, 170), (Diamonds, Player.exp));
            Run("wait 0.3");
        }
        Assert.Equal(79, PlayerPrefs.GetInt("Diamond"));
        NoExceptions();
    }
}
