/*
 * Acts as the damage target of a timed ritual challenge. Portal entry resets it, and each hit can
 * raise the loot tier. BigDungeonManager calls PayOut when the timer runs out, and the player's
 * death in this dungeon ends the challenge with nothing. The damage target comes from the player's
 * progress stats, and fractions of it mark the tier boundaries. Debuffs run as chains of
 * one-second coroutines, one per debuff slot, so a new debuff can cancel the chain already
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigDungeonEnemy : MonoBehaviour, IDamageable, IDebuffable
{
    enum LootState
    {
        StoneLoot,
        IronLoot,
        EmeraldLoot,
        GoldLoot,
        AnimaLoot
    }
    [SerializeField] BigDungeonManager bdM;
    [SerializeField] Transform UiLootState;
    int DamageDone;
    int HighestDamageToReach;
    LootState thisState;
    /// <summary>
    /// Damage still missing to the next tier, quoted in the payout text when the top tier was not
    /// reached.
    /// </summary>
    float DamageForNextReward;
    private void Start()
    {
        // Both events are static, so the matching unsubscribes in OnDestroy stop a destroyed enemy
        // from being called.
        BigDungeonPortal.onEnter += ResetRitual;
        HealthBar.OnDeath += OnChallengeFailed;
        thisState = LootState.StoneLoot;
    }
    private void OnDestroy()
    {
        BigDungeonPortal.onEnter -= ResetRitual;
        HealthBar.OnDeath -= OnChallengeFailed;
    }
    void ChangeUiIcon()
    {
        UiLootState.GetComponent<Image>().sprite = getIcon();
    }
    string getIconName()
    {
        switch (thisState)
        {
            case LootState.StoneLoot:
                return "Stone loot";
            case LootState.IronLoot:
                return "Iron loot";
            case LootState.EmeraldLoot:
                return "Emerald loot";
            case LootState.GoldLoot:
                return "Gold loot";
            case LootState.AnimaLoot:
                return "Anima loot";
        }
        throw new Exception("Cant be here! go check stat");
    }
    Sprite getIcon()
    {
        switch (thisState)
        {
            case LootState.StoneLoot:
                return ItemAssets.Instance.Stone;
            case LootState.IronLoot:
                return ItemAssets.Instance.Iron;
            case LootState.EmeraldLoot:
                return ItemAssets.Instance.Emerald;
            case LootState.GoldLoot:
                return ItemAssets.Instance.GoldOre;
            case LootState.AnimaLoot:
                return ItemAssets.Instance.AnimaCrystal;
        }
        throw new Exception("Cant be here! go check stat");
    }

    void ResetRitual()
    {
        AnimationUi.Instance.InitUiPopUp("Ritual started", "good Luck!");
        gameObject.GetComponent<Collider2D>().enabled = true;
        thisState = LootState.StoneLoot;
        ChangeUiIcon();
        UiLootState.gameObject.SetActive(true);
        DamageDone = 0;
        IndividualPlayerProgress.PlayerProgressStruct stats = IndividualPlayerProgress.Instance.currentProgress;
        // Example: Damage 10, Health 100, Exp 5 and otherStats 2 give 10 + 10 + 5 + 10 = 35, and
        // 35 × 45 = 1575 damage for the top tier.
        HighestDamageToReach = stats.Damage + (stats.Health / 10) + stats.Exp + stats.otherStats * 5;
        HighestDamageToReach *= 45;
        // A zero or negative result, such as all stats at zero, would put every tier boundary at
        // or below zero, so 10000 is used instead.
        if(HighestDamageToReach <= 0)
        {
            HighestDamageToReach = 10000;
        }
        DamageForNextReward = HighestDamageToReach - DamageDone;
        Debug.Log(HighestDamageToReach);
    }
    void StopRitual()
    {
        gameObject.GetComponent<Collider2D>().enabled = false;
        UiLootState.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs on every death. The dungeon index filters out deaths elsewhere, and a death here ends
    /// the timer without payout and reopens the exit portal.
    /// </summary>
    public void OnChallengeFailed(int whichDungeon)
    {
        if (whichDungeon != (int)DungeonCheck.dungeons.BigDungeon)
            return;
        StopRitual();
        bdM.SpawnPortal();
        bdM.EndTimer(false);
        AnimationUi.Instance.InitUiWithoutUnlocked("Challenge Failed!", "You have died within the challenge, you get nothing :(", getIcon());
    }
    public void PayOut()
    {
        PlayerStats playerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        int goldEarned = 0;
        int expEarned = 0;
        int chestCount = 0;
        int chestContent = 1;
        int animaCount = 0;
        IndividualPlayerProgress.PlayerProgressStruct stats = IndividualPlayerProgress.Instance.currentProgress;
        // goldMod is the random spread, plus or minus, applied to both gold and exp in every tier.
        float goldMod = stats.Gold / 10;
        // Range(0, 100) yields 0 to 99, and only 81 to 99 pass, which gives a 19 percent chance of
        // an extra loot bag.
        bool ItemFromMobChance = UnityEngine.Random.Range(0, 100) > 80 ;
        string UiBody;
        switch (thisState)
        {
            case LootState.StoneLoot:
                goldEarned = (int)((stats.Gold / 5) + UnityEngine.Random.Range(-goldMod, goldMod));
                expEarned = (int)((stats.Exp / 5) + UnityEngine.Random.Range(-goldMod, goldMod));
                // Integer Range excludes its maximum, so this gives 1 or 2 items per chest. The
                // same holds for every chest range below.
                chestContent = UnityEngine.Random.Range(1, 3);
                chestCount = 1;
                break;
            case LootState.IronLoot:
                goldEarned = (int)((stats.Gold / 4) + UnityEngine.Random.Range(-goldMod, goldMod));
                expEarned = (int)((stats.Exp / 4) + UnityEngine.Random.Range(-goldMod, goldMod));
                chestContent = UnityEngine.Random.Range(3, 6);
                chestCount = 2;
                break;
            case LootState.EmeraldLoot:
                goldEarned = (int)((stats.Gold / 3) + UnityEngine.Random.Range(-goldMod, goldMod));
                expEarned = (int)((stats.Exp / 3) + UnityEngine.Random.Range(-goldMod, goldMod));
                chestContent = UnityEngine.Random.Range(6, 9);
                chestCount = UnityEngine.Random.Range(2, 4);
                break;
            case LootState.GoldLoot:
                goldEarned = (int)((stats.Gold / 2) + UnityEngine.Random.Range(-goldMod, goldMod));
                expEarned = (int)((stats.Exp / 2) + UnityEngine.Random.Range(-goldMod, goldMod));
                chestContent = UnityEngine.Random.Range(9, 15);
                chestCount = UnityEngine.Random.Range(2, 5);
                break;
            case LootState.AnimaLoot:
                goldEarned = (int)((stats.Gold) + UnityEngine.Random.Range(-goldMod, goldMod));
                expEarned = (int)((stats.Exp) + UnityEngine.Random.Range(-goldMod, goldMod));
                chestContent = UnityEngine.Random.Range(15, 20);
                chestCount = UnityEngine.Random.Range(2, 6);
                animaCount = 1000;
                break;
        }
        // The random spread can push a small base below zero, so gold and exp are floored at 1.
        if(expEarned <= 0)
        {
            expEarned = 1;
        }
        if(goldEarned <= 0)
        {
            goldEarned = 1;
        }
        playerStats.ChangeExp(expEarned);
        playerStats.ChangeGold(goldEarned);

        UiBody = "You have earned the " + getIconName() + "," +
            string.Format(" so the old god rewards you with {0} gold and {1} exp,",goldEarned, expEarned)
            + string.Format(" you also recieved {0} chests waiting in town for you! You have dealt {1} overall!", chestCount, DamageDone);

        if (animaCount > 0) 
        {
            UiBody += string.Format("Since you earned the highest level you get an extra {0} anima!", animaCount); 
            playerStats.ChangeAnima(animaCount, true);
        }
        else
        {
            // Holds the value from the last hit. With no hits it is still the full target set by
            // ResetRitual.
            UiBody += string.Format("You have missed the next Loot state by {0} dmg!", (int)DamageForNextReward);
        }
        if(ItemFromMobChance)
        {
            UiBody += "You have rolled an EXTRA loot bag good luck!";
            ItemWorldManager.Instance.SpawnItemWorld(new Item { itemType = Item.Itemtype.Lootbag }, GetNavMesh.instance().getOuterCircleNavMesh(bdM.afterPortLocation.position, 0.5f));
        }
        AnimationUi.Instance.InitUiWithoutUnlocked("Challenge Completed!", UiBody, getIcon());
        // Every chest gets the same content count and its own call to getOuterCircleNavMesh around
        // afterPortLocation.
        for (int i = 0; i < chestCount; i++)
        {
            LootManager.instance.SpawnChestLoot(chestContent, GetNavMesh.instance().getOuterCircleNavMesh(bdM.afterPortLocation.position, 0.5f));
        }
        // Reopens the exit and disables the collider, so no further damage counts after payout.
        bdM.SpawnPortal();
        StopRitual();
    }
    public static event OnDebuffDecay onDecay;

    public delegate void OnDebuffDecay(int whichDebuff, Transform Enemy);

    /// <summary>
    /// Checks tiers from the top down and stops at the first one reached. With a target of 1575,
    /// iron starts at 572.7 (1575/2.75), emerald at 787.5, gold at 1125 and anima at 1575. Each
    /// branch below the top also stores the damage left to the next boundary.
    /// </summary>
    public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
    {
        DamageDone += (int)dmg;
        TextFeedback.Instance.InitFeedback((int)dmg, "Damage Done", gameObject, true, false, Color.green);
        if (DamageDone >= HighestDamageToReach)
        {
            thisState = LootState.AnimaLoot;
            ChangeUiIcon();
            return;
        }
        if (DamageDone >= HighestDamageToReach / 1.4f)
        {
            DamageForNextReward = HighestDamageToReach - DamageDone;
            thisState = LootState.GoldLoot;
            ChangeUiIcon();
            return;
        }
        if (DamageDone >= HighestDamageToReach / 2f)
        {
            DamageForNextReward = (HighestDamageToReach / 1.4f) - DamageDone;
            thisState = LootState.EmeraldLoot;
            ChangeUiIcon();
            return;
        }
        if (DamageDone >= HighestDamageToReach / 2.75f)
        {
            DamageForNextReward = (HighestDamageToReach / 2f) - DamageDone;
            thisState = LootState.IronLoot;
            ChangeUiIcon();
            return;
        }
        // Still stone, so this stores the distance to the iron boundary.
        DamageForNextReward = (HighestDamageToReach / 2.75f) - DamageDone;
    }

    public void takeKnockBack(Vector3 positionOfKnocker, int strength)
    {
    }

    public bool isPlayer()
    {
        return false;
    }

    public Tuple<bool, Transform> canBePulledByPlayer()
    {
        return Tuple.Create(false, (Transform)null);
    }

    /// <summary>
    /// Holds one running coroutine per debuff index. The array is sized by
    /// DebuffsManager.debuffsCount, so whichDebuff must be below that count.
    /// </summary>
    Coroutine[] debuffs = new Coroutine[DebuffsManager.debuffsCount];
    /// <summary>
    /// Stopping the stored coroutine cancels the whole chain, because the slot holds the chain's
    /// newest link. The duration comes from DebuffsManager.GlobalDebuffTimer.
    /// </summary>
    public void SetDebuff(int time, int dmg, int whichDebuff)
    {
        if (debuffs[whichDebuff] != null)
            StopCoroutine(debuffs[whichDebuff]);
        DebuffsManager.instance.InitDebuff(transform, whichDebuff);
        debuffs[whichDebuff] = StartCoroutine(SetDebuffTimer(DebuffsManager.GlobalDebuffTimer, dmg, whichDebuff));
    }

    public IEnumerator stunDur()
    {
        yield break;
    }

    /// <summary>
    /// Each link waits one second, deals dmg and starts the next link with time - 1. A link with
    /// time 0 only raises onDecay. Example with time 3: three damage ticks one second apart, then
    /// onDecay.
    /// </summary>
    public IEnumerator SetDebuffTimer(int time, int dmg, int whichDebuff)
    {
        if (time <= 0)
        {
            onDecay?.Invoke(whichDebuff, transform);
            yield break;
        }

        yield return new WaitForSeconds(1);

        if (dmg > 0)
        {
            // Debuff ticks go through takeDamage, so they also count toward the ritual tiers.
            takeDamage(dmg, (int)DebuffTypes.PoisonDmg, null);
        }
        // StartCoroutine runs the new link up to its first yield at once, so at time 0 onDecay
        // fires inside this call. The slot is then cleared, and HasFlameDebuff turns false.
        Coroutine next = StartCoroutine(SetDebuffTimer(time - 1, dmg, whichDebuff));
        debuffs[whichDebuff] = time > 1 ? next : null; //the last one only decays
    }

    public bool HasFlameDebuff()
    {
        return debuffs[(int)DebuffTypes.Flame] != null;
    }
}
