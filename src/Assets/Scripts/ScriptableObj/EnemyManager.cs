/*
 * Runs the dungeon enemy loop: it picks spawn points, creates enemy groups for the current dungeon
 * level, tracks the living enemies, and moves the level up or down when a floor is cleared, the
 * player dies or the timer runs out. Static events from Enemy, HealthBar, Portal, GameManager and
 * RoomEnter drive most of the flow. DungeonLvLChange adjusts the level and then calls
 * RefreshDungeonEnemies, which asks worldLevelInformation for enemy indices, enchant indices and
 * group sizes. Update watches the EnemyAlive list each frame and triggers the next step once the
 * `changing` flag is set. LoadData and SaveData store the counters so a loaded run rebuilds the
 * same floor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class EnemyManager : MonoBehaviour, IResetable, ILoadSave
{
    #region EnemyNames

    /// <summary>
    /// Indexed by LastName; the same name is shown on the boss slider and in the boss-defeated
    /// popup.
    /// </summary>
    [SerializeField] private List<string> namesList = new();
    /// <summary>
    /// Start appends a title built from the player's name, so this list grows by one entry at
    /// runtime.
    /// </summary>
    [SerializeField] private List<string> titlesList = new();

    #endregion

    [SerializeField] private ChangeDungeonLvlManager changeDungeonLvlManager;
    [SerializeField] public Transform
        EnemyProjectilesContainer; //where to store enemy projectiles for clearing on level change

    [SerializeField] public Transform EnemyTargetGiverContainer; //where to store targetGivers

    [SerializeField] public Transform targetGiverPf;


    [SerializeField] public List<Transform> EnemyPfList = new();

    public List<Vector2> groupsSpawns = new();

    public worldLevelInformation thisWorldLevel; //WorldLevEventhandlingType

    [SerializeField] public EnemyStatsCalculator _enemyStatsCalculator;

    /// <summary>
    /// Set by LoadData so that the StandartStats call which follows keeps the loaded values instead
    /// of resetting them; StandartStats clears it again.
    /// </summary>
    private bool isLoaded;

    /// <summary>
    /// Raised only on level-ups, so it stays at the best level reached; fast mode compares against
    /// it to decide when to return to normal mode.
    /// </summary>
    public int highestDungeonReached;
    [SerializeField] private Portal portal;
    private bool hardMode;

    [SerializeField] private EntitiesAssets entitiesAssets;

    /// <summary>
    /// Indices and random rolls kept between floors and handed to every enemy that initEnemy
    /// creates; they are saved and loaded so a reload keeps the same drops and boss name.
    /// </summary>
    private int LastName;
    private int LastTitle;
    private int LastWeapon;
    private int LastDropInt; //gold,exp or coin
    private int LastDropLuck; //if drop happens
    /// <summary>
    /// Added to GoldDropped and ExpDropped when each enemy is created; changed only through
    /// ChangeGoldAffix and ChangeExpAffix.
    /// </summary>
    private int GoldMod; //just buff if player selects it
    private int ExpMod;

    //per level stats
    private int DungeonLvL;

    [SerializeField] private Shop shopKeeper; //just to get a list of all unlocked weapons
    /// <summary>
    /// Gate for Update: set after a floor is spawned and cleared once the floor's clear has been
    /// handled, so that handling runs only once per floor.
    /// </summary>
    private bool changing;

    public delegate void ChangeToNight();

    public delegate void DungeonLvlUp(int lvl);

    public delegate void OnEnemyChange(Transform enemy);

    public delegate void PayOutBank();

    [SerializeField] public Transform
        BeforePortalSpawnPoint; //checked in other skript if the player went back through a portal


    [SerializeField] public Transform SpawnPos; //posisiton epmty to spawn enemies
    [SerializeField] private Transform FastModeSpawn; //spawnPoint for fastMode to reduce calculations
    [SerializeField] public Slider BossSlider;

    [SerializeField] public Transform BossProjectilePf; //bossProjectilePrefab


    /// <summary>
    /// Running totals that start at 1 in StandartStats and only grow through SetGoldDrop and
    /// SetExpDrop.
    /// </summary>
    private int GoldDropped;
    private int ExpDropped;
    public bool isBoss;

    public Transform
        thisSpawnLocation; //is updated whenever enemies are spawned and is only used in NoneFastMode for different Spawns of the enemies when DunLvl changes

    private HealthBar playerBar;

    #region DungeonTimer

    /// <summary>
    /// Countdown length in seconds; the coroutine shows 45 down to 0 and fails the dungeon one
    /// second after showing 0, about 46 seconds in all.
    /// </summary>
    private const int _dungeonTimer = 45;
    private int _currentDungeonTimer;
    [SerializeField] private Transform TimerUi;
    private TextMeshProUGUI _timerText;
    /// <summary>
    /// Holds the newest link of the self-restarting countdown coroutine, so StopCoroutine on it
    /// stops the whole chain.
    /// </summary>
    private Coroutine lastTimer;
    private bool isTimer;

    #endregion

    //the actual Enemy List
    public List<Transform> EnemyAlive;
    private LootChest lastLootChest;

    public static event DungeonLvlUp OnLvlUp;

    public static event ChangeToNight OnChange;

    public static event PayOutBank PayOut;

    public static event OnEnemyChange change;

    private void Start()
    {
        // Runs after Awake, so the boss name chosen there could already point at this new title
        // only on a later SetRandomName call.
        titlesList.Add(GameManager.instance.PlayerName + "s Bad Twin");
        // Shows the name and title at the current indices, which may come from LoadData, without
        // rolling new ones.
        setOldName();
    }

    public static EnemyManager Instance { get; private set; }


    public int getDungeonLvL()
    {
        return DungeonLvL;
    }


    private void RemoveEnemyThatDied(Transform died)
    {
        // Enemies that are cleared through KillAllEnemies may already be gone from the list when
        // their died event arrives, so removal is skipped in that case.
        if (!EnemyAlive.Contains(died)) return;
        EnemyAlive.Remove(died);
    }

    public void SetGoldDrop(int IncreaseGoldBy)
    {
        GoldDropped += IncreaseGoldBy;
    }

    public void SetExpDrop(int IncreaseExpBy)
    {
        ExpDropped += IncreaseExpBy;
    }

    private void OnEnable()
    {
        // Every subscription here is undone in OnDestroy; the events are static, so a missed
        // unsubscribe would keep calling this destroyed manager.
        Enemy.bossDied += checkAudioClip;
        Enemy.bossDied += ShowUiWhenBossDies;
        Enemy.died += RemoveEnemyThatDied;
        GameManager.OnModeChange += OnModeChange;
        HealthBar.OnDeath += OnLoose;
        RoomEnter.OnEnter += SetBossMusic;
        Portal.OnEnter += OnEnterDungeon;
        // Adds a RoomEnter trigger to the first two children, and SetBossMusic reacts to it; this
        // runs on every enable.
        base.gameObject.transform.GetChild(0).AddComponent<RoomEnter>();
        base.gameObject.transform.GetChild(1).AddComponent<RoomEnter>();
        _timerText = TimerUi.GetChild(1).GetComponent<TextMeshProUGUI>();
    }

    private void OnDestroy()
    {
        Enemy.bossDied -= checkAudioClip;
        Enemy.bossDied -= ShowUiWhenBossDies;
        Enemy.died -= RemoveEnemyThatDied;
        GameManager.OnModeChange -= OnModeChange;
        HealthBar.OnDeath -= OnLoose;
        RoomEnter.OnEnter -= SetBossMusic;
        Portal.OnEnter -= OnEnterDungeon;
    }

    private void ShowUiWhenBossDies(bool isWorldDungeonEnemy)
    {
        if (isWorldDungeonEnemy)
        {
            AnimationUi.Instance.InitUiPopUp("Boss Defeated!", "");
            return;
        }

        // The popup shows the level as current + 1, so a boss on level 10 reports "Dungeon level
        // 11 reached".
        AnimationUi.Instance.InitUiPopUp($"{namesList[LastName]} Defeated!",
            $"Dungeon level {getDungeonLvL() + 1} reached");
    }

    private void OnEnterDungeon()
    {
        // whichDeath is reset to 0, and OnLoose reacts only to 0, so dying inside this dungeon is
        // handled here.
        GameManager.instance.whichDeath = 0;
        TimerUi.gameObject.SetActive(true);
        _currentDungeonTimer = _dungeonTimer;
        isTimer = true;
        lastTimer = StartCoroutine(DungeonTimer(_currentDungeonTimer));
    }

    /// <summary>
    /// Each call shows `timer`, waits one second, then either fails the dungeon at 0 or starts a
    /// fresh copy with timer - 1. _currentDungeonTimer always holds the value on screen, so
    /// ContinueAllEnemies can restart from it.
    /// </summary>
    private IEnumerator DungeonTimer(int timer)
    {
        _currentDungeonTimer = timer;
        _timerText.text = timer.ToString();
        yield return new WaitForSeconds(1);
        if (timer <= 0)
        {
            NoTimeLeft();
            yield break;
        }


        lastTimer = StartCoroutine(DungeonTimer(timer - 1));
    }

    private void StopTimer()
    {
        // lastTimer is null until the first dungeon entry, so StopTimer may run before any
        // countdown has started.
        if (lastTimer != null)
            StopCoroutine(lastTimer);
        TimerUi.gameObject.SetActive(false);
        isTimer = false;
        _currentDungeonTimer = 0;
    }

    private void NoTimeLeft()
    {
        StopTimer();
        GameManager.instance.destroyAllProjectiles();
        // Passes 0 so the timeout goes through the same branch of OnLoose as a player death in
        // this dungeon.
        OnLoose(0);
    }


    public void onPause(bool isPause)
    {
        if (EnemyAlive != null)
            if (isPause)
                PauseAllEnemies();
            else
                ContinueAllEnemies();
    }

    private void OnModeChange(bool isNormalMode)
    {
        RefreshDungeonEnemies();
    }


    /// <summary>
    /// A nonzero value means the death belongs to another dungeon, and this manager ignores it. On
    /// 0 it clears `changing` first, so Update does not treat the killed floor as won, then drops
    /// one level.
    /// </summary>
    private void OnLoose(int whichDungeon)
    {
        if (whichDungeon != 0) return;
        StopTimer();
        checkAudioClip(false);
        changing = false;
        KillAllEnemies(false);

        DungeonLvLChange(false);
    }

    public void ChangeGoldAffix(int howMuch)
    {
        GoldMod += howMuch;
    }

    public void ChangeExpAffix(int howMuch)
    {
        ExpMod += howMuch;
    }


    private void SetBossMusic()
    {
        // Boss music starts only while at least one enemy on the floor is still alive; an empty
        // list counts as all dead.
        if (CheckIfAllDead())
            return;

        if (AudioManager.Instance.backGroundAudio.clip != AudioManager.Instance.BossMusicBG)
            AudioManager.Instance.PlayBackgroundClip(AudioManager.Instance.BossMusicBG);
    }

    private void Awake()
    {
        Instance = this;

        // Awake resets the progress and then spawns the first floor, so SpawnPos, BossSlider and
        // the singletons used by RefreshDungeonEnemies must already exist.
        highestDungeonReached = 0;
        StandartStats();
        RefreshDungeonEnemies();
    }

    public void ResetThis()
    {
        StandartStats();
        RefreshDungeonEnemies();
    }

    private void checkAudioClip(bool isWorldDungeonenemy)
    {
        if (AudioManager.Instance.backGroundAudio.clip != AudioManager.Instance.VillageGameBackGround)
            AudioManager.Instance.PlayBackgroundClip(AudioManager.Instance.VillageGameBackGround);
    }

    public void changeToMultipleMode()
    {
        hardMode = true;
    }

    //all nessesary stats refresh happen here
    public void StandartStats()
    {
        BossSlider.gameObject.SetActive(false);

        // When a load has just filled the fields, only the boss slider is hidden; the default
        // values below are skipped once.
        if (isLoaded)
        {
            isLoaded = false;
            return;
        }

        SetRandomName();
        thisWorldLevel = new worldLevelInformation(1);
        hardMode = false;
        LastWeapon = 1;
        LastDropInt = Random.Range(0, 3);
        LastDropLuck = Random.Range(0, 101);
        ExpMod = 0;
        GoldMod = 0;
        isBoss = false;
        // Drops start at 1 instead of 0, so the first enemies already give a reward before any
        // SetGoldDrop call.
        GoldDropped = 1;
        ExpDropped = 1;
        // Setting this true lets Update react once the floor spawned next is cleared.
        changing = true;
        DungeonLvL = 0;
    }


    //DunLvl Up or Down;
    public void DungeonLvLChange(bool LvlUp)
    {
        // New drop rolls are made on every level change, up or down.
        SetRandomDrops();


        // Uses the level before the increment, so the rewards here apply when a boss floor (a
        // multiple of 10) is cleared. At multiples of 50 it also raises OnChange and resets the
        // skull-key state.
        if (isBoss & LvlUp)
        {
            SetRandomName();
            if (DungeonLvL % 50 == 0)
                OnChange?.Invoke();

            if (DungeonLvL % 50 == 0)
            {
                // Debug-only consistency check: the reset at a 50-level boss is expected only
                // after a skull key dropped or the key cap was reached.
                if (!WorldDungeonManager.instance.droppedASkullKey && DebugClass.debug &&
                    !WorldDungeonManager.instance.maxSkullKeys)
                    throw new Exception(
                        "There Should NOT be a skullKeyReset if the player did not get a skullKey!");
                WorldDungeonManager.instance.ResetSkullKeyDropped();
            }

            PayOut?.Invoke();
        }


        isBoss = false;

        if (LvlUp)
            DungeonLvL++;
        else
        {
            //because bosses are every 10 levels need to jump again a level
            if (DungeonLvL % 10 == 0)
                DungeonLvL -= 8; //subtract for bosses is actually 1 worse than additions when its bosses

            if (DungeonLvL > 0)
                DungeonLvL--;

            if (DungeonLvL % 10 == 0)
                DungeonLvL++;
        }

        // A level becomes a boss floor at every nonzero multiple of 10, for example 9 going up to
        // 10.
        if (DungeonLvL % 10 == 0 && DungeonLvL != 0) isBoss = true;

        if (DungeonLvL < 0)
            DungeonLvL = 0;

        // The non-short-circuit & evaluates both sides, but the record is raised only when going
        // up.
        if (highestDungeonReached < DungeonLvL & LvlUp) highestDungeonReached = DungeonLvL;

        OnLvlUp?.Invoke(DungeonLvL);


        RefreshDungeonEnemies();
        // In normal mode only the music is reset, and the player is moved to
        // BeforePortalSpawnPoint at the end.
        if (GameManager.instance.GetNormalMode()) checkAudioClip(false);
        if (!GameManager.instance.GetNormalMode())
        {
            // Fast mode, loss: the player returns to the portal point and normal mode is switched
            // on.
            if (!LvlUp)
            {
                checkAudioClip(false);

                GameManager.instance.Player.position = BeforePortalSpawnPoint.position;
                GameManager.instance.changeNormalMode(true);
            }

            // Fast mode, win below the record: the method returns and stays in fast mode, where
            // Update levels up again as soon as the floor is cleared. Reaching the record switches
            // back to normal mode.
            if (highestDungeonReached > DungeonLvL) return;

            checkAudioClip(false);
            GameManager.instance.changeNormalMode(true);
        }

        GameManager.instance.Player.position = BeforePortalSpawnPoint.position;
    }

    public void RefreshDungeonEnemies()
    {
        // A loot chest lasts only for one floor; it is destroyed before the next floor spawns.
        if (lastLootChest != null)
            Destroy(lastLootChest.gameObject);


        // Enemies left from the previous floor are removed with byPlayer false, so this cleanup is
        // not counted as player kills.
        if (CheckIfEnemyAlive()) KillAllEnemies(false);

        // Picks child 1 to 4 of SpawnPos as the spawn area; child 0 is reserved for boss floors.
        var whichSpawn = Random.Range(1, 5);

        if (isBoss)
            whichSpawn = 0;


        thisSpawnLocation = SpawnPos.GetChild(whichSpawn);

        // Above level 10 a chest spawns on a roll of 81 to 99 (19 in 100), with a first argument
        // of 4 to 7, at a random point inside the chosen spawn area.
        if (getDungeonLvL() > 10)
            if (Random.Range(0, 100) > 80)
                lastLootChest = LootManager.instance.SpawnChestLoot(Random.Range(4, 8),
                    SpawnPos.GetChild(whichSpawn)
                        .GetChild(Random.Range(0, SpawnPos.GetChild(whichSpawn).childCount)).position);


        var skullKey = false; //drops only a skullKey if no skullKey was dropped yet at least from x level
        Transform enemy = null;
        var _wdm = WorldDungeonManager.instance;
        // A skull key can be given only while none is pending. It happens on a roll of 97 to 99 (3
        // in 100) once the level is above 9, or always when the level equals NextSkullKeyDrop +
        // 49.
        if (!_wdm.droppedASkullKey)
        {
            if (Random.Range(0, 100) > 96)
                if (getDungeonLvL() > 9)
                    skullKey = true;


            if (_wdm.NextSkullKeyDrop + 49 == getDungeonLvL())
                skullKey = true;
        }


        var checkList = thisWorldLevel;
        // Number of groups: 1 to 5 normally, 5 to 9 in hard mode, and 1 to 2 on levels up to 10
        // whatever the mode.
        var spawnsAmount = Random.Range(1, 6);
        var modForHardMode = 1; // a mod to give more of the same enemy
        if (hardMode)
        {
            modForHardMode = 2;
            spawnsAmount = Random.Range(5, 10);
        }

        //this is a temp fix to make the first dungeon levels easier.
        if (getDungeonLvL() <= 10) spawnsAmount = Random.Range(1, 3);


        List<Enemy> currentList = new(); //groups of enemies that are spawning togehter
        // A Vector2 of (0,0) means that no position has been chosen yet; initEnemy then picks a
        // free point, and the rest of the group reuses it.
        var lastPosition = new Tuple<Transform, Vector2>(null, new Vector2(0, 0));
        List<Vector2> usedPositions = new(); //groups of enemeis are not spawning on the same spawn Position

        var enchantCount = 0; //to keep track how many enchanted enemies there are

        if (!isBoss)
        {
            for (var i = 0; i < spawnsAmount; i++)
            {
                // Group size is rolled again for each group: 1 to maxGroupCount, doubled in hard
                // mode.
                for (var y = 0; y < checkList.getGroupCount() * modForHardMode; y++)
                {
                    var oldPos = lastPosition.Item2;
                    var who = checkList.getARandomEnemy();
                    var enchant = checkList.getARandomEnchant();

                    if (enchant != -1) enchantCount++;
                    // Once a group holds more enchant rolls than the world level allows, further
                    // enemies spawn without an enchant; enchantCount is reset per group.
                    if (enchantCount > checkList.getMaxEchantedPerGroup()) enchant = -1;

                    lastPosition = initEnemy(who, isBoss, enchant, whichSpawn, oldPos, currentList, usedPositions,
                        skullKey);
                    enemy = lastPosition.Item1;
                    enemy.GetComponent<Enemy>().DroppedPreLvL10Loot = false;
                    // Only the very first enemy of the floor gets the pre-level-10 loot flag and
                    // the skull key; skullKey is cleared afterwards, so no later enemy is given
                    // it.
                    if (i == 0 && y == 0)
                    {
                        enemy.GetComponent<Enemy>().DroppedPreLvL10Loot = true;
                        skullKey = false;
                    }

                    EnemyAlive.Add(enemy);
                }

                enchantCount = 0;
                // Records the group's position so the next group is placed elsewhere; lastPosition
                // is reset so the next group starts with a free-point search.
                usedPositions.Add(lastPosition.Item2);
                currentList = new List<Enemy>();
                lastPosition = new Tuple<Transform, Vector2>(null, new Vector2(0, 0));
            }
        }
        else
        {
            // A boss floor spawns exactly one enemy, with a freshly rolled enchant, at spawn area
            // 0.
            var who = checkList.getARandomEnemy();
            var first = initEnemy(who, isBoss, checkList.getARandomEnchant(), whichSpawn,
                new Vector2(0, 0), currentList, usedPositions, skullKey);
            EnemyAlive.Add(first.Item1);
            skullKey = false;
        }


        // Hard mode (set by changeToMultipleMode) applies to one spawn only.
        hardMode = false;
        if (change != null)
            foreach (var enemies in EnemyAlive)
                change.Invoke(enemies); //Event for Forcefield and other Enemy Changers near by
        changing = true;
    }


    /// <summary>
    /// Picks a random child point of the given spawn area and retries recursively until the point
    /// is not in the used list. It throws as soon as the used list reaches the child count of
    /// SpawnPos.
    /// </summary>
    private Vector2 GetNotUsedPosition(List<Vector2> PositionsAlreadyUsed, int SpawnPosToCheck)
    {
        if (PositionsAlreadyUsed.Count >= SpawnPos.childCount)
            throw new Exception(
                "Too many groups of Enemies for too little SpawnPositions! Either add Spawn Points or make less groups of Enemies Spawn");

        var Pos = (Vector2)SpawnPos.GetChild(SpawnPosToCheck)
            .GetChild(Random.Range(0, SpawnPos.GetChild(SpawnPosToCheck).childCount)).position;

        if (PositionsAlreadyUsed.Contains(Pos))
            return GetNotUsedPosition(PositionsAlreadyUsed, SpawnPosToCheck);

        return Pos;
    }


    /// <summary>
    /// Creates one enemy from EnemyPfList[which] and initialises it. It returns the enemy and the
    /// position used, so the caller can place the rest of the group there. In fast mode the
    /// position stays as passed and no placement is done.
    /// </summary>
    private Tuple<Transform, Vector2> initEnemy(int which, bool isBoss, int whichEnchant, int whichSpawn,
        Vector2 pos, List<Enemy> currentGroup,
        List<Vector2> PositionsAlreadyUsed, bool DropsSkull)
    {
        Transform enemy; //enemy which is spawned
        var enchant = whichEnchant; //for not overriding needed if single group
        var thisPos = pos;


        if (GameManager.instance.GetNormalMode())
        {
            enemy = Instantiate(EnemyPfList[which], SpawnPos);

            if (thisPos == new Vector2(0, 0))
                thisPos = GetNotUsedPosition(PositionsAlreadyUsed, whichSpawn);

            // Warp moves the NavMeshAgent to a navmesh point within 0.2 of the chosen spawn point
            // without pathing there.
            enemy.GetComponent<NavMeshAgent>().Warp(GetNavMesh.instance().getRandomNavMesh(thisPos, 0.2f));
        }
        else
        {
            enemy = Instantiate(EnemyPfList[which], FastModeSpawn);
        }


        // The enemy is added to the group before InitEnemy, so the group list it receives by ref
        // already contains the enemy itself.
        currentGroup.Add(enemy.GetComponent<Enemy>());
        //Fastmode, dropchance and luckChance
        enemy.GetComponent<IEnemy>().InitEnemy(which, GoldDropped + GoldMod, ExpDropped + ExpMod,
            GameManager.instance.Player.GetComponent<PlayerStats>().getEnemySlowMod(),
            entitiesAssets.deadEnemies[which], isBoss, LastDropInt, LastDropLuck, LastWeapon, enchant, this,
            targetGiverPf, ref currentGroup, DropsSkull);

        return new Tuple<Transform, Vector2>(enemy, thisPos);
    }


    private bool CheckIfEnemyAlive()
    {
        return EnemyAlive.Count >= 1;
    }


    private bool CheckIfAllDead()
    {
        // Iterates over a copy; an empty list returns true, which Update and SaveData treat as a
        // cleared floor.
        foreach (var enemy in new List<Transform>(EnemyAlive))
            if (!enemy.GetComponent<IEnemy>().isDead())
                return false;
        return true;
    }

    private void KillAllEnemies(bool byPlayer)
    {
        // Die may raise the died event, which removes entries from EnemyAlive, so the loop runs
        // over a copy and the list is cleared afterwards.
        foreach (var enemy in new List<Transform>(EnemyAlive)) enemy.GetComponent<IEnemy>().Die(byPlayer);
        EnemyAlive.Clear();
    }


    private void PauseAllEnemies()
    {
        // Pausing stops the countdown and hides it; _currentDungeonTimer keeps the shown value for
        // resuming.
        if (isTimer)
        {
            StopCoroutine(lastTimer);
            TimerUi.gameObject.SetActive(false);
        }

        foreach (var enemy in new List<Transform>(EnemyAlive)) enemy.GetComponent<IEnemy>().Pause();
    }

    private void ContinueAllEnemies()
    {
        if (isTimer)
        {
            // Resuming restarts from the shown value, so the second that was interrupted is
            // counted again in full.
            lastTimer = StartCoroutine(DungeonTimer(_currentDungeonTimer));
            TimerUi.gameObject.SetActive(true);
        }

        foreach (var enemy in new List<Transform>(EnemyAlive)) enemy.GetComponent<IEnemy>().Continue();
    }


    private IEnumerator DebugDelay()
    {
        yield return new WaitForSeconds(0.5f);
        // Reads EnemyAlive[0], so at least one enemy must be alive when the delay ends.
        Debug.Log("BOSS---Health: " + EnemyAlive[0].GetComponent<Enemy>().getStartingHealth().ToString() +
                  " Damage: " + EnemyAlive[0].GetComponent<Enemy>().getStartingDmg().ToString());
    }


    public void SetRandomDrops()
    {
        // Rolls 0 to 2 for the drop type and 0 to 100 inclusive for the drop luck.
        LastDropInt = Random.Range(0, 3);
        LastDropLuck = Random.Range(0, 101);
        // With no weapons unlocked in the shop, weapon 1 is used.
        if (shopKeeper.weaponUnlocked.Count == 0)
        {
            LastWeapon = 1;
            return;
        }

        LastWeapon = shopKeeper.weaponUnlocked[Random.Range(0, shopKeeper.weaponUnlocked.Count)];
    }


    public void SetRandomName()
    {
        // Both lists must be non-empty; an empty list gives index 0, and the text lookup below
        // then throws.
        LastName = Random.Range(0, namesList.Count);
        LastTitle = Random.Range(0, titlesList.Count);
        var gameObj = BossSlider.transform.GetChild(1);
        gameObj.GetChild(0).GetComponent<TextMeshProUGUI>().text = namesList[LastName];
        gameObj.GetChild(1).GetComponent<TextMeshProUGUI>().text = titlesList[LastTitle];
    }

    private void setOldName()
    {
        var gameObj = BossSlider.transform.GetChild(1);
        gameObj.GetChild(0).GetComponent<TextMeshProUGUI>().text = namesList[LastName];
        gameObj.GetChild(1).GetComponent<TextMeshProUGUI>().text = titlesList[LastTitle];
    }

    public void DebugLvLChange()
    {
        StopTimer();
        // Kills with byPlayer true and then levels up, bypassing the cleared-floor check in
        // Update.
        if (EnemyAlive != null) KillAllEnemies(true);
        DungeonLvLChange(true);
    }


    private void Update()
    {
        // In fast mode a cleared floor levels up at once, without waiting for the player. In
        // normal mode the change manager is told whether a boss floor was cleared, and `changing`
        // is cleared so this runs once per floor.
        if (EnemyAlive == null && changing || CheckIfAllDead() && changing)
        {
            if (!GameManager.instance.GetNormalMode())
            {
                GameManager.instance.destroyAllProjectiles();
                DungeonLvLChange(true);
                StopTimer();
                return;
            }

            changeDungeonLvlManager.CanChangeDungeon(isBoss);
            StopTimer();

            changing = false;
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        // Must be set before StandartStats runs below, which otherwise would overwrite the loaded
        // values.
        isLoaded = true;
        LastName = data.LastName;
        LastTitle = data.LastTitle;
        LastDropInt = data.LastDropInt;
        LastDropLuck = data.LastDropLuck;
        LastWeapon = data.LastWeapon;
        // A stored 0 means no world level was saved, so the one already set stays in use.
        if (data.CurrentWorldLevelInformation != 0)
            thisWorldLevel = new worldLevelInformation(data.CurrentWorldLevelInformation);
        DungeonLvL = data.DungeonLvL;
        GoldDropped = data.EnemyGoldDropped;
        ExpDropped = data.EnemyExpDropped;
        isBoss = data.isBoss;
        GoldMod = data.EnemyGoldMod;
        ExpMod = data.EnemyExpMod;
        highestDungeonReached = data.highestDungeonReached;
        hardMode = data.hardMode;

        _enemyStatsCalculator.LoadDataS(data);

        StandartStats();
        RefreshDungeonEnemies();

        // If the saved floor was already cleared, the loaded floor is skipped by leveling up at
        // once.
        if (data.KilledLastMob)
        {
            GameManager.instance.destroyAllProjectiles();
            DungeonLvLChange(true);
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // The flag is also true when no enemies exist, so a save made between floors loads into
        // the next level.
        if (EnemyAlive.Count == 0 || CheckIfAllDead())
            data.KilledLastMob = true;
        else
            data.KilledLastMob = false;
        data.hardMode = hardMode;
        data.LastName = LastName;
        data.LastTitle = LastTitle;
        data.CurrentWorldLevelInformation = thisWorldLevel.worldLeveLInt;
        data.LastDropInt = LastDropInt;
        data.LastDropLuck = LastDropLuck;
        data.LastWeapon = LastWeapon;
        data.DungeonLvL = DungeonLvL;
        data.EnemyGoldDropped = GoldDropped;
        data.EnemyExpDropped = ExpDropped;
        data.isBoss = isBoss;
        data.EnemyGoldMod = GoldMod;
        data.EnemyExpMod = ExpMod;
        data.highestDungeonReached = highestDungeonReached;
    }
}

/// <summary>
/// Trigger placed on rooms by EnemyManager; any collider tagged "Player" raises the shared static
/// OnEnter, whichever room it enters.
/// </summary>
internal class RoomEnter : MonoBehaviour
{
    public delegate void EnteredRoom();

    public static event EnteredRoom OnEnter;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player") OnEnter?.Invoke();
    }
}

/// <summary>
/// Enemy and enchant pools for one world level, with its group-size and enchant caps. The
/// constructor accepts 1 to 4 and throws for any other value.
/// </summary>
public class worldLevelInformation
{
    private enum Lvl
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }

    private Lvl worldLevel;
    private List<int> enemiesAvailable;
    private List<int> enchantsAvailable;
    private int maxGroupCount;
    private int maxEnchanted;
    public int worldLeveLInt;

    //wave logic
    public worldLevelInformation(int worldLevel)
    {
        worldLeveLInt = worldLevel;
        enemiesAvailable = new List<int>();
        enchantsAvailable = new List<int>();
        switch (worldLevel)
        {
            case 1:
                this.worldLevel = Lvl.One;
                maxGroupCount = 3;
                maxEnchanted = 1;
                break;
            case 2:
                this.worldLevel = Lvl.Two;
                maxGroupCount = 4;
                maxEnchanted = 1;
                break;
            case 3:
                this.worldLevel = Lvl.Three;
                maxGroupCount = 5;
                maxEnchanted = 2;
                break;
            case 4:
                this.worldLevel = Lvl.Four;
                maxGroupCount = 6;
                maxEnchanted = 3;
                break;
            default: throw new Exception("This world level does not exist!");
        }

        AddToLists(this.worldLevel);
    }

    /// <summary>
    /// Adds this level's entries first, then recurses into the level below, so each level's own
    /// entries sit at the front of the lists. Level Four ends with 14 enemies and 15 enchants.
    /// </summary>
    private void AddToLists(Lvl lvl)
    {
        switch (lvl)
        {
            case Lvl.One:
                enemiesAvailable.Add(0);
                enemiesAvailable.Add(3);
                enemiesAvailable.Add(4);
                enchantsAvailable.Add(9);
                enchantsAvailable.Add(5);
                enchantsAvailable.Add(6);
                break;
            case Lvl.Two:
                enemiesAvailable.Add(2);
                enemiesAvailable.Add(6);
                enemiesAvailable.Add(1);
                enemiesAvailable.Add(8);
                enchantsAvailable.Add(11);
                enchantsAvailable.Add(0);
                enchantsAvailable.Add(10);
                enchantsAvailable.Add(2);
                AddToLists(Lvl.One);
                break;
            case Lvl.Three:
                enemiesAvailable.Add(5);
                enemiesAvailable.Add(9);
                enemiesAvailable.Add(10);
                enemiesAvailable.Add(12);
                enchantsAvailable.Add(7);
                enchantsAvailable.Add(1);
                enchantsAvailable.Add(12);
                enchantsAvailable.Add(8);
                AddToLists(Lvl.Two);
                break;
            case Lvl.Four:
                enemiesAvailable.Add(11);
                enemiesAvailable.Add(7);
                enemiesAvailable.Add(13);
                enchantsAvailable.Add(3);
                enchantsAvailable.Add(4);
                enchantsAvailable.Add(13);
                enchantsAvailable.Add(14);
                AddToLists(Lvl.Three);
                break;
            default: return;
        }
    }

    /// <summary>
    /// Number of entries that lower levels added, which getARandomEnemy subtracts to reach this
    /// level's own enemies at the front of the list.
    /// </summary>
    private int getEnemiesCount()
    {
        switch (worldLevel)
        {
            case Lvl.One:
                return 0;
            case Lvl.Two:
                return 3;
            case Lvl.Three:
                return 7;
            case Lvl.Four:
                return 11;
            default: return 0;
        }
    }

    public int getMaxEchantedPerGroup()
    {
        return maxEnchanted;
    }

    public int getGroupCount()
    {
        // Upper bound exclusive, so the result is 1 to maxGroupCount; for level One that is 1 to
        // 3.
        return Random.Range(1, maxGroupCount + 1);
    }

    public int getARandomEnemy()
    {
        // Levels up to 10 always use enemy index 0.
        if (EnemyManager.Instance.getDungeonLvL() <= 10) return 0;
        var randomValue = Random.Range(0, 100);
        var whichInt = Random.Range(0, enemiesAvailable.Count);
        // On a roll of 50 or more, the pick is limited to this level's own enemies; for level
        // Three that is 11 - 7 = 4 entries, the ones Three added. Otherwise any entry in the pool
        // can be picked.
        if (randomValue >= 50)
            return enemiesAvailable[Random.Range(0, enemiesAvailable.Count - getEnemiesCount())];
        return enemiesAvailable[whichInt];
    }

    public int getARandomEnchant()
    {
        // -1 means no enchant. Above level 10 an enchant is given on a roll of 80 to 99 (20 in
        // 100), picked from the whole pool.
        if (EnemyManager.Instance.getDungeonLvL() <= 10) return -1;
        var rng = Random.Range(0, 100);
        if (rng >= 80)
            return enchantsAvailable[Random.Range(0, enchantsAvailable.Count)];
        return -1;
    }
}
