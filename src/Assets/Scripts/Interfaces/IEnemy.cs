/*
 * Declares the enemy contract: setup through InitEnemy, targeting, boss and enchant changes,
 * death, health and pausing. InitEnemy takes the group list by ref, so an implementation can
 * replace the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IEnemy
{

    int getStartingHealth();

    bool hasTarget();

    void ChangeToBoss();

    void EnchantThisEnemy();

    public void Die(bool byPlayer);

    public bool isDead();

    void SetTarget(Transform target);
    
    void InitEnemy(int whichEnemy, int goldDrop, int expDrop, int slowMod, Sprite deadSprite, bool isBoss, int DropInt,
        int DropLuck, int whichWeapon, int whichEnchant, EnemyManager eM, Transform targetGiverPf,
        ref List<Enemy> EnemiesInThisGroupList, bool SkullKeyDropper);

    void Pause();

    void Continue();
}
