/*
 * Runs one side's base in a lane battle, for both the player and the AI opponent, chosen by the AI
 * flag. It tracks health, gold, experience, population, age, skills and the soldiers being trained
 * and sent out. StartWar turns on Update, which adds timed gold for the player, or makes weighted
 * hires from holders for the AI, and which steers trained units toward enemies found by raycasts.
 * HireASoldier puts spawned soldiers in prepareSoldiers, and the trainingSoldiers coroutine trains
 * them one at a time, moves each to trainedSoldiers or trainedFlys, then starts the next. For the
 * AI, AddExp is the trigger that reweights hires, upgrades classes, rolls skills and ages up,
 * while Invoke and coroutines build and upgrade turrets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class BaseManager : MonoBehaviour {
    /// <summary>
    /// Selects player behaviour (UI updates, gold payments, alerts) or automatic opponent behaviour
    /// in nearly every method.
    /// </summary>
    public bool AI;

    /// <summary>
    /// Passed to each spawned soldier's prepareToTraining.
    /// </summary>
    public string layer;

    public int startHealth;
    /// <summary>
    /// Indexes skills, bgs, baseSkins, turretPrefabs and the columns of both difficulty matrices;
    /// UpgradeAge keeps it in 0..7.
    /// </summary>
    public int currentAge;

    /// <summary>
    /// A value of 1 leaves spawned sprites unrotated and any other value turns them 180 degrees; it
    /// also sets the raycast direction in Update.
    /// </summary>
    public int direction;

    public Transform spawnPoint;

    /// <summary>
    /// GetClass reads fixed positions 0..7 of this array, so the order of its entries must follow
    /// the SoldierClass cases there.
    /// </summary>
    public SoldierIndexsManager[] soldierClasses;
    public BaseInfo info;

    public TurretsManager turretManager;
    public TurretsManager AITurretsManager;

    public BackgroundController[] bgs;
    private Health health;

    public GameObject[] baseSkins;

    public Skill[] skills;

    public int exp { get; private set; }

    public int population { get; private set; }
    /// <summary>
    /// Checked both by HireASoldier before spawning and by addPopulation.
    /// </summary>
    public int maxPopulation = 10;

    public List<Turret> turrets = new List<Turret>();

    public BackgroundController currentBg { get; private set; }

    [SerializeField]
    private List<PercentHolding> holders;

    /// <summary>
    /// Time.time after which the AI may roll its next hire.
    /// </summary>
    private float nextGenerate;

    public int gold { get; private set; }

    /// <summary>
    /// Base seconds between the player's one-gold ticks, shortened by incomeLvl in Update.
    /// </summary>
    private float generateGoldDelay = 1f;
    private int sodu;

    private int ind;

    /// <summary>
    /// Set and cleared by StartWar; while false the AI makes no automatic hires.
    /// </summary>
    private bool generate;

    /// <summary>
    /// Queue of spawned but untrained soldiers; only the soldier at index 0 counts down.
    /// </summary>
    public List<Soldier> prepareSoldiers { get; private set; }

    public List<Soldier> trainedSoldiers { get; private set; }
    public List<Soldier> trainedFlys { get; private set; }

    public LayerMask enemyMask { get; private set; }

    /// <summary>
    /// Raised when the first unit finishes training, and cleared in Update once both trained lists
    /// are empty.
    /// </summary>
    private bool toBattleField;

    private float nextGenerateGoldTime;
    private bool war;
    private float skillTime;
    /// <summary>
    /// Cooldown after a skill. The AI recomputes it in Start, for example 210 - 10*2 = 190 seconds
    /// on difficulty 2.
    /// </summary>
    private float skillDelay = 150f;
    /// <summary>
    /// Seconds shown on the player's skill fill; starting at 38 makes the first fill 38/150.
    /// </summary>
    private float skillLeft = 38f;

    /// <summary>
    /// Set by AIChangeStrategy in a middle experience band; it and daTraoQua are reset on each AI
    /// age-up, so SoldierDie drops at most one qua per age.
    /// </summary>
    private bool coTheTraoQua;

    private bool daTraoQua;

    public int incomeLvl { get; private set; }

    public QuaTangTuNhaSanSuat qua { get; private set; }
    /// <summary>
    /// Last flying and ground targets from Update's raycasts. They persist across frames when a ray
    /// hits nothing.
    /// </summary>
    private Health fHealth;
    private Health gHealth;
    /// <summary>
    /// Start sets 48 on every difficulty; AIUpgrade stops once it reaches zero.
    /// </summary>
    private int aiUpgradesLeft;
    /// <summary>
    /// Positive experience gained since the last AI upgrade; AddExp compares it with a random
    /// threshold.
    /// </summary>
    private int upgradeOffset;
    /// <summary>
    /// Handle of the training coroutine started by HireASoldier or HireABoss, which HireABoss
    /// stops.
    /// </summary>
    private IEnumerator training;
    /// <summary>
    /// Rows are difficulty 0..3 and columns are age 0..7; each cell is the percent chance that
    /// shouldUseSkill fires.
    /// </summary>
    private int[,] skillMatrix = new int[4, 8];
    private float skillWait;
    /// <summary>
    /// While true, HireASoldier refuses every non-boss hire; only a boss request at population 4 or
    /// below clears it.
    /// </summary>
    private bool bossPrepare;
    /// <summary>
    /// Same shape as skillMatrix; each cell is the boss weight that AIOpenHireBoss gives to
    /// holders[6].
    /// </summary>
    private int[,] hireBossMatrix = new int[4, 8];
    /// <summary>
    /// Positive experience gained since the last AI skill roll.
    /// </summary>
    private int skillOffset;
    // Use this for initialization
    private void Awake() {
        // Created in Awake, so calls that arrive before this object's Start still find the lists
        // non-null.
        prepareSoldiers = new List<Soldier>();
        trainedSoldiers = new List<Soldier>();
        trainedFlys = new List<Soldier>();
        setSkillData();
        setPercentOfBoss();
    }
    void Start() {
        enemyMask = GameManager.Instance.GetEnemyLayers(gameObject.layer);
        health = GetComponent<Health>();
        health.setHealth(startHealth);
        // This guard covers both sides; the player branch below writes diamondText again without a
        // check.
        if (info.diamondText) {
            info.diamondText.text = GameController.Instance.diamond + string.Empty;
        }
        // Each side starts with the same 2500 gold.
        gold = 2500;
        if (!AI) {
            info.healthBar.fillAmount = health.health / (float)health.maxHealth;
            info.expBar.fillAmount = exp / 200f;
            info.goldText.text = gold + string.Empty;
            info.populationText.text = population + "/" + maxPopulation;
            info.diamondText.text = GameController.Instance.diamond + string.Empty;
        } else {
            skillDelay = 210 - 10 * GameController.Instance.difficulty;
            // Both branches give 48.
            aiUpgradesLeft = GameController.Instance.difficulty <= 1 ? 48 : 48;
        }
        // A gain of exactly 20 fails AddExp's "amount under 20" test, so the AI runs no strategy,
        // upgrade or skill checks here; the player's exp bar and upgrade button are refreshed.
        AddExp(20);
        if (!this.AI) {
            SoundManager.Instance.ChangeBgMusic(0);
        }
    }
    private void setSkillData() {
        //Easy
        skillMatrix[0, 0] = 10;
        skillMatrix[0, 1] = 10;
        skillMatrix[0, 2] = 12;

        skillMatrix[0, 3] = 15;
        skillMatrix[0, 4] = 20;
        skillMatrix[0, 5] = 18;
        skillMatrix[0, 6] = 15;
        skillMatrix[0, 7] = 13;
        //Normal
        skillMatrix[1, 0] = 12;
        skillMatrix[1, 1] = 14;
        skillMatrix[1, 2] = 16;
        skillMatrix[1, 3] = 20;
        skillMatrix[1, 4] = 22;
        skillMatrix[1, 5] = 18;
        skillMatrix[1, 6] = 15;
        skillMatrix[1, 7] = 15;
        // Hard
        skillMatrix[2, 0] = 15;
        skillMatrix[2, 1] = 16;
        skillMatrix[2, 2] = 18;
        skillMatrix[2, 3] = 22;
        skillMatrix[2, 4] = 25;
        skillMatrix[2, 5] = 20;
        skillMatrix[2, 6] = 18;
        skillMatrix[2, 7] = 16;
        //Tải động
        skillMatrix[3, 0] = 17;
        skillMatrix[3, 1] = 18;
        skillMatrix[3, 2] = 20;
        skillMatrix[3, 3] = 25;
        skillMatrix[3, 4] = 30;
        skillMatrix[3, 5] = 28;
        skillMatrix[3, 6] = 25;
        skillMatrix[3, 7] = 15;
    }
    /// <summary>
    /// Random.Range with ints excludes its upper bound, so the roll is 1..100. For example, Hard at
    /// age 4 reads 25, so rolls 1..25 fire, a 25% chance. UseSkill can still refuse because of the
    /// cooldown or missing experience.
    /// </summary>
    private void shouldUseSkill() {
        //Lấy phần trăm từ ma trận
        int abilityPercent = skillMatrix[GameController.Instance.difficulty, currentAge];
        //Random từ 1 đến 100
        int value = UnityEngine.Random.Range(1, 101);
        if (value <= abilityPercent) {
            //Được xài
            UseSkill();
        }
    }
    /// <summary>
    /// Every case returns the same 4 to 5.5 second range. Its caller passes currentAge, so ages
    /// 4..7 reach the default case.
    /// </summary>
    private float getOffsetGenerateTime(int difficulty) {
        switch (difficulty) {
            //Easy
            case 0:
            default:
                return UnityEngine.Random.Range(4f, 5.5f);
            //Normal
            case 1:
                return UnityEngine.Random.Range(4f, 5.5f);
            //Hard
            case 2:
                return UnityEngine.Random.Range(4f, 5.5f);
            //Tải động
            case 3:
                return UnityEngine.Random.Range(4f, 5.5f);
        }
    }

    // Update is called once per frame
    private void Update() {
        // Nothing below runs until StartWar(true), and Stop clears war again.
        if (war) {
            if (!AI) {
                if (Time.time > this.nextGenerateGoldTime) {
                    // With incomeLvl 2 the delay is 1 * (1 - 0.3) = 0.7 s per gold; the top level
                    // 3 gives 0.55 s.
                    nextGenerateGoldTime = Time.time + generateGoldDelay * (1 - incomeLvl * 0.15f);
                    addGold(1);
                }
                if (skillLeft > 0) {
                    info.skillFill.fillAmount = skillLeft / skillDelay;
                    skillLeft -= Time.deltaTime;
                }
            } else if (generate && health.health > 0) {
                if (GameController.Instance.gameMode == GameMode.Endless) {
                    if (Time.time > this.nextGenerate) {
                        nextGenerate = Time.time + getOffsetGenerateTime(currentAge);
                        //Random từ 1 đến 100
                        int value = Random.Range(1, 101);
                        /** Ví dụ có giá trị lần lượt 70 - 30
                        --Nếu value =  50 */
                        for (int i = 0; i < holders.Count; i++) {
                            if (holders[i].percent < value) {
                                value -= holders[i].percent;
                            } else {
                                HireASoldier(holders[i].sc());
                                break;
                            }
                        }
                    }
                } else if (GameController.Instance.gameMode == GameMode.Generals) {
                    if (Time.time > this.nextGenerate) {
                        nextGenerate = Time.time + getOffsetGenerateTime(currentAge);
                        int value = Random.Range(1, 101);
                        // The bound Count - 1 keeps the last entry out of the walk, so a roll that
                        // falls in that entry's share hires nothing in this mode.
                        for (int i = 0; i < this.holders.Count - 1; i++) {
                            if (holders[i].percent < value) {
                                value -= holders[i].percent;
                            } else {
                                HireASoldier(holders[i].sc());
                                break;
                            }
                        }
                    }
                }
            }

            if (toBattleField) {
                // Two 24-unit rays cast toward the enemy on enemy layers only: one at height 0.1
                // for flyers and one at -1.5 for ground units.
                var flyHit = Physics2D.Raycast(new Vector2(transform.position.x, 0.1f), Vector2.right * direction, 24, enemyMask);
                var gHit = Physics2D.Raycast(new Vector2(transform.position.x, -1.5f), Vector2.right * direction, 24, enemyMask);
                if (flyHit.collider) {
                    fHealth = flyHit.collider.attachedRigidbody.GetComponent<Health>();
                    // A flying hit counts only when its Health belongs to a soldier; otherwise the
                    // flying target is cleared.
                    if (fHealth && !fHealth.soldier) {
                        fHealth = null;
                    }
                }
                if (gHit.collider) {
                    gHealth = gHit.collider.attachedRigidbody.GetComponent<Health>();
                }
                if (trainedSoldiers.Count == 0 && trainedFlys.Count == 0) {
                    toBattleField = false;
                }
                // Units move in a column: the first leads using the current targets, and each
                // later unit follows the one before it.
                if (trainedSoldiers.Count > 0) {
                    trainedSoldiers[0].GoFirst(fHealth, gHealth);
                    for (int i = 1; i < trainedSoldiers.Count; i++) {
                        trainedSoldiers[i].GoAfter(trainedSoldiers[i - 1], fHealth, gHealth);
                    }
                }

                // Flyers form their own chain, separate from ground units and without targets.
                if (trainedFlys.Count > 0) {
                    trainedFlys[0].FlyFirst();
                    for (int i = 1; i < trainedFlys.Count; i++) {
                        trainedFlys[i].FlyAfter(trainedFlys[i - 1]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// A repeated true is ignored. A false from the AI stops every coroutine on this component,
    /// including training and turret upgrades, and ends auto-hiring.
    /// </summary>
    public void StartWar(bool war) {
        if (this.war && war) return;
        this.war = war;
        if (AI) {
            if (war == true) {
                GameManager.Instance.AIUpdateHolderList(currentAge);
                generate = true;
                // Integer Range excludes its top, so difficulty 3 schedules the first xayThap
                // after 15..59 seconds.
                Invoke("xayThap", Random.Range(15, 75 - GameController.Instance.difficulty * 5));
                botNangCapThap();
            } else {
                StopAllCoroutines();
                generate = false;
            }
        }
    }
    /// <summary>
    /// Clearing war halts Update's gold, hiring and marching; each unit's animator playback is also
    /// stopped.
    /// </summary>
    public void Stop() {
        war = false;
        if (trainedSoldiers.Count > 0) {
            foreach (var item in trainedSoldiers) {
                item.animator.StopPlayback();
            }
        }
        if (trainedFlys.Count > 0) {
            foreach (var item in trainedFlys) {
                item.animator.StopPlayback();
            }
        }
    }

    public SoldierIndexsManager GetClass(SoldierClass soldierClass) {
        switch (soldierClass) {
            case SoldierClass.dausi:
                return soldierClasses[0];
            case SoldierClass.xathu:
                return soldierClasses[1];
            case SoldierClass.xuyengiap:
                return soldierClasses[2];
            case SoldierClass.phuthuy:
                return soldierClasses[3];
            case SoldierClass.tank:
                return soldierClasses[4];
            case SoldierClass.fly:
                return soldierClasses[5];
            case SoldierClass.turret:
                return soldierClasses[6];
            case SoldierClass.boss:
                return soldierClasses[7];
            default:
                return null;
        }
    }

    /// <summary>
    /// Skills wait for skillTime. The player pays 42 experience; the AI pays 42 - 10*difficulty,
    /// for example 12 on difficulty 3. AddExp refuses the spend if it would take experience below
    /// zero, and then nothing fires. For the AI, this negative amount also runs AddExp's strategy
    /// checks.
    /// </summary>
    public void UseSkill() {
        if (Time.time > skillTime) {
            if (AddExp(-42 + (AI ? GameController.Instance.difficulty * 10 : 0))) {
                skills[currentAge].Excute();
                skillTime = Time.time + skillDelay;
                skillLeft = skillDelay;
                if (!AI) GameController.Instance.dm.Use(currentAge);
            } else {
                if (!AI)
                    AlertCenter.current.Alert(info.skillStone.gameObject);
            }
        }
    }

    /// <summary>
    /// Needs 122 experience and an age below 7. After the deduction experience is at most 200 - 122
    /// = 78. That is under the lowest AI age-up threshold of 110 (140 - 10*3), so the
    /// AIChangeStrategy run inside AddExp cannot age up again. currentAge is raised before
    /// changeBaseSkin, which hides the skin of age - 1.
    /// </summary>
    public bool UpgradeAge() {

        if (exp >= 122 && currentAge < 7) {
            AddExp(-122);
            currentAge++;
            changeBaseSkin();
            if (!AI) {
                GameManager.Instance.UpdateAgeData(currentAge);
                turretManager.updateSkin();
                if (currentAge == 7) {
                    info.upgradeBtn.gameObject.SetActive(false);
                }
                SoundManager.Instance.ChangeBgMusic(currentAge);
            } else {
                GameManager.Instance.AIUpdateHolderList(currentAge);

                AITurretsManager.updateSkin();
                // Re-arms the gift for the new age and schedules another turret build and upgrade
                // pass.
                coTheTraoQua = false;
                daTraoQua = false;
                Invoke("xayThap", Random.Range(15, 75 - GameController.Instance.difficulty * 5));
                this.botNangCapThap();
            }
            // Health grows with age for both sides; the bar is refreshed after the change.
            health.upgradeHealth(currentAge);
            info.healthBar.fillAmount = health.health / (float)health.maxHealth;
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Hides the previously active background first, so only the one for the current age stays
    /// visible.
    /// </summary>
    public void ChangeBg() {
        if (currentBg) {
            currentBg.gameObject.SetActive(false);
        }
        currentBg = bgs[currentAge];
        currentBg.move(Camera.main.transform.position.x);
        currentBg.gameObject.SetActive(true);
        currentBg.move(Camera.main.transform.position.x);
    }

    /// <summary>
    /// Clears the pending queue and trains only the boss; training and originTrainingTime are zero,
    /// so the coroutine moves it straight to a trained list on its first run. Soldiers already
    /// instantiated for the queue are dropped from it, and neither population nor gold is charged
    /// for the boss. TakeDamage calls this when the AI base dies in Generals mode.
    /// </summary>
    public void HireABoss(int age) {
        Soldier newSoldier = Instantiate(GameManager.Instance.bossPrefabs[age], spawnPoint.position, Quaternion.identity);
        newSoldier.transform.localScale = new Vector2(.8f, .8f);
        newSoldier.transform.GetChild(0).eulerAngles = new Vector3(0, direction == 1 ? 0 : 180, 0);
        newSoldier.SetDirection(direction);
        newSoldier.originTrainingTime = 0;
        newSoldier.trainingTime = 0;
        StopCoroutine(training);
        prepareSoldiers.Clear();
        prepareSoldiers.Add(newSoldier);
        newSoldier.prepareToTraining(layer);
        if (prepareSoldiers.Count == 1) {
            training = trainingSoldiers(prepareSoldiers[0]);
            StartCoroutine(training);
        }
    }

    /// <summary>
    /// Hire order: choose the prefab, check population, then (player only) pay gold, then add
    /// population, spawn and queue. Because population is checked first, a full army is never
    /// charged gold.
    /// </summary>
    public bool HireASoldier(SoldierClass sc) {
        if (!war) return false;
        Soldier soldierPrefab = null;
        if (sc == SoldierClass.boss) {
            if (!AI) {
                // The player's boss comes from the highest unlocked general at or below the
                // current age.
                soldierPrefab = GameManager.Instance.GetSoldierPrefab(sc, getAvaiableGeneral(this.currentAge));
            } else {
                // With more than four units the AI holds off ordinary hires. At age 7 it moves
                // weight toward the boss and reports success without spawning anything.
                if (population > 4) {
                    this.bossPrepare = true;
                    if (this.currentAge == 7) {
                        AIOpenHireBoss();
                        return true;
                    }
                } else {
                    this.bossPrepare = false;
                }
                soldierPrefab = GameManager.Instance.GetSoldierPrefab(sc, currentAge);
            }

        } else {
            if (this.bossPrepare) return false;
            soldierPrefab = GameManager.Instance.GetSoldierPrefab(sc, currentAge);
        }
        if (population + soldierPrefab.population > maxPopulation) {
            if (!AI) {
                AlertCenter.current.Alert(info.populationText.transform.parent.gameObject);
            }
            return false;
        }
        if (!AI) {
            // Cost comes from the class table. addGold refuses a spend that would go below zero,
            // and the AI never pays.
            bool daTuDu = addGold(-GetClass(soldierPrefab.sildierClass).goldCost);
            if (!daTuDu) {
                AlertCenter.current.Alert(info.goldText.transform.parent.gameObject);
                return false;
            }
        }
        addPopulation(soldierPrefab.population);
        Vector2 spawnPos;
        if (sc == SoldierClass.fly) {
            // Flyers spawn 2 units above the spawn point; both kinds get up to 0.1 units of
            // horizontal jitter.
            spawnPos = (Vector2)spawnPoint.position + new Vector2(Random.Range(-.1f, .1f), 2);
        } else {
            spawnPos = (Vector2)spawnPoint.position + new Vector2(Random.Range(-.1f, .1f), 0);
        }
        Soldier spawned = Instantiate(soldierPrefab, spawnPos, Quaternion.identity);
        spawned.transform.localScale = new Vector2(.8f, .8f);
        spawned.transform.GetChild(0).eulerAngles = new Vector3(0, direction == 1 ? 0 : 180, 0);
        spawned.SetDirection(direction);
        prepareSoldiers.Add(spawned);
        spawned.prepareToTraining(layer);
        // Training is started only when the queue was empty; otherwise checkTraining starts the
        // next soldier after the current one finishes.
        if (prepareSoldiers.Count == 1) {
            training = trainingSoldiers(prepareSoldiers[0]);
            StartCoroutine(training);
        }
        return true;
    }

    /// <summary>
    /// Searches downward from age. For example, age 5 with generals 0 and 3 unlocked returns 3, and
    /// it returns -1 when none are unlocked.
    /// </summary>
    public int getAvaiableGeneral(int age) {
        for (int i = age; i >= 0; i--) {
            bool daMo = GameController.Instance.GetGeneral(i);
            if (daMo) {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Frees population on either side. When an AI soldier dies, bases[0] gets its class experience
    /// and gold equal to round(cost * (1 + 0.1*incomeLvl) * 0.95); for example cost 100 at
    /// incomeLvl 2 gives 114. The AI also gets the same experience.
    /// </summary>
    public void SoldierDie(Soldier soldier) {
        addPopulation(-soldier.population);
        if (soldier.sildierClass == SoldierClass.fly) {
            trainedFlys.Remove(soldier);
        } else {
            trainedSoldiers.Remove(soldier);
        }
        if (this.AI) {
            var enemy = GameManager.Instance.bases[0];
            enemy.AddExp(GetClass(soldier.sildierClass).exp);
            AddExp(GetClass(soldier.sildierClass).exp);
            enemy.addGold(Mathf.RoundToInt(GetClass(soldier.sildierClass).goldCost * (1 + enemy.incomeLvl * 0.1f) * .95f));
            if (this.coTheTraoQua && !this.daTraoQua) {
                // The gift starts at the dead soldier's position with an upward impulse that is
                // scaled by the time scale.
                qua = Instantiate(GameManager.Instance.hopqua, soldier.transform.position, Quaternion.identity);
                qua.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, 1.5f * Time.timeScale), ForceMode2D.Impulse);
                if (!GameManager.Instance.nhanQuaNhanh) {
                    // Without nhanQuaNhanh, the gift's OpenPanel opens watchVideoPanel.
                    qua.transform.GetChild(0).GetChild(2).GetComponent<OpenPanel>().panel = GameManager.Instance.watchVideoPanel;
                }
                this.daTraoQua = true;
            }
        }
    }

    /// <summary>
    /// Refuses a change that would make experience negative and leaves state untouched. Positive
    /// amounts feed both AI offsets, and the total is capped at 200.
    /// </summary>
    public bool AddExp(int amout) {
        if (exp + amout < 0)
            return false;
        if (amout > 0) {
            upgradeOffset += amout;
            this.skillOffset += amout;
        }
        exp += amout;
        if (exp > 200) {
            exp = 200;
        }
        if (AI) {
            // Only amounts under 20, which includes every spend, trigger AI reactions; larger
            // single gains skip them.
            if (amout < 20) {
                if (war) {
                    AIChangeStrategy();
                }
                // The difficulty != 0 test short-circuits, so Easy never upgrades and the division
                // never sees zero. For example, with difficulty 2 and a roll of 200: 200 / 3 = 66,
                // then 66 / 2 = 33 experience needed.
                if (GameController.Instance.difficulty != 0 && this.upgradeOffset >= UnityEngine.Random.Range(180, 234) / 3 / GameController.Instance.difficulty) {
                    AIUpgrade();
                    upgradeOffset = 0;
                }
                // The roll is 30..39 minus difficulty; when it is reached shouldUseSkill gets one
                // roll and the counter resets.
                if (skillOffset >= UnityEngine.Random.Range(30, 40) - GameController.Instance.difficulty) {
                    shouldUseSkill();
                    skillOffset = 0;
                }
            }
        } else {
            info.expBar.fillAmount = exp / 200f;
            // 122 matches the cost in UpgradeAge; the upgrade button animates while an age-up is
            // affordable.
            if (exp >= 122) {
                info.upgradeBtn.GetComponent<Animation>().enabled = true;
                info.upgradeBtn.GetComponent<Animation>().Play();
            } else {
                info.upgradeBtn.GetComponent<Animation>().Stop();
                info.upgradeBtn.GetComponent<Animation>().enabled = false;
            }
        }
        return true;
    }
    public void NewHolderList() {
        holders = new List<PercentHolding>();
    }
    /// <summary>
    /// At most one entry per class; a class already listed is ignored.
    /// </summary>
    public void AddToHolderList(SoldierClass sc) {
        if (holders.Count == 0) {
            holders.Add(new PercentHolding(sc));
        } else {
            foreach (var item in holders) {
                if (item.sc() == sc) {
                    return;
                }
            }
            holders.Add(new PercentHolding(sc));
        }
    }

    /// <summary>
    /// An out-of-range result is refused with no partial change.
    /// </summary>
    public bool addPopulation(int amout) {
        int newPopulation = population + amout;
        if (newPopulation > maxPopulation || newPopulation < 0) {
            return false;
        }
        population = newPopulation;
        if (!AI) {
            info.populationText.text = population + "/" + maxPopulation;
        }
        return true;
    }

    /// <summary>
    /// Refuses a balance below zero. Each spend is reported to dm.SpendGold with the current age,
    /// and the player's gold text pulses.
    /// </summary>
    public bool addGold(int amout) {
        int newGold = gold + amout;
        if (newGold >= 0) {
            if (amout < 0) {
                GameController.Instance.dm.SpendGold(currentAge, -amout);
            }
            gold += amout;
            if (!AI) {
                info.goldText.text = gold + string.Empty;
                StartCoroutine(addGold());
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives the first entry 100, so each Endless roll picks it until other weights are set.
    /// </summary>
    public void HoldersStart() {
        holders[0].SetPercent(100);
    }

    /// <summary>
    /// Returns early only when health is strictly below zero. The player is warned when the camera
    /// is more than 7 units away or health is at 15% or less. On death in Generals mode the AI
    /// hires the boss for bossOfAge instead of ending the game; in other modes GameOver gets true
    /// when the AI base fell.
    /// </summary>
    public void TakeDamage(int amout) {
        if (health.health < 0)
            return;
        bool isDead = health.TakeDamage(amout);
        if (info) {
            info.healthBar.fillAmount = health.health / (float)health.maxHealth;
        }
        if (!AI) {
            if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > 7) {
                GameManager.Instance.Warning();
            } else if (health.health / (float)health.maxHealth <= 0.15f) {
                GameManager.Instance.Warning();
            }
        }
        if (isDead) {
            if (GameController.Instance.gameMode == GameMode.Generals) {
                if (AI) {
                    HireABoss(GameController.Instance.bossOfAge);
                } else {
                    GameManager.Instance.GameOver(false);
                }
            } else {
                GameManager.Instance.GameOver(AI);
            }
        }
    }
    public bool UpgradeIncome() {
        // Levels 1..3 cost 700, 1400 and 2500. The && short-circuits, so at level 3 no gold is
        // taken.
        if (incomeLvl < 3 && addGold(-getUpgradeIncomeCost(incomeLvl + 1))) {
            incomeLvl++;
            return true;
        }
        return false;
    }

    private void changeBaseSkin() {
        // Age 0 has no earlier skin to hide.
        if (currentAge != 0) baseSkins[currentAge - 1].SetActive(false);
        baseSkins[currentAge].SetActive(true);
    }

    /// <summary>
    /// Starts the next queued soldier after one finishes; the new coroutine is not stored in
    /// training.
    /// </summary>
    private void checkTraining() {
        if (prepareSoldiers.Count > 0) {
            StartCoroutine(trainingSoldiers(prepareSoldiers[0]));
        }
    }
    /// <summary>
    /// Bands are chosen by experience minus a difficulty offset. On difficulty 2 the age-up comes
    /// at 120 and the bands start at 106, 86, 66, 46 and 26. Each band's explicit weights add up to
    /// 100. Entries a band does not set, such as holders[4] in the two lowest bands and holders[6]
    /// everywhere, keep their earlier values. From age 7 the fixed final weights apply.
    /// </summary>
    private void AIChangeStrategy() {
        if (currentAge < 7) {
            if (exp >= 140 - GameController.Instance.difficulty * 10) {
                AIOpenHireBoss();
                UpgradeAge();
            } else if (exp >= 110 - GameController.Instance.difficulty * 2) {
                holders[0].SetPercent(16);
                holders[1].SetPercent(17);
                holders[2].SetPercent(16);
                holders[3].SetPercent(16);
                holders[4].SetPercent(18);
                holders[5].SetPercent(17);
            } else if (exp >= 90 - GameController.Instance.difficulty * 2) {
                if (!this.coTheTraoQua) {
                    this.coTheTraoQua = true;
                }
                holders[0].SetPercent(17);
                holders[1].SetPercent(16);
                holders[2].SetPercent(16);
                holders[3].SetPercent(16);
                holders[4].SetPercent(20);
                holders[5].SetPercent(15);
            } else if (exp >= 70 - GameController.Instance.difficulty * 2) {
                holders[0].SetPercent(17);
                holders[1].SetPercent(17);
                holders[2].SetPercent(17);
                holders[3].SetPercent(19);
                holders[4].SetPercent(18);
                holders[5].SetPercent(12);
            } else if (exp >= 50 - GameController.Instance.difficulty * 2) {
                holders[0].SetPercent(20);
                holders[1].SetPercent(18);
                holders[2].SetPercent(20);
                holders[3].SetPercent(20);
                holders[4].SetPercent(10);
                holders[5].SetPercent(12);
            } else if (exp >= 30 - GameController.Instance.difficulty * 2) {
                holders[0].SetPercent(30);
                holders[1].SetPercent(25);
                holders[2].SetPercent(25);
                holders[3].SetPercent(10);
                holders[5].SetPercent(10);
            } else {
                holders[0].SetPercent(40);
                holders[1].SetPercent(32);
                holders[2].SetPercent(20);
                holders[5].SetPercent(8);
            }
        } else {
            AfterAIHiredFinalBoss();
        }
    }
    /// <summary>
    /// Splits what the boss leaves evenly over entries 0..4, and entry 5 takes the rounding
    /// remainder. For example, boss 15 leaves 85, which gives 14 each to five entries and 15 to
    /// entry 5, a total of 100. Easy and Normal give the boss 0.
    /// </summary>
    private void AIOpenHireBoss() {
        int bossPercent = hireBossPercent();
        int remainingPercent = 100 - bossPercent;
        int offsetPercent = remainingPercent / 6;
        for (int i = 0; i < 5; i++) {
            holders[i].SetPercent(offsetPercent);
            remainingPercent -= offsetPercent;
        }
        holders[5].SetPercent(remainingPercent);
        holders[6].SetPercent(bossPercent);
    }
    private int hireBossPercent() {
        return this.hireBossMatrix[GameController.Instance.difficulty, currentAge];
    }
    private void setPercentOfBoss() {
        //Easy
        hireBossMatrix[0, 0] = 0;
        hireBossMatrix[0, 1] = 0;
        hireBossMatrix[0, 2] = 0;
        hireBossMatrix[0, 3] = 0;
        hireBossMatrix[0, 4] = 0;
        hireBossMatrix[0, 5] = 0;
        hireBossMatrix[0, 6] = 0;
        hireBossMatrix[0, 7] = 0;
        //Normal
        hireBossMatrix[1, 0] = 0;
        hireBossMatrix[1, 1] = 0;
        hireBossMatrix[1, 2] = 0;
        hireBossMatrix[1, 3] = 0;
        hireBossMatrix[1, 4] = 0;
        hireBossMatrix[1, 5] = 0;
        hireBossMatrix[1, 6] = 0;
        hireBossMatrix[1, 7] = 0;
        // Hard
        hireBossMatrix[2, 0] = 10;
        hireBossMatrix[2, 1] = 10;
        hireBossMatrix[2, 2] = 10;
        hireBossMatrix[2, 3] = 10;
        hireBossMatrix[2, 4] = 10;
        hireBossMatrix[2, 5] = 10;
        hireBossMatrix[2, 6] = 10;
        hireBossMatrix[2, 7] = 10;
        //Tải động
        hireBossMatrix[3, 0] = 15;
        hireBossMatrix[3, 1] = 15;
        hireBossMatrix[3, 2] = 15;
        hireBossMatrix[3, 3] = 15;
        hireBossMatrix[3, 4] = 15;
        hireBossMatrix[3, 5] = 15;
        hireBossMatrix[3, 6] = 15;
        hireBossMatrix[3, 7] = 15;
    }
    /// <summary>
    /// The weights add up to 100, with 3 on holders[6].
    /// </summary>
    private void AfterAIHiredFinalBoss() {
        holders[0].SetPercent(16);
        holders[1].SetPercent(20);
        holders[2].SetPercent(15);
        holders[3].SetPercent(15);
        holders[4].SetPercent(15);
        holders[5].SetPercent(16);
        holders[6].SetPercent(3);
    }
    private void AIUpgrade() {
        if (aiUpgradesLeft > 0) {
            bool success = false;
            // Random classes are retried until one accepts the upgrade; aiUpgradesLeft limits how
            // many upgrades happen in total.
            while (!success) {
                int index = UnityEngine.Random.Range(0, this.soldierClasses.Length);
                success = this.soldierClasses[index].AIUpgrade(3);
            }
            aiUpgradesLeft--;
        }
    }
    /// <summary>
    /// Unknown levels fall back to the level-1 price.
    /// </summary>
    private int getUpgradeIncomeCost(int lvl) {
        switch (lvl) {
            case 1:
            default:
                return 700;
            case 2:
                return 1400;
            case 3:
                return 2500;
        }
    }

    private bool getAIBuilt(int stt) {
        return this.AITurretsManager.AISlots[stt].getBuilt();
    }

    /// <summary>
    /// Percent chance to build in slot stt: slot 0 is always 100 and slot 2 on Hard is 45. Easy
    /// gives slots 1 and 2 a slightly higher chance in Generals mode.
    /// </summary>
    private int _getPhanTramAIXayThap(int stt) {
        switch (stt) {
            case 0:
                return 100;
            case 1:
                if (GameController.Instance.difficulty == 0) {
                    if (GameController.Instance.gameMode == GameMode.Generals) {
                        return 70;
                    } else {
                        return 60;
                    }
                } else if (GameController.Instance.difficulty == 1) {
                    return 70;
                } else if (GameController.Instance.difficulty == 2) {
                    return 80;
                } else if (GameController.Instance.difficulty == 3) {
                    return 90;
                }
                return 0;
            case 2:
                if (GameController.Instance.difficulty == 0) {
                    if (GameController.Instance.gameMode == GameMode.Generals) {
                        return 25;
                    } else {
                        return 20;
                    }
                } else if (GameController.Instance.difficulty == 1) {
                    return 35;
                } else if (GameController.Instance.difficulty == 2) {
                    return 45;
                } else if (GameController.Instance.difficulty == 3) {
                    return 55;
                }
                return 0;
            case 3:
                if (GameController.Instance.difficulty == 0) {
                    return 10;
                } else if (GameController.Instance.difficulty == 1) {
                    return 15;
                } else if (GameController.Instance.difficulty == 2) {
                    return 25;
                } else if (GameController.Instance.difficulty == 3) {
                    return 30;
                }
                return 0;
            default:
                return 0;
        }
    }
    /// <summary>
    /// One 1..100 roll; on success the slot is bought and a random turret for the current age is
    /// built.
    /// </summary>
    private void _AIbuild(int stt) {
        int diceRoll = UnityEngine.Random.Range(1, 101);
        if (diceRoll <= this._getPhanTramAIXayThap(stt)) {
            this.AITurretsManager.AISlots[stt].BuySlot();
            this.AITurretsManager.AISlots[stt].BuildTurret(GameManager.Instance.turretPrefabs[currentAge].turrets[UnityEngine.Random.Range(0, (GameManager.Instance.turretPrefabs[currentAge].turrets.Count))]);
        }
    }
    /// <summary>
    /// The number of slots considered grows with age: one slot at ages 0-1, two at 2-3, three at
    /// 4-5 and four at 6-7. Each call rolls only for the first unbuilt slot.
    /// </summary>
    private void xayThap() {
        switch (this.currentAge) {
            case 0:
            case 1:
                if (!this.getAIBuilt(0)) {
                    this._AIbuild(0);
                }
                break;
            case 2:
            case 3:
                for (int i = 0; i < 2; i++) {
                    if (!this.getAIBuilt(i)) {
                        this._AIbuild(i);
                        break;
                    }
                }
                break;
            case 4:
            case 5:
                for (int i = 0; i < 3; i++) {
                    if (!this.getAIBuilt(i)) {
                        this._AIbuild(i);
                        break;
                    }
                }
                break;
            case 6:
            case 7:
                for (int i = 0; i < 4; i++) {
                    if (!this.getAIBuilt(i)) {
                        this._AIbuild(i);
                        break;
                    }
                }
                break;
        }
    }
    private void botNangCapThap() {
        StartCoroutine(AInangcapthap());
    }
    /// <summary>
    /// Rebuilds slot stt with a random turret for the current age, with a 30/45/60/75 percent
    /// chance by difficulty (47.25 on Normal in Generals with bossOfAge 3). No slot purchase is
    /// made here.
    /// </summary>
    private void _AINangCapThap(int stt) {
        int diceRoll = UnityEngine.Random.Range(1, 101);
        float p1 = 30;
        float p2 = 45;
        float p3 = 60;
        float p4 = 75;
        if(GameController.Instance.gameMode == GameMode.Generals && GameController.Instance.bossOfAge == 3) {
            p2 = 47.25f;
        }
        switch (GameController.Instance.difficulty) {
            case 0:         //Easy
                if (diceRoll <= p1) {
                    this.AITurretsManager.AISlots[stt].BuildTurret(GameManager.Instance.turretPrefabs[currentAge].turrets[UnityEngine.Random.Range(0, (GameManager.Instance.turretPrefabs[currentAge].turrets.Count))]);
                }
                break;
            case 1:     //Normal
                if (diceRoll <= p2) {
                    this.AITurretsManager.AISlots[stt].BuildTurret(GameManager.Instance.turretPrefabs[currentAge].turrets[UnityEngine.Random.Range(0, (GameManager.Instance.turretPrefabs[currentAge].turrets.Count))]);
                }
                break;
            case 2:     //Hard
                if (diceRoll <= p3) {
                    this.AITurretsManager.AISlots[stt].BuildTurret(GameManager.Instance.turretPrefabs[currentAge].turrets[UnityEngine.Random.Range(0, (GameManager.Instance.turretPrefabs[currentAge].turrets.Count))]);
                }
                break;
            case 3:     //Tải động
                if (diceRoll <= p4) {
                    this.AITurretsManager.AISlots[stt].BuildTurret(GameManager.Instance.turretPrefabs[currentAge].turrets[UnityEngine.Random.Range(0, (GameManager.Instance.turretPrefabs[currentAge].turrets.Count))]);
                }
                break;
        }
    }
    /// <summary>
    /// For each built slot in order it waits a random 10 to (74 - 5*difficulty) seconds, then rolls
    /// an upgrade. A slot is tested when the loop reaches it, so one built during an earlier wait
    /// still counts.
    /// </summary>
    IEnumerator AInangcapthap() {
        foreach (AITurret item in this.AITurretsManager.AISlots) {
            if (item.getBuilt()) {
                yield return new WaitForSeconds(Random.Range(10, 75 - GameController.Instance.difficulty * 5));
                this._AINangCapThap(System.Array.IndexOf(this.AITurretsManager.AISlots, item));
            }
        }
    }

    /// <summary>
    /// Counts trainingTime down by frame time, once per frame. The soldier is then moved from the
    /// queue to its trained list, activated, and the next one is started. toBattleField is raised
    /// only when this is the single trained unit, which means the lists had been empty.
    /// </summary>
    IEnumerator trainingSoldiers(Soldier soldier) {
        if (!AI) {
            GameManager.Instance.GetHireSoldierButton(soldier.sildierClass).show(soldier.trainingTime);
        }
        while (soldier.trainingTime > 0) {
            soldier.trainingTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        this.prepareSoldiers.Remove(soldier);
        if (soldier.sildierClass != SoldierClass.fly) {
            this.trainedSoldiers.Add(soldier);
        } else {
            this.trainedFlys.Add(soldier);
        }

        soldier.gameObject.SetActive(true);
        checkTraining();

        if (this.trainedSoldiers.Count + trainedFlys.Count == 1) {
            toBattleField = true;
        }
    }

    /// <summary>
    /// Pulses the gold text to 1.1 scale and back over 0.1 s each. It uses unscaled time, so it
    /// also plays while the game is paused.
    /// </summary>
    IEnumerator addGold() {
        iTween.ScaleTo(info.goldText.gameObject, iTween.Hash(
        "scale", Vector3.one * 1.1f,
        "time", .1f,
        "easetype", iTween.EaseType.easeOutQuad,
        "ignoretimescale", true
        ));
        yield return new WaitForSecondsRealtime(.1f);
        iTween.ScaleTo(info.goldText.gameObject, iTween.Hash(
       "scale", Vector3.one,
       "time", .1f,
       "easetype", iTween.EaseType.easeOutQuad,
       "ignoretimescale", true
       ));
    }
}
