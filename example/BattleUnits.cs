/*
 * Builds the battle's prefab templates from data tables: per-class stats, per-class-per-age attack
 * styles and per-style weapon settings. Prefabs runs first and fills the shared pf dictionary and
 * icon array. Unit, Turret and Skill then look bullets and effects up in pf, so calling them
 * before Prefabs fails. Unit reads a class's Stats row and picks its style from Styles. It passes
 * that style to Arm, which finds it in Kinds and configures the Weapon. Stats that grow with age
 * are scaled linearly from the base row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;
using A = AttackType;

/// <summary>The battle's prefabs: units of seven classes in eight ages from one table, turrets, bullets, skills.</summary>
public static class BattleUnits
{
    /// <summary>
    /// The index into this array is the class number used by Stats, Styles, the SoldierClass casts
    /// and the scene's prefab arrays.
    /// </summary>
    public static readonly string[] Classes = { "Dausi", "Xathu", "Xuyengiap", "Phuthuy", "Tank", "Fly", "Boss" };
    // health, min and max damage, speed, armor, width, population, training time, attack period
    static readonly float[,] Stats = {
        { 60, 12, 15, .8f, 5, .8f, 1, 2, .8f }, { 45, 8, 11, .8f, 2, .8f, 1, 2.5f, 1.2f },
        { 110, 10, 13, .6f, 12, .9f, 1, 3, 1 }, { 50, 14, 18, .7f, 2, .8f, 1, 3.5f, 1.5f },
        { 200, 25, 35, .5f, 15, 1.4f, 2, 5, 2 }, { 90, 15, 20, 1, 6, 1, 2, 4.5f, 1.2f },
        { 500, 40, 55, .5f, 20, 1.6f, 3, 8, 1.5f } };
    // the attack style of each class in each age
    static readonly string[][] Styles = new[] {
        "melee melee poison melee spear melee poison area", "arrow arrow arrow gun gun arrow gun gun",
        "push spear push area spear push area spear", "fire freeze poison fire freeze laser fire laser",
        "shell shell flame volley shell flame volley shell", "dive dive bomb dive flame bomb laser bomb",
        "area area shell area flame volley area laser" }.Select(r => r.Split(' ')).ToArray();

    /// <summary>
    /// Maps style names to their projectile Bullet, and "boom" to the explosion GameObject; Arm
    /// reads entries with as Bullet, so a style with no entry gets no bullet.
    /// </summary>
    static Dictionary<string, Object> pf;
    static Sprite[] icons;

    public static GameObject Fx(string name, Transform parent = null)
    {
        // With a parent the effect becomes a child object; without one it becomes a standalone
        // prefab.
        var go = parent ? Obj(name, parent) : Prefab(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }

    static Bullet Shot(string name, bool gravity, float blast, float size = .3f)
    {
        var go = Prefab(name);
        var b = go.AddComponent<Bullet>();
        b.useGravity = gravity;
        // Any positive blast radius turns explosion on: 1.2 for shell, 1 for volley and bomb.
        b.explosion = blast > 0;
        b.explosionRadius = blast;
        // Reads pf["boom"], so Prefabs must register the explosion before any Shot.
        b.hieuUngPrefab = (pf["boom"] as GameObject).GetComponent<ParticleSystem>();
        go.AddComponent<Rigidbody2D>();
        var c = go.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        c.size = new Vector2(size, size);
        go.AddComponent<SpriteRenderer>();
        return b;
    }

    /// <summary>The shared prefabs the units, turrets and skills use.</summary>
    public static void Prefabs()
    {
        // A fresh dictionary on every call, so each build starts empty.
        pf = new Dictionary<string, Object>();
        // Eight icons made from the same blank; Icons() hands out this one array.
        icons = Enumerable.Range(0, 8).Select(i => Blank("icon")).ToArray();
        var boom = Fx("Boom");
        var ps = boom.GetComponent<ParticleSystem>();
        ps.collision.enabled = ps.velocityOverLifetime.enabled = true;
        boom.AddComponent<AudioSource>().clip = Sound("boom");
        pf["boom"] = boom;
        // Only styles with projectiles get an entry here, and the rest leave w.bullet null in Arm.
        pf["arrow"] = Shot("Arrow", true, 0);
        pf["gun"] = Shot("Shot", false, 0, .2f);
        pf["freeze"] = Shot("Ice", true, 0);
        pf["shell"] = Shot("Shell", true, 1.2f);
        pf["volley"] = Shot("Rocket", false, 1);
        pf["bomb"] = Shot("Bomb", true, 1);
        var fire = Fx("FireHazard");
        fire.AddComponent<Bullet>();
        fire.AddComponent<Rigidbody2D>().gravityScale = 0;
        // fire is stored as its Bullet component, while boom stays a GameObject.
        pf["fire"] = fire.GetComponent<Bullet>();
    }

    public static Soldier Unit(int c, int age)
    {
        float S(int i) => Stats[c, i];
        bool fly = c == 5;
        var root = Prefab(Classes[c] + age);
        // The template is deactivated straight away.
        root.SetActive(false);
        var s = root.AddComponent<Soldier>();
        root.AddComponent<Health>();
        root.AddComponent<Rigidbody2D>().gravityScale = 0;
        var col = root.AddComponent<BoxCollider2D>();
        // The collider is 1.25 times the class width: the tank's 1.4 gives 1.75.
        col.size = new Vector2(S(5) * 1.25f, 1.5f);
        // Fliers get a lower collider and a lower weapon.
        col.offset = new Vector2(0, fly ? .5f : .75f);
        var snd = root.AddComponent<SoldierSounds>();
        snd.source = root.AddComponent<AudioSource>();
        (snd.chanChamDat, snd.chet, snd.tanCong, snd.tanCongXa) = (Sound("step"), Sound("die"), Sound("hit"), Sound("shoot"));
        var body = Obj("Body", root.transform);
        body.AddComponent<SpriteRenderer>().sprite = Blank("body");
        var bar = Obj("HealthBar", root.transform, 0, 1.9f).AddComponent<HealthBar>();
        // The health bar starts fully transparent.
        bar.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        bar.fillImg = Img("Fill", bar.transform, true);
        var w = Obj("Weapon", body.transform, .5f, fly ? .3f : .9f).AddComponent<Weapon>();
        // The main weapon starts with no spawn points; Arm replaces them only for shell and
        // volley.
        w.spawns = new Transform[0];
        w.direction = new Vector2(1, .2f);
        string style = Styles[c][age];
        var (range, a, b, d) = Arm(style, w, root.transform);
        // Only the tank, class 4, gets a second weapon, so the check below clears spawns for the
        // tank alone.
        if (c == 4) s.weapon1 = Obj("Weapon2", body.transform, -.3f, .5f).AddComponent<Weapon>();
        if (s.weapon1) s.weapon1.spawns = new Transform[0];
        // lientuc is set when Arm gave the weapon a LineRenderer, which is for laser, and for
        // flame.
        snd.lientuc = w.laze || style == "flame";
        s.flyKiller = style == "arrow";
        (s.sildierClass, s.population, s.width, s.originTrainingTime, s.originMovementSpeed, s.originRange) = ((SoldierClass)c, (int)S(6), S(5), S(7), S(3), range);
        // Grow scales a stat linearly by age: a Dausi's health at age 3 is (int)(60 * (1 + .8 *
        // 3)) = 204, and a Boss's armor at age 7 is (int)(20 * 3.1) = 62.
        int Grow(int i, float rate) => (int)(S(i) * (1 + rate * age));
        (s.originHealth, s.originMinDamage, s.originMaxDamage, s.originArmor) = (Grow(0, .8f), Grow(1, .6f), Grow(2, .6f), Grow(4, .3f));
        // The attack period picks the label: Dausi's .8 is fast, Xathu's 1.2 normal and Phuthuy's
        // 1.5 slow.
        s.attackSpeed = S(8) < .9f ? "fast" : S(8) < 1.4f ? "normal" : "slow";
        (s.animator, s.weapon, s.healthBar) = (body.AddComponent<Animator>(), w, bar);
        body.AddComponent<AnimationCalls>().soldier = s;
        float p = S(8);
        // Attack variants 1 and 2 share the first attack, 3 gets the second and 5 the third. Each
        // is given the attack period p as its length and one event at time p calling Call with
        // that attack.
        foreach (var (v, t) in new[] { (1, a), (2, a), (3, b), (5, d) }) s.animator.AddClip("Attack", v, p, (p, "Call", t));
        // The walk clip is .5 long and has a WalkStep event at .5.
        s.animator.AddClip("Walk", 1, .5f, (.5f, "Call", A.WalkStep));
        return s;
    }

    // each style: range, force, and the attacks at Attack 1/2, 3 and 5 as letters in AttackType order (BSWNEPFDZA)
    static readonly string[] Kinds = { "melee .4 0 NNN", "push .4 0 NNN", "poison .5 0 PPP", "spear 1.2 0 EEE", "area .6 0 AAA",
        "arrow 4 9 NBS", "gun 4.5 12 NBB", "freeze 3.5 2.2 ZZZ", "fire 4 0 FFF", "laser 4.5 0 NNN", "shell 5 11 WBB", "volley 5 10 BBB",
        "flame 1.8 0 EEE", "dive 2.5 0 DDD", "bomb .8 2 BBB" };

    /// <summary>Sets up the weapon for a style; returns the range and the attacks for Attack 1/2, 3 and 5.</summary>
    static (float, A, A, A) Arm(string style, Weapon w, Transform root)
    {
        // First throws if the style has no Kinds entry, and the trailing space keeps one style
        // name from matching a longer one that begins the same way.
        var k = Kinds.First(k => k.StartsWith(style + " ")).Split(' ');
        // Parses with the invariant culture so that values like ".4" read the same under any
        // locale.
        float F(string v) => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        // A letter's position in the string is its AttackType value: in "arrow 4 9 NBS", N gives
        // 3, B gives 0 and S gives 1.
        A At(int i) => (A)"BSWNEPFDZA".IndexOf(k[3][i]);
        float force = F(k[2]);
        // Styles with no pf entry, or whose entry is not a Bullet, leave the bullet null, and
        // useGravity then stays false.
        w.bullet = pf.GetValueOrDefault(style) as Bullet;
        (w.useGravity, w.force, w.pushBack) = (w.bullet && w.bullet.useGravity, force, style is "push" or "area");
        // Effect also stores the new particle system as the weapon's effect.
        ParticleSystem Effect(string name) => w.effect = Fx(name, w.transform).GetComponent<ParticleSystem>();
        Transform Spawn(Transform p, float y, float angle = 0)
        {
            var t = Obj("Spawn", p, .3f, y).transform;
            t.localEulerAngles = new Vector3(0, 0, angle);
            return t;
        }
        if (style == "melee") w.flare = Fx("Flare", Obj("Slash", root).transform).GetComponent<ParticleSystem>();
        if (style == "poison") Effect("Poison");
        if (style == "area") w.radius = 1.2f;
        if (style == "gun") w.banThang = true;
        if (style == "freeze") w.direction = new Vector2(1, 1);
        if (style == "bomb") w.direction = new Vector2(.3f, -1);
        if (style == "flame") Effect("Flame").forceOverLifetime = new ParticleSystem.ForceOverLifetimeModule { enabled = true, x = 2 };
        // Shells fire from two spawns, .1 above and .1 below the weapon.
        if (style == "shell") w.spawns = new[] { Spawn(w.transform, .1f), Spawn(w.transform, -.1f) };
        // The assignment sits in the condition, so fireAtTheSameTime is set for every style but is
        // true for volley alone. Only volley also gets three barrels at 170, 180 and 190 degrees.
        if (w.fireAtTheSameTime = style == "volley")
        {
            var barrels = Obj("Barrels", w.transform).transform;
            w.spawns = new[] { 170f, 180f, 190f }.Select(r => Spawn(barrels, 0, r)).ToArray();
        }
        if (style == "laser")
        {
            w.laze = w.gameObject.AddComponent<LineRenderer>();
            // The laser's line starts disabled.
            w.laze.enabled = false;
            Effect("Beam");
        }
        // Range comes from the Kinds entry, while force has already been applied to the weapon
        // above.
        return (F(k[1]), At(0), At(1), At(2));
    }

    /// <summary>
    /// Returns the same array every time, not a copy.
    /// </summary>
    public static Sprite[] Icons() => icons;

    /// <summary>A turret for an age: k 0 fires straight shots, k 1 explosive rockets.</summary>
    public static Turret Turret(int age, int k)
    {
        var go = Prefab((k == 0 ? "Gun" : "Cannon") + age);
        var t = go.AddComponent<Turret>();
        t.sprrs = new[] { go.AddComponent<SpriteRenderer>() };
        // The price rises 150 per age and the cannon costs 100 more: an age 3 cannon is 200 + 450
        // + 100 = 750.
        t.cost = 200 + 150 * age + 100 * k;
        t.iconSpr = Blank("turret");
        t.lookingTarget = k == 0;
        t.turretName = go.name;
        t.description = k == 0 ? "Fast straight shots" : "Slow exploding shells";
        // fireRate is 1.2 for the gun and .8 for the cannon.
        t.fireRate = 1.2f - .4f * k;
        t.bulletSpeed = 12;
        // The cannon deals half as much again: at age 2 the gun gets 39 and the cannon (int)58.5 =
        // 58, and max damage is 5 above min.
        t.originMinDamage = (int)((15 + 12 * age) * (1 + k * .5f));
        t.originMaxDamage = t.originMinDamage + 5;
        t.originRange = 6 + k;
        t.bulletPrefabs = (Bullet)pf[k == 0 ? "gun" : "volley"];
        t.soundEffect = Sound("turret");
        t.effect = Fx("Flash", go.transform).GetComponent<ParticleSystem>();
        t.spawnPoints = new[] { Obj("Spawn", go.transform, .5f, .2f).transform };
        // The attack clip lasts 1 / fireRate, about .83 for the gun and 1.25 for the cannon, with
        // a Shoot event at its end.
        float p = 1 / t.fireRate;
        go.AddComponent<Animator>().AddClip("Attack", 1, p, (p, "Shoot", null));
        return t;
    }

    /// <summary>The skill of an age: rains of rocks, arrows, ice or fire, an air strike or a death ray.</summary>
    public static void Skill(Skill s, int age)
    {
        s.offset = new Vector2(0, 9);
        s.amout = 20;
        // Indexed by age, so age must be 0 to 7.
        int d = new[] { 30, 45, 60, 90, 150, 150, 220, 400 }[age];
        // Ages 4 and 7 use a death ray and return early, so pfb is never set for them.
        if (age == 4 || age == 7)
        {
            var ray = Prefab("DeathRay");
            ray.AddComponent<SpriteRenderer>();
            ray.AddComponent<SkillEffect>().d = d;
            s.deadRay = ray.transform;
            return;
        }
        var go = Prefab("Skill" + age);
        var se = go.AddComponent<SkillEffect>();
        se.d = d;
        // Age 1 gets the smaller radius of 1, and every other age gets 1.5.
        se.radius = age == 1 ? 1 : 1.5f;
        se.destroyAfter = .1f;
        se.collideEffect = pf["boom"] as GameObject;
        se.sprite = Obj("Sprite", go.transform).AddComponent<SpriteRenderer>();
        var rb = go.AddComponent<Rigidbody2D>();
        var c = go.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        c.size = new Vector2(.4f, .4f);
        go.AddComponent<AudioSource>().clip = Sound("skill");
        // Ages 1 and 5 move along a fixed slant without gravity. Age 2 has no gravity and gets an
        // IceSkill. Ages 0, 3 and 6 keep gravity, and 3 and 6 also get an aircraft.
        if (age == 1 || age == 5)
        {
            rb.gravityScale = 0;
            go.AddComponent<translateskill>().direction = new Vector2(age == 1 ? .2f : .4f, -1);
        }
        else if (age == 2)
        {
            rb.gravityScale = 0;
            go.AddComponent<IceSkill>();
        }
        else if (age == 3 || age == 6)
        {
            var plane = Prefab("Aircraft");
            plane.AddComponent<SpriteRenderer>();
            s.airCraft = plane.transform;
        }
        // Every age without a death ray ends with its SkillEffect as the skill's template.
        s.pfb = se;
    }
}
