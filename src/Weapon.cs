/*
 * Carries out a unit's attack variants: spawned Bullets, direct hits with an optional beam, a
 * box-cast sweep, poison over time, ground hazards, a dive, lobbed shots and circle-area damage.
 * setData must run first, because it stores the owner, the damage range and the facing sign magDir
 * that many attacks use to mirror directions and offsets. Each hit rolls finalDamage anew and
 * damages target.soldier when there is one, otherwise a BaseManager on the target. laserRoutine
 * and Poison hold running coroutines so NoneBulletAttack, PoisonAttack and StopAttack can stop
 * them, and currentDirection and nextSpawnIndex carry over between calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public int minD { get; private set; }
    public int maxD { get; private set; }
    public int aP { get; private set; }
    /// <summary>
    /// Rolled on each read: Random.Range with ints excludes its upper bound, so maxD + 1 makes maxD
    /// reachable; minD 5 and maxD 7 give 5, 6 or 7. Each bullet of a volley reads it again and gets
    /// its own roll.
    /// </summary>
    int finalDamage
    {
        get
        {
            return Random.Range(minD, maxD + 1);
        }
    }
    /// <summary>
    /// When set, the weapon object turns toward the aim before a targeted shot.
    /// </summary>
    public bool weaponLooking;
    public bool pushBack;
    public bool banThang;
    /// <summary>
    /// Authored aim for facing right; its x is multiplied by magDir.
    /// </summary>
    public Vector2 direction;
    public Vector3 rotationOffset;
    public float force;
    public float radius;
    /// <summary>
    /// Prefab reused by the bullet attacks, by FireAttack as a stationary hazard and by
    /// FreezeAngleAttack.
    /// </summary>
    public Bullet bullet;
    public bool useGravity;
    /// <summary>
    /// Last target of NoneBulletAttack; a change restarts the beam coroutine.
    /// </summary>
    Health currentTarget;
    public bool fireAtTheSameTime;
    public Transform[] spawns;
    [Space]
    public ParticleSystem effect;
    [Space]
    public ParticleSystem flare;
    /// <summary>
    /// Prefab lifetime captured in setData, so EnlargementAttack scales from it rather than from an
    /// already scaled value.
    /// </summary>
    float effectStartLifeTime;
    /// <summary>
    /// Round-robin cursor into spawns when a volley is not simultaneous.
    /// </summary>
    int nextSpawnIndex;
    public LineRenderer laze;
    Soldier me;
    /// <summary>
    /// Multiplies x components of aims and offsets; in dive only a value of 1 gives zero yaw,
    /// anything else flips it 180 degrees.
    /// </summary>
    int magDir;
    /// <summary>
    /// Aim kept between calls; the no-target branch of BulletAttack and FreezeAngleAttack fire
    /// along whatever it last held.
    /// </summary>
    Vector2    currentDirection;

    /// <summary>
    /// The laser is put on the Character sorting layer, order 10, so it draws among units. The
    /// effect's x force over lifetime is multiplied by dir in place, so dir -1 turns a push of 2
    /// into -2, and a second call with -1 turns it back.
    /// </summary>
    public void setData(Soldier me,int minD,int maxD,int aP,int dir)
    {
        if (laze)
        {
            laze.sortingLayerName = "Character";
            laze.sortingOrder = 10;
        }
        this.me = me;
        this.minD = minD;
        this.maxD = maxD;
        this.aP = aP;
        magDir = dir;
        // Normalized after mirroring; e.g. direction (1,1) with dir -1 becomes about (-0.707,
        // 0.707).
        currentDirection = new Vector2(direction.x* dir, direction.y).normalized;
        if (effect)
        {
            effectStartLifeTime = effect.startLifetime;
            if (effect.forceOverLifetime.enabled)
            {
                var fSettings = effect.forceOverLifetime;
                var x = fSettings.x;
                x.constantMin = x.constantMin * dir;
                x.constantMax = x.constantMax * dir;
                fSettings.x = x;
            }
        }
    }

    /// <summary>
    /// Spawns one or more Bullets, each on the weapon's layer, with the enemy layer from
    /// GameManager and its own damage roll.
    /// </summary>
    public void BulletAttack(Health target)
    {
        // Resets the aim to a shallow upward angle, e.g. magDir 1 gives (1, 0.3) normalized, about
        // (0.958, 0.287); later branches may replace it with a flat aim.
        if (banThang)
        {
            currentDirection = new Vector2(magDir, 0.3f).normalized;
        }
        if (effect)
        {
            effect.Play();
        }
        // No target: fire along the stored currentDirection, then return.
        if (!target)
        {
            if (spawns.Length > 0)
            {
                // One spawn point per call, wrapping around; with 3 spawns successive calls use 0,
                // 1, 2, 0.
                if (!fireAtTheSameTime)
                {
                    if (nextSpawnIndex < spawns.Length)
                    {
                        var newBullet = Instantiate(bullet, spawns[nextSpawnIndex].position, Quaternion.FromToRotation(Vector2.right, currentDirection));
                        newBullet.gameObject.layer = gameObject.layer;
                        newBullet.useGravity = useGravity;
                        newBullet.setData(finalDamage, aP, currentDirection, force, GameManager.Instance.GetEnemyLayer(gameObject.layer), pushBack);
                        nextSpawnIndex++;
                    }
                    if (nextSpawnIndex == spawns.Length)
                    {
                        nextSpawnIndex = 0;
                    }
                }
                else
                {
                    // Every spawn point fires along its own -right axis, ignoring the aim.
                    foreach (var s in spawns)
                    {
                        var newBullet = Instantiate(bullet, s.position, Quaternion.FromToRotation(Vector2.right, -s.right * magDir));
                        newBullet.gameObject.layer = gameObject.layer;
                        newBullet.useGravity = useGravity;
                        // After the loop currentDirection holds the last spawn's axis.
                        currentDirection = -s.right;
                        newBullet.setData(finalDamage, aP, currentDirection, force, GameManager.Instance.GetEnemyLayer(gameObject.layer), pushBack);
                    }
                }
            }
            else
            {
                if (banThang)
                {
                    currentDirection = Vector2.right* magDir;
                }
                var obj = Instantiate(bullet, transform.position, Quaternion.FromToRotation(Vector2.right, currentDirection));
                obj.gameObject.layer = gameObject.layer;
                obj.useGravity = useGravity;
                obj.setData(finalDamage, aP, currentDirection, force, GameManager.Instance.GetEnemyLayer(gameObject.layer), pushBack);
            }
            return;
        }
        // Flying units are aimed at a point shifted along their facing by a third of their width
        // for gravity shots or 0.1 otherwise (width 1.5 facing 1 with gravity gives 0.5); ground
        // units are aimed 0.25 below their health bar.
        var soldier = target.soldier;
        if (soldier)
        {
            if (soldier.sildierClass == SoldierClass.fly)
            {
                currentDirection =((Vector2)(target.transform.position + Vector3.right * soldier.direction * (useGravity ? soldier.width / 3f : 0.1f) - me.weapon.transform.position)).normalized;
            }
            else
            {
                if(me.sildierClass == SoldierClass.fly)
                {
                    // A flying shooter measures from this weapon's own transform, a ground one
                    // from me.weapon.
                    currentDirection = ((Vector2)(target.soldier.healthBar.transform.position - new Vector3(0,0.25f,0) - transform.position)).normalized;

                }
                else
                {
                    currentDirection = ((Vector2)(target.soldier.healthBar.transform.position - new Vector3(0, 0.25f, 0) - me.weapon.transform.position)).normalized;

                }
            }
        }
        else
        {
            if (banThang)
            {
                currentDirection = Vector2.right * magDir;
            }
            else
            {
                // Not normalized here; Bullet.setData normalizes the direction before applying
                // force.
                currentDirection = new Vector2(direction.x * magDir, direction.y);
            }
        }
        if (weaponLooking)
        {
            transform.rotation = Quaternion.FromToRotation(Vector2.right, currentDirection);
        }
        if (spawns.Length > 0)
        {
            if (!fireAtTheSameTime)
            {
                if (nextSpawnIndex < spawns.Length)
                {
                    var newBullet = Instantiate(bullet, spawns[nextSpawnIndex].position, Quaternion.FromToRotation(Vector2.right, currentDirection));
                    newBullet.gameObject.layer = gameObject.layer;
                    newBullet.useGravity = useGravity;
                    newBullet.setData(finalDamage, aP, currentDirection, force, GameManager.Instance.GetEnemyLayer(gameObject.layer), pushBack);
                    nextSpawnIndex++;
                }
                if (nextSpawnIndex == spawns.Length)
                {
                    nextSpawnIndex = 0;
                }
            }
            else
            {
                // Turns the parent of the first spawn toward the aim so the spawns' -right axes
                // follow it; the bullets then fly along each spawn's -right.
                spawns[0].parent.rotation = Quaternion.FromToRotation(Vector2.right, currentDirection);
                foreach (var s in spawns)
                {
                    var newBullet = Instantiate(bullet, s.position, Quaternion.FromToRotation(Vector2.right, -s.right * magDir));
                    newBullet.gameObject.layer = gameObject.layer;
                    newBullet.useGravity = useGravity;
                    // Flying units get 65% of the force, e.g. force 10 gives 6.5.
                    float bulletForce = 0;
                    if (soldier)
                    {
                        if(soldier.sildierClass == SoldierClass.fly)
                        {
                            bulletForce = 0.65f * force;
                        }
                        else
                        {
                            bulletForce = force;
                        }
                    }
                    else
                    {
                        bulletForce = force;
                    }
                    newBullet.setData(finalDamage, aP, -s.right, bulletForce , GameManager.Instance.GetEnemyLayer(gameObject.layer), pushBack);
                }
            }
        }
        else
        {
            if (banThang)
            {
                currentDirection = Vector2.right * magDir;
            }
            var obj = Instantiate(bullet, transform.position, Quaternion.FromToRotation(Vector2.right, currentDirection));
            obj.gameObject.layer = gameObject.layer;
            obj.useGravity = useGravity;
            obj.setData(finalDamage, aP, currentDirection, force, GameManager.Instance.GetEnemyLayer(gameObject.layer), pushBack);
        }
    }

    /// <summary>
    /// Direct hit with no projectile; does nothing if the owner is dead or there is no target.
    /// </summary>
    public void NoneBulletAttack(Health target)
    {
        if (me.health.health<=0)
        {
            return;
        }
        if (!target)
        {
            return;
        }
        var soldier = target.soldier;
        if (soldier)
        {
            soldier.TakeDamage(finalDamage, aP);
            if (pushBack)
            {
                soldier.PushBack(0.5f);
            }
            // The effect is put on the target, 0.5 higher for ground units.
            if (effect)
            {
                if (target.soldier.sildierClass == SoldierClass.fly)
                {
                    effect.transform.position = (Vector2)target.transform.position;
                }
                else
                {
                    effect.transform.position = (Vector2)target.transform.position + new Vector2(0, 0.5f);
                }
                effect.Play();
            }
        }
        else
        {
            target.GetComponent<BaseManager>().TakeDamage(finalDamage);
        }
        if (flare)
        {
            flare.transform.parent.position = transform.position;
            flare.transform.parent.rotation = transform.rotation;
            flare.Play();
        }
        // A new target stops the old beam and starts one for the new target; for the same target
        // the beam restarts only if the line was switched off, as after its target died or
        // StopAttack ran.
        if (laze)
        {
            if (currentTarget != target)
            {
                currentTarget = target;
                if(laserRoutine!=null)
                StopCoroutine(laserRoutine);
                laserRoutine = laserBeam(currentTarget);
                StartCoroutine(laserRoutine);
            }
            else
            {
                if (!laze.enabled)
                {
                    laserRoutine = laserBeam(currentTarget);
                    StartCoroutine(laserRoutine);
                }
            }
        }
        // Keeps currentTarget up to date even without a laser.
        if (currentTarget != target)
        {
            currentTarget = target;
        }
    }

    /// <summary>
    /// Sweeps a 0.1 by 1 box from the parent's position along currentDirection, hitting each Health
    /// once; units take TakeDamage with a single argument, without aP.
    /// </summary>
    public void EnlargementAttack(Health target,float range,LayerMask mask,Soldier front)
    {
        if (!target)
        {
            return;
        }
        var soldier = target.soldier;
        if (soldier)
        {
            // Flying-on-flying shortens the effect lifetime to 0.811 of the stored value;
            // flying-on-ground restores the stored value.
            if (soldier.sildierClass == SoldierClass.fly)
            {
                if (me.sildierClass == SoldierClass.fly) {
                    if (effect)
                        effect.startLifetime = effectStartLifeTime * 0.811f;
                }
                // Aims 0.2 short of the target along the facing.
                currentDirection =(target.transform.position - new Vector3(0.2f, 0, 0) * magDir - transform.position).normalized;
            }
            else
            {
                if (me.sildierClass == SoldierClass.fly)
                {
                    currentDirection = (target.transform.position - transform.position).normalized;
                    if (effect)
                        effect.startLifetime = effectStartLifeTime ;
                }
                else
                {
                    currentDirection = Vector2.right * magDir;
                }
            }
        }
        else
        {
            currentDirection = Vector2.right * magDir;
        }
        List<Health> damaged = new List<Health>();
        float newRange = range;
        // Ground shooters add the front unit's width minus 0.8 to the reach, e.g. range 2 and
        // width 1.2 give 2.4.
        if (front&&me.sildierClass!=SoldierClass.fly)
        {
            newRange =range + front.width - 0.8f;
        }
        Debug.Log(newRange + "  "+ currentDirection);
        // Flying shooters tilt the box by -45 degrees.
        var cols = Physics2D.BoxCastAll(transform.parent.position, new Vector2(0.1f, 1),me.sildierClass == SoldierClass.fly? -45 : 0, currentDirection, newRange,mask);
        if (cols.Length > 0)
        {
            foreach(var col in cols)
            {
                var health = col.collider.attachedRigidbody.GetComponent<Health>();
                if (health&&!damaged.Contains(health))
                {
                    damaged.Add(health);
                    if (health.soldier)
                    {
                        health.soldier.TakeDamage(finalDamage);
                    }
                    else
                    {
                        health.GetComponent<BaseManager>().TakeDamage(finalDamage);
                    }
                }
            }
            damaged.Clear();
        }
        if (effect)
        {
            effect.Play();
            me.soldierSounds.PhunLua();
        }
    }

    /// <summary>
    /// Three ticks 0.5 s apart: units take a quarter of a fresh roll, others a tenth, truncated by
    /// the int cast, so a roll of 10 gives 2 per tick to a unit.
    /// </summary>
    IEnumerator poisoning(Health target)
    {
        var soldier = target.soldier;
        int poisonLeft = 3;
        if (target)
        {
            while (poisonLeft > 0)
            {
                yield return new WaitForSeconds(0.5f);
                if (soldier)
                {
                    target.soldier.TakeDamage((int)(0.25f*finalDamage));
                }
                else
                {
                    target.GetComponent<BaseManager>().TakeDamage((int)(0.1f*finalDamage));
                }
                poisonLeft--;
            }
        }
    }

    /// <summary>
    /// Hits at once, then starts a poison run only on units; the effect copy is placed 0.3 below
    /// the health bar and removed after 2 seconds.
    /// </summary>
    public void PoisonAttack(Health target)
{
        if (!target)
        {
            return;
        }
        if (target.soldier)
        {
            target.soldier.TakeDamage(finalDamage, aP);
            if (effect)
            {
                var newEff = Instantiate(effect.gameObject,target.soldier.healthBar.transform.position-new Vector3(0,0.3f),Quaternion.identity);
                Destroy(newEff, 2f);
            }
            // Ends every coroutine on this Weapon, so a new poison run replaces the previous one
            // instead of stacking.
            StopAllCoroutines();
            Poison = poisoning(target);
            StartCoroutine(Poison);
        }
        else
        {
            target.GetComponent<BaseManager>().TakeDamage(finalDamage);
        }
    }

    /// <summary>
    /// Places the bullet prefab as a ground hazard at the x of the target's first child and y -1.9,
    /// sizing its particle shape and emission by width (width 2 gives radius 0.5 and 40 per
    /// second), then starts its stationary damage mode.
    /// </summary>
    public void FireAttack(Health target)
    {
        if (!target)
        {
            return;
        }
        var hazard = Instantiate(bullet, new Vector2(target.transform.GetChild(0).position.x, -1.9f), Quaternion.identity);
        ParticleSystem part = hazard.GetComponent<ParticleSystem>();
        var shapes = part.shape;
        var emission = part.emission;
        if (target.soldier)
        {
            shapes.radius = target.soldier.width / 4;
            emission.rateOverTime = target.soldier.width * 20;
        }
        else
        {
            shapes.radius = 0.25f;
            emission.rateOverTime = 20;
        }
        hazard.gameObject.layer = gameObject.layer;
        hazard.setData(finalDamage, aP, GameManager.Instance.GetEnemyLayer(gameObject.layer));
    }

    public void DiveAttack(GameObject go,Health target)
    {
        StartCoroutine(dive(go,target));
    }

    /// <summary>
    /// Lobbed shot whose force grows with the horizontal gap beyond the unit's width: force 4,
    /// ground unit, gap 3, width 1 gives d = 2 and f = 4 * (2/2 + 1) = 8. Flying units double the
    /// force with divisor 2.5; non-units use 1.5 and no width.
    /// </summary>
    public void FreezeAngleAttack(Health target)
    {
        if (target == null)
            return;

        float f = 0;
        float d;
        var soldier = target.soldier;
        if (target)
        {
            if (soldier)
            {
                d = Mathf.Abs(transform.position.x - target.transform.position.x) - soldier.width;
                if (soldier.sildierClass == SoldierClass.fly)
                {
                    f = force * 2 * (d / 2.5f + 1f);
                }
                else
                {
                    f = force * (d / 2f + 1f);
                }
            }
            else
            {
                d = Mathf.Abs(transform.position.x - target.transform.position.x);
                f = force * (d/ 1.5f + 1f);
            }
            var obj = Instantiate(bullet, transform.position, Quaternion.identity);
            obj.gameObject.layer = gameObject.layer;
            obj.setData(finalDamage, aP, currentDirection, f, GameManager.Instance.GetEnemyLayer(gameObject.layer),pushBack);
        }
    }

    /// <summary>
    /// Damages each Health within radius of the weapon once; colliders whose rigidbody has no
    /// Health are skipped.
    /// </summary>
    public void AreaAttack(LayerMask enemyMask)
    {
        List<Health> healths = new List<Health>();
        var cols = Physics2D.OverlapCircleAll(transform.position,radius,enemyMask);
        foreach(var col in cols)
        {
            var health = col.attachedRigidbody.GetComponent<Health>();
            if (health&&!healths.Contains(health))
            {
                healths.Add(health);
                var soldier = health.soldier;
                if (soldier)
                {
                    soldier.TakeDamage(finalDamage,aP);
                    if (pushBack)
                    {
                        soldier.PushBack(0.5f);
                    }
                }
                else
                {
                    health.GetComponent<BaseManager>().TakeDamage(finalDamage);
                }
            }
        }
    }

    /// <summary>
    /// Ends looping on the effect and its direct children so they finish their current cycle, stops
    /// the beam and hides the line, and stops the poison run.
    /// </summary>
    public void StopAttack()
    {
        if (effect)
        {
            var main = effect.main;
            main.loop = false;
            foreach (Transform t in effect.transform)
                t.GetComponent<ParticleSystem>().loop = false;
        }
        if (laserRoutine != null)
        {
            StopCoroutine(laserRoutine);
            laze.enabled = false;
        }
        if (Poison != null)
            StopCoroutine(Poison);
    }

    IEnumerator laserRoutine;
    /// <summary>
    /// Loops the effect, then each frame while the target lives draws the line from the weapon to a
    /// jittered point near the target, with z -1, scrolls the texture 5 units per second and moves
    /// the effect to the end point; the line is hidden once the target is gone or its health
    /// reaches 0.
    /// </summary>
    IEnumerator laserBeam(Health target)
    {
        if (me.health.health <= 0)
        {
            StopCoroutine(laserRoutine);
            yield return null;
        }
        if (effect)
        {
            effect.loop = true;
            foreach (Transform t in effect.transform)
                t.GetComponent<ParticleSystem>().loop = true;
            effect.Play();
        }
        while (target && target.health > 0)
        {
            laze.enabled = true;
            laze.SetPosition(0, transform.position + new Vector3(0, 0, -1));
            laze.materials[0].mainTextureOffset += Vector2.right * 5 * Time.deltaTime;
            Vector3 pos1;
            if (target.soldier)
            {
                pos1 = target.soldier.healthBar.transform.position + new Vector3(-0.1f * target.soldier.width*magDir, target.soldier.sildierClass == SoldierClass.fly?
                    Random.Range(-0.45f, -0.35f) : Random.Range(-0.5f, -0.6f), -1);
            }
            else
            {
                pos1 = target.transform.position + new Vector3(0.35f*magDir, Random.Range(-0.1f, -0.15f), -1);
            }
            laze.SetPosition(1, pos1);
            if (effect)
            {
                effect.transform.position = pos1;
            }
            yield return new WaitForEndOfFrame();
        }
        laze.enabled = false;
    }

    IEnumerator Poison;

    /// <summary>
    /// Moves go toward the target for 0.5 s, deals damage once, then moves it back to its parent
    /// for 0.5 s, stepping once per fixed update.
    /// </summary>
    IEnumerator dive(GameObject go, Health target)
    {
        if (target)
        {
            Soldier es = target.soldier;
            Vector3 origin = go.transform.position;
            Vector3 di = Vector3.zero;
            if (es)
            {
                // Measured once at the start; its direction sets where go stops short of the
                // target's weapon, by me.width / 2.5.
                di = es.animator.transform.position - transform.position;
            }
            else
            {
                di = target.transform.position - transform.position;
            }
            float t = Time.time + 0.5f;
            if (effect)
            {
                effect.Play();
            }
            while (t > Time.time)
            {
                Vector3 toPos = go.transform.position;
                if (target)
                {
                    if (es)
                    {
                        toPos = target.soldier.weapon.transform.position
                            -new Vector3(di.normalized.x*magDir, di.normalized.y, 0)* me.width / 2.5f;
                    }
                    else
                    {
                        // Non-unit targets are approached at the x of their second child, at y 0.
                        toPos = new Vector3(target.transform.GetChild(1).position.x,0,0);
                    }
                }
                iTween.MoveUpdate(go, toPos, 1f);
                // Tilts toward -45 degrees at up to 720 degrees per second during the approach,
                // and back to 0 on the way back.
                go.transform.eulerAngles = new Vector3(0, magDir==1?0:180, Mathf.MoveTowardsAngle(go.transform.eulerAngles.z, -45, 720 * Time.deltaTime));
                yield return new WaitForFixedUpdate();
            }
            if (es)
            {
                es.TakeDamage(finalDamage, aP);
            }
            else
            {
                target.GetComponent<BaseManager>().TakeDamage(finalDamage);
            }
            t = Time.time + 0.5f;
            while (t > Time.time)
            {
                iTween.MoveUpdate(go, go.transform.parent.position, 1f);
                go.transform.eulerAngles = new Vector3(0, magDir==1 ? 0 : 180,Mathf.MoveTowardsAngle(go.transform.eulerAngles.z, 0, 720 * Time.deltaTime));
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
