/*
 * Shows and buys two stat upgrades for one soldier class. Each slot's Truongphai value picks which
 * level field on sim drives its bar, texts and button, and which sim upgrade call its button
 * makes. A true result re-applies setup to that class's existing units and repaints; a false one
 * raises an alert on base 0's gold display. Levels run 0 to 3. redraw runs on every enable and
 * after each successful upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    /// <summary>
    /// Only units and turrets of this class are refreshed after an upgrade.
    /// </summary>
    public SoldierClass sc;
    public Truongphai truongphai1;
    public Truongphai truongphai2;
    /// <summary>
    /// Holds the four levels, the upgrade calls and the cost lookup.
    /// </summary>
    public SoldierIndexsManager sim;

    /// <summary>
    /// A slot's small fill and full fill always show the same value, level / 3.
    /// </summary>
    public Image smallFill1;
    public Image smallFill2;
    public Image fill1;
    public Image fill2;
    public Text currentText;
    public Text nextText;
    public Text costText;
    public Text currentText2;
    public Text nextText2;
    public Text costText2;

    /// <summary>
    /// redraw hides it at level 3 and never shows it again.
    /// </summary>
    public Button buildUpBtn;
    public Button buildUpBtn2;

    /// <summary>
    /// d calls UpgradeDamage, a calls UpgradeArmor, r calls UpgradeRange and ap calls
    /// UpgradeArmorPen.
    /// </summary>
    public enum Truongphai { d, a, r, ap }

    private void Awake()
    {
        // Listeners are added once in Awake, so enabling the panel again does not stack them.
        buildUpBtn.onClick.AddListener(Upgrade1);
        buildUpBtn2.onClick.AddListener(Upgrade2);
    }

    private void OnEnable()
    {
        // Repaints on every enable so the panel shows sim's current levels.
        redraw();
    }

    private void Upgrade1()
    {
        // Each branch calls the sim upgrade for this slot's stat. True leads to a refresh and a
        // repaint; false only raises the alert.
        if (truongphai1 == Truongphai.d)
        {
            if (sim.UpgradeDamage())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                // No redraw on failure, so the panel keeps its current values.
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
        else if (truongphai1 == Truongphai.a)
        {
            if (sim.UpgradeArmor())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
        else if (truongphai1 == Truongphai.r)
        {
            if (sim.UpgradeRange())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
        else if (truongphai1 == Truongphai.ap)
        {
            if (sim.UpgradeArmorPen())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
    }
    private void Upgrade2()
    {
        // Same dispatch as Upgrade1 for the second slot. If both slots share a stat, either button
        // raises the same level.
        if (truongphai2 == Truongphai.d)
        {
            if (sim.UpgradeDamage())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
        else if (truongphai2 == Truongphai.a)
        {
            if (sim.UpgradeArmor())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
        else if (truongphai2 == Truongphai.r)
        {
            if (sim.UpgradeRange())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
        else if (truongphai2 == Truongphai.ap)
        {
            if (sim.UpgradeArmorPen())
            {
                refreshHiredSoldier();
                redraw();
            }
            else
            {
                AlertCenter.current.Alert(GameManager.Instance.bases[0].info.goldText.transform.parent.gameObject);
            }
        }
    }

    /// <summary>
    /// Paints slot 1 and then slot 2 from sim's levels. Damage and range use getDamageRangePercent,
    /// while armor and armor pen use getArmorPercent.
    /// </summary>
    void redraw()
    {
        if (truongphai1 == Truongphai.d)
        {
            // Fill is level / 3, so level 2 gives 0.667. The float cast keeps integer division
            // from giving 0.
            smallFill1.fillAmount = (float)sim.damageLvl / 3;
            fill1.fillAmount = (float)sim.damageLvl / 3;
            // For example, damageLvl 1 shows current +20% and next +50%.
            currentText.text = "current +" + getDamageRangePercent(sim.damageLvl) + "%";
            if (sim.damageLvl < 3)
            {
                nextText.text = "next +" + getDamageRangePercent(sim.damageLvl + 1) + "%";
            }
            else
            {
                // At level 3 there is no next step, so the text is cleared.
                nextText.text = string.Empty;
            }
            // Cost comes from sim.getgold for the current level, and it is still written at level
            // 3 even though the button is hidden.
            costText.text = "" + (getgold(sim.damageLvl));
            if (sim.damageLvl == 3)
            {
                // Hiding the button at level 3 stops further buys from this slot.
                buildUpBtn.gameObject.SetActive(false);
            }
        }
        else if (truongphai1 == Truongphai.a)
        {
            smallFill1.fillAmount = (float)sim.armorLvl / 3;
            fill1.fillAmount = (float)sim.armorLvl / 3;
            // Armor uses the 0/10/30/50 table, so level 2 shows +30%.
            currentText.text = "current +" + getArmorPercent(sim.armorLvl) + "%";
            if (sim.armorLvl < 3)
            {
                nextText.text = "next +" + getArmorPercent(sim.armorLvl + 1) + "%";
            }
            else
            {
                nextText.text = string.Empty;
            }
            costText.text = "" + (getgold(sim.armorLvl));
            if (sim.armorLvl == 3)
            {
                buildUpBtn.gameObject.SetActive(false);
            }
        }
        else if (truongphai1 == Truongphai.r)
        {
            smallFill1.fillAmount = (float)sim.rangeLvl / 3;
            fill1.fillAmount = (float)sim.rangeLvl / 3;
            // Range shares the damage table, so rangeLvl 3 shows +100%.
            currentText.text = "current +" + getDamageRangePercent(sim.rangeLvl) + "%";
            if (sim.rangeLvl < 3)
            {
                nextText.text = "next +" + getDamageRangePercent(sim.rangeLvl + 1) + "%";
            }
            else
            {
                nextText.text = string.Empty;
            }
            costText.text = "" + (getgold(sim.rangeLvl));
            if (sim.rangeLvl == 3)
            {
                buildUpBtn.gameObject.SetActive(false);
            }
        }
        else if (truongphai1 == Truongphai.ap)
        {
            smallFill1.fillAmount = (float)sim.armorPenLvl / 3;
            fill1.fillAmount = (float)sim.armorPenLvl / 3;
            // Armor pen shares the armor table.
            currentText.text = "current +" + getArmorPercent(sim.armorPenLvl) + "%";
            if (sim.armorPenLvl < 3)
            {
                nextText.text = "next +" + getArmorPercent(sim.armorPenLvl + 1) + "%";
            }
            else
            {
                nextText.text = string.Empty;
            }
            costText.text = "" + (getgold(sim.armorPenLvl));
            if (sim.armorPenLvl == 3)
            {
                buildUpBtn.gameObject.SetActive(false);
            }
        }



        // The second slot follows the same rules, using the fields ending in 2 and buildUpBtn2.
        if (truongphai2 == Truongphai.d)
        {
            smallFill2.fillAmount = (float)sim.damageLvl / 3;
            fill2.fillAmount = (float)sim.damageLvl / 3;
            currentText2.text = "current +" + getDamageRangePercent(sim.damageLvl) + "%";
            if (sim.damageLvl < 3)
            {
                nextText2.text = "next +" + getDamageRangePercent(sim.damageLvl + 1) + "%";
            }
            else
            {
                nextText2.text = string.Empty;
            }
            costText2.text = "" + (getgold(sim.damageLvl));
            if (sim.damageLvl == 3)
            {
                buildUpBtn2.gameObject.SetActive(false);
            }
        }
        else if (truongphai2 == Truongphai.a)
        {
            smallFill2.fillAmount = (float)sim.armorLvl / 3;
            fill2.fillAmount = (float)sim.armorLvl / 3;
            currentText2.text = "current +" + getArmorPercent(sim.armorLvl) + "%";
            if (sim.armorLvl < 3)
            {
                nextText2.text = "next +" + getArmorPercent(sim.armorLvl + 1) + "%";
            }
            else
            {
                nextText2.text = string.Empty;
            }
            costText2.text = "" + (getgold(sim.armorLvl));
            if (sim.armorLvl == 3)
            {
                buildUpBtn2.gameObject.SetActive(false);
            }
        }
        else if (truongphai2 == Truongphai.r)
        {
            smallFill2.fillAmount = (float)sim.rangeLvl / 3;
            fill2.fillAmount = (float)sim.rangeLvl / 3;
            currentText2.text = "current +" + getDamageRangePercent(sim.rangeLvl) + "%";
            if (sim.rangeLvl < 3)
            {
                nextText2.text = "next +" + getDamageRangePercent(sim.rangeLvl + 1) + "%";
            }
            else
            {
                nextText2.text = string.Empty;
            }
            costText2.text = "" + (getgold(sim.rangeLvl));
            if (sim.rangeLvl == 3)
            {
                buildUpBtn2.gameObject.SetActive(false);
            }
        }
        else if (truongphai2 == Truongphai.ap)
        {
            smallFill2.fillAmount = (float)sim.armorPenLvl / 3;
            fill2.fillAmount = (float)sim.armorPenLvl / 3;
            currentText2.text = "current +" + getArmorPercent(sim.armorPenLvl) + "%";
            if (sim.armorPenLvl < 3)
            {
                nextText2.text = "next +" + getArmorPercent(sim.armorPenLvl + 1) + "%";
            }
            else
            {
                nextText2.text = string.Empty;
            }
            costText2.text = "" + (getgold(sim.armorPenLvl));
            if (sim.armorPenLvl == 3)
            {
                buildUpBtn2.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-runs prepareToTraining, passing each matching unit's current layer name, across base 0's
    /// prepared, trained and flying lists so existing units are set up again after a level change.
    /// For the turret class, every base 0 turret also gets SetData again.
    /// </summary>
    private void refreshHiredSoldier()
    {
        foreach (var s in GameManager.Instance.bases[0].prepareSoldiers)
        {
            // Units whose sildierClass differs from sc are left unchanged.
            if (s.sildierClass == sc)
            {
                s.prepareToTraining(LayerMask.LayerToName(s.gameObject.layer));
            }
        }
        foreach (var s in GameManager.Instance.bases[0].trainedSoldiers)
        {
            if (s.sildierClass == sc)
            {
                s.prepareToTraining(LayerMask.LayerToName(s.gameObject.layer));
            }
        }
        foreach (var s in GameManager.Instance.bases[0].trainedFlys)
        {
            if (s.sildierClass == sc)
            {
                s.prepareToTraining(LayerMask.LayerToName(s.gameObject.layer));
            }
        }
        // Turrets are re-set as a whole list, not filtered by class.
        if (sc == SoldierClass.turret)
        {
            foreach (var t in GameManager.Instance.bases[0].turrets)
            {
                t.SetData(GameManager.Instance.bases[0]);
            }
        }
    }

    /// <summary>
    /// Percent per level for damage and range is 0, 20, 50 and 100. Any other level gives 0.
    /// </summary>
    private int getDamageRangePercent(int i)
    {
        switch (i)
        {
            case 0:
                return 0;
            case 1:
                return 20;
            case 2:
                return 50;
            case 3:
                return 100;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Alternative 0/10/20/30 table; redraw never calls it.
    /// </summary>
    private int getpercent1(int i)
    {
        switch (i)
        {
            case 0:
                return 0;
            case 1:
                return 10;
            case 2:
                return 20;
            case 3:
                return 30;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Percent per level for armor and armor pen is 0, 10, 30 and 50. Any other level gives 0.
    /// </summary>
    private int getArmorPercent(int i)
    {
        switch (i)
        {
            case 0:
                return 0;
            case 1:
                return 10;
            case 2:
                return 30;
            case 3:
                return 50;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// The cost lookup is left to sim.
    /// </summary>
    private int getgold(int i)
    {
        return sim.getgold(i);
    }
}
