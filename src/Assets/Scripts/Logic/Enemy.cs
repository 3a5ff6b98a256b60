/*
 * Runs one enemy's life from spawn to death. Awake sets placeholder stats, then InitEnemy or
 * InitCustomEnemy sets damage, health, drops and speed, and spawns a TargetGiver trigger. When the
 * player enters that trigger, the TargetGiver alerts the enemy's group, sets the target and
 * applies the enchant, in that order. Subclasses call checkUpdateStop to skip work while paused,
 * stunned, dead or without a target. Die raises static events, pays rewards, rolls item drops,
 * releases the boss lock and destroys the object after a short delay; other systems listen to
 * those static events and do not hold a reference to the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// IStunable is met through StunEntity and CleanseEntity, which only flip isStunned;
/// checkUpdateStop reads that flag.
/// </summary>
public class Enemy : MonoBehaviour, IStunable
{
    public AudioSource aSource;
    public delegate void CalculateEnemyStats(int DungeonLvL);
    /// <summary>
    /// Raised only when a boss dies to the player outside a world dungeon, with the current dungeon
    /// level.
    /// </summary>
    public static event Enemy.CalculateEnemyStats onCalculate;
    public delegate void OnDeath(Transform enemy);
    public static event Enemy.OnDeath died;
    public delegate void OnEnchant(Transform enemy, string whichEnchant, Color EnchantColor);
    public static event Enemy.OnEnchant enchanted;
    public delegate void OnEnemyDeathForWorldDungeon(Enemy thisEnemy, bool isBoss);
    public static event Enemy.OnEnemyDeathForWorldDungeon enemyDiedWD;
    public delegate void OnEnemySeen(int whichEnemy);
    public static event OnEnemySeen enemySeen;
    public delegate void OnEnemyDeath();
    public static event Enemy.OnEnemyDeath enemyDied;
    public delegate void OnBossDeath(bool isWorldDungeonEnemy);
    public static event Enemy.OnBossDeath bossDied;

    public delegate void OnSkullKeyDrop(int whichKey);
    public static event Enemy.OnSkullKeyDrop droppedSkullKey;
    protected bool onPause;
    protected int dmg;
    protected int Startinghealth;
    protected float speed;
    public NavMeshAgent agent;
    protected Transform target;
    protected float attackSpeed;
    protected float lastAttack;
    protected bool dead;
    public EnemyHealthBar thisHealthBar;
    private PlayerStats player;
    protected bool isBoss;

    protected const float Range = 0.17f;

    #region DROP
    private bool IsSkullKeyDropper;
    public bool DroppedPreLvL10Loot;
    private List<Enemy> _enemiesInThisGroup;
    private int DropInt; //0-head 1-chestplate 2-weapon
    /// <summary>
    /// Luck passed at init plus the player's luck; CalculateBossRarity reads it and may raise it
    /// further.
    /// </summary>
    private int DropLuck;
    private int whichWeapon;
    #endregion
    #region ENCHANTS
    protected Transform enchantShow;
    protected Transform enchantBehaviour;
    private int whichEnchant;
    #endregion
    public int whichEnemy;
    private Sprite deadSprite;
    private int goldDropped;
    private int expDropped;
    private bool bossStarted;
    private bool isStunned;
    private bool lockedOptions;
    private bool WorldDungeonEnemy;
    public bool isExplosive;
    private bool alreadyEnchanted;

    public bool isDead()
    {
        return dead;
    }
    public int getDmg()
    {
        return dmg;
    }

    /// <summary>
    /// Triples the rewards, so a 10 gold drop becomes 30, and puts the health bar in boss mode.
    /// Outside normal mode the boss starts at once; in normal mode StartBoss waits until
    /// CheckBossAndGroup first sees the player.
    /// </summary>
    public virtual void ChangeToBoss()
    {
        expDropped *= 3;
        goldDropped *= 3;
        thisHealthBar.setEnemy(transform, true);
        thisHealthBar.StartHealthBar();
        if (!GameManager.instance.GetNormalMode())
        {
            StartBoss();
        }
    }

    /// <summary>
    /// Locks the options menu and records that in lockedOptions, so Die unlocks it only if this
    /// boss locked it. It also attaches the shared boss slider to this health bar.
    /// </summary>
    private void StartBoss()
    {
        bossStarted = true;
        InOptionsModeManager.Instance.LockOptions(true);
        lockedOptions = true;
        player = GameManager.instance.Player.GetComponent<PlayerStats>();
        thisHealthBar.SetBossSlider(EnemyManager.Instance.BossSlider);
    }

    /// <summary>
    /// Sets placeholder stats that the Init methods overwrite. The health bar must be child 0 of
    /// this object. The agent's up-axis and rotation updates are turned off so it does not rotate
    /// the 2D sprite.
    /// </summary>
    void Awake()
    {
        player = GameManager.instance.Player.GetComponent<PlayerStats>();
        aSource = GetComponent<AudioSource>();
        isBoss = false;
        onPause = false;
        dead = false;
        agent = GetComponent<NavMeshAgent>();
         
        thisHealthBar = transform.GetChild(0).GetComponent<EnemyHealthBar>();
        thisHealthBar.setEnemy(transform, false);

        Startinghealth = 1;
        dmg = 1;
        speed = 0.5f;
        lastAttack = -2;
        attackSpeed = 2f;
        agent.speed = speed;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
    }

    public bool hasTarget()
    {
        return target != null;
    }
    /// <summary>
    /// True when a subclass should skip its per-frame logic: paused, dead, stunned, or no target
    /// yet.
    /// </summary>
    protected bool checkUpdateStop()
    {
        if (onPause || dead || target == null || isStunned)
            return true;
        return false;
    }
    /// <summary>
    /// Needs Awake to have run first, since it uses agent, player and thisHealthBar. The group list
    /// is the same instance for every member of the group, so CheckBossAndGroup on any member
    /// reaches all the others.
    /// </summary>
    public void InitEnemy(int whichEnemy, int goldDrop, int expDrop, int slowMod, Sprite deadSprite, bool isBoss, int DropInt, int DropLuck, int whichWeapon,
        int whichEnchant, EnemyManager eM, Transform TargetGiverPf, ref List<Enemy> EnemiesInThisGroupList, bool SkullKeyDropper)
    {
        IsSkullKeyDropper = SkullKeyDropper;
        _enemiesInThisGroup = EnemiesInThisGroupList;

        this.whichEnemy = whichEnemy;
        dmg = eM._enemyStatsCalculator.GetEnemyStats(whichEnemy, isBoss, false).Item1;
        Startinghealth = eM._enemyStatsCalculator.GetEnemyStats(whichEnemy, isBoss, false).Item2;

        this.DropInt = DropInt;
        this.DropLuck = DropLuck;
        // The player's luck is added on top of the luck passed in, so boss drop rarity grows with
        // player luck.
        this.DropLuck += player.GetComponent<PlayerStats>().getLuck();
        this.whichWeapon = whichWeapon;
        this.isBoss = isBoss;
        goldDropped = goldDrop;
        expDropped = expDrop;
        // slowMod is a percentage cut to speed. For example, 20 gives a formula of 0.2, so the
        // speed of 0.5 set in Awake becomes 0.4.
        float formula = slowMod / 100.0f;
        agent.speed -= agent.speed * formula;
        agent.stoppingDistance = 0.12f;
        this.deadSprite = deadSprite;
        thisHealthBar.StartHealthBar();
        this.whichEnchant = whichEnchant;

        // The trigger object is placed in the container rather than under the enemy. It follows
        // the enemy through its own Update and is destroyed separately.
        TargetGiver TargetGiverScript = Instantiate(TargetGiverPf, eM.EnemyTargetGiverContainer).AddComponent<TargetGiver>();
        TargetGiverScript.transform.position = transform.position;
        TargetGiverScript.StartTargetGiver(this);

    }

    /// <summary>
    /// Same setup as InitEnemy, but stats come from Simulate at the given dungeon level.
    /// IsSkullKeyDropper is not set here and stays false.
    /// </summary>
    public void InitCustomEnemy(int whichEnemy, int goldDrop, int expDrop, int slowMod, Sprite deadSprite, bool isBoss, int DropInt,
        int DropLuck, int whichWeapon, int whichEnchant, EnemyManager eM, Transform TargetGiverPf, int DungeonLvl, 
        bool onlySim, bool WorldDungeonEnemy, ref List<Enemy> EnemiesInThisGroupList)
    {
        this.WorldDungeonEnemy = WorldDungeonEnemy;
        _enemiesInThisGroup = EnemiesInThisGroupList;
        this.whichEnemy = whichEnemy;
        // simulateCount is shared state on the calculator. It is swapped to DungeonLvl for the two
        // Simulate calls and then restored, so other users see no change.
        int prevDungeonLvl = eM._enemyStatsCalculator.simulateCount;
        eM._enemyStatsCalculator.simulateCount = DungeonLvl;
        dmg = eM._enemyStatsCalculator.Simulate(onlySim).Item1;
        Startinghealth = eM._enemyStatsCalculator.Simulate(onlySim).Item2;
        eM._enemyStatsCalculator.simulateCount = prevDungeonLvl;
        this.DropInt = DropInt;
        this.DropLuck = DropLuck;
        this.DropLuck += player.GetComponent<PlayerStats>().getLuck();
        this.whichWeapon = whichWeapon;
        this.isBoss = isBoss;
        goldDropped = goldDrop;
        expDropped = expDrop;
        float formula = slowMod / 100.0f;
        agent.speed -= agent.speed * formula;
        agent.stoppingDistance = 0.12f;
        this.deadSprite = deadSprite;
        thisHealthBar.StartHealthBar();
        this.whichEnchant = whichEnchant;
        TargetGiver TargetGiverScript = Instantiate(TargetGiverPf, eM.EnemyTargetGiverContainer).AddComponent<TargetGiver>();
        TargetGiverScript.transform.position = transform.position;
        TargetGiverScript.StartTargetGiver(this);
    }

    /// <summary>
    /// Applies the enchant at most once; a whichEnchant of -1 means none. Case 4 reads target, so
    /// SetTarget must run first, as TargetGiver does.
    /// </summary>
    public void EnchantThisEnemy()
    {
        if (alreadyEnchanted)
            return;
        if (this.whichEnchant == -1)
            return;
        alreadyEnchanted = true;
        EnemyEnchantedAssets EEA = EnemyEnchantedAssets.Instance;
        enchantShow = Instantiate(EEA.EnchantPf, transform);
        if (isBoss)
        {
            enchantShow.localScale *= 1.5f;
        }
        UnityEngine.Rendering.Universal.Light2D light2D = enchantShow.GetComponent<UnityEngine.Rendering.Universal.Light2D>();

        // Name used when the index is not 0–14. In that case no behaviour is spawned and the light
        // keeps the prefab's colour.
        string whichEnchant = "Effective Enchanted";
        switch (this.whichEnchant)
        {
            case 0:
                whichEnchant = "Damage Defense Aura";
                enchantBehaviour = Instantiate(EEA.BuffingAura, transform);
                light2D.color = new Color32(138, 43, 226, 255);
                break;
            case 1:
                whichEnchant = "Increasing Size Puddle";
                enchantBehaviour = Instantiate(EEA.IncreasingPuddle, transform);
                enchantBehaviour.GetComponent<IncreasePuddle>().SetDamage(dmg);
                light2D.color = new Color32(165, 90, 42, 255);
                break;
            case 2:
                whichEnchant = "Magic Absorb";
                thisHealthBar.EnchantedHealthBar(1);
                enchantBehaviour = Instantiate(EEA.MagicBubble, transform);
                light2D.color = new Color32(82, 139, 139, 255);
                break;
            case 3:
                whichEnchant = "Void sentry Enchanted";
                enchantBehaviour = Instantiate(EEA.VoidPortalPf, transform);
                light2D.color = new Color32(85, 26, 139, 255);
                break;
            case 4:
                whichEnchant = "Teleporter Enchanted";
                enchantBehaviour = Instantiate(EEA.EmptyPfForBehaviours, transform);
                enchantBehaviour.AddComponent<JumpAndSpawnFireEnemy>().StartJumpEnemyEnchant(this, dmg, target.GetComponent<IDamageable>());
                light2D.color = new Color32(255, 173, 13, 255);
                break;
            case 5:
                whichEnchant = "Healing Aura";
                enchantBehaviour = Instantiate(EEA.HealingAura, transform);
                light2D.color = new Color32(255, 255, 139, 255);
                break;
            case 6:
                whichEnchant = "Explosive";
                isExplosive = true;
                // Parented to the enemy's parent rather than the enemy, so the area outlives the
                // enemy; Die leaves it alive when isExplosive is set.
                enchantBehaviour = Instantiate(EEA.ExplosiveArea, transform.parent);
                enchantBehaviour.AddComponent<Explosive>().setExplosive(this);
                light2D.color = new Color32(255, 139, 139, 255);
                break;
            case 7:
                whichEnchant = "Damage Bubbles";
                enchantBehaviour = Instantiate(EEA.EmptyPfForBehaviours, transform);
                enchantBehaviour.AddComponent<BubbleSpawner>().SetSpawner(dmg);
                light2D.color = new Color32(67, 75, 86, 255);
                break;
            case 8:
                whichEnchant = "The Butcher";
                enchantBehaviour = Instantiate(EEA.EmptyPfForBehaviours, transform);
                enchantBehaviour.AddComponent<HookSpawner>().SetEnemy(transform);
                light2D.color = new Color32(127, 255, 0, 255);
                break;
            case 9:
                whichEnchant = "Damage Enchanted";
                // Doubles the current damage. IncreaseDmgForEnchant and DecreaseDmgForEnchant
                // later shift it from this doubled value.
                dmg *= 2;
                light2D.color = new Color32(255, 42, 44, 255);
                break;
            case 10:
                whichEnchant = "Ice Enchanted";
                enchantBehaviour = Instantiate(EEA.StunSnareEnchantPf, transform);
                light2D.color = new Color32(195, 250, 251, 255);
                break;
            case 11:
                whichEnchant = "Health Enchanted";
                thisHealthBar.EnchantedHealthBar(0);
                light2D.color = new Color32(46, 139, 87, 255);
                break;
            case 12:
                whichEnchant = "Health Over Time Enchanted";
                thisHealthBar.EnchantedHealHealthBar();
                light2D.color = new Color32(150, 150, 20, 255);
                break;
            case 13:
                whichEnchant = "Greed Enchanted";
                enchantBehaviour = Instantiate(EEA.EmptyPfForBehaviours, transform);
                enchantBehaviour.AddComponent<GreedEnchant>();
                light2D.color = new Color32(120, 100, 140, 255);
                break;
            case 14:
                whichEnchant = "Scale Enchanted";
                enchantBehaviour = Instantiate(EEA.EmptyPfForBehaviours, transform);
                enchantBehaviour.AddComponent<ScalingEnemy>().SetEnemy(this);
                light2D.color = new Color32(80, 102, 87, 255);
                break;
        }
        // Listeners get the enchant's display name and light colour.
        enchanted?.Invoke(transform, whichEnchant, light2D.color);
    }
    /// <summary>
    /// Starts a boss the first time it is seen. It returns early when the target is already this
    /// enemy's target, so it must run before SetTarget or the group is never alerted. It loops over
    /// a copy so the list may change during the loop. It skips null members and members that
    /// already have a target; SetTarget does not call back here, so there is no recursion.
    /// </summary>
    public void CheckBossAndGroup(Transform target)
    {
        if (isBoss && !bossStarted)
        {
            StartBoss();
        }
        if (target == this.target)
        {
            return;
        }
        if (_enemiesInThisGroup != null)
            foreach (Enemy enemy in new List<Enemy>(_enemiesInThisGroup))
            {
                if (enemy == this)
                    continue;
                if (enemy == null)
                    continue;
                if (enemy.target != null)
                    continue;
                enemy.SetTarget(target);
            }
    }
    protected void SetEnemySeen()
    {
        enemySeen?.Invoke(whichEnemy);
    }

    /// <summary>
    /// Sets the agent's destination once, to the target's position at this moment, and raises
    /// enemySeen on every call.
    /// </summary>
    public virtual void SetTarget(Transform target)
    {
        enemySeen?.Invoke(whichEnemy);
        agent.SetDestination(target.position);
        this.target = target;
    }
    /// <summary>
    /// Stops the agent and sets onPause so checkUpdateStop halts subclass logic; Continue reverses
    /// both.
    /// </summary>
    public virtual void Pause()
    {

        agent.isStopped = true;
        onPause = true;
        if (thisHealthBar != null)
            thisHealthBar.onPause(true);
    }
    public virtual void Continue()
    {
        agent.isStopped = false;
        onPause = false;
        if (thisHealthBar != null)
            thisHealthBar.onPause(false);
    }

    public int getStartingHealth()
    {
        return Startinghealth;
    }
    public int getStartingDmg()
    {
        return dmg;
    }

    /// <summary>
    /// Only a player kill grants events, sounds, rewards and drops; the cleanup after that block
    /// runs for every death. A boss killed by the player drops an item only in normal mode. Outside
    /// a world dungeon it also has a 50% chance (Random.Range(0, 2) == 1) of giving a skill point,
    /// and it always raises the gold affix.
    /// </summary>
    public virtual void Die(bool killedByPlayer)
    {
        if (killedByPlayer)
        {
            if (WorldDungeonEnemy)
            {
                enemyDiedWD?.Invoke(this, isBoss);
            }
            if (isExplosive)
            {
                // The explosion fires here, before cleanup; the cleanup below skips destroying the
                // explosive area.
                enchantBehaviour.GetComponent<Explosive>().Explode(transform.position);
            }
            AudioManager.Instance.EnemiesAudio.PlayOneShot(AudioManager.Instance.EnemyDeathSound);
            if (isBoss)
            {
                if (!WorldDungeonEnemy)
                {
                    onCalculate?.Invoke(EnemyManager.Instance.getDungeonLvL());
                }
                AudioManager.Instance.EnemiesAudio.PlayOneShot(AudioManager.Instance.BossDefeatedSound);
                bossDied?.Invoke(WorldDungeonEnemy);
                if (GameManager.instance.GetNormalMode())
                {
                    DropItem(true);
                }

                if (!WorldDungeonEnemy)
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        GameManager.instance.Player.GetComponent<PlayerStats>().ChangeSkillPoints(1);
                        TextFeedback.Instance.InitFeedback(0, "SkillPoint", GameManager.instance.Player.gameObject, false, false, ColorAssets.Instance.UpgradedColor);

                    }
                    EnemyManager.Instance.ChangeGoldAffix(1);
                }
            }
            else
            {
                enemyDied?.Invoke();
                DropItem(false);
            }
            GameManager.instance.Player.GetComponent<PlayerStats>().AddGoldWithLuckInclude(goldDropped);
            GameManager.instance.Player.GetComponent<PlayerStats>().AddExpWichLuckInclude(expDropped);

        }
        // Boss cleanup runs whether or not the player made the kill: it unsubscribes StartBoss
        // from Portal.OnEnter, unlocks options if this boss locked them, and hides the shared
        // slider.
        if (isBoss)
        {
            Portal.OnEnter -= StartBoss;
            if (lockedOptions)
            {
                InOptionsModeManager.Instance.LockOptions(false);
            }
            EnemyManager.Instance.BossSlider.gameObject.SetActive(false);
        }
        dead = true;
        // Expects a child named "Sprite" with a SpriteRenderer to show the corpse.
        gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite = deadSprite;
        // Turns off the health bar's collider so it stops taking part in 2D collisions.
        thisHealthBar.GetComponent<Collider2D>().enabled = false;
        died?.Invoke(transform);

        if (enchantBehaviour != null && !isExplosive)
        {
            Destroy(enchantBehaviour.gameObject);
        }
        if (enchantShow != null)
        {
            Destroy(enchantShow.gameObject);
        }
        if (isBoss && !WorldDungeonEnemy)
        {
            StartCoroutine(saveDelay());
        }
        // The object is destroyed after 2 seconds after a player kill, and after a zero wait
        // otherwise.
        if (!killedByPlayer)
        {
            StartCoroutine(DeathAnimation(0));
        }
        else
        {
            StartCoroutine(DeathAnimation(2));
        }

    }
    IEnumerator saveDelay()
    {
        yield return new WaitForSeconds(1.0f);
        SaveLoadManager.Instance.SaveGame();

    }
    /// <summary>
    /// Returns (level offset, rarity). Every 50th dungeon level adds 60 to DropLuck, and this
    /// change stays on the field. The thresholds cascade, so the last one met wins. For example,
    /// DropLuck 40 gives rarity 1 and -10; 97 gives rarity 3 and +5; more than 99 gives rarity 4
    /// and +20.
    /// </summary>
    System.Tuple<int, int> CalculateBossRarity()
    {
        int rarity = 0;
        int ValueToBeAdded = -30;
        if (EnemyManager.Instance.getDungeonLvL() % 50 == 0)
        {

            DropLuck += 60;
        }
        if (DropLuck > 10)
        {
            ValueToBeAdded = -20;
        }
        if (DropLuck > 20)
        {
            ValueToBeAdded = -15;
        }
        if (DropLuck > 30)
        {
            rarity = 1;
            ValueToBeAdded = -10;
        }
        if (DropLuck > 88)
        {
            rarity = 2;
            ValueToBeAdded = 0;
        }
        if (DropLuck > 95)
        {
            rarity = 3;
            ValueToBeAdded = 5;
        }
        if (DropLuck > 99)
        {
            rarity = 4;
            ValueToBeAdded = 20;
        }
        return new System.Tuple<int, int>(ValueToBeAdded, rarity);
    }

    /// <summary>
    /// odds spans 0–100 inclusive. 76–80 gives -20, 81–90 gives -15, 91–98 gives rarity 1 (8 in
    /// 101), and 99–100 gives rarity 2. Otherwise the result is rarity 0 with -30.
    /// </summary>
    System.Tuple<int, int> CalculateEnemyRarity()
    {
        int rarity = 0;

        int odds = Random.Range(0, 101);
        int ValueToBeAdded = -30;
        if (odds > 75)
        {
            ValueToBeAdded = -20;
        }
        if (odds > 80)
        {
            ValueToBeAdded = -15;
        }
        if (odds > 90)
        {
            rarity = 1;
            ValueToBeAdded = -10;
        }
        if (odds > 98)
        {
            rarity = 2;
            ValueToBeAdded = 0;
        }
        return new System.Tuple<int, int>(ValueToBeAdded, rarity);
    }
    /// <summary>
    /// World dungeon enemies drop nothing here. Otherwise the order is: skull key, then a 1-in-5
    /// ritual key for bosses, then the early-level fixed drops, then the rarity roll and equipment.
    /// </summary>
    protected void DropItem(bool isBoss)
    {
        if (WorldDungeonEnemy)
        {
            return;
        }
        if (IsSkullKeyDropper)
        {
            int keyIndex = WorldDungeonManager.instance.getCurrentKey();
            ItemWorldManager.Instance.SpawnItemWorld(new Item { itemType = Item.Itemtype.SkullKey, LvL = keyIndex },
                transform.position);
            droppedSkullKey?.Invoke(keyIndex);
        }

        if (isBoss && Random.Range(0, 5) == 4)
        {
            ItemWorldManager.Instance.SpawnItemWorld(new Item { itemType = Item.Itemtype.RitualKey },
                transform.position);
        }

        int iLvl = EnemyManager.Instance.getDungeonLvL();
        int usedValueToBeAdded = 0;
        int rarity = 0;
        // Below level 10, such an enemy drops a level 1 head on level 3 and a chestplate on level
        // 6, and nothing on other levels.
        if (DroppedPreLvL10Loot)
        {
            if (iLvl <= 9)
            {
                if (iLvl == 3)
                {
                    ItemWorldManager.Instance.SpawnItemWorld(new Head(1, 0, rarity),
                        transform.position);
                    return;
                }
                if (iLvl == 6)
                {
                    ItemWorldManager.Instance.SpawnItemWorld(new ChestPlate(1, 0, rarity),
                        transform.position);
                    return;
                }
            }
        }
        // Levels 9 and below get no random equipment.
        if (iLvl <= 9) return;
        if (isBoss)
        {
            var Tuple = CalculateBossRarity();
            usedValueToBeAdded = Tuple.Item1;
            rarity = Tuple.Item2;
        }
        else
        {
            // A normal enemy goes on only on a roll of 0–10, which is 11 chances in 101.
            if (Random.Range(0, 101) > 10)
                return;
            var Tuple = CalculateEnemyRarity();
            usedValueToBeAdded = Tuple.Item1;
            rarity = Tuple.Item2;
        }
        // The offset can pull the level low. For example, at dungeon 25 with rarity 0 and -30,
        // iLvl is -5, which is clamped to 10; with rarity 1 it becomes 10 + 25/10 = 12.
        iLvl += usedValueToBeAdded;
        if (iLvl <= 10)
        {
            switch (rarity)
            {
                case 0:
                    iLvl = 10;
                    break;
                case 1:
                    iLvl = 10 + EnemyManager.Instance.getDungeonLvL() / 10;
                    break;
            }
        }

        // Rarity 4 comes only from the boss path; one time in three it drops a lootbag instead of
        // equipment.
        if (rarity == 4 && Random.Range(0, 3) == 2)
        {
            ItemWorldManager.Instance.SpawnItemWorld(new Item { itemType = Item.Itemtype.Lootbag, Rarity = 4, LootBagLvl = EnemyManager.Instance.getDungeonLvL() }, transform.position);
            return;
        }

        // Heads and chestplates below rarity 3 are skipped one time in four.
        if (DropInt == 0 || DropInt == 1)
        {
            if (rarity < 3 && Random.Range(0, 4) == 1)
            {
                return;
            }
        }
        // Only values 0–2 of DropInt spawn an item.
        switch (DropInt)
        {
            case 0:
                ItemWorldManager.Instance.SpawnItemWorld(new Head(iLvl, 0, rarity),
                    transform.position);
                break;
            case 1:

                ItemWorldManager.Instance.SpawnItemWorld(new ChestPlate(iLvl, 0, rarity),
                    transform.position);
                break;
            case 2:

                ItemWorldManager.Instance.SpawnItemWorld(new Weapon(iLvl, 0, whichWeapon, rarity),
                transform.position);
                break;
        }
    }
    /// <summary>
    /// isStopped may only be set while the agent is on a navmesh. The agent is then disabled so it
    /// stops moving during the wait.
    /// </summary>
    protected IEnumerator DeathAnimation(int howLong)
    {
        if (agent.isOnNavMesh)
            agent.isStopped = true;
        agent.enabled = false;
        yield return new WaitForSeconds(howLong);
        Destroy(gameObject);
    }

    /// <summary>
    /// Called by enchant behaviours as a pair, so a decrease undoes an earlier increase by the same
    /// amount.
    /// </summary>
    public void IncreaseDmgForEnchant(int dmg)
    {
        this.dmg += dmg;
    }
    public void DecreaseDmgForEnchant(int dmg)
    {
        this.dmg -= dmg;
    }

    /// <summary>
    /// Only sets the flag and shows feedback; the halting happens through checkUpdateStop in
    /// subclasses.
    /// </summary>
    public void StunEntity()
    {
        isStunned = true;
        TextFeedback.Instance.InitFeedback(0, "Stunned", gameObject, false, false, Color.cyan);
    }

    public void CleanseEntity()
    {
        isStunned = false;
        TextFeedback.Instance.InitFeedback(0, "Cleansed", gameObject, false, false, Color.cyan);
    }
}
