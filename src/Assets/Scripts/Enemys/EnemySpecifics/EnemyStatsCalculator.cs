/*
 * Keeps two running modifiers, DmgMod and HealthMod, that grow as dungeon levels are reached, and
 * turns them into enemy stats. Awake hooks CalculateHpAndDmg to Enemy.onCalculate, so each
 * broadcast adds level-dependent amounts to both modifiers. GetEnemyStats then adds the dungeon
 * level and, for bosses, a per-index boost, and returns (damage, health). Simulate replays levels
 * from fresh modifiers to preview stats and restores the live values afterwards. The modifiers are
 * written by SaveData, restored by LoadDataS and set back to 1 by ResetThis.
 */
using System;
using UnityEngine;

public class EnemyStatsCalculator : MonoBehaviour, ILoadSave, IResetable
{
    /// <summary>
    /// Number of dungeon levels Simulate replays; simulated stats also use it in place of the live
    /// dungeon level.
    /// </summary>
    [SerializeField] public int simulateCount;
    [SerializeField] int simulateWhichEnemy;
    int DmgMod;
    int HealthMod;

    private void Awake()
    {
        Enemy.onCalculate += CalculateHpAndDmg;

        HealthMod = 1;
        DmgMod = 1;
    }

    public Tuple<int,int> Simulate(bool debug) 
    {
        // The live modifiers are saved and the working ones set to 1, so the preview starts like a
        // new game and leaves real progression untouched once restored below.
        int savedDmgMod = DmgMod;
        int savedHealthMod = HealthMod;

        DmgMod = 1;
        HealthMod = 1;

        // Only every tenth level above zero is replayed. With simulateCount 25, levels 10 and 20
        // run, each adding 50 health and 4 damage, which gives HealthMod 101 and DmgMod 9, so the
        // result is 34 damage and 126 health.
        for (int i = 0; i < simulateCount; i++)
        {
            if (i % 10 == 0 && i != 0)
            {
                CalculateHpAndDmg(i);
            }
        }
        //In this case it doesnt matter which enemy is picked, all take dmg and health from same source!
        Tuple<int, int> result = GetEnemyStats(simulateWhichEnemy, false, true);

        if (debug)
        {
            // A count that is a multiple of ten logs boss stats for simulateWhichEnemy instead of
            // the regular result.
            if (simulateCount % 10 != 0)
            {
                Debug.Log("Simulated " + simulateCount + " Dungeon Lvls:" + "\nEnemy damage: " + result.Item1 + ", Enemy health: " + result.Item2);
            }
            else
            {
                Debug.Log("Boss enemy damage: " + GetEnemyStats(simulateWhichEnemy, true, true).Item1 + ", Boss enemy health: " + GetEnemyStats(simulateWhichEnemy, true, true).Item2);
            }
        }

        DmgMod = savedDmgMod;
        HealthMod = savedHealthMod;

        return result;
    }


    /// <summary>
    /// Every matching divisor adds its amounts, so the bonuses stack. Level 10 adds 30+20 health
    /// and 2+2 damage, while level 1000 matches all five checks and adds 24750 health and 3824
    /// damage in total.
    /// </summary>
    public void CalculateHpAndDmg(int DungeonLvL)
    {
        if (DungeonLvL % 1000 == 0)
        {
            HealthMod += 12400;
            DmgMod += 2300;
        }
        if (DungeonLvL % 500 == 0)
        {
            HealthMod += 8000;
            DmgMod += 1200;
        }
        if (DungeonLvL % 200 == 0)
        {
            HealthMod += 4000;
            DmgMod += 300;
        }
        if (DungeonLvL % 100 == 0)
        {
            HealthMod += 300;
            DmgMod += 20;

        }
        if (DungeonLvL % 10 == 0)
        {
            HealthMod += 30;
            DmgMod += 2;
        }

        DmgMod += 2;
        HealthMod += 20;
    }

    //returns damage and health as a tuple
    public Tuple<int, int> GetEnemyStats(int whichEnemy, bool isBoss = false, bool isSimulation = false)
    {
        int DungeonLvL = EnemyManager.Instance.getDungeonLvL();

        // Stats are the level plus the modifier: at level 20 with DmgMod 9 and HealthMod 101 this
        // gives 29 damage and 121 health.
        int dmg = DungeonLvL + DmgMod;

        int health = DungeonLvL + HealthMod;

        // Simulated stats replace the live level with simulateCount here, but the boss additions
        // below still read DungeonLvL.
        if (isSimulation) 
        {
            dmg = simulateCount + DmgMod;

            health = simulateCount + HealthMod;
        }

        // Regular enemies return here, so an unknown whichEnemy only throws for bosses.
        if (!isBoss)
            return new Tuple<int, int>(dmg, health);

        // For index 0 at level 20, 29 damage becomes 29+20+5=54 and 121 health becomes 1210.
        switch (whichEnemy)
        {
            case 0:
                dmg += DungeonLvL + 5;
                health *= 10;
                break;

            case 1:
                dmg += DungeonLvL + 20;
                health *= 3;
                break;

            case 2:
                dmg += DungeonLvL;
                health *= 3;
                break;

            case 3:
                dmg += DungeonLvL;
                health *= 7;
                break;

            case 4:
                dmg += DungeonLvL * 2;
                health *= 3;
                break;

            case 5:
                dmg += DungeonLvL * 2;
                health *= 3;
                break;

            case 6:
                dmg += DungeonLvL * 3;
                health *= 4;
                break;

            case 7:
                dmg += DungeonLvL;
                health *= 4;
                break;

            case 8:
                dmg += DungeonLvL * 2;
                health *= 3;
                break;

            case 9:
                dmg += DungeonLvL * 2;
                health *= 6;
                break;

            case 10:
                dmg += DungeonLvL;
                health *= 5;
                break;

            case 11:
                dmg += DungeonLvL * 2;
                health *= 2;
                break;

            case 12:
                dmg += DungeonLvL;
                health *= 10;
                break;

            case 13:
                dmg += DungeonLvL * 2;
                health *= 3;
                break;

            default:
                throw new Exception("Enemy does not Exist either add enemy or make sure the right enemy is called!");
        }

        return new Tuple<int, int>(dmg,health);

    }

    /// <summary>
    /// Restores both modifiers from saved data, which LoadData does not touch.
    /// </summary>
    public void LoadDataS(DataToLoadSave data)
    {
        HealthMod = data.EnemyHealthMod;
        DmgMod = data.EnemyDmgMod;
    }

    public void LoadData(DataToLoadSave data)
    {
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.EnemyDmgMod = DmgMod;
        data.EnemyHealthMod = HealthMod;
    }

    //This resets for new game!
    public void ResetThis()
    {
        HealthMod = 1;
        DmgMod = 1;
    }

    public void StandartStats()
    {
    }
}
