/*
 * Scales a damage value using a fixed effectiveness table and picks the color the damage is shown
 * in. The table is built once in the constructor and shared through the lazily created Instance.
 * CalculateDamage reads one cell by enemy row and damage-source column, then maps its -1, 0 or 1
 * to a multiplier and a ColorAssets color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CalculateEnemyDamage
{
    private static CalculateEnemyDamage thisInstance;
    /// <summary>
    /// Fourteen rows of twelve entries, indexed as [enemy][damage source column]; each entry is -1,
    /// 0 or 1.
    /// </summary>
    List<List<int>> effectiveList = new();

    public CalculateEnemyDamage()
    {
        effectiveList.Add(new() { 0, 0, 0, 0, 0, 0, 0, 0, -1, 0, -1, 1 });
        effectiveList.Add(new() { 1, 1, -1, 1, -1, 0, -1, 1, 0, 0, 1, 0 });
        effectiveList.Add(new() { -1, 0, 1, 0, 1, 0, 1, 1, 0, 0, -1, -1 });
        effectiveList.Add(new() { -1, 1, -1, 1, -1, 0, 1, 0, 0, 0, 0, 0 });
        effectiveList.Add(new() { -1, 1, 1, -1, 1, 0, 1, 1, 0, 0, 1, 0 });
        effectiveList.Add(new() { -1, -1, 1, 0, 0, 1, -1, -1, 1, 0, -1, 0 });
        effectiveList.Add(new() { 1, 1, 1, 1, 1, -1, 0, -1, 0, 0, 1, 1 });
        effectiveList.Add(new() { 1, -1, 1, -1, 1, 1, 1, 1, -1, 0, -1, 1 });
        effectiveList.Add(new() { -1, -1, 0, 0, 0, -1, 1, -1, 1, 0, 1, 0 });
        effectiveList.Add(new() { 1, 1, 0, 0, 0, -1, -1, 0, -1, 0, 0, -1 });
        effectiveList.Add(new() { 1, 0, 1, 1, 1, 0, 0, 0, 1, 0, 0, -1 });
        effectiveList.Add(new() { -1, 1, 0, 0, -1, 1, -1, -1, -1, 0, -1, 1 });
        effectiveList.Add(new() { 0, -1, 1, 1, 1, 1, 0, 1, 1, 0, 0, -1 });
        effectiveList.Add(new() { 0, -1, 1, 1, 1, 1, 0, 1, 1, 0, -1, 0 });
    }

    /// <summary>
    /// Created on first access and reused afterwards, so the table is built once per run.
    /// </summary>
    public static CalculateEnemyDamage Instance
    {
        get
        {
            if (thisInstance == null)
            {
                thisInstance = new CalculateEnemyDamage();
            }
            return thisInstance;
        }
    }

    public Tuple<int, Color> CalculateDamage(int damageToModify, int damageSource, int enemy)
    {
        try
        {
            Color colorToChangeTo = ColorAssets.Instance.NeutralDamage;
            float newDamage = damageToModify;
            //handle the - sources
            int whichDamageSource;
            // Sources -2, -3 and -4 map to columns 9, 10 and 11; any other value is used as the
            // column directly, so it must lie in 0 to 11 or the lookup throws.
            switch (damageSource)
            {
                case -2:
                    whichDamageSource = 9;
                    break;
                case -3:
                    whichDamageSource = 10;
                    break;
                case -4:
                    whichDamageSource = 11;
                    break;
                default:
                    whichDamageSource = damageSource;
                    break;
            }

            // Example: 10 damage on a cell of 1 gives 12.5, truncated to 12; on a cell of -1 it
            // gives 7.5, truncated to 7; on 0 it stays 10.
            switch (effectiveList[enemy][whichDamageSource])
            {
                case -1:
                    colorToChangeTo = ColorAssets.Instance.NotEffectiveDamage;
                    newDamage *= .75f;
                    break;
                case 0:
                    colorToChangeTo = ColorAssets.Instance.NeutralDamage;
                    break;
                case 1:
                    colorToChangeTo = ColorAssets.Instance.EffectiveDamage;
                    newDamage *= 1.25f;
                    break;
            }

            // The multipliers keep the sign, so only a zero or negative input reaches this and is
            // raised to 1.
            if (newDamage <= 0)
            {
                newDamage = 1;
            }

            return new(((int)newDamage), colorToChangeTo);
        }
        catch (Exception e)
        {
            // An out-of-range enemy or source index ends up here and is rethrown with the raw
            // source and enemy values appended.
            throw new Exception(e + "WhichDamageSource: " + damageSource + "WhichEnemy: " + enemy);
        }
    }
}
