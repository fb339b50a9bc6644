/*
 * Holds the upgrade levels of one unit class for one side and applies upgrades that raise them. A
 * player upgrade needs that stat's availability flag and a successful gold deduction from
 * bases[0]. An AI upgrade skips both checks but stops at a level cap passed in by the caller.
 * Levels run from 0 to 3 and reset whenever the component is enabled, and
 * Soldier.prepareToTraining reads them when a unit is trained.
 */
using UnityEngine;

public class SoldierIndexsManager : MonoBehaviour {
    public bool trainingUgraded { get; private set;}
    public bool healthUpgraded { get; private set;}
    public bool movementSpeedUpgraded { get; private set;}

    public int damageLvl { get; private set;}
    public int armorLvl { get; private set;}
    public int rangeLvl { get; private set;}
    public int armorPenLvl { get; private set;}

    [Header("Avaiable to upgrade")]
    public bool d;
    public bool a;
    public bool r;
    public bool aP;

    public int exp;
    public int goldCost;

    /// <summary>
    /// Set in Awake when the grandparent object is on the Bot layer, so the hierarchy must have at
    /// least two parents.
    /// </summary>
    bool AI = false;

    void Awake () {
        if (transform.parent.parent.gameObject.layer == LayerMask.NameToLayer("Bot") ) {
            AI = true;
        }
    }

    /// <summary>
    /// Each enable sets every level back to 0 through reset.
    /// </summary>
    void OnEnable () {
        reset ();
    }

    /// <summary>
    /// Tries damage, range, armor, then armor penetration, and stops at the first success, so at
    /// most one level is gained per call. Returns false when none can rise.
    /// </summary>
    public bool AIUpgrade (int max) {
        bool success = false;
        for (int i = 0; !success && i < 4; i++) {
            switch (i) {
                case 0: {
                    if (d) {
                        success = AIUpgradeDamage (max);
                    }
                    break;
                }

                case 1: {
                    if (r) {
                        success = AIUpgradeRange (max);
                    }
                    break;
                }

                case 2: {
                    if (a) {
                        success = AIUpgradeArmor(max);
                    }
                    break;
                }

                case 3: {
                    if (aP) {
                        success = AIUpgradeArmorPen (max);
                    }
                    break;
                }

                default : {
                    success = false;
                    break;
                }
            }
        }
        return success;
    }

    /// <summary>
    /// Refuses once the level reaches max, then falls through to the normal upgrade, which still
    /// caps at 3.
    /// </summary>
    public bool AIUpgradeDamage (int max) {
        if (damageLvl >= max) {
            return false;
        }

        return UpgradeDamage ();
    }

    public bool AIUpgradeArmor (int max) {
        if (armorLvl >= max) {
            return false;
        }

        return UpgradeArmor ();
    }

    public bool AIUpgradeRange (int max) {
        if (rangeLvl >= max) {
            return false;
        }

        return UpgradeRange ();
    }

    public bool AIUpgradeArmorPen (int max) {
        if (armorPenLvl >= max) {
            return false;
        }

        return UpgradeArmorPen ();
    }

    public bool UpgradeDamage () {
        if (damageLvl >= 3 /* Max */) {
            return false;
        }

        // The cost follows the current level: 0 to 1 costs 500, 1 to 2 costs 2500, and 2 to 3
        // costs 5000. A false return from addGold blocks the upgrade.
        if (!AI) {
            if (!d || !GameManager.Instance.bases [0].addGold (- getgold(damageLvl) )) {
                Debug.Log ("khong dc nhe");
                return false;
            }
        }

        damageLvl ++;
        return true;
    }

    public bool UpgradeArmor () {
        if (armorLvl >= 3 /* Max */) {
            return false;
        }

        if (!AI) {
            if (!a || !GameManager.Instance.bases [0].addGold (- getgold(armorLvl))) {
              Debug.Log ("khong dc nhe");
                return false;
            }
        }

        armorLvl ++;
        return true;
    }

    public bool UpgradeRange () {
        if (rangeLvl >= 3 /* Max */) {
            return false;
        }

        if (!AI) {
            if (!r || !GameManager.Instance.bases [0].addGold (- getgold(rangeLvl))) {
                return false;
            }
        }

        rangeLvl ++;
        return true;
    }

    public bool UpgradeArmorPen () {
        if (armorPenLvl >= 3 /* Max */) {
            return false;
        }

        if (!AI) {
            if (!aP || !GameManager.Instance.bases [0].addGold (- getgold(armorPenLvl))) {
               Debug.Log ("khong dc nhe");
                return false;
            }
        }

        armorPenLvl ++;
        return true;
    }
    /// <summary>
    /// Level 3 or above costs 0, but every upgrade stops at 3 before asking for a price.
    /// </summary>
    public int getgold(int level){
        switch (level) {
        case 0:
            return 500;
        case 1:
            return 2500;
        case 2:
            return 5000;     
        }
        return 0;
    } 

    void reset () {
        trainingUgraded = false;
        healthUpgraded = false;
        movementSpeedUpgraded = false;
        damageLvl = 0;
        armorLvl = 0;
        rangeLvl = 0;
        armorPenLvl = 0;
    }
}
