/*
 * Runs a seven-group enemy dungeon. StartDungeon spawns every group at its spawn point, the static
 * enemy-death event removes each dead enemy from its group, and clearing group i opens Doors[i].
 * After six clears a wall button becomes usable, and pressing E near it opens door 6. The boss's
 * death then reports success to WorldDungeonManager. ResetDungeon restores the doors, the counters
 * and empty group lists between runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstWorldDungeon : MonoBehaviour, IWorldDungeon
{

    /// <summary>
    /// Enemy prefab indices, read in order across all groups; the last entry is the boss.
    /// </summary>
    private List<int> EnemiesToSpawn = new List<int>();
    /// <summary>
    /// One enchant per group, given only to that group's first enemy; the boss group has none.
    /// </summary>
    private List<int> EnchantsOfEnemies = new List<int>();
    /// <summary>
    /// Enemy count per group; the seven counts sum to 26, matching EnemiesToSpawn.
    /// </summary>
    private List<int> individualGroupsCount = new List<int>();

    [SerializeField]
    private List<Transform> PositioningsToSpawn = new List<Transform>();

    /// <summary>
    /// Living enemies per group, indexed like Doors and PositioningsToSpawn; an empty list means
    /// that group is cleared.
    /// </summary>
    private List<List<Enemy>> AllEnemiesAndBosses = new List<List<Enemy>>();

    [SerializeField]
    private List<Transform> Doors =new List<Transform>();

    private int id= 0;
    private int groupsToSpawn;
    private int groupsKilled;
    private const int WhichLvL = 100;

    [SerializeField]
    private Transform EforbuttonOnWall;
    /// <summary>
    /// True only between the sixth group clear and the E press; it gates both the prompt and the
    /// key check.
    /// </summary>
    private bool canGoToPressE = false;
    private bool isHere;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!canGoToPressE) { return; }
        if (other.tag == "Player")
        {
            EforbuttonOnWall.gameObject.SetActive(true);
            isHere = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            EforbuttonOnWall.gameObject.SetActive(false);
            isHere = false;
        }
    }

    private void Update()
    {
        if (!canGoToPressE) { return; }
        if (Input.GetKeyDown(KeyCode.E) && isHere)
        {
            TextFeedback.Instance.InitFeedback(0, "You've heard a clicking noise, probably a door...", GameManager.instance.Player.gameObject, false, false, Color.blue);
            canGoToPressE = false;
            EforbuttonOnWall.gameObject.SetActive(false);
            OpenDoor(6);
        }
    }
    public void ResetDungeon()
    {
        isHere = false;
        canGoToPressE = false;
        foreach(Transform door in Doors)
        {
            door.gameObject.SetActive(true);
        }
        AllEnemiesAndBosses.Clear();
        groupsKilled = 0;
        for (int i = 0; i < groupsToSpawn; i++)
        {
            AllEnemiesAndBosses.Add(new List<Enemy>());
        }

    }
    void Awake()
    {
        // The event is static, so deaths of enemies from anywhere reach checkDiedEnemy; the group
        // lookup there ignores enemies not in this dungeon.
        Enemy.enemyDiedWD += checkDiedEnemy;


        // Must be set before ResetDungeon, which creates one empty list per group; without those
        // lists, SpawnEnemy's AllEnemiesAndBosses[group] would be out of range.
        groupsToSpawn = 7;
        ResetDungeon();


        individualGroupsCount.Add(4);
        EnchantsOfEnemies.Add(5);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(1);

        individualGroupsCount.Add(2);
        EnchantsOfEnemies.Add(11);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(3);


        individualGroupsCount.Add(5);
        EnchantsOfEnemies.Add(0);
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(1);

        individualGroupsCount.Add(4);
        EnchantsOfEnemies.Add(0);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(4);



        individualGroupsCount.Add(5);
        EnchantsOfEnemies.Add(5);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(6);



        individualGroupsCount.Add(5);
        EnchantsOfEnemies.Add(9);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(4);


        // The seventh group is the lone boss and has no enchant entry.
        individualGroupsCount.Add(1);
        EnemiesToSpawn.Add(8);

    }

    private void SpawnEnemy(int whichEnemy, int whichEnchant, bool isBoss, Vector3 spawnpos, int group, List<Enemy> enemiesInThisGroupList)
    {
        Transform newEnemy = null;
        EnemyManager enemyManager = EnemyManager.Instance;
        newEnemy = Instantiate(enemyManager.EnemyPfList[whichEnemy], WorldDungeonManager.instance.EnemiesSpawnContainer);
        enemiesInThisGroupList.Add(newEnemy.GetComponent<Enemy>());
        newEnemy.GetComponent<Enemy>().InitCustomEnemy(whichEnemy, 1, 1, GameManager.instance.Player.GetComponent<PlayerStats>().getEnemySlowMod(), EntitiesAssets.instance.deadEnemies[whichEnemy], isBoss, -1, -1, -1, whichEnchant, enemyManager, enemyManager.targetGiverPf, WhichLvL, false, true, ref enemiesInThisGroupList);

        // Warp places the agent at a point GetNavMesh picks from the group's spawn position and
        // 0.3f.
        newEnemy.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(GetNavMesh.instance().getRandomNavMesh(spawnpos, 0.3f));
        AllEnemiesAndBosses[group].Add(newEnemy.GetComponent<Enemy>());

    }


    public void StartDungeon()
    {

        AnimationUi.Instance.InitUiPopUp("World Dungeon", "(EASY)");

        // Resetting first makes sure the group lists exist and are empty before spawning.
        ResetDungeon();
        int enemyIndex = 0;

        List<Enemy> enemiesInThisGroupList = new List<Enemy>();
        for (int i = 0; i < individualGroupsCount.Count; i++)
        {
            for (int y = 0; y < individualGroupsCount[i]; y++)
            {
                // When the index reaches the final entry (25), that enemy spawns as the boss with
                // no enchant and spawning stops. Groups 0–5 use indices 0–24, so group 6 at y = 0
                // takes this branch, and EnchantsOfEnemies[6] is never read.
                if (enemyIndex == EnemiesToSpawn.Count - 1)
                {
                    SpawnEnemy(EnemiesToSpawn[enemyIndex], -1, true, PositioningsToSpawn[i].position, i, enemiesInThisGroupList);
                    return;
                }

                // Example: group 1 spawns enemy 8 with enchant 11, then enemy 3 with enchant -1.
                if (y == 0)
                {
                    
                    SpawnEnemy(EnemiesToSpawn[enemyIndex], EnchantsOfEnemies[i], false, PositioningsToSpawn[i].position, i, enemiesInThisGroupList);
                    enemyIndex++;
                }
                else
                {
                    SpawnEnemy(EnemiesToSpawn[enemyIndex], -1, false, PositioningsToSpawn[i].position, i, enemiesInThisGroupList);
                    enemyIndex++;
                }

            }

           // Each group gets a fresh list, because the previous one was passed to that group's
           // enemies.
           enemiesInThisGroupList = new List<Enemy>();
        }       
    }
    void checkDiedEnemy(Enemy diedEnemy, bool isBoss) 
    {
        // A boss death ends the dungeon only once six groups are cleared (groupsKilled 6 =
        // groupsToSpawn - 1).
        if (isBoss && groupsKilled == (groupsToSpawn-1))
        {
            OnSuceed();
            return;
        }
        int groupIndex = 0;
        foreach(List<Enemy> group in AllEnemiesAndBosses)
        {
            // Cleared groups are skipped but still counted, so groupIndex stays equal to the list
            // position and the door index.
            if(group.Count == 0)
            {
                groupIndex++;
                continue;
            }

            if (group.Contains(diedEnemy))
            {                
                group.Remove(diedEnemy);
                if (group.Count == 0)
                {
                   
                    OpenDoor(groupIndex);
                    groupsKilled++;
                    // Six clears means groups 0–5 are done, which enables the E button that opens
                    // door 6.
                    if(groupsKilled == 6)
                    {
                        canGoToPressE = true;
                    }
                   
                }
                return;

            }
            groupIndex++;

        }
    }

    /// <summary>
    /// Hides the door and asks WorldDungeonManager to update the nav mesh for this dungeon's id, 0.
    /// </summary>
    void OpenDoor(int which)
    {
        Doors[which].gameObject.SetActive(false);
        WorldDungeonManager.instance.UpdateWorldDungeonNavMesh(id);
    }
    /// <summary>
    /// Calls Die(false) on every enemy still held; entries for destroyed objects compare equal to
    /// null and are skipped.
    /// </summary>
    public void clearEnemies()
    {
        foreach (List<Enemy> group in AllEnemiesAndBosses)
        {
            foreach (Enemy enemy in group)
            {
                if (enemy != null)
                {
                    enemy.Die(false);
                }
            }
        }
    }

    void OnSuceed()
    {
        WorldDungeonManager.instance.EndDungeon(true, id);
    }
}
