/*
 * Assembles the whole battle scene in code: camera, road, backgrounds, both bases, the HUD canvas,
 * end-game and loading screens, and the prefabs the game spawns. Build runs top to bottom, and the
 * order matters. Prefabs must fill BattleUnits' shared dictionary and icons before Base, Unit,
 * Turret and Skill use them, and the turret prefabs must exist before BattlePanels.Build reads
 * gm.turretPrefabs. Base builds each side from the ClassData table, and the GameManager holds
 * references to most of what is made here. A few buttons are wired only at the end, once
 * BattlePanels has created the GameSetting they call.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;
using static BattleUnits;

/// <summary>Build index 1: the battle scene, as its scene file and prefabs would hold them.</summary>
public static class BattleScene
{
    // cost, exp and the two upgradable stats of each class: dausi .. fly, turret, boss
    static readonly (int cost, int exp, string ups)[] ClassData =
        { (60, 4, "da"), (80, 5, "dr"), (110, 6, "ap"), (140, 7, "dr"), (250, 10, "da"), (220, 9, "dp"), (0, 0, "dr"), (600, 15, "da") };

    /// <summary>
    /// Calls make once for each index from 0 to n-1, in order, so element i is make(i).
    /// </summary>
    static T[] Many<T>(int n, Func<int, T> make) => Enumerable.Range(0, n).Select(make).ToArray();
    /// <summary>
    /// Takes either a GameObject or a Component as parent; any other Object fails the cast.
    /// </summary>
    static Text Txt(string name, UnityEngine.Object parent, string text = "") =>
        Label(name, parent is GameObject g ? g.transform : ((Component)parent).transform, text);

    public static void Build()
    {
        var cam = Obj("Main Camera");
        // Placed at z -10 and tagged MainCamera so that Camera.main finds it.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SwipeCamera>();
        cam.AddComponent<FPSDisplay>();
        cam.AddComponent<FPSComponent>();
        // The road is a 40-wide, 1-high collider at y -2.5 on layer 10, and its body has no
        // gravity.
        var road = Obj("Road", null, 0, -2.5f);
        road.layer = 10;
        road.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
        road.AddComponent<Rigidbody2D>().gravityScale = 0;
        var bgRoot = Obj("Backgrounds");
        // The eight hidden backgrounds share a parallax of .5 and are handed to both bases.
        var bgs = Many(8, i =>
        {
            var bg = Hidden(Obj("Bg" + i, bgRoot.transform)).AddComponent<BackgroundController>();
            bg.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("bg");
            bg.parallax = .5f;
            return bg;
        });
        // Must run before Base, because the computer's turret manager takes Icons(), which stays
        // null until Prefabs fills it.
        Prefabs();
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.plane = Obj("Plane", null, 0, -2).transform;
        // The computer's base first: the player's TurretsManager, awoken last, holds TurretsManager.Instance.
        var bot = Base("BotBase", true, bgs);
        var player = Base("PlayerBase", false, bgs);
        // The player is index 0 in gm.bases and the computer is index 1.
        gm.bases = new[] { player, bot };
        var canvas = Canvas("Canvas").transform;
        canvas.gameObject.AddComponent<CurrentUI>();
        canvas.gameObject.AddComponent<AlertCenter>();

        // Only the player's BaseInfo gets the full set of bars, texts and buttons; the computer's
        // gets a health bar alone.
        var info = player.info = Obj("Info", canvas).AddComponent<BaseInfo>();
        info.healthBar = Img("Health", info.transform, true);
        info.expBar = Img("Exp", info.transform, true);
        var gold = Img("Gold", info.transform);
        gold.transform.localPosition = new Vector3(-7, 4.5f, 0);
        info.goldText = Txt("Text", gold);
        info.goldPos = gold.transform;
        info.addGoldBtn = Btn("AddGold", gold.transform);
        info.populationText = Txt("Text", Img("Population", info.transform));
        var diamonds = Img("Diamonds", info.transform);
        info.diamondText = Txt("Text", diamonds);
        info.addExpBtn = Btn("AddExp", info.expBar.transform);
        // The skill button calls UseSkill on the player's base.
        info.skillBtn = Btn("Skill", info.transform, Call(player, "UseSkill"));
        info.skillStone = Img("Stone", info.skillBtn.transform);
        info.skillFill = Img("Fill", info.skillBtn.transform, true);
        info.upgradeBtn = Btn("Upgrade", info.transform);
        info.upgradeBtn.gameObject.AddComponent<Animation>();
        info.ageStone = Img("Stone", info.upgradeBtn.transform);
        bot.info = Obj("BotInfo", canvas).AddComponent<BaseInfo>();
        bot.info.healthBar = Img("Health", bot.info.transform, true);

        var bar = Obj("HireBar", canvas, 0, -4);
        // Seven hire buttons, one per class in Classes order, all tied to the player's base and
        // all sharing the one icon array.
        gm.hireButtons = Many(7, i =>
        {
            var b = With<HireSoldierButton>(Btn(Classes[i], bar.transform), "hire");
            (b.soldierClass, b.baseManager, b.icons, b.fillImg, b.lockImg) = ((SoldierClass)i, player, Icons(), Img("Fill", b.transform, true), Img("Lock", b.transform));
            (b.fillImg.fillAmount, b.hireText, b.costText) = (0, Txt("Hired", b), Txt("Cost", b));
            return b;
        });
        var unlock = Obj("Unlock", bar.transform);
        gm.uiunlockbtn = unlock.AddComponent<UIUnLockTrainingBtn>();
        gm.uiunlockbtn.purchaseBtn = Btn("Buy", unlock.transform);
        Txt("Cost", gm.uiunlockbtn.purchaseBtn);
        // The Close button only deactivates the unlock panel, which is built visible and hidden
        // after its children.
        Btn("Close", unlock.transform, Call(unlock, "SetActive", false));
        Hidden(unlock);
        var details = Obj("Details", canvas);
        var contents = Obj("Contents", details.transform);
        gm.contents = Many(7, i =>
        {
            var c = Obj(Classes[i], contents.transform).AddComponent<SoldierContents>();
            (c.avatarImg, c.truongPhaiImg) = (Img("Avatar", c.transform), Img("Class", c.transform));
            (c.costText, c.populationText, c.damageText, c.attackSpeedText) = (Txt("Cost", c), Txt("Population", c), Txt("Damage", c), Txt("AttackSpeed", c));
            (c.healthText, c.movementSpeedText, c.trainingTimeText, c.rangeText) = (Txt("Health", c), Txt("Speed", c), Txt("Training", c), Txt("Range", c));
            return c;
        });
        Btn("Close", details.transform, Call(details, "SetActive", false));
        Hidden(details);
        // BattlePanels later finds this button by its OpenSoldierDetail call and adds the info
        // notice to it.
        Btn("Details", bar.transform, Call(gm, "OpenSoldierDetail"));
        gm.uiunlockGeneral = Hidden(Obj("UnlockGeneral", canvas));
        Txt("Text", gm.uiunlockGeneral, "Conquer this age's general to hire him");
        Btn("Close", gm.uiunlockGeneral.transform, Call(gm.uiunlockGeneral, "SetActive", false));

        gm.readPanel = Hidden(Obj("Ready", canvas));
        // Go calls Ready before hiding its panel, and BattlePanels matches this Ready call to
        // attach the units notice.
        Btn("Go", gm.readPanel.transform, Call(gm, "Ready"), Call(gm.readPanel, "SetActive", false));
        gm.tm = Hidden(Obj("TodayMission", canvas)).AddComponent<TodayMission>();
        gm.tm.missionText = Txt("Mission", gm.tm);
        gm.tm.progressionText = Txt("Progress", gm.tm);
        gm.warningImg = Img("Warning", canvas);
        // Red with zero alpha, so the warning starts invisible.
        gm.warningImg.color = new Color(1, 0, 0, 0);
        var watch = Hidden(Obj("WatchAd", canvas));
        var ad = watch.AddComponent<WatchAnAd>();
        Txt("Text", watch, "Watch a video to open the gift?");
        // Both choices call WatchAnAd first and then hide the panel.
        Btn("Watch", watch.transform, Call(ad, "watch"), Call(watch, "SetActive", false));
        Btn("Refuse", watch.transform, Call(ad, "refuse"), Call(watch, "SetActive", false));
        gm.watchVideoPanel = watch;

        var end = Obj("EndGame", canvas);
        var egp = gm.endGamePanel = end.AddComponent<EndGamePanel>();
        // Each banner is a hidden image holding a hidden Bonus button and a hidden caption with
        // the banner's own name.
        GameObject Banner(string name)
        {
            var b = Img(name, end.transform).gameObject;
            Hidden(Btn("Bonus", b.transform, Call(egp, "OpenBonus")));
            Hidden(Txt("Text", b, name));
            return Hidden(b);
        }
        egp.victoryImg = Banner("Victory");
        egp.defeatImg = Banner("Defeat");
        var ch = egp.chest = Hidden(Obj("Chest", end.transform));
        var chest = ch.AddComponent<Chest>();
        ch.AddComponent<AudioSource>();
        chest.openchestClip = Sound("chest");
        // The closed chest is a button that calls OpenChest. The opened one is a hidden button
        // with its image off that calls OpenUnlockGeneral.
        var closed = Btn("Closed", ch.transform, Call(chest, "OpenChest"));
        Txt("Tap", closed, "Tap to open");
        chest.chest1 = closed.gameObject;
        var open = Btn("Opened", ch.transform, Call(chest, "OpenUnlockGeneral"));
        open.image.enabled = false;
        chest.chest2 = Hidden(open.gameObject);
        Img("Light", open.transform);
        Img("Diamond", open.transform);
        var reward = Obj("Reward", open.transform);
        reward.AddComponent<CanvasGroup>();
        var hint = Txt("Hint", open);
        var x2 = Btn("X2", open.transform);
        var dre = With<DoubleRewardEffect>(x2, "x2");
        x2.gameObject.AddComponent<Animator>();
        (dre.disableGO, dre.contentText, dre.contentText2, dre.egp) = (x2.gameObject, Txt("Text", reward), hint, egp);
        Txt("Title", ch, "Reward");
        var general = Hidden(Obj("General", ch.transform));
        Img("Image", general.transform);
        Txt("Text", general, "New general unlocked!");
        var menuBtn = Btn("MainMenu", ch.transform);
        var againBtn = Btn("PlayAgain", ch.transform);
        // The menu and replay buttons start hidden and get their clicks only at the end of Build,
        // once GameSetting exists.
        Hidden(menuBtn);
        Hidden(againBtn);
        Hidden(end);

        var loading = Obj("Loading", canvas).AddComponent<LoadingScene>();
        loading.bg = Img("Bg", loading.transform);
        // The slider starts hidden, and loader points at that same GameObject.
        loading.slider = Hidden(Obj("Slider", loading.transform)).AddComponent<Slider>();
        loading.loader = loading.slider.gameObject;
        loading.progessText = Txt("Progress", loading.slider);

        var crate = Prefab("Crate");
        var gift = gm.hopqua = crate.AddComponent<QuaTangTuNhaSanSuat>();
        crate.AddComponent<Rigidbody2D>();
        var box = crate.AddComponent<BoxCollider2D>();
        (box.isTrigger, box.enabled, box.size, box.offset) = (true, false, new Vector2(.6f, .6f), new Vector2(0, .3f));
        crate.AddComponent<AudioSource>().clip = Sound("open");
        var cc = Obj("Canvas", crate.transform).transform;
        gift.chuaMo = Img("Closed", cc).gameObject;
        gift.daMo = Hidden(Img("Open", cc).gameObject);
        // The crate's button gets an OpenPanel wired to Open, plus a call to NhanQuaNhanh.
        With<OpenPanel>(Btn("Button", cc), "Open", Call(gift, "NhanQuaNhanh"));
        gift.Gold = Prefab("Coin");
        gift.Gold.AddComponent<SpriteRenderer>();

        var dmg = Prefab("DamageText");
        gm.damagedText = dmg.AddComponent<DamagedText>();
        gm.damagedText.text = dmg.AddComponent<Text>();
        dmg.AddComponent<FadeText>();
        dmg.AddComponent<Rigidbody2D>();
        gm.bloodEffect = Fx("Blood");
        // Icons() returns one shared array, so generalSprs, skillIconSprs, the hire buttons' icons
        // and the computer's turret sprites are all the same array object.
        gm.generalSprs = Icons();
        gm.skillIconSprs = Icons();
        // units[c][a] is the class c unit of age a, and the seven rows go to the prefab arrays in
        // Classes order.
        var units = Many(7, c => Many(8, a => Unit(c, a)));
        (gm.dausiPrefabs, gm.xathuPrefabs, gm.xuyengiapPrefabs, gm.phuthuyPrefabs) = (units[0], units[1], units[2], units[3]);
        (gm.tankPrefabs, gm.flyPrefabs, gm.bossPrefabs) = (units[4], units[5], units[6]);
        // The nested initializer adds the gun and the cannon to the list each TurretsOfAge already
        // holds, so TurretsOfAge must create that list itself.
        gm.turretPrefabs = Many(8, a => new TurretsOfAge { turrets = { Turret(a, 0), Turret(a, 1) } }).ToList();
        foreach (var bm in gm.bases)
            foreach (var s in bm.skills) Skill(s, s.transform.GetSiblingIndex());

        BattlePanels.Build(gm, player, bot, canvas);
        // The true flag searches inactive objects as well; the GameSetting found is the one
        // BattlePanels put on the Pause button.
        var setting = canvas.GetComponentInChildren<GameSetting>(true);
        On(menuBtn, Call(setting, "MainMenu"));
        On(againBtn, Call(setting, "PlayAgain"));
    }

    /// <summary>A base: health, body, skins, spawn point, class upgrades, skills; the computer's turret slots.</summary>
    static BaseManager Base(string name, bool ai, BackgroundController[] bgs)
    {
        // dir is 1 for the player and -1 for the computer, and it mirrors the base's x position,
        // spawn point and skill direction.
        int dir = ai ? -1 : 1;
        // The player sits at x -9.2 and the computer at 9.2.
        var go = Obj(name, null, -9.2f * dir, -2);
        go.layer = ai ? 9 : 8;
        var bm = go.AddComponent<BaseManager>();
        (bm.AI, bm.layer, bm.direction, bm.startHealth, bm.bgs) = (ai, ai ? "Bot" : "Player", dir, 1500, bgs);
        go.AddComponent<Health>();
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        var col = go.AddComponent<BoxCollider2D>();
        (col.size, col.offset) = (new Vector2(1.6f, 3.5f), new Vector2(0, 1.75f));
        var skins = Obj("Skins", go.transform, 0, 1.5f).transform;
        bm.baseSkins = Many(8, i => Obj("Skin" + i, skins));
        // Only the first of the eight skins starts active.
        foreach (var s in bm.baseSkins.Skip(1)) s.SetActive(false);
        // The spawn point is .6 in front of the base: x .6 for the player and -.6 for the
        // computer.
        bm.spawnPoint = Obj("Spawn", go.transform, .6f * dir, 0).transform;
        var classes = Obj("Classes", go.transform).transform;
        bm.soldierClasses = Many(8, i =>
        {
            // Indexes 0 to 5 take their own class names, index 6 is named Turret, and index 7
            // takes Classes[6], so the boss comes last.
            var m = Obj(i == 6 ? "Turret" : Classes[i < 6 ? i : 6], classes).AddComponent<SoldierIndexsManager>();
            var (cost, exp, ups) = ClassData[i];
            (m.goldCost, m.exp, m.d, m.a, m.r, m.aP) = (cost, exp, ups.Contains('d'), ups.Contains('a'), ups.Contains('r'), ups.Contains('p'));
            return m;
        });
        var skills = Obj("Skills", go.transform).transform;
        bm.skills = Many(8, i =>
        {
            var s = Obj("Skill" + i, skills).AddComponent<Skill>();
            (s.enemyLayer, s.direction) = (ai ? "Player" : "Bot", dir);
            return s;
        });
        // The player's turret manager is built in BattlePanels, so only the computer's is made
        // here.
        if (!ai) return bm;
        var tm = bm.AITurretsManager = Obj("Turrets", go.transform).AddComponent<TurretsManager>();
        (tm.bm, tm.slots, tm.sprs, tm.shopSprs) = (bm, new TurretSlot[0], Icons(), Icons());
        tm.AISlots = Many(4, i =>
        {
            // Four AITurret slots stack at y 2, 2.6, 3.2 and 3.8, and each raises its order by its
            // index.
            var slot = Obj("Slot" + i, tm.transform, 0, 2 + .6f * i).AddComponent<AITurret>();
            slot.gameObject.AddComponent<Image>().sprite = Blank("slot");
            (slot.manager, slot.increaseOrderLayer) = (tm, i);
            return slot;
        });
        return bm;
    }
}
