/*
 * Keeps a unit's hit points. setHealth sets current and maximum health and caches the Soldier.
 * TakeDamage spawns floating text, subtracts and reports the killing hit. upgradeHealth raises the
 * maximum.
 */
using UnityEngine;

public class Health : MonoBehaviour {
    public int health{ get; private set;}
    public Soldier soldier { get; private set; }
    public int maxHealth { get; private set; }
    public void setHealth(int health)
    {
        this.maxHealth = health;
        this.health = health;
        soldier = GetComponent<Soldier>();
    }
    public void upgradeHealth(int age)
    {
        // Keeps the ratio plus 10%, capped at max. Example: 500/1000 gives ratio 0.5; max becomes
        // 2000 and health 2000 × 0.6 = 1200.
        float cur = (float)health / maxHealth;
        maxHealth += 1000;
        float val = maxHealth * (cur + 0.1f);
        if (val > maxHealth)
        {
            health = maxHealth;
        }
        else
        {
            health = (int)val;
        }
    }

    public bool TakeDamage(int damageAmout)
    {
        // A dead unit reports false, so a kill is reported once.
        if (health <= 0)
        {
            return false;
        }
        // The text spawns above the first child, so the object needs at least one child.
        DamagedText damageText = Instantiate(GameManager.Instance.damagedText, transform.GetChild(0).position + new Vector3(0, 0.5f, 0), Quaternion.identity);
        if (damageAmout > 0)
        {
            damageText.text.color = Color.red;
            if (soldier)
            {
                soldier.Blooding();
            }
        }
        else
        {
            // Zero or negative damage is shown as 1 in cyan and still removes 1 point.
            damageAmout = 1;
            damageText.text.color = Color.cyan;
        }

        damageText.text.text = damageAmout + "";
        health -= damageAmout;
        if (health <= 0)
        {
            return true;
        }
        return false;
    }
}
