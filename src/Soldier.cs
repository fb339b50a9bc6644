/*
 * Drives one unit along a horizontal battle lane. It builds combat stats from base values, bot
 * difficulty and its side's upgrades. Each frame it scans for targets ahead, switches between
 * walk, idle and attack states, and moves. pickAnimation copies those states into the animator.
 * SetDirection must be called before prepareToTraining, because direction picks the side whose
 * upgrades apply and sets the sign of every move, raycast and push-back. GoFirst or FlyFirst runs
 * a unit with nobody ahead of it, and GoAfter or FlyAfter runs one that follows another;
 * AttackCall fires at the target stored by the latest scan, and TakeDamage applies armor and
 * handles death.
 */
using UnityEngine;

public class Soldier : MonoBehaviour
{
    [Space]
    [Header ("ORIGIN STATS")]
    public int population = 1;
    /// <summary>
    /// Every gap calculation adds or subtracts half of this width, so a wider unit reaches contact
    /// and range sooner.
    /// </summary>
    public float width = 1f; //Dong bo collider

    [Space (20)]
    public SoldierClass sildierClass;
    /// <summary>
    /// Only a unit with this set may pick the air target in scanEnemy; other units consider only
    /// the ground gap.
    /// </summary>
    public bool flyKiller;
    [Space (20)]
    public string attackSpeed;
    public float originTrainingTime;
    /// <summary>
    /// The origin stats are the values before difficulty and upgrades. For a Bot, prepareToTraining
    /// overwrites them in place, so a second call on the same instance scales them again.
    /// </summary>
    public int originMinDamage = 12;
    public int originMaxDamage = 15;
    public int originHealth = 50;
    public float originMovementSpeed = 0.8f;
    public float originRange = 1f;
    public int originArmor = 5;
    public int originArmorPenPercent = 50;
    [Space]
    public Animator animator;
    /// <summary>
    /// Fetched in Awake; every sound cue in this class goes through it.
    /// </summary>
    public SoldierSounds soldierSounds { get; private set; }
    /// <summary>
    /// Built from the unit's own layer after prepareToTraining moves it. The flying raycasts,
    /// EnlargementAttack and AreaAttack use it.
    /// </summary>
    LayerMask enemyMask;
    /// <summary>
    /// Multiplies every x movement, raycast direction and push-back, and also picks this side's
    /// base from GameManager.
    /// </summary>
    public int direction { get; private set; }
    public Health health { get; private set; }
    [Space]
    public Weapon weapon;
    [Space]
    public Weapon weapon1;

    [HideInInspector]
    public float trainingTime;

    public int minDamage { get; private set; }
    public int maxDamage { get; private set; }
    public int armor { get; private set; }
    public int armorPenPercent { get; private set; }
    public float movementSpeed { get; private set; }
    public float range { get; private set; }
    /// <summary>
    /// The speed actually used this frame. A follower reads its leader's value so it can match
    /// pace.
    /// </summary>
    public float currentMovementSpeed { get; private set; }

    /// <summary>
    /// These state flags mirror the animator. Each one changes only when its value flips, and
    /// pickAnimation runs right after, so animator and sound cues fire on changes rather than every
    /// frame.
    /// </summary>
    bool walk;
    bool idle;
    bool attack;
    bool rangeAttk;
    bool aboveAttack;
    /// <summary>
    /// Once set, every per-frame method and TakeDamage return at once.
    /// </summary>
    bool die;

    /// <summary>
    /// Target chosen by the latest scanEnemy call and used later by AttackCall.
    /// </summary>
    Health enemy;
    /// <summary>
    /// Kept across frames: FlyFirst and FlyAfter overwrite each one only when its ray hits
    /// something.
    /// </summary>
    Health fHealth;
    Health gHealth;
    RaycastHit2D flyHit;
    RaycastHit2D gHit;

    public HealthBar healthBar;
    /// <summary>
    /// Time after which the health bar begins to fade, set 3 seconds after the last hit that did
    /// not kill.
    /// </summary>
    float eventTime;
    bool healthBarFade;

    /// <summary>
    /// The unit this one follows. GoAfter sets it, GoFirst clears it, and EnlargementAttack
    /// receives it.
    /// </summary>
    Soldier front;
    /// <summary>
    /// Scratch values for scanEnemy, reset to zero at the start of each call.
    /// </summary>
    float fDis; 
    float wDis;
    float offset;

    void Awake ()
    {
        // prepareToTraining repeats this lookup if Health is still unset.
        if (!health) {
            health = GetComponent <Health>();
        }

        soldierSounds = GetComponent <SoldierSounds>();
    }

    public void SetDirection (int direction)
    {
        this.direction = direction;

    }

    /// <summary>
    /// Difficulty multiplier for bot stats. In Endless an unknown difficulty takes the default
    /// 0.82; in Generals the boss age picks the multiplier and the difficulty argument is ignored.
    /// </summary>
    float getPercentIndex (int difficulty) {
        if (GameController.Instance.gameMode == GameMode.Endless) {
            switch (difficulty) {
            case 0:
            default:
                return 0.82f;
            case 1:
                return 0.98f;
            case 2:
                return 1.13f;
            case 3:
                return 1.22f;
            }
        }
        else if (GameController.Instance.gameMode == GameMode.Generals) {
            switch (GameController.Instance.bossOfAge) {
            case 0:
                return 0.75f;
            case 1:
                return 0.83f;
            case 2:
                return 0.89f;
            case 3:
                return 0.98f;
            case 4:
                return 1.04f;
            case 5:
                return 1.1f;
            case 6:
                return 1.2f;
            case 7:
                return 1.32f;
            }
        }
        return 3;
    }

    public void prepareToTraining (string layer)
    {
        if (layer == "Bot") {
            // Bot stats are scaled in place by the difficulty multiplier. For example, Endless
            // difficulty 2 turns origin damage 12 into RoundToInt(13.56) = 14.
            originHealth = Mathf.RoundToInt(originHealth * getPercentIndex(GameController.Instance.difficulty));
            originMinDamage = Mathf.RoundToInt(originMinDamage * getPercentIndex(GameController.Instance.difficulty));
            originMaxDamage = Mathf.RoundToInt(originMaxDamage * getPercentIndex(GameController.Instance.difficulty));
            // Armor penetration grows linearly instead, by 2.5% per difficulty step, so 50 at
            // difficulty 2 becomes 52.
            originArmorPenPercent = Mathf.RoundToInt(originArmorPenPercent * (1 + 0.025f * GameController.Instance.difficulty));
            originArmor = Mathf.RoundToInt(originArmor * getPercentIndex(GameController.Instance.difficulty));
        }
        // Upgrades come from this unit's own side and class, looked up through direction.
        SoldierIndexsManager indexManager = GameManager.Instance.GetBase (direction).GetClass(sildierClass);
        if (!health) {
            health = GetComponent <Health>();
        }
        // Boolean upgrades add a flat 20%: health 50 becomes 60, and the cast drops any fraction.
        health.setHealth( (int) ( originHealth + (indexManager.healthUpgraded ? originHealth * 0.2f : 0) ) );
        // Training time shrinks by 20% when upgraded, while movement speed grows by 20%.
        trainingTime = originTrainingTime - (indexManager.trainingUgraded ? originTrainingTime * 0.2f : 0);
        movementSpeed = originMovementSpeed + (indexManager.movementSpeedUpgraded ? originMovementSpeed * 0.2f : 0);
        // Level upgrades multiply by 1.2, 1.5 or 2 for levels 1 to 3. At damage level 2, origin
        // damage 12 becomes (int)18 = 18 and range 1 becomes 1.5.
        range = originRange * (1 + getUpgradePercent (indexManager.rangeLvl));
        minDamage = (int) (originMinDamage * (1 + getUpgradePercent (indexManager.damageLvl)));
        maxDamage = (int) (originMaxDamage * (1 + getUpgradePercent (indexManager.damageLvl)));
        armor = (int) (originArmor * (1 + getArmorUpgradePercent (indexManager.armorLvl)));
        armorPenPercent = (int) (originArmorPenPercent * (1 + getUpgradePercent (indexManager.armorPenLvl)));

        //Change all layer to prevent friendly fire
        GameManager.Instance.MoveToLayer (transform, LayerMask.NameToLayer(layer));

        // Read after the layer move so the mask matches the new layer.
        enemyMask = GameManager.Instance.GetEnemyLayers (gameObject.layer);

        //Setup weapon
        weapon.setData (this, minDamage, maxDamage, armorPenPercent, direction);
        if (weapon1) {
            weapon1.setData (this, minDamage, maxDamage, armorPenPercent, direction);
        }
    }

    /// <summary>
    /// Per-frame step for a unit with nobody ahead. f is the air candidate and w the ground one.
    /// The unit walks while its target is out of contact, stands when in contact, and marches
    /// toward x = 9 on its own side.
    /// </summary>
    public void GoFirst(Health f, Health w) {
        if (front) {
            front = null;
        }

        if (die) {
            return ;
        }
        healthBarWorks();
        // A null result means no target is in range, so the branch below clears the attack.
        ScanData scanData = scanEnemy( f, w);
        if (scanData != null) {
            if (!attack) {
                attack = true;
                pickAnimation();
            }
            if (scanData.Distance > 0) // do cham 0
            {
                // A flying target switches to the upward attack pose, and a ground target switches
                // back.
                if (scanData.Es && scanData.Es.sildierClass == SoldierClass.fly) {
                    if (!aboveAttack) {
                        aboveAttack = true;
                        pickAnimation();
                    }
                } else {
                    if (aboveAttack) {
                        aboveAttack = false;
                        pickAnimation();
                    }
                }
                if (!walk) {
                    walk = true;
                    idle = false;
                    pickAnimation();
                }
                // A target more than 0.8 away from contact gets the ranged animation, and a closer
                // one gets melee.
                if (scanData.Distance > 0.8f) {
                    if (!rangeAttk) {
                        rangeAttk = true;
                        pickAnimation();
                    }
                } else {
                    if (rangeAttk) {
                        rangeAttk = false;
                        pickAnimation();
                    }
                }
            } else {
                // In contact, with a gap of 0 or less, the unit stands and attacks and skips all
                // movement below.
                if (!idle) {
                    idle = true;
                    walk = false;
                    pickAnimation();
                }
                if (scanData.Es && scanData.Es.sildierClass == SoldierClass.fly) {
                    if (!aboveAttack) {
                        aboveAttack = true;
                        pickAnimation();
                    }
                } else {
                    if (aboveAttack) {
                        aboveAttack = false;
                        pickAnimation();
                    }
                }
                return ;
            }
        } else {
            if (!walk) {
                walk = true;
                idle = false;
                pickAnimation();
            }
            // Losing the target stops the weapon and the looping attack sound.
            if (attack) {
                attack = false;
                weapon.StopAttack();
                soldierSounds.NgungTanCong();
                pickAnimation();
            }
        }

        // Moves only while its leading edge is short of 9 in its own direction. For example, with
        // direction 1 and width 1 it moves until x reaches 8.5.
        if (transform.position.x * direction + width / 2 < 9) {
            if (transform.position.x * direction < -9.5 && !walk) {
                walk = true;
                idle = false;
                pickAnimation();
            }

            currentMovementSpeed = movementSpeed;
            transform.Translate(Vector2.right * direction * currentMovementSpeed * Time.deltaTime);
        }
        else {
            if (!walk) {
                walk = true;
                idle = false;
                pickAnimation();
            }
        }
    }

    /// <summary>
    /// Per-frame step for a unit behind whom. Passing whom to the scan shortens the ground gap.
    /// Movement keeps spacing to whom instead of marching to the lane limit.
    /// </summary>
    public void GoAfter(Soldier whom, Health f, Health w) {
        if (die) {
            return ;
        }
        healthBarWorks();
        front = whom;
        ScanData scanData = scanEnemy( f, w ,whom);
        if (scanData != null) {
            if (scanData.Distance > 0) // do cham 0
            {
                if (scanData.Es && scanData.Es.sildierClass == SoldierClass.fly) {
                    if (!aboveAttack) {
                        aboveAttack = true;
                        pickAnimation();
                    }
                } else {
                    if (aboveAttack) {
                        aboveAttack = false;
                        pickAnimation();
                    }
                }
                if (!attack) {
                    attack = true;

                    // A unit with range above 1 starts attacking in the ranged pose; this method
                    // does not clear rangeAttk again.
                    if (range > 1) {
                        rangeAttk = true;
                    }

                    pickAnimation();
                }
            } else {
                if (!idle) {
                    idle = true;
                    walk = false;
                    pickAnimation();
                }
                return ;
            }
        } else {
            if (attack) {
                attack = false;
                weapon.StopAttack();
                pickAnimation();
            }
        }

        if (!whom) //Because data from scan may be not correct when the whom is died
            return ;

        // Edge-to-edge gap to whom. Centers 2 apart with widths 1 and 1 give a gap of 1.
        float distance = Mathf.Abs(transform.position.x - whom.transform.position.x) - (width + whom.width) / 2;
        // Beyond 0.3 the unit closes in at full speed. Between 0 and 0.3 it slows to whom's pace
        // if it is faster. At 0 or overlapping it stands idle.
        if (distance > 0.3f) {
            currentMovementSpeed = movementSpeed;
            transform.Translate(Vector2.right * direction * currentMovementSpeed * Time.deltaTime);
            if (!walk) {
                walk = true;
                idle = false;
                pickAnimation();
            }
        } else if (distance <= 0.3f && distance > 0) {
            //Run like the match
            if (movementSpeed > whom.currentMovementSpeed) {
                currentMovementSpeed = whom.currentMovementSpeed;
                transform.Translate(Vector2.right * direction * whom.currentMovementSpeed * Time.deltaTime);
            } else {
                currentMovementSpeed = movementSpeed;
                transform.Translate(Vector2.right * direction * currentMovementSpeed * Time.deltaTime);
            }
            if (!walk) {
                walk = true;
                idle = false;
                pickAnimation();
            }
        } else {
            if (!idle) {
                idle = true;
                walk = false;
                pickAnimation();
            }
        }
    }

    /// <summary>
    /// Flying variant of GoFirst. It casts two 20-unit rays along its direction, from heights 0.1
    /// and -1.5, to find air and ground candidates, then runs the GoFirst logic.
    /// </summary>
    public void FlyFirst() {
        if (die) {
            return ;
        }
        healthBarWorks();
        flyHit = Physics2D.Raycast(new Vector2(transform.position.x, 0.1f), Vector2.right * direction, 20f, enemyMask);
        gHit = Physics2D.Raycast(new Vector2(transform.position.x, -1.5f), Vector2.right * direction, 20f, enemyMask);

        if (flyHit.collider) {
            // Health is read from the rigidbody that owns the hit collider.
            fHealth = flyHit.collider.attachedRigidbody.GetComponent<Health>();
            // Air hits that carry no soldier are discarded, so only soldiers count as air targets.
            if (fHealth && !fHealth.soldier) {
                fHealth = null;
            }
        }
        if (gHit.collider) {
            gHealth = gHit.collider.attachedRigidbody.GetComponent<Health>();
        }

        GoFirst(fHealth, gHealth);
    }

    /// <summary>
    /// Same ray scan as FlyFirst, followed by the GoAfter logic.
    /// </summary>
    public void FlyAfter(Soldier whom) {
        if (die) {
            return ;
        }
        healthBarWorks();
        flyHit = Physics2D.Raycast(new Vector2(transform.position.x, 0.1f), Vector2.right * direction, 20f, enemyMask);
        gHit = Physics2D.Raycast(new Vector2(transform.position.x, -1.5f), Vector2.right * direction, 20f, enemyMask);

        if (flyHit.collider) {
            fHealth = flyHit.collider.attachedRigidbody.GetComponent<Health>();
            if (fHealth && !fHealth.soldier) {
                fHealth = null;
            }
        }
        if (gHit.collider) {
            gHealth = gHit.collider.attachedRigidbody.GetComponent<Health>();
        }

        GoAfter(whom, fHealth, gHealth);
    }

    /// <summary>
    /// Only advances the health-bar fade; it does no scan and no movement.
    /// </summary>
    public void FlyAfter () {
        healthBarWorks();
    }

    /// <summary>
    /// Maps an attack type to a weapon call aimed at the latest scan target; all three bullet types
    /// fire the primary weapon. WalkStep plays only a footstep sound.
    /// </summary>
    public void AttackCall (AttackType type) {
        if (type == AttackType.BulletAttack || type == AttackType.SecondWeaponBulletAttack || type == AttackType.SecondWeaponAttack) {
            weapon.BulletAttack(enemy);
        } else if (type == AttackType.NoneBulletAttack) {
            weapon.NoneBulletAttack(enemy);
        } else if (type == AttackType.EnlargementAttack) {
            weapon.EnlargementAttack(enemy, range, enemyMask, front);
        } else if (type == AttackType.PoisonAttack) {
            weapon.PoisonAttack(enemy);
        } else if (type == AttackType.FireAttack) {
            weapon.FireAttack(enemy);
        } else if (type == AttackType.DiveAttack) {
            weapon.DiveAttack(transform.GetChild (0).gameObject, enemy);
        } else if (type == AttackType.FreezeAttack) {
            weapon.FreezeAngleAttack(enemy);
        } else if (type == AttackType.AreaAttack) {
            weapon.AreaAttack(enemyMask);
        } else if (type == AttackType.WalkStep) {
            soldierSounds.ChanChamDat();
        }
        // pickAnimation picks a new attack value here, and that value chooses the sound: 1 and 2
        // are the melee variants and 3 is ranged.
        pickAnimation();
        int attackAnim = animator.GetInteger("Attack");
        if (attackAnim == 1) {
            soldierSounds.TanCong();
        } else if (attackAnim == 2) {
            soldierSounds.TanCong1();
        } else if (attackAnim == 3) {
            soldierSounds.TanCongXa();
        }
    }

    public void TakeDamage (int d) {
        // aP 100 makes (100 - 100) / 100 * armor zero, so the hit ignores armor.
        TakeDamage (d, 100);
    }

    public void TakeDamage (int d, int aP) {
        if (die) {
            return ;
        }

        // Armor absorbs the share that penetration does not cover. For d 20, aP 50 and armor 5,
        // the damage is 20 - Round(2.5) = 20 - 2 = 18, and negative results clamp to 0.
        int demage = d - (int) (Mathf.Round((float)(100 - aP) / 100 * armor));

        if (demage <= 0) {
            demage = 0;
        }

        // A true return from Health.TakeDamage is treated as death.
        bool isDead = health.TakeDamage(demage);
        if (isDead) {
            healthBar.gameObject.SetActive (false);
            PushBack(0.5f);
            soldierSounds.Chet();

            // Every flag is cleared first so pickAnimation plays only the death animation.
            die = true;
            attack = false;
            walk = false;
            idle = false;
            rangeAttk = false;
            aboveAttack = false;
            weapon.StopAttack();
            pickAnimation();
            // Takes the body out of physics, removes Health so GetComponent no longer finds it,
            // and leaves the object 3 seconds for the death animation.
            GetComponent<Rigidbody2D>().simulated = false;

            Destroy (health);
            Destroy (gameObject, 3f);

            // The side must drop this soldier; kills of AI units are also reported with
            // bases[0].currentAge.
            BaseManager myBase = GameManager.Instance.GetBase (direction);
            myBase.SoldierDie (this);
            if (myBase.AI) {
                GameController.Instance.dm.Kill( GameManager.Instance.bases[0].currentAge );

                // In Generals mode, a dead boss ends the game through GameOver(true).
                if (GameController.Instance.gameMode == GameMode.Generals && sildierClass == SoldierClass.boss) {
                    GameManager.Instance.GameOver (true);
                }
            }
        }
        else {
            // A hit that does not kill shows the bar fully opaque with the new fraction, for
            // example 30 of 60 gives 0.5. The bar stays for 3 seconds before healthBarWorks fades
            // it.
            eventTime = Time.time + 3f;
            healthBar.group.alpha = 1;
            healthBar.fillImg.fillAmount = (float)health.health / health.maxHealth;
            healthBarFade = true;
        }
    }

    /// <summary>
    /// Spawns a blood effect at the body and removes it after 2 seconds. A flying unit uses its
    /// first child; other units use a point half a unit up. The random rotation range depends on
    /// direction.
    /// </summary>
    public void Blooding () {
        GameObject bloodEffect = Instantiate (GameManager.Instance.bloodEffect);
        if (sildierClass == SoldierClass.fly) {
            bloodEffect.transform.position = transform.GetChild (0).position;
        } else {
            bloodEffect.transform.position = transform.position + new Vector3(0, 0.5f, 0);
        }

        bloodEffect.transform.eulerAngles = new Vector3 (1, direction == 1 ? Random.Range(150, 190) : Random.Range(-10, 30), 1);

        Destroy (bloodEffect, 2f);
    }

    public void PushBack (float amout) {
        // Moves the unit amout units against its direction over 0.5 seconds with iTween; death
        // uses 0.5.
        Vector3 target = transform.position - new Vector3(amout, 0, 0) * direction;
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
    }

    ScanData scanEnemy(Health fly, Health ground) {
        return scanEnemy (fly, ground, null);
    }

    /// <summary>
    /// Measures edge gaps to the air and ground candidates, stores the chosen Health in enemy, and
    /// returns null when neither is in range.
    /// </summary>
    ScanData scanEnemy(Health fly, Health ground, Soldier front) {
        fDis = 0;
        wDis = 0;
        offset = 0;

        if (fly != null) {
            offset = 0;
            if (fly.soldier) {
                // For this unit at x 0 with width 1 and a fly soldier at x 3 with width 1, the gap
                // is 3 - 1 = 2.
                offset = (width + fly.soldier.width) / 2;   
            } else {
                offset = width / 2;
            }
            fDis = Mathf.Abs(transform.position.x - fly.transform.position.x) - offset;
        }

        if (ground != null) {
            if (ground.soldier) {
                offset = (width + ground.soldier.width) / 2;
            } else {
                offset = width / 2;
            }
            wDis = Mathf.Abs(transform.position.x - ground.transform.position.x) - offset;
            // A ground unit that follows someone shortens the ground gap by front's width minus
            // 0.8, so it can engage past the unit ahead. A front width of 1 removes 0.2.
            if (front && sildierClass != SoldierClass.fly) {
                wDis -= front.width - 0.8f;
            }
        }

        // A flyKiller prefers an air target within range over the ground one.
        if (flyKiller && fly && fDis <= range) { //if this solider can fly killer and fly in wRange
            if (ground && wDis <= range && fDis > wDis) { //if dis of ground enemy < fly ennemy
                enemy = fly;
                return new ScanData(true, wDis, fly.soldier ? fly.soldier : null);
            }
            enemy = fly;
            return new ScanData(true, fDis, fly.soldier ? fly.soldier : null);
        }

        if (wDis <= range) {
            enemy = ground;
            if (ground && ground.soldier) {
                return new ScanData(true, wDis, ground.soldier);
            }
            return new ScanData(true, wDis, null);
        }

        return null; //nothin to do
    }

    /// <summary>
    /// Attack is 5 for air targets, 3 for ranged, a random 1 or 2 for melee (the upper bound is
    /// exclusive) and 0 when not attacking. Death overrides all of them. Each call also plays the
    /// movement sound.
    /// </summary>
    void pickAnimation() {
        if (die) {
            animator.SetBool("Die", true);
            animator.SetBool("Walk", false);
            animator.SetInteger("Attack", 0);
            return ;
        }

        if (idle) {
            animator.SetInteger("Idle", 1);
        }
        else {
            animator.SetInteger("Idle", 0);
        }

        if (attack) {
            soldierSounds.ChuanBiTanCong();
            if (aboveAttack) {
                animator.SetInteger("Attack", 5);
            } else {
                if (rangeAttk) {
                    animator.SetInteger("Attack", 3);
                } else {
                    animator.SetInteger("Attack", Random.Range(1, 3));
                }
            }
        }
        else {
            animator.SetInteger("Attack", 0);
        }

        animator.SetBool("Walk", walk);
        soldierSounds.DiChuyen();
    }

    /// <summary>
    /// Called from every per-frame method. After eventTime passes, alpha drops by Time.deltaTime
    /// per frame, so a full bar fades in about one second, and then the fade stops.
    /// </summary>
    void healthBarWorks () {
        if (healthBarFade) {
            if (Time.time > eventTime) {
                healthBar.group.alpha = Mathf.MoveTowards(healthBar.group.alpha, 0, Time.deltaTime);
                if (healthBar.group.alpha == 0) {
                    healthBarFade = false;
                }
            }
        }
    }

    /// <summary>
    /// Levels 1 to 3 map to +20%, +50% and +100%; 0 or any other value adds nothing.
    /// </summary>
    float getUpgradePercent (int lvl) {
        switch (lvl) {
        case 1 :
            return 0.2f;
        case 2 :
            return 0.5f;
        case 3 :
            return 1f;
        }
        return 0;
    }
    /// <summary>
    /// Gives the same values as getUpgradePercent.
    /// </summary>
    float getArmorUpgradePercent (int lvl) {
        switch (lvl) {
        case 1 :
            return 0.2f;
        case 2 :
            return 0.5f;
        case 3 :
            return 1f;
        }
        return 0;
    }
}
