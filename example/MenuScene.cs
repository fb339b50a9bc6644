/*
 * Builds the menu scene's object tree in code and links its references and persistent button
 * calls. It makes a GameController with its audio, ad and purchase helpers, and a menu canvas
 * whose MainMenu moves between numbered pages through Open/Close calls. The canvas also holds the
 * generals panel with eight rival cards, the daily bonus, the store and the pop-ups, and a
 * separate loading canvas follows it. Build only creates and wires objects; nothing runs until the
 * components receive their messages. A reference can only be set once its target exists, so
 * objects that others point at are built first.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>Build index 0: the menu scene, as its scene file would hold it.</summary>
public static class MenuScene
{
    /// <summary>
    /// Cost of each general card by age index 0 to 7, so General1 costs 10 and General8 costs 200.
    /// The card loop reads one entry per age, so this array must keep eight entries.
    /// </summary>
    static readonly int[] generalCosts = { 10, 20, 40, 60, 90, 120, 160, 200 };
    /// <summary>
    /// Store packs as (price, diamonds), one Pack button per entry. For example, Pack1 sells 60 for
    /// 0.99 and Pack5 sells 2500 for 29.99.
    /// </summary>
    static readonly (float cost, int reward)[] packs = { (0.99f, 60), (2.99f, 200), (4.99f, 350), (9.99f, 750), (29.99f, 2500) };
    /// <summary>
    /// Label name and text of each tutorial hint, in the order tuto1, tuto1b, tuto2, tuto2b take
    /// them below.
    /// </summary>
    static readonly (string name, string text)[] hints =
        { ("Hint1", "Play a classic battle"), ("Hint1b", "Now fight a general"), ("Hint2", "Choose a difficulty"), ("Hint2b", "Pick a rival and go to war") };

    public static void Build()
    {
        // Kept across scenes.
        var gcGo = Obj("GameController");
        var gc = gcGo.AddComponent<GameController>();
        // gc.dm must be set here, before the ruby icon is assigned to it a few lines down.
        gc.dm = gcGo.AddComponent<DailyMission>();
        gcGo.AddComponent<AudioSource>();
        gcGo.AddComponent<Ranking>();
        gc.click = Sound("click");
        gc.diamondPrefab = Icon("Diamond");
        gc.dm.rubyIcon = Icon("RubyIcon");

        var sm = Obj("SoundManager").AddComponent<SoundManager>();
        sm.musicSource = sm.gameObject.AddComponent<AudioSource>();
        sm.jingleSource = sm.gameObject.AddComponent<AudioSource>();
        sm.effectSource = sm.gameObject.AddComponent<AudioSource>();
        // One background track per age, age0 to age7, matching the eight ages of the generals
        // cards.
        sm.bgMusics = Enumerable.Range(0, 8).Select(i => Sound("age" + i)).ToArray();
        (sm.readyMusic, sm.winMusic, sm.loseMusic) = (Sound("ready"), Sound("win"), Sound("lose"));
        Obj("AdManager").AddComponent<AdManager>();
        Obj("ShowAdmob").AddComponent<ShowAdmob>();
        Obj("PurchaseInappHandler").AddComponent<PurchaseInappHandler>();
        var ads = Obj("PELSAREXGlobal").AddComponent<PELSAREXGlobal>();
        // When ADS_URL is unset, url_ads becomes an empty string rather than null.
        ads.url_ads = Environment.GetEnvironmentVariable("ADS_URL") ?? "";
        var promo = ads.iconlogoqagame = Obj("Promo", ads.transform);
        promo.AddComponent<Animator>();
        var tap = promo.AddComponent<UIButton>();
        // Tapping the promo calls calldownlinkgamemyad on the PELSAREXGlobal component created
        // just above.
        tap.onClick.AddPersistentListener(ads, "calldownlinkgamemyad");
        // One blank sprite serves both as the promo image and as the button's normal sprite.
        promo.AddComponent<UI2DSprite>().sprite2D = tap.normalSprite2D = Blank("Promo");
        Obj("Name", promo.transform).AddComponent<UILabel>();
        Obj("Text", promo.transform).AddComponent<UILabel>();

        var cam = Obj("Main Camera");
        // The MainCamera tag is what Camera.main looks for.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        // The menu canvas.
        var canvas = Canvas("Canvas");
        var c = canvas.transform;
        var menu = canvas.AddComponent<MainMenu>();
        var tuto = canvas.AddComponent<Tutorials>();
        canvas.AddComponent<LanguageManager>();
        menu.bgclip = Sound("menu");

        menu.logo = Hidden(Img("Logo", c));
        // The menu pages are numbered by the Close/Open pairs. Page 0 holds Play, and Play leads
        // to page 1 with the Classic and General choice. Classic then leads to page 2 and General
        // to page 3.
        menu.playbtn = Hidden(Btn("Play", c, Call(menu, "Close0"), Call(menu, "Open1")));
        var bar = (menu.googlebtns = Hidden(Obj("Buttons", c))).transform;
        Btn("Rate", bar, Call(menu, "callrate"));
        Btn("Ranks", bar, Call(menu, "callranks"));
        var rateUs = With<OpenPanel>(Btn("RateUs", bar), "Open");
        var snm = menu.snmSetting = With<SoundAndMusicSetting>(Btn("Sound", bar), "Click");
        snm.musicToggle = Tog("Music", snm.transform);
        snm.soundToggle = Tog("Effects", snm.transform);
        menu.exitBtn = Hidden(Btn("Exit", c, Call(menu, "OpenExitPanel")));
        // gc.back holds the exit button's Button, the one that opens the exit panel.
        gc.back = menu.exitBtn.GetComponent<Button>();

        var classic = With<ChooseGameMode>(Btn("Classic", c), "choose", Call(menu, "Close1"), Call(menu, "Open2"));
        var general = With<ChooseGameMode>(Btn("General", c), "choose", Call(menu, "Close1"), Call(menu, "Open3"));
        // Only the general card sets a mode; the classic card keeps ChooseGameMode's default.
        general.mode = GameMode.Generals;
        menu.classic = Hidden(classic);
        menu.general = Hidden(general);
        // Each back button closes one page and opens the one before it. Back1 leads to page 0,
        // while Back2 and Back3 both lead to page 1.
        GameObject Back(string name, string close, string open) =>
            Hidden(With<BackBtn_MainUI>(Btn(name, c, Call(menu, close), Call(menu, open)), null));
        menu.back1 = Back("Back1", "Close1", "Open0");
        menu.back2 = Back("Back2", "Close2", "Open1");
        menu.back3 = Back("Back3", "Close3", "Open1");
        // Builds difficulty button d (0 Easy to 3 Insane). A click runs chooseDifficulty, marks
        // tutorial step 0 done and asks the GameController for scene 1.
        GameObject Level(string name, int d)
        {
            var b = Btn(name, c);
            With<ChooseDifficulty>(b, "chooseDifficulty", Call(tuto, "Done", 0), Call(gc, "ChangeScene", 1)).difficulty = d;
            return Hidden(b);
        }
        (menu.easy, menu.normal, menu.hard, menu.insane) = (Level("Easy", 0), Level("Normal", 1), Level("Hard", 2), Level("Insane", 3));
        // hint[i] follows the order of the hints array. Each tutorial field therefore gets a
        // one-element array holding its own label.
        var hint = hints.Select(h => Hidden(Label(h.name, c, h.text))).ToArray();
        (menu.tuto1, menu.tuto1b, menu.tuto2, menu.tuto2b) = (new[] { hint[0] }, new[] { hint[1] }, new[] { hint[2] }, new[] { hint[3] });

        // Generals: the rival cards, the info block with its war button, the sale badge and quick conquer.
        var gens = (menu.generals = Hidden(Obj("Generals", c))).transform;
        var cards = Obj("Cards", gens).transform;
        var info = Obj("GeneralInfo", gens).transform;
        Img("Portrait", info);
        var infoBody = Obj("Info", info).transform;
        // The War button starts non-interactable. Like the difficulty buttons it changes to scene
        // 1, but it marks tutorial step 1 done.
        Btn("War", infoBody, Call(tuto, "Done", 1), Call(gc, "ChangeScene", 1)).interactable = false;
        Label("Name", infoBody);
        Label("Text", infoBody);
        var gp = menu.gp = (menu.generalScript = Hidden(Obj("GeneralScript", c))).AddComponent<GeneralsPanel>();
        gp.saleText = Label("Text", Hidden(Img("Sale", gens)).transform);
        gp.quickButton = Btn("Quick", gens);
        gp.quickButton.gameObject.SetActive(false);
        (gp.rivalPrs, gp.conqueredSpr) = (Blank("rival"), Blank("conquered"));
        // gp.generals is indexed by age, one card per age 0 to 7.
        gp.generals = new ChooseGeneral[8];
        for (int age = 0; age < 8; age++)
        {
            var b = Btn("General" + (age + 1), cards);
            b.interactable = false;
            var g = gp.generals[age] = With<ChooseGeneral>(b, "ChooseBoss");
            // Each card passes its own ChooseGeneral to ChoseGeneral, so the panel is told which
            // rival was picked.
            b.onClick.AddPersistentListener(gp, "ChoseGeneral", g);
            (g.age, g.cost, g.generalInfo) = (age, generalCosts[age], info);
            g.generalName = "General " + (age + 1);
            g.info = "Rival of age " + (age + 1) + ": defeat him to win him over.";
            g.conqueredInfo = "General " + (age + 1) + " fights for you.";
            (g.lockImg, g.unlockedImg, g.arrowImg) = (Img("Lock", b.transform), Img("Unlocked", b.transform), Img("Arrow", b.transform));
            // The arrow starts hidden on every card.
            g.arrowImg.enabled = false;
            g.unlock = Img("Unlock", b.transform).gameObject;
            Label("Text", g.unlock.transform, "Rival");
        }

        var counter = Hidden(Img("Diamonds", c));
        // GameController and MainMenu hold the same diamond label, not two copies.
        gc.diamondText = menu.diamondText = Label("Text", counter.transform);
        Btn("Store", counter.transform, Call(menu, "OpenStore"));
        var mission = Hidden(Img("Mission", c)).AddComponent<TodayMission>();
        gc.tm = menu.tm = mission;
        mission.missionText = Label("Text", mission.transform);
        // The mission's progress label is the same object the GameController holds as
        // progressText.
        gc.progressText = mission.progressionText = Label("Progress", mission.transform);

        // Daily bonus: child 1 is the panel of seven day cards (amount, icon, earned mark) and the claim button.
        var bonus = Obj("DailyBonus", c).AddComponent<DailyBonus>();
        Img("Dim", bonus.transform);
        var days = Hidden(Obj("Panel", bonus.transform)).transform;
        (bonus.earedSpr, bonus.waitingSpr) = (Blank("earned"), Blank("waiting"));
        // Builds seven day cards, Day1 to Day7, each with the children Box (holding Amount), Icon
        // and a hidden Earned mark. Each returns its CanvasGroup, so bonus.days[0] belongs to
        // Day1.
        bonus.days = Enumerable.Range(1, 7).Select(i =>
        {
            var day = Obj("Day" + i, days);
            Label("Amount", Img("Box", day.transform).transform);
            Img("Icon", day.transform);
            Hidden(Img("Earned", day.transform));
            return day.AddComponent<CanvasGroup>();
        }).ToArray();
        // The claim button is added to the panel after the seven days.
        bonus.claimBtn = Btn("Claim", days, Call(bonus, "EarnReward"));
        // Left active, unlike most objects built here.
        menu.raycastPrevent = Img("RaycastPrevent", c).gameObject;

        // Pop-up panels.
        var store = (menu.store = Hidden(Img("StorePanel", c))).transform;
        // Pack i+1 takes its price and reward from packs[i]. Every pack's diamondUI is the diamond
        // counter's transform.
        for (int i = 0; i < packs.Length; i++)
        {
            var b = Btn("Pack" + (i + 1), store);
            var buy = With<BuyInStore>(b, "Buy");
            (buy.cost, buy.reward, buy.diamondUI) = (packs[i].cost, packs[i].reward, counter.transform);
            (buy.costText, buy.rewardText, buy.x2) = (Label("Cost", b.transform), Label("Reward", b.transform), Img("X2", b.transform).gameObject);
        }
        Closer(store, "Close");

        var qc = Hidden(Img("QuickConquer", c)).AddComponent<QuickConquer>();
        (qc.contentText, qc.agreeBtn) = (Label("Text", qc.transform), Btn("Agree", qc.transform));
        (qc.close, qc.generalsPanel) = (Closer(qc.transform, "Close"), gp);
        // QuickConquer and GeneralsPanel reference each other through qc.generalsPanel and
        // gp.quickConquer. The quick button, inactive at start, opens the pop-up.
        gp.quickConquer = qc;
        gp.quickButton.onClick.AddPersistentListener(qc, "Open");

        var rating = Hidden(Img("RatingPanel", c));
        var rate = rating.AddComponent<Rating>();
        Label("Text", rating.transform, "Rate the game and get 20 diamonds!");
        var closeRating = Closer(rating.transform, "Close");
        // Rate, Later and Never each call the Rating method of the same name, and each also calls
        // Close on the panel's closer.
        foreach (var m in new[] { "Rate", "Later", "Never" }) Btn(m, rating.transform, Call(rate, m), Call(closeRating, "Close"));
        // The RateUs button in the menu bar opens this rating panel.
        rateUs.panel = rating;

        var exit = (menu.exitPanel = Hidden(Img("ExitPanel", c))).transform;
        Label("Text", exit, "Quit the game?");
        With<QuitGame>(Btn("Yes", exit), "Quit");
        Closer(exit, "No");

        // The loading screen: black cover, slider and percentage.
        var loading = Canvas("Loading").AddComponent<LoadingScene>();
        loading.bg = Img("Bg", loading.transform);
        loading.loader = Hidden(Obj("Slider", loading.transform));
        loading.slider = loading.loader.AddComponent<Slider>();
        loading.progessText = Label("Text", loading.loader.transform);
    }


    /// <summary>
    /// Makes a prefab carrying an Image whose sprite is a blank of the same name. It supplies the
    /// diamond and ruby icons that the controllers hold.
    /// </summary>
    static GameObject Icon(string name)
    {
        var go = Prefab(name);
        go.AddComponent<Image>().sprite = Blank(name);
        return go;
    }

    /// <summary>
    /// Puts a Toggle on its own image and passes it to Hidden. The toggle itself is returned.
    /// </summary>
    static Toggle Tog(string name, Transform parent)
    {
        var t = Img(name, parent).gameObject.AddComponent<Toggle>();
        Hidden(t);
        return t;
    }
}
