/*
 * Builds the battle HUD panels onto an existing canvas and wires their buttons to the components
 * it adds. Build first creates the tutorial notices and hooks notice calls onto buttons already on
 * the canvas. It then hands off to Turrets, Upgrades and the Popup and Exchange pair, and adds the
 * speed and pause controls last. Hud, Panel, Card, Popup and Exchange are small builders that the
 * larger steps reuse. The top bar buttons share one row and differ only by their x position, and
 * each click runs the calls given to On in the order listed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>The battle scene's panels: turrets, upgrades, exchange, speed, pause, notices.</summary>
public static class BattlePanels
{
    /// <summary>
    /// Expects player.info, gm.hireButtons and gm.turretPrefabs to be filled in already, since the
    /// steps below read all three.
    /// </summary>
    public static void Build(GameManager gm, BaseManager player, BaseManager bot, Transform canvas)
    {
        var tn = Obj("Notices", canvas).AddComponent<TutorialNotice>();
        // Each notice is a hidden label under the notice root carrying a Notice component; the
        // TutorialNotice fields hold that GameObject, not the label.
        GameObject N(string name, string text) => Hidden(Label(name, tn.transform, text).gameObject.AddComponent<Notice>().gameObject);
        tn.skillNotice = N("Skill", "Tap the skill to strike the enemy");
        tn.upgradeAgeNotice = N("UpgradeAge", "With 122 exp, advance to the next age");
        tn.gamespeedNotice = N("GameSpeed", "Tap again for 1.5x, 2x or normal speed");
        tn.infoNotice = N("Info", "Each unit's stats");
        tn.turretNotice = N("Turret", "Buy a slot, then build a turret on it");
        tn.unitsNotice = N("Units", "Hire units here with gold");
        tn.trainingNotice = N("Training", "Units train one at a time, then march");
        var info = player.info;
        On(info.skillBtn, Call(tn, "NoticeSkill"));
        On(info.upgradeBtn, Call(tn, "NoticeUpgradeAge"));
        foreach (var h in gm.hireButtons) On(h.GetComponent<Button>(), Call(tn, "NoticeTraining"));
        // Scans the existing buttons, inactive ones included, so the Go button on the hidden Ready
        // panel is found. Buttons are matched by the method names their clicks already call, which
        // links the scene's Go and Details buttons to their notices. The names are copied with
        // ToList before On adds to the same button. Buttons built after this point, such as the
        // turret and upgrade ones, are not scanned.
        foreach (var b in canvas.GetComponentsInChildren<Button>(true))
            foreach (var m in b.onClick.persistentCalls.Select(c => c.method).ToList())
                if (m == "Ready") On(b, Call(tn, "NoticeUnits"));
                else if (m == "OpenSoldierDetail") On(b, Call(tn, "NoticeInfo"));

        Turrets(gm, player, canvas, tn);
        Upgrades(player, canvas);
        var g = Popup("ExchangeGold", canvas, info.addGoldBtn).AddComponent<ExchangeForGoldPanel>();
        (g.panel, g.contentText) = (g.gameObject, Exchange(g));
        var e = Popup("ExchangeExp", canvas, info.addExpBtn).AddComponent<ExchangeForExp>();
        (e.panel, e.contentText) = (e.gameObject, Exchange(e));

        var speedBtn = Hud("Speed", canvas, 4);
        var speed = speedBtn.gameObject.AddComponent<ChangeGameSpeed>();
        (speed.spr1, speed.spr2) = (Blank("x1"), Blank("x2"));
        (speed.img1, speed.img2) = (Img("Arrow1", speedBtn.transform), Img("Arrow2", speedBtn.transform));
        // Both arrow images start on the first sprite.
        speed.img1.sprite = speed.img2.sprite = speed.spr1;
        // One click runs ChangeSpeed first and then the speed notice.
        On(speedBtn, Call(speed, "ChangeSpeed"), Call(tn, "NoticeGameSpeed"));
        // The settings panel starts hidden, and its 70% black image is later handed to ClosePanel.
        var panel = Hidden(Obj("Settings", canvas));
        panel.AddComponent<Image>().color = new Color(0, 0, 0, .7f);
        var gs = Hud("Pause", canvas, 6).gameObject.AddComponent<GameSetting>();
        gs.gamesettingpanel = panel;
        var resume = Btn("Resume", panel.transform);
        var cp = resume.gameObject.AddComponent<ClosePanel>();
        (cp.panelToClose, cp.image) = (panel, panel.GetComponent<Image>());
        // Resume runs UnPause before Close, so the game is unpaused as the panel shuts.
        On(resume, Call(gs, "UnPause"), Call(cp, "Close"));
        Btn("PlayAgain", panel.transform, Call(gs, "PlayAgain"));
        Btn("MainMenu", panel.transform, Call(gs, "MainMenu"));
    }

    /// <summary>A top bar button that scales on press and release (UIEffects).</summary>
    static Button Hud(string name, Transform canvas, float x)
    {
        var b = Btn(name, canvas);
        b.transform.localPosition = new Vector3(x, 4.5f, 0);
        var fx = b.gameObject.AddComponent<UIEffects>();
        // Both effect calls go on the click, push first and then release, and each is given the
        // button's own GameObject.
        On(b, Call(fx, "ButtonPushEffect", b.gameObject), Call(fx, "ButtonReleaseEffect", b.gameObject));
        return b;
    }

    /// <summary>A panel shut by CloseOrDestroy on its Close button (with the turret manager, closing its menu too).</summary>
    static GameObject Panel(string name, Transform canvas, TurretsManager tm = null)
    {
        var p = Hidden(Obj(name, canvas));
        // With adds CloseOrDestroy to the Close button and wires its doit; a null tm, as Upgrades
        // passes, leaves the turret menu out of the close.
        var cd = With<CloseOrDestroy>(Btn("Close", p.transform), "doit");
        (cd.panel, cd.tm) = (p, tm);
        return p;
    }

    static void Turrets(GameManager gm, BaseManager player, Transform canvas, TutorialNotice tn)
    {
        // The player's turret manager lives under the base and gets an empty AISlots array, since
        // its slots are the buyable TurretSlot ones built below.
        var tm = player.turretManager = Obj("Turrets", player.transform).AddComponent<TurretsManager>();
        (tm.bm, tm.AISlots) = (player, new AITurret[0]);
        tm.sprs = Enumerable.Range(0, 8).Select(i => Blank("Slot" + i)).ToArray();
        tm.shopSprs = Enumerable.Range(0, 6).Select(i => Blank("Shop" + i)).ToArray();
        // The four slots are priced in this order, stack upward by .8 and add 5 to the sorting
        // order per slot: the third slot (i 2) costs 3000, sits at y 2.8 and adds 10.
        tm.slots = new[] { 500, 1500, 3000, 6000 }.Select((cost, i) =>
        {
            var s = Obj("Slot" + (i + 1), tm.transform, .3f, 1.2f + .8f * i).AddComponent<TurretSlot>();
            (s.manager, s.cost, s.increaseOrderLayer) = (tm, cost, 5 * i);
            var img = s.gameObject.AddComponent<Image>();
            (img.sprite, img.color) = (tm.sprs[0], new Color(1, 1, 1, .3f));
            var frame = Img("Frame", s.transform);
            Img("Glow", frame.transform);
            s.myBtn = Btn("Btn", frame.transform);
            // The frame is hidden only after its glow and button have been built under it.
            Hidden(frame.gameObject);
            s.cross = Img("Cross", s.transform);
            Hidden(s.cross.gameObject).AddComponent<Animation>();
            return s;
        }).ToArray();

        var panel = Panel("TurretPanel", canvas, tm);
        tm.uibuy = Hidden(Obj("BuySlot", panel.transform)).AddComponent<UIBuyTurret>();
        Label("Cost", (tm.uibuy.buybtn = Btn("Buy", tm.uibuy.transform)).transform);
        tm.uibuyWeapon = Hidden(Obj("Weapons", panel.transform)).AddComponent<UIBuyWeapon>();
        // There is one weapon card per turret of the largest age. With two turrets per age from
        // the scene that makes two cards, and the default of 3 applies only when turretPrefabs is
        // empty. If turretPrefabs is still null, Select throws.
        int cards = gm.turretPrefabs.Select(a => a.turrets.Count).DefaultIfEmpty(3).Max();
        tm.uibuyWeapon.weaponsUI = Enumerable.Range(1, cards).Select(i => Card("Card" + i, tm.uibuyWeapon.transform, false)).ToArray();
        tm.uiSell = Card("Sell", panel.transform, true);
        var btn = Hud("TurretBtn", canvas, -6);
        var open = btn.gameObject.AddComponent<OpenTurretsPanels>();
        open.tm = tm;
        // The turret button activates the panel before calling Open, then shows the turret notice.
        On(btn, Call(panel, "SetActive", true), Call(open, "Open"), Call(tn, "NoticeTurret"));
    }

    static UIWeapon Card(string name, Transform parent, bool sell)
    {
        var w = Hidden(Obj(name, parent)).AddComponent<UIWeapon>();
        var t = w.transform;
        (w.icon, w.nameText) = (Img("Icon", t), Label("Name", t));
        // Only buy cards get a description text; sell cards leave descriptionText unset.
        if (!sell) w.descriptionText = Label("Description", t);
        (w.damageText, w.rangeText, w.fireRateText) = (Label("Damage", t), Label("Range", t), Label("FireRate", t));
        var b = Btn(sell ? "SellBtn" : "Buy", t);
        w.costText = Label("Cost", b.transform);
        // The same button is stored as sellBtn or as buyBtn, never as both.
        if (sell) w.sellBtn = b; else w.buyBtn = b;
        return w;
    }

    /// <summary>Tabs over one page per class (its two stats) and the income page.</summary>
    static void Upgrades(BaseManager player, Transform canvas)
    {
        var screen = Panel("Upgrades", canvas);
        var sp = screen.AddComponent<SwitchPanels>();
        var tabs = Obj("Tabs", screen.transform).transform;
        var pages = Obj("Pages", screen.transform).transform;
        (Transform, Transform) Tab(string name)
        {
            var b = Btn(name, tabs);
            On(b, Call(sp, "buttonClick", b));
            // The first tab starts non-interactable and only its page starts active, which marks
            // it as selected; every later tab is clickable and its page hidden. This relies on
            // sp.buttons and sp.panels already existing as lists.
            b.interactable = sp.buttons.Count > 0;
            sp.buttons.Add(b);
            var page = Obj(name, pages);
            page.SetActive(sp.panels.Count == 0);
            sp.panels.Add(page);
            return (b.transform, page.transform);
        }
        (Image, Image, Text, Text, Button, Text) Stat(Transform tab, Transform page, string name)
        {
            var s = Obj(name, page).transform;
            var b = Btn("Buy", s);
            Image Bar(string n, Transform t) { var i = Img(n, t, true); i.fillAmount = 0; return i; }
            // Each stat gets a small bar on its tab and a full bar on its page, both filled images
            // set to 0. The tab bar's name counts the tab's current children, so a tab's second
            // bar is numbered one higher than its first.
            return (Bar("Bar" + (tab.childCount + 1), tab), Bar("Fill", s), Label("Current", s), Label("Next", s), b, Label("Cost", b.transform));
        }
        string[] stats = { "Damage", "Armor", "Range", "ArmorPen" };
        for (int i = 0; i < 8; i++)
        {
            var sim = player.soldierClasses[i];
            // k holds the indexes of the class's enabled stats in d, a, r, aP order: the flags
            // from "dr" give {0, 2}, so Damage and Range.
            var k = new[] { sim.d, sim.a, sim.r, sim.aP }.Select((on, n) => on ? n : -1).Where(n => n >= 0).ToArray();
            var (tab, page) = Tab(sim.name);
            var up = page.gameObject.AddComponent<UpgradePanel>();
            (up.sc, up.sim) = (i < 6 ? (SoldierClass)i : i == 6 ? SoldierClass.turret : SoldierClass.boss, sim);
            (up.truongphai1, up.truongphai2) = ((UpgradePanel.Truongphai)k[0], (UpgradePanel.Truongphai)k[1]);
            (up.smallFill1, up.fill1, up.currentText, up.nextText, up.buildUpBtn, up.costText) = Stat(tab, page, stats[k[0]]);
            (up.smallFill2, up.fill2, up.currentText2, up.nextText2, up.buildUpBtn2, up.costText2) = Stat(tab, page, stats[k[1]]);
        }
        // Income is added after the eight class tabs, so it is the ninth tab and its page starts
        // hidden.
        var (itab, ipage) = Tab("Income");
        var ip = ipage.gameObject.AddComponent<IncomePanel>();
        (ip.smallFill, ip.fill, ip.currentText, ip.nextText, ip.upgradeBtn, ip.costText) = Stat(itab, ipage, "Gold");
        var btn = Hud("UpgradesBtn", canvas, -4);
        var op = btn.gameObject.AddComponent<OpenPanel>();
        op.panel = screen;
        On(btn, Call(op, "Open"));
    }

    /// <summary>A popup opened by the button: child 0 the backdrop with its ClosePanel, 1 the content text, 2 the exchange button.</summary>
    static GameObject Popup(string name, Transform canvas, Button opener)
    {
        var p = Hidden(Obj(name, canvas));
        // Closer makes child 0, and its button image is tinted 70% black to act as the backdrop.
        Closer(p.transform, "Close").GetComponent<Button>().image.color = new Color(0, 0, 0, .7f);
        Label("Content", p.transform);
        Btn("Exchange", p.transform);
        // The opener only activates the popup; closing is left to the backdrop.
        On(opener, Call(p, "SetActive", true));
        return p;
    }

    static Text Exchange(MonoBehaviour panel)
    {
        // Relies on Popup's child order: child 1 is the content label and child 2 the exchange
        // button.
        On(panel.transform.GetChild(2).GetComponent<Button>(), Call(panel, "Exchange"));
        return panel.transform.GetChild(1).GetComponent<Text>();
    }
}
