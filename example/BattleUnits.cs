using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;
using A = AttackType;

/// <summary>The battle's prefabs: units of seven classes in eight ages from one table, turrets, bullets, skills.</summary>
public static class BattleUnits
{
    public static readonly string[] Classes = { "Dausi", "Xathu", "Xuyengiap", "Phuthuy", "Tank", "Fly", "Boss" };
    // health, min and max damage, speed, armor, width, population, training time, attack period
    static readonly float[,] Stats = {
        { 60, 12, 15, .8f, 5, .8f, 1, 2, .8f }, { 45, 8, 11, .8f, 2, .8f, 1, 2.5f, 1.2f },
        { 110, 10, 13, .6f, 12, .9f, 1, 3, 1 }, { 50, 14, 18, .7f, 2, .8f, 1, 3.5f, 1.5f },
        { 200, 25, 35, .5f, 15, 1.4f, 2, 5, 2 }, { 90, 15, 20, 1, 6, 1, 2, 4.5f, 1.2f },
        { 500, 40, 55, .5f, 20, 1.6f, 3, 8, 1.5f } };
    // the attack style of each class in each age
    static readonly string[][] Styles = {
        new[] { "melee", "melee", "poison", "melee", "spear", "melee", "poison", "area" },
        new[] { "arrow", "arrow", "arrow", "gun", "gun", "arrow", "gun", "gun" },
        new[] { "push", "spear", "push", "area", "spear", "push", "area", "spear" },
        new[] { "fire", "freeze", "poison", "fire", "freeze", "laser", "fire", "laser" },
        new[] { "shell", "shell", "flame", "volley", "shell", "flame", "volley", "shell" },
        new[] { "dive", "dive", "bomb", "dive", "flame", "bomb", "laser", "bomb" },
        new[] { "area", "area", "shell", "area", "flame", "volley", "area", "laser" } };

    static Dictionary<string, Object> pf;
    static Sprite[] icons;

    public static GameObject Fx(string name, Transform parent = null)
    {
        var go = parent ? Obj(name, parent) : Prefab(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }

    static Bullet Shot(string name, bool gravity, float blast, float size = .3f)
    {
        var go = Prefab(name);
        var b = go.AddComponent<Bullet>();
        b.useGravity = gravity;
        b.explosion = blast > 0;
        b.explosionRadius = blast;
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
        pf = new Dictionary<string, Object>();
        icons = Enumerable.Range(0, 8).Select(i => Blank("icon")).ToArray();
        var boom = Fx("Boom");
        var ps = boom.GetComponent<ParticleSystem>();
        ps.collision.enabled = ps.velocityOverLifetime.enabled = true;
        boom.AddComponent<AudioSource>().clip = Sound("boom");
        pf["boom"] = boom;
        pf["arrow"] = Shot("Arrow", true, 0);
        pf["shot"] = Shot("Shot", false, 0, .2f);
        pf["ice"] = Shot("Ice", true, 0);
        pf["shell"] = Shot("Shell", true, 1.2f);
        pf["rocket"] = Shot("Rocket", false, 1);
        pf["bomb"] = Shot("Bomb", true, 1);
        var fire = Fx("FireHazard");
        fire.AddComponent<Bullet>();
        fire.AddComponent<Rigidbody2D>().gravityScale = 0;
        pf["fire"] = fire.GetComponent<Bullet>();
    }

    public static Soldier Unit(int c, int age)
    {
        float S(int i) => Stats[c, i];
        bool fly = c == 5;
        var root = Prefab(Classes[c] + age);
        root.SetActive(false);
        var s = root.AddComponent<Soldier>();
        root.AddComponent<Health>();
        root.AddComponent<Rigidbody2D>().gravityScale = 0;
        var col = root.AddComponent<BoxCollider2D>();
        col.size = new Vector2(S(5) * 1.25f, 1.5f);
        col.offset = new Vector2(0, fly ? .5f : .75f);
        var snd = root.AddComponent<SoldierSounds>();
        snd.source = root.AddComponent<AudioSource>();
        snd.chanChamDat = Sound("step");
        snd.chet = Sound("die");
        snd.tanCong = Sound("hit");
        snd.tanCongXa = Sound("shoot");
        var body = Obj("Body", root.transform);
        body.AddComponent<SpriteRenderer>().sprite = Blank("body");
        var bar = Obj("HealthBar", root.transform, 0, 1.9f).AddComponent<HealthBar>();
        bar.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        bar.fillImg = Img("Fill", bar.transform, true);
        var w = Obj("Weapon", body.transform, .5f, fly ? .3f : .9f).AddComponent<Weapon>();
        w.spawns = new Transform[0];
        w.direction = new Vector2(1, .2f);
        string style = Styles[c][age];
        var (range, a, b, d) = Arm(style, w, root.transform);
        if (c == 4) s.weapon1 = Obj("Weapon2", body.transform, -.3f, .5f).AddComponent<Weapon>();
        if (s.weapon1) s.weapon1.spawns = new Transform[0];
        snd.lientuc = w.laze || style == "flame";
        s.flyKiller = style == "arrow";
        s.sildierClass = (SoldierClass)c;
        s.population = (int)S(6);
        s.width = S(5);
        s.originTrainingTime = S(7);
        s.originHealth = (int)(S(0) * (1 + .8f * age));
        s.originMinDamage = (int)(S(1) * (1 + .6f * age));
        s.originMaxDamage = (int)(S(2) * (1 + .6f * age));
        s.originMovementSpeed = S(3);
        s.originArmor = (int)(S(4) * (1 + .3f * age));
        s.originRange = range;
        s.attackSpeed = S(8) < .9f ? "fast" : S(8) < 1.4f ? "normal" : "slow";
        s.animator = body.AddComponent<Animator>();
        s.weapon = w;
        s.healthBar = bar;
        body.AddComponent<AnimationCalls>().soldier = s;
        float p = S(8);
        foreach (var (v, t) in new[] { (1, a), (2, a), (3, b), (5, d) }) s.animator.AddClip("Attack", v, p, (p, "Call", t));
        s.animator.AddClip("Walk", 1, .5f, (.5f, "Call", A.WalkStep));
        return s;
    }

    /// <summary>Sets up the weapon for a style; returns the range and the attacks for Attack 1/2, 3 and 5.</summary>
    static (float, A, A, A) Arm(string style, Weapon w, Transform root)
    {
        Transform Spawn(Transform p, float x, float y, float angle = 0)
        {
            var t = Obj("Spawn", p, x, y).transform;
            t.localEulerAngles = new Vector3(0, 0, angle);
            return t;
        }
        switch (style)
        {
            case "melee":
                w.flare = Fx("Flare", Obj("Slash", root).transform).GetComponent<ParticleSystem>();
                return (.4f, A.NoneBulletAttack, A.NoneBulletAttack, A.NoneBulletAttack);
            case "push":
                w.pushBack = true;
                return (.4f, A.NoneBulletAttack, A.NoneBulletAttack, A.NoneBulletAttack);
            case "poison":
                w.effect = Fx("Poison", w.transform).GetComponent<ParticleSystem>();
                return (.5f, A.PoisonAttack, A.PoisonAttack, A.PoisonAttack);
            case "spear":
                return (1.2f, A.EnlargementAttack, A.EnlargementAttack, A.EnlargementAttack);
            case "area":
                w.radius = 1.2f;
                w.pushBack = true;
                return (.6f, A.AreaAttack, A.AreaAttack, A.AreaAttack);
            case "arrow":
                w.bullet = (Bullet)pf["arrow"];
                w.useGravity = true;
                w.force = 9;
                return (4, A.NoneBulletAttack, A.BulletAttack, A.SecondWeaponBulletAttack);
            case "gun":
                w.bullet = (Bullet)pf["shot"];
                w.banThang = true;
                w.force = 12;
                return (4.5f, A.NoneBulletAttack, A.BulletAttack, A.BulletAttack);
            case "freeze":
                w.bullet = (Bullet)pf["ice"];
                w.direction = new Vector2(1, 1);
                w.force = 2.2f;
                return (3.5f, A.FreezeAttack, A.FreezeAttack, A.FreezeAttack);
            case "fire":
                w.bullet = (Bullet)pf["fire"];
                return (4, A.FireAttack, A.FireAttack, A.FireAttack);
            case "laser":
                w.laze = w.gameObject.AddComponent<LineRenderer>();
                w.laze.enabled = false;
                w.effect = Fx("Beam", w.transform).GetComponent<ParticleSystem>();
                return (4.5f, A.NoneBulletAttack, A.NoneBulletAttack, A.NoneBulletAttack);
            case "shell":
                w.bullet = (Bullet)pf["shell"];
                w.useGravity = true;
                w.force = 11;
                w.spawns = new[] { Spawn(w.transform, .3f, .1f), Spawn(w.transform, .3f, -.1f) };
                return (5, A.SecondWeaponAttack, A.BulletAttack, A.BulletAttack);
            case "volley":
                w.bullet = (Bullet)pf["rocket"];
                w.fireAtTheSameTime = true;
                w.force = 10;
                var barrels = Obj("Barrels", w.transform).transform;
                w.spawns = new[] { 170f, 180f, 190f }.Select(r => Spawn(barrels, 0, 0, r)).ToArray();
                return (5, A.BulletAttack, A.BulletAttack, A.BulletAttack);
            case "flame":
                w.effect = Fx("Flame", w.transform).GetComponent<ParticleSystem>();
                w.effect.forceOverLifetime.enabled = true;
                w.effect.forceOverLifetime.x = 2;
                return (1.8f, A.EnlargementAttack, A.EnlargementAttack, A.EnlargementAttack);
            case "dive":
                return (2.5f, A.DiveAttack, A.DiveAttack, A.DiveAttack);
            default: // bomb
                w.bullet = (Bullet)pf["bomb"];
                w.useGravity = true;
                w.force = 2;
                w.direction = new Vector2(.3f, -1);
                return (.8f, A.BulletAttack, A.BulletAttack, A.BulletAttack);
        }
    }

    public static Sprite[] Icons() => icons;

    /// <summary>A turret for an age: k 0 fires straight shots, k 1 explosive rockets.</summary>
    public static Turret Turret(int age, int k)
    {
        var go = Prefab((k == 0 ? "Gun" : "Cannon") + age);
        var t = go.AddComponent<Turret>();
        t.sprrs = new[] { go.AddComponent<SpriteRenderer>() };
        t.cost = 200 + 150 * age + 100 * k;
        t.iconSpr = Blank("turret");
        t.lookingTarget = k == 0;
        t.turretName = go.name;
        t.description = k == 0 ? "Fast straight shots" : "Slow exploding shells";
        t.fireRate = 1.2f - .4f * k;
        t.bulletSpeed = 12;
        t.originMinDamage = (int)((15 + 12 * age) * (1 + k * .5f));
        t.originMaxDamage = t.originMinDamage + 5;
        t.originRange = 6 + k;
        t.bulletPrefabs = (Bullet)pf[k == 0 ? "shot" : "rocket"];
        t.soundEffect = Sound("turret");
        t.effect = Fx("Flash", go.transform).GetComponent<ParticleSystem>();
        t.spawnPoints = new[] { Obj("Spawn", go.transform, .5f, .2f).transform };
        float p = 1 / t.fireRate;
        go.AddComponent<Animator>().AddClip("Attack", 1, p, (p, "Shoot", null));
        return t;
    }

    /// <summary>The skill of an age: rains of rocks, arrows, ice or fire, an air strike or a death ray.</summary>
    public static void Skill(Skill s, int age)
    {
        s.offset = new Vector2(0, 9);
        s.amout = 20;
        int d = new[] { 30, 45, 60, 90, 150, 150, 220, 400 }[age];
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
        se.radius = age == 1 ? 1 : 1.5f;
        se.destroyAfter = .1f;
        se.collideEffect = pf["boom"] as GameObject;
        se.sprite = Obj("Sprite", go.transform).AddComponent<SpriteRenderer>();
        var rb = go.AddComponent<Rigidbody2D>();
        var c = go.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        c.size = new Vector2(.4f, .4f);
        go.AddComponent<AudioSource>().clip = Sound("skill");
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
        s.pfb = se;
    }
}
