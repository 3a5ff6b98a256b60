using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

/// <summary>
/// Runs a world dungeon of 52 enemy groups with randomly rolled enchants. Five doors open at fixed
/// counts of cleared groups. A boss dying once all other groups are cleared ends the run.
/// </summary>
public class ThirdWorldDungeon : MonoBehaviour, IWorldDungeon
{
    /// <summary>
    /// Identifies this dungeon to WorldDungeonManager in EndDungeon and UpdateWorldDungeonNavMesh.
    /// </summary>
    private int id = 2;

    #region World Dungeon Lists
    //Enemies and bosses to spawn
    private List<int> EnemiesToSpawn = new List<int>();

    //Enchants for the enemies
    //The first one is for the first group, and the second one is for the second, etc.
    //If you do not want to change the enchant remove the number and do not add it, and change the only int in individualGroupsCount[] list to 1
    private List<int> EnchantsOfEnemies = new List<int>();

    //The ammount  of enemies to spawn in individual groups
    //There is another list with groups of the same enemy to spawn. That list can contain the enemies to spawn as much as you want
    private List<int> individualGroupsCount = new List<int>();

    //The transform (positions and rotations) where enemies and bosses are spawned
    [SerializeField]
    private List<Transform> PositioningsToSpawn = new List<Transform>();

    //The enemies and bosses that are spawned
    private List<List<Enemy>> AllEnemiesAndBosses = new List<List<Enemy>>();
    #endregion

    #region Doors
    //The doors that open when that part of the dungeon is beaten
    [SerializeField]
    private List<DungeonPort> Doors = new List<DungeonPort>();
    #endregion

    /// <summary>
    /// Must equal the number of groups added in Awake, 52 here. ResetDungeon builds one tracking
    /// list per group, and the door thresholds and success check count against this value.
    /// </summary>
    private int groupsToSpawn;  //how many groups to spawn on the whole dungeon
    private int groupsKilled;   //how many groups were killed

    //What level enemies max are (they spawn automatically to be lower level or evenly leveled to the player) 
    //If you like some enemy to be higher level increase the whichLvl in thet enemies instantiation in script EnemyPf
    private const int WhichLvL = 350;

    #region Awake and Reset functions
    /// <summary>
    /// Resets each DungeonPort with changePort(true), drops the tracked enemies and rebuilds
    /// groupsToSpawn empty lists. Enemies already in the scene are left for clearEnemies.
    /// </summary>
    public void ResetDungeon()
    {
        foreach (DungeonPort door in Doors)
            door.changePort(true);
        AllEnemiesAndBosses.Clear();
        groupsKilled = 0;

        for (int i = 0; i < groupsToSpawn; i++)
            AllEnemiesAndBosses.Add(new List<Enemy>());
    }
    private void Awake()
    {
        // The event is static, so this handler receives every death raised through it, including
        // enemies of other dungeons.
        Enemy.enemyDiedWD += checkDiedEnemy;
        // Set before ResetDungeon. At 0 no group lists are created, and AllEnemiesAndBosses[group]
        // in SpawnEnemy would throw.
        groupsToSpawn = 52;
        ResetDungeon();




        // Each block is one group, in spawn order: its size, then an enchant only when the size is
        // above 1, then one enemy index per member. Group i spawns at PositioningsToSpawn[i], so
        // that list needs 52 entries. 39 groups take an enchant and 13 single bosses do not. A
        // missing or extra entry shifts every later group.
        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        // The int overload of Random.Range excludes the max, so this rolls 0 to 14. Rolls happen
        // once in Awake, so every run of this component reuses the same enchants.
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(3);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(13);

        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(2);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(10);

        individualGroupsCount.Add(6);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(9);
        EnemiesToSpawn.Add(9);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(10);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(11);
        EnemiesToSpawn.Add(12);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(6);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(10);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(9);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(11);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(3);

        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(9);

        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(7);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(5);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(10);

        individualGroupsCount.Add(5);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(11);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(5);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(0);

        individualGroupsCount.Add(5);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(6);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(12);

        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(7);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(11);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(8);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(13);

        // Size 1 marks a boss group. It adds no enchant entry, and its member spawns with isBoss
        // set and enchant -1.
        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(12);
        EnemiesToSpawn.Add(11);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(5);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(8);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(2);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(8);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(2);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(2);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(13);

        individualGroupsCount.Add(3);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(11);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(2);
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(4);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(12);
        EnemiesToSpawn.Add(9);
        EnemiesToSpawn.Add(9);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(1);

        individualGroupsCount.Add(7);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(9);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(6);

        individualGroupsCount.Add(6);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(0);
        EnemiesToSpawn.Add(3);

        individualGroupsCount.Add(5);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(13);
        EnemiesToSpawn.Add(12);
        EnemiesToSpawn.Add(10);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(7);

        individualGroupsCount.Add(5);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(9);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(4);
        EnemiesToSpawn.Add(3);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(5);
        EnemiesToSpawn.Add(1);
        EnemiesToSpawn.Add(8);
        EnemiesToSpawn.Add(9);

        individualGroupsCount.Add(4);//number of 1 enemies and 1 boss (boss take 1)
        EnchantsOfEnemies.Add(Random.Range(0, 15));//Enemy
        EnemiesToSpawn.Add(3);
        EnemiesToSpawn.Add(7);
        EnemiesToSpawn.Add(6);
        EnemiesToSpawn.Add(2);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(9);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(10);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(10);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(11);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(12);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(13);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(7);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(13);

        individualGroupsCount.Add(1);//number of 1 enemies and 1 boss (boss take 1)
        EnemiesToSpawn.Add(13);
    }
    #endregion


    #region Spawn Enemies
    private void SpawnEnemy(int whichEnemy, int whichEnchant, bool isBoss, Vector3 spawnpos, int group, List<Enemy> enemiesInThisGroupList)
    {
        Transform spawned = null;
        EnemyManager enemyMan = EnemyManager.Instance;
        // whichEnemy indexes both EnemyPfList and deadEnemies, so it must be valid in both.
        spawned = Instantiate(enemyMan.EnemyPfList[whichEnemy], WorldDungeonManager.instance.EnemiesSpawnContainer);
        // Every member of a group is added to this same list object. Each InitCustomEnemy call in
        // the group therefore receives a list that ends up holding all of its members.
        enemiesInThisGroupList.Add(spawned.GetComponent<Enemy>());

            // ref only reaches this method's parameter. A reassignment inside InitCustomEnemy does
            // not change the list StartDungeon keeps filling.
            spawned.GetComponent<Enemy>().InitCustomEnemy(whichEnemy, (1), (1), GameManager.instance.Player.GetComponent<PlayerStats>().getEnemySlowMod(), EntitiesAssets.instance.deadEnemies[whichEnemy],
                isBoss, -1, -1, -1, whichEnchant, enemyMan, enemyMan.targetGiverPf, WhichLvL, false, true, ref enemiesInThisGroupList);
        // Warp sets the agent's position directly instead of pathing to it.
        spawned.GetComponent<NavMeshAgent>().Warp(GetNavMesh.instance().getRandomNavMesh(spawnpos,0.3f));

        // This separate per-group list is what checkDiedEnemy counts down. It is not the list
        // handed to the enemy.
        AllEnemiesAndBosses[group].Add(spawned.GetComponent<Enemy>());
    }
    #endregion


    /// <summary>
    /// EnemiesIndex walks EnemiesToSpawn across all groups, and enchantIndex advances once per
    /// multi-member group. Example: group 0 (size 3) uses entries 0-2 and enchant roll 0, and group
    /// 1 (size 4) uses entries 3-6 and roll 1. The first 24 groups fill entries 0-107, so the
    /// size-1 group 24 takes entry 108 as a boss. That group does not advance enchantIndex, so
    /// group 25 uses roll 24.
    /// </summary>
    public void StartDungeon()
    {
        AnimationUi.Instance.InitUiPopUp("World Dungeon", "(HARDCORE)");

        // Called again so that a repeated run starts with ports reset, the kill count at zero and
        // empty group lists.
        ResetDungeon();

        int EnemiesIndex = 0;
        List<Enemy> enemiesInThisGroupList = new List<Enemy>();
        int enchantIndex = 0;
        for (int i = 0; i < individualGroupsCount.Count; i++)
        {
            for (int j = 0; j < individualGroupsCount[i]; j++)
            {
                if (individualGroupsCount[i] == 1)
                {
                    SpawnEnemy(EnemiesToSpawn[EnemiesIndex], -1, true, PositioningsToSpawn[i].position, i, enemiesInThisGroupList);
                    EnemiesIndex++;
                }
                else
                {
                    // Only the first member of a multi-member group gets the group's enchant; the
                    // rest spawn with -1.
                    if (j == 0)
                    {
                        int enchant = EnchantsOfEnemies[enchantIndex];
                        // The remap happens at spawn time and the stored roll keeps its 13. An
                        // enchant of 13 is never spawned, and 4 comes up for 2 of the 15 possible
                        // rolls.
                        if (EnchantsOfEnemies[enchantIndex] == 13)  //enchant 13 is used as 4 here
                            enchant = 4;

                        SpawnEnemy(EnemiesToSpawn[EnemiesIndex], enchant, false, PositioningsToSpawn[i].position, i, enemiesInThisGroupList);
                        enchantIndex++;
                        EnemiesIndex++;
                    }
                    else
                    {
                        SpawnEnemy(EnemiesToSpawn[EnemiesIndex], -1, false, PositioningsToSpawn[i].position, i, enemiesInThisGroupList);
                        EnemiesIndex++;
                    }
                }
            }
            // A fresh list per group keeps members of different groups out of each other's list.
            enemiesInThisGroupList = new List<Enemy>();
        }
    }

    private void checkDiedEnemy(Enemy diedEnemy, bool isBoss)
    {
        // This check runs before the lookup, so the final boss is never removed from its list and
        // its group is never counted.
        if (isBoss && groupsKilled == groupsToSpawn - 1)
        {
            OnSuceed();
            return;
        }

        int index = 0;

        // An enemy that belongs to no group here matches no list and is ignored.
        foreach (List<Enemy> list in AllEnemiesAndBosses)
        {
            if (list.Count == 0)
            {
                index++;
                continue;
            }
            else
            {
                if (list.Contains(diedEnemy))
                {
                    list.Remove(diedEnemy);


                    if (list.Count == 0)
                    {
                        groupsKilled++;
                        // groupsKilled rises by one per cleared group, so each case fires at most
                        // once per run. Doors 0 to 4 open at 8, 17, 25, 32 and 45 cleared groups,
                        // in whatever order the groups fall, so Doors needs at least five entries.
                        switch (groupsKilled)
                        {
                            case 8:
                                OpenDoor(0);
                                break;
                            case 17:
                                OpenDoor(1);
                                break;
                            case 25:
                                OpenDoor(2);
                                break;
                            case 32:
                                OpenDoor(3);
                                break;
                            case 45:
                                OpenDoor(4);
                                break;
                        }
                    }
                    return;
                }
                else
                {
                    index++;
                }
            }
        }
    }

    private void OpenDoor(int which)
    {
        Doors[which].changePort(false);
        // Runs after the port change, so the nav mesh update sees the new state.
        WorldDungeonManager.instance.UpdateWorldDungeonNavMesh(id);
    }

    public void clearEnemies()
    {
        foreach (List<Enemy> groupList in AllEnemiesAndBosses)
        {
            foreach (Enemy enemy in groupList)
            {
                // For destroyed objects Unity's == null is also true, so enemies already destroyed
                // are skipped.
                if (enemy != null) //prevent NRE when you kill the enemy on your own
                    enemy.Die(false);
            }
        }
    }

    private void OnSuceed()
    {
        WorldDungeonManager.instance.EndDungeon(true, id);
    }
}
