using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Unity.VisualScripting;

/// <summary>
/// As a boss it stays immortal and idle. Every SkeletonCopy death hurts it, and after six deaths it
/// becomes killable and starts fighting.
/// </summary>
public class SkeletonEnemy : Enemy, IEnemy
{
    float BossHp;
    int BossInt;
    bool NotKillable;
    [SerializeField] Transform skeletonCopyPf;
    private List<Transform> skeletonChildList = new List<Transform>();

    private void Start()
    {
        if (isBoss)
        {
            // The event is static, so a hit on any immortal health bar reaches this handler.
            EnemyHealthBar.hitWhileImmortal += HitTheImmortal;
            BossInt = 0;
            NotKillable = true;
            thisHealthBar.ChangeImmortal();
            // CopyDied is static, so every boss instance hears every copy's death.
            SkeletonCopy.CopyDied += BossDmg;
            ChangeToBoss();
        }
    }
    public override void ChangeToBoss()
    {
        transform.localScale = Vector3.one;
        base.ChangeToBoss();
    }

    /// <summary>
    /// Exclusive Event called if this entity is a boss
    /// Once hit while immortal
    /// 1. spawns 1 skeletonCopies to start the fight
    /// 2. unsubscribe from event
    /// </summary>
    void HitTheImmortal()
    {
        // With no target yet the hit is ignored, and the subscription stays so a later hit can
        // still start the fight.
        if (target == null)
        {
            return;
        }
        if (isBoss)// should always be boss here
        {
            // BossInt is 0 here, so both stats are divided by 6, and SetCopy halves the health
            // again. For example, Startinghealth 120 and dmg 30 give a copy with 10 health and 5
            // damage.
            SpawnSkeletonCopy(1f, (float)dmg / (6 - BossInt), (float)Startinghealth / (6 - BossInt));
            // called once and unsubscribe
            EnemyHealthBar.hitWhileImmortal -= HitTheImmortal;
        }
    }

    public override void SetTarget(Transform target)
    {
        base.SetTarget(target);
        // use manual warp
        agent.ResetPath();
    }

    private void SpawnSkeletonCopy(float size, float dmg, float startinghealth)
    {
        // spawn a skeleton copiy with specfic stats
        SkeletonCopy copy = Instantiate(skeletonCopyPf, EnemyManager.Instance.EnemyProjectilesContainer).AddComponent<SkeletonCopy>();
        // TransformPoint(Vector3.zero) is this object's world position.
        copy.WarpAgent(transform.TransformPoint(Vector3.zero));
        copy.SetCopy(dmg, startinghealth / 2, attackSpeed, target);
        skeletonChildList.Add(copy.transform);
        copy.transform.localScale *= size;
    }

    /// <summary>
    /// dmg is the dead copy's starting health, not the damage dealt to it.
    /// </summary>
    private void BossDmg(float dmg, int whichWeapon)
    {
        // set back return immortal status
        thisHealthBar.ChangeImmortal();
        thisHealthBar.takeDamage(dmg, whichWeapon, null);
        // set back to imortal
        thisHealthBar.ChangeImmortal();
        BossInt += 1;// add 1 as Boss is hurting itselt
        // Copies spawned in total are 1 + 2 + 3 = 6, which matches the count needed here.
        if (BossInt == 6)
        {
            // <- boss is killable
            NotKillable = false;
            // no longer immortal
            thisHealthBar.ChangeImmortal();
            return;
        }
        // BossInt values 2, 4 and 5 spawn nothing. The boss waits for the copies already alive.
        switch (BossInt)
        {
            case 1:
                SpawnSkeletonCopy(1.3f, this.dmg - EnemyManager.Instance.getDungeonLvL() - 5, (float)Startinghealth / (6 - BossInt));
                SpawnSkeletonCopy(1.3f, this.dmg - EnemyManager.Instance.getDungeonLvL() - 5, (float)Startinghealth / (6 - BossInt));
                break;
            case 3:
                SpawnSkeletonCopy(1.6f, this.dmg - EnemyManager.Instance.getDungeonLvL() - 5, (float)Startinghealth / (6 - BossInt));
                SpawnSkeletonCopy(1.6f, this.dmg - EnemyManager.Instance.getDungeonLvL() - 5, (float)Startinghealth / (6 - BossInt));
                SpawnSkeletonCopy(1.6f, this.dmg - EnemyManager.Instance.getDungeonLvL() - 5, (float)Startinghealth / (6 - BossInt));
                break;

        }
    }

    void Update()
    {
        if (checkUpdateStop())
        {
            return;
        }
        // The boss neither moves nor attacks while it is immortal.
        if (NotKillable)
        {
            return;
        }
        agent.SetDestination(target.position);

        if (Vector2.Distance(transform.position, target.position) < Range)
        {
            if (Time.time - lastAttack > attackSpeed)
            {
                aSource.PlayOneShot(AudioManager.Instance.EnemyMeeleesPlayerSound);
                target.gameObject.GetComponent<IDamageable>().takeDamage(dmg, -1, thisHealthBar);
                lastAttack = Time.time;
            }
        }
    }
    /// <summary>
    /// The static events would otherwise keep calling this destroyed boss.
    /// </summary>
    private void OnDestroy()
    {
        EnemyHealthBar.hitWhileImmortal -= HitTheImmortal;
        SkeletonCopy.CopyDied -= BossDmg;
    }

    public override void Die(bool killedByPlayer)
    {
        // Destroy all the summoned enemy, because the boss is being "afk" when its dead.
        // And the fight should be over.
        foreach (Transform skeletonChild in new List<Transform>(skeletonChildList))
        {
            if (skeletonChild != null)
            {
                Destroy(skeletonChild.gameObject);
            }
        }
        SkeletonCopy.CopyDied -= BossDmg;
        base.Die(killedByPlayer);
    }
}
// making the skeleton spawn its own copy to make it broken
class SkeletonCopy : MonoBehaviour, IDamageable
{
    NavMeshAgent agent;
    Transform target;
    float lastAttack;
    float attackSpeed;
    AudioSource aSource;
    float health;
    float startingHealth;
    float dmg;
    public delegate void OnCopyDeath(float dmg, int whichWeapon);
    public static event OnCopyDeath CopyDied;
    /// <summary>
    /// Stops a second lethal hit from reporting the death again.
    /// </summary>
    bool isDead;

    public void WarpAgent(Vector3 pos)
    {
        agent.Warp(pos);
    }
    void Awake()
    {
        aSource = GetComponent<AudioSource>();
        agent = GetComponent<NavMeshAgent>();
        agent.speed = .5f;
        // These keep the 2D sprite from being turned to the navmesh's up axis.
        agent.updateUpAxis = false;
        agent.updateRotation = false;
    }
    public void SetCopy(float dmg, float health, float attackSpeed, Transform target)
    {
        startingHealth = health;
        this.health = health;
        this.dmg = dmg;
        this.attackSpeed = attackSpeed;
        // Because lastAttack starts at -attackSpeed, the first hit is ready immediately.
        lastAttack = -attackSpeed;
        this.target = target;
    }
    void Update()
    {
        agent.SetDestination(target.position);
        // the skeleton does not need to check for paused actions
        // as he doesnt have any actions like shooting
        // <- see skeleton script
        if (Vector2.Distance(transform.position, target.position) < .17f)
        {
            if (Time.time - lastAttack > attackSpeed)
            {
                // IS IT A COLLISION COMING FOR THE PLAYER? :O
                // Since we have the interface, even if we dont know what game object is touching our attack. IF it has that interface, it means it can take damage. So its going to get to take damage.
                aSource.PlayOneShot(AudioManager.Instance.EnemyMeeleesPlayerSound);
                target.gameObject.GetComponent<IDamageable>().takeDamage(dmg, -1, this);
                // change last attack so it doesnt do 50 damage in 1 second
                lastAttack = Time.time;
            }
        }
    }
    public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
    {
        // show player feedback
        TextFeedback.Instance.InitFeedback(
            (int)dmg, "Health", gameObject,
            false,
            false,
            ColorAssets.Instance.NeutralDamage);

        health -= dmg;

        // get player Steal Health Perk To show te right feedback amount
        float pureDmg = dmg;
        if (health - dmg <= 0)
        {
            pureDmg = dmg - health;
        }
        // try to get SteelLife if player has bought one
        if (caller != null)
        {
            // Life steal applies only when the caller is not null.
            GameManager.instance.Player.GetComponent<PlayerStats>().tryLifeSteal((int)pureDmg);
        }
        if (health <= 0 && !isDead)
        {
            // Set before the event is raised, so the boss is hurt only once per copy.
            isDead = true;
            CopyDied?.Invoke(startingHealth, whichWeapon);
            Destroy(gameObject);
        }
    }

    public void takeKnockBack(Vector3 positionOfKnocker, int strength)
    {
        // no need for this
    }
    public bool isPlayer()
    {
        return false;
    }

    public Tuple<bool, Transform> canBePulledByPlayer()
    {
        return new Tuple<bool, Transform>(true, transform);
    }
}
