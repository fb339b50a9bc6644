/*
 * A skill projectile or blast that damages every soldier in a box around it once and then removes
 * itself. It fires when it touches the road or its enemy layer, or after delay when notImpact is
 * set. SetEnemy must run before any trigger, since both the trigger check and the damage mask use
 * the layer it stores. translateskill moves such effects in a fixed local direction until the hit
 * stops it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillEffect : MonoBehaviour
{
    public SpriteRenderer sprite;
    public bool notImpact;
    public float delay;
    public float destroyAfter;
    [Space(20)]
    public float radius;
    public LayerMask enemyMask;
    public GameObject collideEffect;
    public int d;
    bool used;
    string enemy;
    translateskill translate;
    AudioSource audioSource;

    void Start()
    {
        translate = GetComponent<translateskill>();
        if (notImpact)
        {
            Invoke("effect", delay);
        }
    }

    public void SetEnemy(string layer)
    {
        enemy = layer;
        enemyMask = LayerMask.GetMask("Road", enemy);
        audioSource = GetComponent<AudioSource>();
        if (SoundManager.Instance.muteEffect == 0 && audioSource)
        {
            audioSource.Play();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Road") || other.gameObject.layer == LayerMask.NameToLayer(enemy))
            effect();
    }

    void effect()
    {
        // used makes the effect fire only once, even when both the trigger and the Invoke call it.
        if (used) return;
        used = true;
        Destroy(gameObject, destroyAfter);
        if (translate)
            translate.enabled = false;

        if (collideEffect != null)
        {
            GameObject go = Instantiate(collideEffect, transform.position, collideEffect.transform.rotation);
            if (SoundManager.Instance.muteEffect == 0)
            {
                AudioSource hitSound = go.GetComponent<AudioSource>();
                if (hitSound)
                {
                    hitSound.Play();
                }
            }
            Destroy(go, 3);
        }
        // The box is radius wide and 10 tall, so radius 3 covers 1.5 units on each side.
        Collider2D[] cols = Physics2D.OverlapBoxAll(transform.position, new Vector2(radius, 10), 0f, enemyMask);
        if (cols.Length > 0)
        {
            List<Soldier> hitSoldiers = new List<Soldier>();
            foreach (Collider2D c in cols)
            {
                Health h = c.attachedRigidbody.GetComponent<Health>();

                if (h && h.soldier)
                {
                    Soldier s = h.soldier;
                    // A soldier with several colliders in the box is damaged only once.
                    if (!hitSoldiers.Contains(s))
                    {
                        hitSoldiers.Add(s);
                        s.TakeDamage(d, 50);
                    }
                }
            }
        }
    }
}

public class translateskill : MonoBehaviour
{
    public Vector2 direction;
    void Update()
    {
        transform.Translate(direction * 10 * Time.deltaTime);
    }
}
