/*
 * Runs one of three area attacks against a named enemy layer. Excute picks an aircraft pass if
 * airCraft is set, else a sweeping ray if deadRay is set, else a burst of pfb copies at random x
 * positions. direction, expected to be 1 or -1, mirrors start positions, movement and sprites.
 * Spawned SkillEffect copies get the enemy layer through SetEnemy and deal their own damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    public string enemyLayer;
    public Vector2 offset;
    public int amout;
    public int direction = 1;
    public SkillEffect pfb;
    public Transform airCraft;
    public Transform deadRay;

    public void Excute()
    {
        if (airCraft)
        {
            StartCoroutine(airStrike());
            return;
        }
        if (deadRay)
        {
            StartCoroutine(DeadRay());
            return;
        }
        StartCoroutine(excute());
    }

    IEnumerator excute()
    {
        // Spawns amout copies, one every 0.05 s, so 10 copies take about half a second; zero or
        // less spawns none.
        int left = amout;
        while (left > 0)
        {
            SkillEffect se = Instantiate(pfb, new Vector2(Random.Range(-8.8f, 8.8f) + offset.x, transform.position.y + offset.y), pfb.transform.rotation);
            se.SetEnemy(enemyLayer);
            if (se.sprite)
            {
                // Multiplying scale x and z rotation by direction mirrors the sprite when
                // direction is -1.
                se.sprite.transform.localScale = new Vector3(direction * se.sprite.transform.localScale.x, se.sprite.transform.localScale.y, 1);
                se.sprite.transform.eulerAngles = new Vector3(se.sprite.transform.eulerAngles.x, se.sprite.transform.eulerAngles.y, se.sprite.transform.eulerAngles.z * direction);
            }
            var t = se.GetComponent<translateskill>();
            if (t != null)
            {
                t.direction = new Vector2(t.direction.x * direction, t.direction.y);
            }
            yield return new WaitForSeconds(0.05f);
            left--;
        }
    }

    IEnumerator airStrike()
    {
        float nextTime = Time.time;
        // For direction 1 the aircraft starts at x -15.5 and flies right at 4 units/s until x
        // reaches 16, which takes about 7.9 s.
        Transform ac = Instantiate(airCraft, new Vector3(-15.5f * direction, 2.5f, 0), Quaternion.identity);
        ac.localScale = new Vector3(direction, 1, 1);
        while (Mathf.Abs(ac.position.x) < 16)
        {
            ac.Translate(Vector2.right * direction * 4 * Time.deltaTime);
            // Drops at most one effect per 0.2 s and only between x -8.8 and 8.8, giving about 22
            // drops per pass.
            if (Time.time > nextTime && ac.position.x > -8.8f && ac.position.x < 8.8f)
            {
                SkillEffect se = Instantiate(pfb, ac.position, Quaternion.identity);
                se.SetEnemy(enemyLayer);
                nextTime = Time.time + 0.2f;
            }
            yield return new WaitForEndOfFrame();
        }
        Destroy(ac.gameObject);
    }

    IEnumerator DeadRay()
    {
        // hitSoldiers makes sure each soldier is hit only once, however many frames the ray
        // overlaps it.
        List<Soldier> hitSoldiers = new List<Soldier>();
        // The ray starts at x -8.8 * direction and moves at 4 units/s until |x| reaches 9,
        // covering 17.8 units in about 4.5 s.
        Transform dr = Instantiate(deadRay, new Vector3(-8.8f * direction, 0, 0), Quaternion.identity);
        int dmg = dr.GetComponent<SkillEffect>().d;
        while (Mathf.Abs(dr.position.x) < 9f)
        {
            dr.Translate(Vector2.right * direction * 4 * Time.deltaTime);
            // Every frame, a 1.75 by 4.5 box around the ray is checked against the enemy layer.
            Collider2D[] cols = Physics2D.OverlapBoxAll(dr.position, new Vector2(1.75f, 4.5f), 0f, LayerMask.GetMask(enemyLayer));
            foreach (Collider2D c in cols)
            {
                Health h = c.attachedRigidbody.GetComponent<Health>();
                if (h && h.soldier && !hitSoldiers.Contains(h.soldier))
                {
                    h.soldier.TakeDamage(dmg, 50);
                    hitSoldiers.Add(h.soldier);
                }
            }
            yield return new WaitForEndOfFrame();
        }
        Destroy(dr.gameObject);
    }
}
