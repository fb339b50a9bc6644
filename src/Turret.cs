/*
 * Defines a turret whose range and damage SetData first scales from the owning base's turret
 * upgrade levels. After that, ScanEnemy feeds it targets and Shoot fires. ScanEnemy stores the aim
 * vector and toggles the animator's Attack flag, and Shoot reuses that stored vector to spawn one
 * bullet per spawn point.
 */
using UnityEngine;
public class Turret : MonoBehaviour {
	public AudioClip soundEffect;
	public ParticleSystem effect;
	public SpriteRenderer[] sprrs;
	public int cost;
	public Sprite iconSpr;
	public bool lookingTarget;
	public int minDamage{get;private set;}
	public int maxDamage{get;private set;}
	public float Range{get;private set;}
	public string turretName;
	public string description;
	public float fireRate;
	public float bulletSpeed;
	public int originMinDamage;
	public int originMaxDamage;
	public float originRange;
	public Bullet bulletPrefabs;
	public Transform[] spawnPoints;
	bool TurretAtk=false;
	Animator animator;
	Vector2 todirection;
	public int direction{get;private set;}
	/// <summary>
	/// Random.Range with ints excludes its upper bound, so the +1 lets maxDamage itself be rolled.
	/// </summary>
	int finalDamage{get{return Random.Range(minDamage,maxDamage+1);}}
	float distance;
	float nextTime;
	void Awake () {
		animator = GetComponent<Animator>();
	}
	public void SetData(BaseManager bm){
		direction = bm.direction;
		SoldierIndexsManager turretIM = bm.GetClass(SoldierClass.turret);
		// Example: originRange 5 at range level 3 gives 5 × 1.498 = 7.49. Damage is truncated to
		// an int after the upgrade percent is applied.
		Range = originRange*(1+turretIM.rangeLvl*0.166f);
		minDamage = (int)(originMinDamage*(1+GameManager.Instance.GetUpgradePercent(turretIM.damageLvl)));
		maxDamage = (int)(originMaxDamage*(1+GameManager.Instance.GetUpgradePercent(turretIM.damageLvl)));
	}
	public void AddOrderLayer(int amount){
		for(int i=0;i<sprrs.Length;i++)
			sprrs[i].sortingOrder+=amount;
	}
	public void ScanEnemy (Health enemy,Health boss) {
		// Only the horizontal distance from the first spawn point is compared with Range, and the
		// ordinary enemy takes priority over the boss.
		if (enemy!=null && (distance =Mathf.Abs(enemy.transform.position.x-spawnPoints[0].transform.position.x))<=Range) {
			todirection=(enemy.transform.position-spawnPoints[0].transform.position);
			if(lookingTarget){
				transform.rotation = Quaternion.FromToRotation(Vector2.right*direction,todirection);
			}
			// The Attack flag is written only when the attack state changes.
			if(!TurretAtk){
				animator.SetBool("Attack", true);
				TurretAtk=true;
			}
			return;
		} else if (boss!=null && (distance =Mathf.Abs(boss.transform.position.x-spawnPoints[0].transform.position.x))<=Range) {
			// Aim at the boss is raised by 0.5 units.
			todirection=(boss.transform.position-spawnPoints[0].transform.position+ new Vector3(0,.5f,0));
			if(lookingTarget){
				transform.rotation = Quaternion.FromToRotation(Vector2.right*direction,todirection);
			}
			if(!TurretAtk){
				animator.SetBool("Attack", true);
				TurretAtk=true;
			}
			return;
		} else if(TurretAtk){
			animator.SetBool("Attack", false);
			TurretAtk=false;
		}
	}
	public void Shoot(){
		foreach(var spawn in spawnPoints){
			Bullet bullet = Instantiate(bulletPrefabs,spawn.position,Quaternion.FromToRotation(Vector2.right*direction,todirection));
			bullet.setData(finalDamage, 70, todirection, bulletSpeed, GameManager.Instance.GetEnemyLayer(gameObject.layer),false);
		}
		SoundManager.Instance.PlayEffect(soundEffect,false,transform.position);
		if(effect)
			effect.Play();
	}
	
}
