/*
 * Runs the world dungeons and skull-key progress. Awake gathers the first three children as
 * dungeons and subscribes to the death, key-drop and dungeon-entry events. StartDungeon records
 * the active index and places the player. EndDungeon, reached on success or through
 * OnLooseFromDeath, clears enemies, grants rewards and world level, opens barriers and saves.
 * Finished flags, dropped keys and the key threshold pass through LoadData and SaveData. ResetThis
 * clears them and announces each dropped key through onReset.
 */
using System;
using System.Collections.Generic;
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.AI;

public class WorldDungeonManager : MonoBehaviour, ILoadSave, IResetable 
{
    public delegate void ResettedToOpenAll(int id);
    public static event ResettedToOpenAll onReset;
    
    /// <summary>
    /// One flag per key index. KeyDropped sets the entry reported by an enemy, and LoadData counts
    /// the true entries to rebuild keysDroppedInt.
    /// </summary>
    public bool[] KeysDropped = new bool[4];
    /// <summary>
    /// Step added to NextSkullKeyDrop by ResetSkullKeyDropped, so from 0 the threshold goes to 50,
    /// then 100.
    /// </summary>
    public const int MaxDungeonToGetNextKey = 50;

    private int keysDroppedInt;

    /// <summary>
    /// Marks dungeons completed since the last ResetThis. EndDungeon uses it to give full rewards
    /// only on the first success, and StartDungeon uses it to nudge the player on re-entry.
    /// </summary>
    private bool[] dungeonsFinishedThisReset = new bool[4];

    /// <summary>
    /// Barriers opened by finishing dungeons 0 and 1. Only those two indices are saved and
    /// restored.
    /// </summary>
    [SerializeField] private Transform[] BlockingOpenWorldObjects = new Transform[4];

    [SerializeField] public Transform EnemiesSpawnContainer;

    [SerializeField]
    private List<NavMeshSurface> WorldDungeonNavMesh = new List<NavMeshSurface>();

    [SerializeField] public List<Transform> AfterPortPositionLoose = new List<Transform>();

    private List<IWorldDungeon> dungeons = new List<IWorldDungeon>();

    /// <summary>
    /// Set to -1 whenever no dungeon is running. StartDungeon sets it and EndDungeon puts it back.
    /// </summary>
    private int activeDungeon = -1;

    private Transform _player;

    public bool maxSkullKeys;

    public int NextSkullKeyDrop;
    public bool droppedASkullKey;


    public Transform afterPortPositionWin;

    public static WorldDungeonManager instance { get; private set; }

    /// <summary>
    /// The list follows child order, so a dungeon's id is its child index. The static instance is
    /// assigned here, so other scripts can reach it from their Start onwards.
    /// </summary>
    private void Awake()
    {
        dungeons.Add(transform.GetChild(0).GetComponent<IWorldDungeon>());
        dungeons.Add(transform.GetChild(1).GetComponent<IWorldDungeon>());
        dungeons.Add(transform.GetChild(2).GetComponent<IWorldDungeon>());
        HealthBar.OnDeath += OnLooseFromDeath;
        Enemy.droppedSkullKey += KeyDropped;
        WorldDungeonEnter.enteredDungeon += StartDungeon;
        instance = this;
    }

    private void Start()
    {
        _player = GameManager.instance.Player;
    }

    /// <summary>
    /// Raises the key threshold by MaxDungeonToGetNextKey and clears the dropped flag, so another
    /// key can drop at the next threshold.
    /// </summary>
    public void ResetSkullKeyDropped()
    {
        instance.NextSkullKeyDrop += MaxDungeonToGetNextKey;
        instance.droppedASkullKey = false;
    }

    /// <summary>
    /// Once four keys are counted, every later drop returns at the first check. Example: with three
    /// counted, a drop raises the count to 4, sets maxSkullKeys and marks KeysDropped[whichKey].
    /// </summary>
    private void KeyDropped(int whichKey)
    {
        
        if (maxSkullKeys)
        {
            return;
        }

        droppedASkullKey = true;
        
        keysDroppedInt++;
        if (keysDroppedInt == 4)
        {
            maxSkullKeys = true;
        }
        if (keysDroppedInt >= 5)
        {
            return;
        }
        KeysDropped[whichKey] = true;
    }

    public int getCurrentKey()
    {
        return keysDroppedInt;
    }

    /// <summary>
    /// Takes key, finished and threshold state from the save. It then derives the key count from
    /// the true flags, hides whichever of barriers 0 and 1 are recorded as opened, and sets
    /// maxSkullKeys when four keys are flagged.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        KeysDropped = data.SkullKeysDropped;
        dungeonsFinishedThisReset = data.dungeonsFinishedThisReset;
        NextSkullKeyDrop = data.NextSkullDroppedAt;
        droppedASkullKey = data.droppedSkullKey;
        foreach (var key in KeysDropped)
        {
            if (key)
            {
                keysDroppedInt++;
            }
        }

        for (int i = 0; i < 2; i++)
        {
            if (data.WorldBlockedOpened[i])
            {
                BlockingOpenWorldObjects[i].gameObject.SetActive(false);
            }
        }

        if (keysDroppedInt == 4)
        {
            maxSkullKeys = true;
        }
    }

    /// <summary>
    /// Writes true for each of barriers 0 and 1 that is inactive. An active barrier leaves its
    /// saved entry as it was.
    /// </summary>
    public void SaveData(ref DataToLoadSave data)
    {
        for (int i = 0; i < 2; i++)
        {
            if (!BlockingOpenWorldObjects[i].gameObject.activeSelf)
            {
                data.WorldBlockedOpened[i] =true;
            }
        }

        data.droppedSkullKey = droppedASkullKey;

        data.dungeonsFinishedThisReset = dungeonsFinishedThisReset;
        data.NextSkullDroppedAt = NextSkullKeyDrop;
        data.SkullKeysDropped = KeysDropped;
    }

    /// <summary>
    /// Rebuilds the nav mesh of surface id at runtime, with editor logs suppressed.
    /// </summary>
    public void UpdateWorldDungeonNavMesh(int id)
    {
        
        WorldDungeonNavMesh[id].hideEditorLogs = true;
        WorldDungeonNavMesh[id].BuildNavMesh();
    }

    /// <summary>
    /// Options are locked and whichDeath is set to 2 before the dungeon starts. The player is moved
    /// to the entry transform last.
    /// </summary>
    public void StartDungeon(int whichDungeon, Transform position)
    {
        activeDungeon = whichDungeon;

        GameManager gameManager = GameManager.instance;

        gameManager.LockOptions(true);
        gameManager.whichDeath = 2;
        // On re-entering a dungeon already finished this reset, the player is auto-moved downward
        // for 0.2 seconds.
        if (dungeonsFinishedThisReset[whichDungeon])
        {
            _player.GetComponent<PlayerMovement>().autoMove(0.2f, Vector2.down);
        }
        
        // For ids 0 to 2 this is the same object as dungeons[whichDungeon], since Awake filled the
        // list from those children.
        transform.GetChild(whichDungeon).GetComponent<IWorldDungeon>().StartDungeon();

        _player.position = position.position;
    }

    /// <summary>
    /// Acts only on death events carrying 2, the value StartDungeon writes to whichDeath, and ends
    /// the active dungeon as a loss. A 2 arriving with no active dungeon throws.
    /// </summary>
    public void OnLooseFromDeath(int whichDungeon)
    {
        if (whichDungeon != 2)
        {
            return;
        }

        if (activeDungeon == -1)
        {
            throw new Exception("Something went wrong with ending the dungeon its not initiated at the start of the dungeon");
        }

        EndDungeon(false, activeDungeon);
    }

    /// <summary>
    /// Resets activeDungeon first, then clears that dungeon's enemies and unlocks options before
    /// handling the outcome. Every path ends with a save.
    /// </summary>
    public void EndDungeon(bool success, int id)
    {
        activeDungeon = -1;
        
        dungeons[id].clearEnemies();

        GameManager.instance.LockOptions(false);
        if (success)
        {
            
            // A first success this reset shows the full message, makes id + 1 SpawnChestLoot(12,
            // …) calls near afterPortPositionWin and sets world level id + 2. For example, id 1
            // spawns two chests and sets level 3.
            if (!dungeonsFinishedThisReset[id])
            {
                switch (id)
                {
                    case 0: 
                        AnimationUi.Instance.InitUiWithoutUnlocked("Completed First World Dungeon!", "You have successfully completed the first world dungeon, you have increased your world level by 1 resulting in stronger enemies and more enchantments and earned a reward!", ItemAssets.Instance.SkullKey);
                        LootManager.instance.SpawnChestLoot(12, GetNavMesh.instance().getOuterCircleNavMesh(afterPortPositionWin.position, 0.2f));
                        EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(2);
                        break;
                    case 1:
                        AnimationUi.Instance.InitUiWithoutUnlocked("Completed Second World Dungeon!", "You have successfully completed the second world dungeon, you have increased your world level by 1 resulting in stronger enemies and more enchantments and earned a reward!", ItemAssets.Instance.SkullKey);
                        LootManager.instance.SpawnChestLoot(12, GetNavMesh.instance().getOuterCircleNavMesh(afterPortPositionWin.position, 0.2f));
                        LootManager.instance.SpawnChestLoot(12, GetNavMesh.instance().getOuterCircleNavMesh(afterPortPositionWin.position, 0.2f));
                        EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(3);
                        break;
                    case 2: 
                        AnimationUi.Instance.InitUiWithoutUnlocked("Completed Third World Dungeon!", "You have successfully completed the third world dungeon, you have increased your world level by 1 resulting in stronger enemies and more enchantments and earned a reward!", ItemAssets.Instance.SkullKey); 
                        LootManager.instance.SpawnChestLoot(12, GetNavMesh.instance().getOuterCircleNavMesh(afterPortPositionWin.position, 0.2f));
                        LootManager.instance.SpawnChestLoot(12, GetNavMesh.instance().getOuterCircleNavMesh(afterPortPositionWin.position, 0.2f));
                        LootManager.instance.SpawnChestLoot(12, GetNavMesh.instance().getOuterCircleNavMesh(afterPortPositionWin.position, 0.2f));
                        EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(4);
                        break;
                }
            }
            else
            {
                // A repeat success only shows the short message and sets the same world level,
                // with no loot.
                switch (id)
                {
                    case 0: 
                        AnimationUi.Instance.InitUiWithoutUnlocked("Completed First World Dungeon!", "Changed to World Level 1!", ItemAssets.Instance.SkullKey);
                        EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(2);
                        break;
                    case 1:
                        AnimationUi.Instance.InitUiWithoutUnlocked("Completed Second World Dungeon!", "Changed to World Level 2!", ItemAssets.Instance.SkullKey);
                        EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(3);
                        break;
                    case 2: 
                        AnimationUi.Instance.InitUiWithoutUnlocked("Completed Third World Dungeon!", "Changed to World Level 3!", ItemAssets.Instance.SkullKey); 
                        EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(4);
                        break;
                }
            }
            
            // Only dungeons 0 and 1 have a barrier to open. The finished flag is set afterwards,
            // so full rewards are not given again until ResetThis.
            if (id != 2)
            {
                BlockingOpenWorldObjects[id].gameObject.SetActive(false);
            }
            dungeonsFinishedThisReset[id] = true;
            GameManager.instance.Player.position = afterPortPositionWin.position;
        }
        else
        {
            // A loss sends the player to that dungeon's lose position and leaves the world level
            // unchanged.
            GameManager.instance.Player.position = AfterPortPositionLoose[id].position;
        }
        
        SaveLoadManager.Instance.SaveGame();
    }
    
    /// <summary>
    /// Clears the finished flags, key count, threshold and dropped flag, raising onReset for each
    /// index whose key has dropped. KeysDropped itself stays set.
    /// </summary>
    public void ResetThis()
    {
        for (int i = 0; i < dungeonsFinishedThisReset.Length; i++)
        {
            if (KeysDropped[i])
            {
                onReset?.Invoke(i);
            }
            dungeonsFinishedThisReset[i] = false; 
        }
        NextSkullKeyDrop = 0;
        keysDroppedInt = 0;
        droppedASkullKey = false;
    }
    
    public void StandartStats()
    {
    }
}
