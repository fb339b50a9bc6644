/*
 * Drives a projectile that either flies on its own Rigidbody2D and hits once, or stays in place
 * dealing repeated damage in a box. A weapon spawns the object and must call one of the two
 * setData overloads right after Instantiate, because Update reads rb and only setData assigns it.
 * In flying mode, OnTriggerEnter2D reacts to the first contact with the enemy layer or the "Road"
 * layer: it deals damage (directly or through explode), spawns the hit effect and destroys the
 * bullet. In the stationary mode, trigger contacts are ignored and FireAttack does the damage
 * instead. Both modes destroy the object after 2 seconds at most.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Passed as the first argument to every TakeDamage call this bullet makes.
    /// </summary>
    int d;
    int aP;
    /// <summary>
    /// A single layer index, not a mask; trigger checks compare against it directly and the overlap
    /// queries turn it into a mask through its name.
    /// </summary>
    int enemyLayer;
    bool pushBack;
    /// <summary>
    /// Set on the first qualifying hit, so further trigger contacts before destruction do nothing.
    /// </summary>
    bool used;
    /// <summary>
    /// Set only by the three-argument setData; when true, OnTriggerEnter2D does nothing.
    /// </summary>
    bool damageOverTime;
    /// <summary>
    /// Launch direction, kept for the hit effect's velocity; left at zero in the stationary mode.
    /// </summary>
    Vector2 dir;

    /// <summary>
    /// Read in setData, so the spawner must set it first; when false gravityScale is forced to 0,
    /// otherwise the prefab's value stays.
    /// </summary>
    public bool useGravity;
    public bool explosion;
    public float explosionRadius;
    public ParticleSystem hieuUngPrefab;
    public bool areaAttack;

    /// <summary>
    /// Assigned only in setData.
    /// </summary>
    public Rigidbody2D rb { get; private set; }
    private void Update()
    {
        // Turns the sprite's right axis along its velocity, so arcing shots tilt as they fall.
        transform.rotation = Quaternion.FromToRotation(Vector2.right, rb.velocity);
    }

    /// <summary>
    /// Projectile setup.
    /// </summary>
    public void setData(int d, int aP,Vector2 direction,float force,int enemyLayer,bool pushBack)
    {
        this.d = d;
        this.pushBack = pushBack;
        this.aP = aP;
        this.enemyLayer = enemyLayer;
        rb = GetComponent<Rigidbody2D>();
        if (!useGravity)
            rb.gravityScale = 0;
        dir = direction;
        // Normalizing makes force alone set the launch speed; e.g. direction (3,4) with force 5
        // gives an impulse of (3,4).
        rb.AddForce(direction.normalized*force,ForceMode2D.Impulse);
        Destroy(gameObject, 2f);
    }

    /// <summary>
    /// Stationary hazard mode: no impulse is applied and gravity is left as on the prefab, and
    /// FireAttack deals its ticks within the 2-second lifetime.
    /// </summary>
    public void setData(int d, int aP, int enemyLayer)
    {
        this.d = d;
        this.aP = aP;
        this.enemyLayer = enemyLayer;
        rb = GetComponent<Rigidbody2D>();
        damageOverTime = true;
        Destroy(gameObject, 2f);
        StartCoroutine(FireAttack());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!damageOverTime)
        {
            // Only the one enemy layer counts here; any other layer falls through to the Road
            // check.
            if (collision.gameObject.layer == enemyLayer)
            {
                // Colliders tagged Just4Check on the enemy layer do not trigger a hit.
                if (collision.gameObject.tag != "Just4Check" && !used)
                {
                    if (explosion)
                    {
                        // An exploding bullet damages by radius, not the touched collider, so the
                        // touched unit is hit only if it lies within explosionRadius.
                        explode(explosionRadius, LayerMask.GetMask(LayerMask.LayerToName(enemyLayer)));
                    }
                    else
                    {
                        // With no Health on the rigidbody's object, the method returns without
                        // setting used or destroying the bullet, so it keeps flying.
                        var health = collision.attachedRigidbody.GetComponent<Health>();
                        if (!health)
                        {
                            return;
                        }
                        // A unit takes both values and may be pushed back; anything with a Health
                        // but no soldier is treated as a BaseManager and takes d alone.
                        var soldier = health.soldier;
                        if (soldier != null)
                        {
                            soldier.TakeDamage(d, aP);
                            if (pushBack)
                            {
                                soldier.PushBack(0.5f);
                            }

                        }
                        else
                        {
                            health.GetComponent<BaseManager>().TakeDamage(d);
                        }
                    }

                    used = true;
                    if (hieuUngPrefab)
                    {
                        // The effect's collision plane is set to GameManager's plane, and its
                        // velocity to half the launch direction (dir (1,0) gives (0.5,0)); each
                        // happens only if that module is enabled in the prefab.
                        var obj = Instantiate(hieuUngPrefab);
                        Destroy(obj.gameObject, 3f);
                        var coll = obj.collision;
                        var velocity = obj.velocityOverLifetime;
                        if (coll.enabled)
                        {
                            coll.SetPlane(0, GameManager.Instance.plane);
                        }
                        if (velocity.enabled)
                        {
                            velocity.x = dir.x / 2f;
                            velocity.y = dir.y / 2f;
                        }
                        obj.transform.position = transform.position;
                    }
                    Destroy(gameObject);
                }
            }
            else if (collision.gameObject.layer == LayerMask.NameToLayer("Road")&&!used)
            {

                // Hitting Road also ends the bullet; an exploding bullet still damages enemies in
                // range, while a plain one deals no damage.
                if (explosion)
                {
                    explode(explosionRadius, LayerMask.GetMask(LayerMask.LayerToName(enemyLayer)));
                }
                used = true;
                if (hieuUngPrefab)
                {
                    var obj = Instantiate(hieuUngPrefab);
                    Destroy(obj.gameObject, 3f);
                    var coll = obj.collision;
                    var velocity = obj.velocityOverLifetime;
                    if (coll.enabled)
                    {
                        coll.SetPlane(0, GameManager.Instance.plane);
                    }
                    if (velocity.enabled)
                    {
                        velocity.x = dir.x / 2f;
                        velocity.y = dir.y / 2f;
                    }
                    obj.transform.position = transform.position;
                }
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Damages every Health in the circle once, since a unit with several colliders would otherwise
    /// be hit several times; colliders whose rigidbody has no Health are skipped.
    /// </summary>
    private void explode(float radius, LayerMask layers)
    {
        // Takes every enemy collider within radius of the bullet.
        var colliders = Physics2D.OverlapCircleAll(transform.position, radius, layers.value);
        if (colliders.Length > 0)
        {
            var damaged = new List<Health>();
            foreach (var collider in colliders)
            {
                var health = collider.attachedRigidbody.GetComponent<Health>();
                if (health)
                {
                    var soldier = health.soldier;
                    if (!damaged.Contains(health))
                    {
                        damaged.Add(health);
                        if (soldier)
                        {
                            soldier.TakeDamage(d, aP);
                            if (pushBack)
                            {
                                soldier.PushBack(0.5f);
                            }
                        }
                        else
                        {
                            health.GetComponent<BaseManager>().TakeDamage(d);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs four ticks 0.25 s apart (the first at 0.25 s, the last at 1 s), each hitting every
    /// enemy Health in a 0.5 by 1 box centred on the bullet. Units take d with 50 as the second
    /// argument instead of aP.
    /// </summary>
    IEnumerator FireAttack()
    {
        int attackTimes = 4;
        var damaged = new List<Health>();
        while (attackTimes > 0)
        {
            yield return new WaitForSeconds(0.25f);
            attackTimes--;
            var cols = Physics2D.OverlapBoxAll(transform.position, new Vector2(0.5f, 1), 0, LayerMask.GetMask(LayerMask.LayerToName(enemyLayer)));
            foreach (var collider in cols)
            {
                var health = collider.attachedRigidbody.GetComponent<Health>();
                if (!damaged.Contains(health))
                {
                    damaged.Add(health);
                    var soldier = health.soldier;
                    if (soldier)
                    {
                        soldier.TakeDamage(d, 50);
                    }
                    else
                    {
                        health.GetComponent<BaseManager>().TakeDamage(d);
                    }
                }
            }
            // Cleared after each tick, so a unit standing in the box is damaged on every tick, but
            // only once per tick.
            damaged.Clear();
        }
    }
}
