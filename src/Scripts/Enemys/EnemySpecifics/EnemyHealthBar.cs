/*
 * Holds an enemy's health and resolves every hit, debuff and buff that reaches it, including the
 * boss slider. setEnemy and then StartHealthBar must run first, since damage, healing, the slider
 * and knockback read enemyAttachedTo, agent and MaxHealth. takeDamage skips dead enemies and
 * aggroes idle ones onto the player. It lets a magic bubble or immortality cancel the hit, runs
 * the rest through CalculateEnemyDamage and the defense buff, and calls Die at zero. Debuffs are
 * one-second coroutine chains kept per index that feed back into takeDamage.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour, IDamageable, IDebuffable, IBuffable
{
    //Is also used for Boss health bar!


    float currentHealth;
    float MaxHealth;
    Transform enemyAttachedTo;

    bool isBoss;
    bool isImmortal;

    Slider bossHealth;

    Rigidbody2D rb;

    NavMeshAgent agent;

    public delegate void OnHitWhileImmortal();
    public static event OnHitWhileImmortal hitWhileImmortal;

    public void ChangeImmortal()
    {
        isImmortal = !isImmortal;
    }

    /// <summary>
    /// Regular enemies have no slider, so only bosses are affected.
    /// </summary>
    public void onPause(bool isPause) //For Every Event that is now in slider not in enemy
    {
        if(bossHealth != null)
        bossHealth.gameObject.SetActive(!isPause);
    }

    public void setEnemy(Transform enemy, bool isBoss) 
    {
        this.enemyAttachedTo = enemy;
        this.isBoss = isBoss;
    }

    public void StartHealthBar()
    {
        agent = enemyAttachedTo.GetComponent<NavMeshAgent>();
        MaxHealth = enemyAttachedTo.GetComponent<IEnemy>().getStartingHealth();
        currentHealth = MaxHealth;
    }

    Coroutine healOverTime;
    bool withEffective;

    public void EnchantedHealHealthBar() 
    {
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;

        healOverTime = StartCoroutine(healDelay(1));
    }

    /// <summary>
    /// The next link starts before the heal is applied, so the loop keeps going even at full
    /// health. The heal is a whole number from the dungeon level up to twice it minus one: level 10
    /// heals 10 to 19.
    /// </summary>
    IEnumerator healDelay(int time) 
    {
        yield return new WaitForSeconds(time);

        int heal =  UnityEngine.Random.Range(EnemyManager.Instance.getDungeonLvL(), EnemyManager.Instance.getDungeonLvL() * 2);

        TextFeedback.Instance.InitFeedback(heal, "Health", enemyAttachedTo.gameObject, true, false, Color.green);

        healOverTime = StartCoroutine(healDelay(5));
        
        if (currentHealth + heal >= MaxHealth)
        {
            currentHealth = MaxHealth;
            yield break;
        }

        currentHealth += heal;
    }

    void OnPause() 
    {
        StopCoroutine(healOverTime);
       
    }

    /// <summary>
    /// Resuming starts a new chain whose first heal comes after 2 seconds instead of 5.
    /// </summary>
    void OnContinue() 
    {
        healOverTime = StartCoroutine(healDelay(2));
    }

    private void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;
        InOptionsModeManager.continued -= OnContinue;
    }

    /// <summary>
    /// Case 0 doubles MaxHealth and refills, so it must come after StartHealthBar, which would
    /// overwrite it. Case 1 enables the bubble checked in takeDamage.
    /// </summary>
    public void EnchantedHealthBar(int which)
    {
        switch (which) 
        {
            case 0:
                MaxHealth *= 2;
                currentHealth = MaxHealth;
                break;

            case 1:
                hasMagicBubble = true;
                break;

        }
    }

    public void takeDamage(float dmg, int whichWeapon, IDamageable caller) //for playerAoeAttack whichWeapon is set to -1
    {
        if (enemyAttachedTo.GetComponent<Enemy>().isDead())
            return;

        if (!enemyAttachedTo.GetComponent<Enemy>().hasTarget())
        {
            enemyAttachedTo.GetComponent<Enemy>().CheckBossAndGroup(GameManager.instance.Player);
            enemyAttachedTo.GetComponent<Enemy>().SetTarget(GameManager.instance.Player);
        }
        
        if (hasMagicBubble) 
        {
            // Hits with weapon codes -1, -2 and -4 are absorbed entirely, before immortality or
            // any damage math.
            if(whichWeapon == -1 || whichWeapon == -2 || whichWeapon == -4)
            {
                TextFeedback.Instance.InitFeedback(0, "Magic Absorbed!", enemyAttachedTo.gameObject, false, false, Color.yellow);
                return;
            }
        }

        if (isImmortal)
        {
            TextFeedback.Instance.InitFeedback(0, "Immortal", enemyAttachedTo.gameObject, false, false, Color.yellow);
            hitWhileImmortal?.Invoke();
            return;
        }

        float dmgAfterCalc = dmg;

        Color textColor = ColorAssets.Instance.NeutralDamage;

        enemyAttachedTo.GetComponent<Enemy>().aSource.PlayOneShot(AudioManager.Instance.EnemyGetDamageSound);

        // Damage is truncated to int before the calculation, which returns the final amount and
        // the color of its number.
        var combinedTuple = CalculateEnemyDamage.Instance.CalculateDamage((int)dmgAfterCalc, whichWeapon, enemyAttachedTo.GetComponent<Enemy>().whichEnemy); 


        dmgAfterCalc = combinedTuple.Item1;

        textColor = combinedTuple.Item2;

        // The defense buff removes a flat amount but never goes below zero: 30 damage against 10
        // defense deals 20.
        if (defenseIncreaseForDamageBuff > 0)
            dmgAfterCalc = Mathf.Max(dmgAfterCalc - defenseIncreaseForDamageBuff, 0);

        currentHealth -= (int)dmgAfterCalc;

        // Debuff ticks pass a null caller, so they never trigger lifesteal.
        if (caller != null)
            GameManager.instance.Player.GetComponent<PlayerStats>().tryLifeSteal((int)dmgAfterCalc);

        if (isBoss) 
        {
            bossHealth.value = currentHealth;
        }

        if(dmgAfterCalc >= 1)
            TextFeedback.Instance.InitFeedback((int)dmgAfterCalc, "Health", enemyAttachedTo.gameObject, false, false, textColor);
        else
            TextFeedback.Instance.InitFeedback(0, "<1 Health", enemyAttachedTo.gameObject, false, false, textColor);

        if (currentHealth <= 0) 
        {
            // If debuff slot 1 is still running when health reaches zero, skeletons spawn: 20 to
            // 44 for a boss, 10 to 19 otherwise.
            if (debuffs[1] != null)
            {
                if (isBoss) 
                {
                    SkeletonSpawner.Instance.SpawnSkeleton(transform.position, UnityEngine.Random.Range(20,45));
                }
                else
                {
                    SkeletonSpawner.Instance.SpawnSkeleton(transform.position, UnityEngine.Random.Range(10, 20));
                }
            }


            gameObject.GetComponentInParent<IEnemy>().Die(true);
        }
    }

    /// <summary>
    /// Pushes the enemy straight away from the knocker at speed howStrong through the agent
    /// velocity; bosses ignore knockback.
    /// </summary>
    public void takeKnockBack(Vector3 positionOfKnocker, int howStrong)
    {
        if (isBoss)
            return;

        Vector2 dir = (positionOfKnocker - enemyAttachedTo.position).normalized;
        agent.velocity = -dir * howStrong;
    }

    public Tuple<bool, Transform> canBePulledByPlayer()
    {
        return new Tuple<bool, Transform>(true, enemyAttachedTo);
    }

    public bool isPlayer()
    {
        return false;
    }

    #region Debuffs
    public delegate void OnDebuffDecay(int whichDebuff, Transform Enemy);
    public static event OnDebuffDecay onDecay;//For BossFightScript

    Coroutine[] debuffs = new Coroutine[DebuffsManager.debuffsCount];

    /// <summary>
    /// Must follow StartHealthBar so the slider range uses the real MaxHealth.
    /// </summary>
    public void SetBossSlider(Slider slider)
    {
        if (isBoss)
        {
            bossHealth = slider;

            bossHealth.gameObject.SetActive(true);
            bossHealth.maxValue = MaxHealth;
            bossHealth.value = MaxHealth;
        }

    }

    /// <summary>
    /// Reapplying stops the running chain and starts a fresh one, so durations refresh instead of
    /// stacking; the length comes from DebuffsManager.GlobalDebuffTimer.
    /// </summary>
    public void SetDebuff(int time, int dmg, int whichDebuff)
    {
        if (debuffs[whichDebuff] != null)
            StopCoroutine(debuffs[whichDebuff]); //so it is reseted

        DebuffsManager.instance.InitDebuff(transform, whichDebuff);

        debuffs[whichDebuff] = StartCoroutine(SetDebuffTimer(DebuffsManager.GlobalDebuffTimer, dmg, whichDebuff));
    }

    public IEnumerator stunDur() 
    {
        enemyAttachedTo.GetComponent<IStunable>().StunEntity();
        yield return new WaitForSeconds(3);
        enemyAttachedTo.GetComponent<IStunable>().CleanseEntity();
    }

    /// <summary>
    /// Each link waits a second, deals dmg through takeDamage and starts the next with one less. A
    /// timer of 3 ticks three times, and then a 0 link raises onDecay at once. The slot holds the
    /// next link while more than one second remains, and the last link clears it, so HasFlameDebuff
    /// turns false after decay.
    /// </summary>
    public IEnumerator SetDebuffTimer(int time, int dmg, int whichDebuff)
    {
        if (enemyAttachedTo.GetComponent<Enemy>().isDead())
            yield break;

        if (time <= 0)
        {
            onDecay?.Invoke(whichDebuff, enemyAttachedTo);
            yield break;
        }

        yield return new WaitForSeconds(1);

        if (dmg > 0)
            takeDamage(dmg, (int)DebuffTypes.PoisonDmg, null);

        Coroutine next = StartCoroutine(SetDebuffTimer(time - 1, dmg, whichDebuff));
        debuffs[whichDebuff] = time > 1 ? next : null; //the last one only decays
    }

    public bool HasFlameDebuff()
    {
        return debuffs[(int)DebuffTypes.Flame] != null;
    }
    #endregion

    #region Buffs
    int dmgIncreaseForDamageBuff;
    int defenseIncreaseForDamageBuff;
    bool hasMagicBubble;

    /// <summary>
    /// Extra damage is a random whole number from starting damage up to half starting health minus
    /// one, and defense is half starting damage. With 20 damage and 100 health, that means 20 to 49
    /// extra damage and 10 defense.
    /// </summary>
    public void InitDefenseAndDamageBuff()
    {
        Enemy enemy = enemyAttachedTo.GetComponent<Enemy>();

        int halfStartingDmg = UnityEngine.Random.Range(enemy.getStartingDmg(), enemy.getStartingHealth() /2);

        dmgIncreaseForDamageBuff = halfStartingDmg; //dmg Increases with dungeonLvL  
        enemy.IncreaseDmgForEnchant(halfStartingDmg);

        defenseIncreaseForDamageBuff = enemy.getStartingDmg() / 2;

    }

    /// <summary>
    /// The stored increase is removed so damage returns to its value before the buff.
    /// </summary>
    public void DisableDefenseAndDamageBuff() 
    {
        defenseIncreaseForDamageBuff = 0;

        enemyAttachedTo.GetComponent<Enemy>().DecreaseDmgForEnchant(dmgIncreaseForDamageBuff);

        dmgIncreaseForDamageBuff = 0;
    }

    /// <summary>
    /// Heals a fifth of current health rounded down, at least 1 and capped at MaxHealth: 23 health
    /// heals 4.
    /// </summary>
    public void HealForDebuff()
    {
        int heal = (int)Math.Floor(currentHealth / 5);

        if (heal <= 0)
            heal = 1;

        TextFeedback.Instance.InitFeedback(heal, "Health", enemyAttachedTo.gameObject, true, false, Color.green);


        if (currentHealth + heal >= MaxHealth)
        {
            currentHealth = MaxHealth;
            return;
        }

        currentHealth += heal;
    }

    #endregion

}
