/*
 * Holds the player's numeric stats: currencies, experience, damage, defence, percent chances and
 * flat modifiers. Other systems spend and change them through the Try and Change methods. Most
 * mutators end in UpdateStats, which pushes all values to the inventory UI and the shield slider.
 * A change made without it stays off screen until the next call that refreshes. Health itself
 * lives in the HealthBar and is only read or forwarded from here. Incoming damage is absorbed by a
 * six-slot shield list and can reflect thorns. Stuns lock movement through PlayerMovement's lock
 * counter. Save and load copy each field to DataToLoadSave and subtract artifact bonuses again on
 * load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour, IDamageable, IResetable, ILoadSave
{

    /// <summary>
    /// Name of the file under persistentDataPath whose whole text picks the class in Awake.
    /// </summary>
    private string whichClassFile = "ClassData";
    [SerializeField] UIPlayerInventory UIInventory;
    [SerializeField] Image redBackGroundForInteractable;
    /// <summary>
    /// Stays 0 unless Awake matched one of the two class strings; only the value 1 changes the
    /// starting damage and health.
    /// </summary>
    int whichClass;
    string FilePath;

    int Gold;
    int Exp;
    int Lvl;
    int Dmg;
    int HeadDmg;
    int Defense;
    int Thornstat;
    int Lifesteal;
    /// <summary>
    /// Percent from 0 to 100; getDmg compares ten times this value against a roll from 0 to 1000.
    /// </summary>
    float critPercent;
    int Fragments;
    int petDamage;
    /// <summary>
    /// Percent chance from 0 to 100 of doubling a gold or exp gain.
    /// </summary>
    int luck;
    int SkillPoints;

    float DoubleShotPercent;
    /// <summary>
    /// A whole percent kept as a float and capped at 100; getAttackSpeedMod returns it as a
    /// fraction, e.g. 30 becomes 0.3.
    /// </summary>
    float attackSpeedMod;
    int ItemChestGoldMod;
    float abilityPower;
    int animaMod;
    int anima;
    /// <summary>
    /// goldMod and expMod are flat amounts added after any luck doubling.
    /// </summary>
    int goldMod;
    int expMod;
    int enemySlowMod;
    int MovementSpeedMod;

    public HealthBar playerHealthBar;
    public bool apIncreaseForStaffPassiv;
    Coroutine lastRoutine;

    public delegate void OnDoubleShot(bool isDoubleShot);
    public static event OnDoubleShot DoubleShot;

    public delegate void OnAnimaGet(int howMuch);
    public static event OnAnimaGet animaAdded;

    public delegate void OnLuckProc(string s);
    public static event OnLuckProc LuckProc;

    public void ResetThis()
    {
        StandartStats();
    }
    public int getMovementSpeedMod()
    {
        return MovementSpeedMod;
    }
    /// <summary>
    /// Adds to the percent that PlayerMovement polls each frame; this does not refresh the UI.
    /// </summary>
    public void changeMovementSpeedMod(int speed) 
    {
        MovementSpeedMod += speed;
    }

    public int getAnimaMod()
    {
        return animaMod;
    }

    public void changeAnimaMod(int animaMod)
    {
        this.animaMod += animaMod;
    }

    public void changeGoldMod(int goldMod)
    {
        this.goldMod += goldMod;
    }
    public void changeExpMod(int expMod)
    {
        this.expMod += expMod;
    }

    public int getEnemySlowMod()
    {
        return enemySlowMod;
    }

    public void changeEnemySlowMod(int slowMod)
    {
        enemySlowMod += slowMod;
    }

    public void ChangeChestGoldMod(int gold)
    {
        ItemChestGoldMod += gold;
    }
    public int getChestGoldMod()
    {
        return ItemChestGoldMod;
    }

    public bool TryChangeMode()
    {
        // True only while the highest dungeon reached is above the current dungeon level.
        return EnemyManager.Instance.highestDungeonReached > EnemyManager.Instance.getDungeonLvL();
    }
    /// <summary>
    /// Deducts artifactsNeeded from the first inventory artifact with a matching id. A short count
    /// or no match at all both fall through to the red flash and return false. The UI is not
    /// refreshed here.
    /// </summary>
    public bool TryUpgrade(int whichArtifact, int artifactsNeeded)
    {
        foreach (Artifact artifact in UIInventory.inventory.artifactsInventory)
        {
            if (whichArtifact == artifact.whichArtifact)
            {
                if (artifact.count < artifactsNeeded) // not enough for upgrade
                {
                    break;
                }
                artifact.count -= artifactsNeeded;
                return true;
            }
        }
        StartCoroutine(UiInteractableRed());
        Debug.Log("Not Enough Artifacts");
        return false;
    }
    /// <summary>
    /// Spends skill points; unlike most Try methods it gives no red feedback when points are short.
    /// </summary>
    public bool TrySkillUpgrade(int howMuch)
    {
        if (howMuch <= SkillPoints)
        {
            SkillPoints -= howMuch;
            UpdateStats();
            return true;
        }
        else { return false; }
    }
    /// <summary>
    /// Exp is the price; on success LvLUp adds one level, 10 max health, a full heal and 2 damage.
    /// </summary>
    public bool TryLvLUp(int howMuch)
    {
        if (howMuch <= Exp)
        {
            Exp -= howMuch;
            LvLUp();
            return true;
        }
        StartCoroutine(UiInteractableRed());
        return false;
    }
    public bool TryBuy(int howMuch)
    {
        // A price of -1 marks something that can no longer be bought.
        if (howMuch == -1) return false;

        if (howMuch <= Gold)
        {
            Gold -= howMuch;
            UpdateStats();
            
            return true;
        }
        StartCoroutine(UiInteractableRed());
        return false;
    }

    public bool TryBuyFragments(int howMuch)
    {
        if (howMuch == -1)
        {
            Debug.Log("Already bought/ not Buyable anymore");
            return false;
        }
        if (howMuch <= Fragments)
        {
            Fragments -= howMuch;
            UpdateStats();
            return true;
        }
        StartCoroutine(UiInteractableRed());
        Debug.Log("Not Enough Fragments");
        return false;
    }

    /// <summary>
    /// Only checks and heals nothing itself: false when the amount is negative or health is already
    /// at max.
    /// </summary>
    public bool TryHeal(int howMuch)
    {
        if (howMuch < 0 || getCurrentHealth() >= getMaxHealth())
        {
            StartCoroutine(UiInteractableRed());
            return false;
        }
        return true;
    }

    public bool TryBuyAnima(int howMuch)
    {
        if (howMuch == -1)
        {
            Debug.Log("Already bought/ not Buyable anymore");
            return false;
        }
        if (howMuch <= anima)
        {
            anima -= howMuch;
            UpdateStats();
            return true;
        }
        // Flashes only while the interactable panel, the red image's parent, is shown.
        if (redBackGroundForInteractable.transform.parent.gameObject.activeSelf)
        {
            StartCoroutine(UiInteractableRed());
        }
        
        Debug.Log("Not Enough Anima");
        return false;
    }

    /// <summary>
    /// Half-second red flash with the error sound; overlapping calls each disable the image after
    /// their own 0.5 s.
    /// </summary>
    IEnumerator UiInteractableRed()
    {
        redBackGroundForInteractable.enabled = true;
        AudioManager.Instance.ErrorAudio.PlayOneShot(AudioManager.Instance.PlayerCantInteractSound);
        yield return new WaitForSeconds(0.5f);
        redBackGroundForInteractable.enabled = false;
    }

    void PlayerTakeDamage(float dmg)
    {
        // The health bar applies damage with defence and the summed shield, and its return value
        // is taken as the shield consumed and drained from the slots.
        RemoveShield(playerHealthBar.TakeDamage((int)dmg, Defense, GetShield()));
    }
    /// <summary>
    /// Drains slots from the last to the first. E.g. slots ending 3, 5 with 6 consumed: the last
    /// slot goes 5 → 0 leaving 1, the one before goes 3 → 2, and the zero slots stay 0.
    /// </summary>
    void RemoveShield(int shieldRemoved)
    {
        if (shieldRemoved <= 0)
        {
            return;
        }
        int tempDmg = shieldRemoved;
        for (int i = shield.Count - 1; i >= 0; i--)
        {
            if (shield[i] - tempDmg <= 0)
            {
                tempDmg -= shield[i];
                shield[i] = 0;
            }
            else
            {
                shield[i] -= tempDmg;
                tempDmg = 0;
            }
        }
    }
    public void PlayerLifeSteal(int heal)
    {
        playerHealthBar.LifeSteal(heal);
        UpdateStats();
    }
    public void PlayerHeal(int heal)
    {
        playerHealthBar.Heal(heal);
        UpdateStats();
    }
    private void Awake()
    {
        FilePath = Application.persistentDataPath;
        // FileMode.Open throws if the class file is missing, so it must exist before this object
        // wakes.
        using (FileStream fs = new FileStream(Path.Combine(FilePath,whichClassFile), FileMode.Open))
        {
            using (StreamReader reader = new StreamReader(fs))
            {
                string info = reader.ReadToEnd();
                if (info == "Zoomer23")
                {
                    whichClass = 1;
                }
                if (info == "Boomer12")
                {
                    whichClass = 2;
                }
            }
        }
        // Creates the six shield slots that ChangeShield and SetShield index as 0 to 5; they must
        // exist before StandartStats clears them.
        shield.Add(0);
        shield.Add(0);
        shield.Add(0);
        shield.Add(0);
        shield.Add(0);
        shield.Add(0);
        goldMod = 0;
        expMod = 0;
        animaMod = 0;
        anima = 0;
        enemySlowMod = 0;
        Fragments = 0;
        

        redBackGroundForInteractable.enabled = false;
        StandartStats();
    }
    /// <summary>
    /// Resets the run stats, the shield slots and health for the chosen class. goldMod, expMod,
    /// animaMod, anima, enemySlowMod and MovementSpeedMod are left as they are.
    /// </summary>
    public void StandartStats()
    {
        Lifesteal = 0;
        Thornstat = 0;
        Gold = 0;
        Exp = 0;
        Lvl = 0;
        Defense = 0;
        critPercent = 0;
        petDamage = 0;
        luck = 0;
        SkillPoints = 0;
        ItemChestGoldMod = 0;
        DoubleShotPercent = 0;
        attackSpeedMod = 0;
        abilityPower = 0;
        Fragments = 0;
        

        for (int i = 0; i < shield.Count; i++)
        {
            shield[i] = 0;
        }

        // Class 1 starts with 2 damage and 10 health; any other value starts with 0 damage and 12
        // health.
        if (whichClass == 1)
        {
            Dmg = 2;
            playerHealthBar.SetMaxHealth(10, true);
            playerHealthBar.SetCurrentHealth(10);
        }
        else
        {
            Dmg = 0;
            playerHealthBar.SetMaxHealth(12, true);
            playerHealthBar.SetCurrentHealth(12);
        }


        UpdateStats();
    }
    private void AddGold(int HowMuch)
    {
        ColorAssets colorAssets = ColorAssets.Instance;

        Gold += HowMuch;
        if (HowMuch != 0)
            TextFeedback.Instance.InitFeedback(HowMuch, " Bank Gold", gameObject, true, false, colorAssets.GetGoldColor);
        UpdateStats();
    }
    public void AddGoldWithLuckInclude(int howMuch)
    {
        int tempHowMuch = howMuch;
        // Random.Range with ints returns 0 to 99, so luck 25 doubles about a quarter of gains;
        // e.g. 10 gold with a proc and goldMod 3 gives 23.
        if (UnityEngine.Random.Range(0,100) < luck)
        {
            tempHowMuch = tempHowMuch * 2;
            LuckProc?.Invoke("Double Gold! :)");
        }
        Gold += tempHowMuch + goldMod;
        UpdateStats();
    }

    public void AddExpWichLuckInclude(int howMuch)
    {
        int tempHowMuch = howMuch;
        if (UnityEngine.Random.Range(0, 100) < luck)
        {
            tempHowMuch = tempHowMuch * 2;
            LuckProc?.Invoke("Double Exp! :)");
            AudioManager.Instance.PetsAudio.PlayOneShot(AudioManager.Instance.LuckProcSound);
        }
        // Same order as gold: the luck doubling first, then the flat expMod.
        Exp += tempHowMuch + expMod;
        UpdateStats();
    }
    public void CanDie(bool canDie)
    {
        playerHealthBar.CanDie(canDie);
    }
    public int getLvL()
    {
        return Lvl;
    }
    public int getLuck()
    {
        return luck;
    }
    public int getMaxHealth()
    {
        return (int)playerHealthBar.slider.maxValue;
    }
    public int getCurrentHealth()
    {
        return (int)playerHealthBar.slider.value;
    }
    public float getCrit()
    {
        return critPercent;
    }
    public int getAnima()
    {
        return anima;
    }
    public float getDoubleShotPercent()
    {
        return DoubleShotPercent;
    }
    public float getAttackSpeedMod()
    {
        return attackSpeedMod / 100f;
    }
    public int getPetDamage()
    {
        return petDamage;
    }
    public int getDmg()
    {
        return Dmg;
    }
    /// <summary>
    /// Rolls a possible double shot and then a crit for one attack. Callers pass true for the extra
    /// shot so it cannot roll another.
    /// </summary>
    public int getDmg(bool isDoubleShot)
    {
        if (!isDoubleShot)
        {
            // The roll is 0 to 1000 against percent × 10; e.g. 25 % passes for rolls 0 to 249, 250
            // of 1001 values.
            if (UnityEngine.Random.Range(0, 1001) < DoubleShotPercent * 10f)
            {
                TextFeedback.Instance.InitFeedback(0, "DoubleShot :)!", gameObject, false, false, Color.yellow);
                // The extra shot is announced 0.2 s later through DoubleShot(true).
                StartCoroutine(doubleShotDelay());
            }
        }
        

        if (UnityEngine.Random.Range(0, 1001) < critPercent * 10f)
        {
            TextFeedback.Instance.InitFeedback(0, "Crit", gameObject, false, false, Color.yellow);
            // A crit doubles the whole damage; without one the base damage is returned.
            return Dmg * 2;
        }
        return Dmg;
    }

    public int getFragments()
    {
        return Fragments;
    }
    IEnumerator doubleShotDelay()
    {
        yield return new WaitForSeconds(0.2f);
        DoubleShot?.Invoke(true);
    }

    public void PlayerStatsAfterDeath()
    {
        UpdateStats();
    }
    /// <summary>
    /// Pushes every stat to the inventory UI and the total shield to the health bar's slider.
    /// </summary>
    private void UpdateStats()
    {
        UIInventory.UpdateStats(Gold, Exp, Lvl, playerHealthBar.getCurrentHealth(), playerHealthBar.getMaxHealth(), Dmg, Defense, critPercent, luck, GetShield(), anima, DoubleShotPercent, attackSpeedMod, abilityPower,Fragments, SkillPoints,Thornstat, Lifesteal);
        playerHealthBar.updateShieldSlider(GetShield());
    }
    public void ChangeGold(int i)
    {
        Gold += i;
        // Gold never drops below 1 here, e.g. 5 gold minus 10 gives 1.
        if (Gold <= 0)
        {
            Gold = 1;
        }
        UpdateStats();
    }
    public void ChangePetDamage(int damage)
    {
        petDamage += damage;
        UpdateStats();
    }
    public void ChangeCritPercent(float percent)
    {
        critPercent += percent;
        // Values from 99.99 upward snap to exactly 100; there is no lower bound.
        if (critPercent >= 99.99)
        {
            critPercent = 100;
        }
        UpdateStats();
    }
    public void ChangeSkillPoints(int points)
    {
        SkillPoints += points;
        UpdateStats();
    }
    public void ChangeDoubleShot(float percent)
    {
        DoubleShotPercent += percent;
        if (DoubleShotPercent >= 99.99)
        {
            DoubleShotPercent = 100;
        }
        UpdateStats();
    }
    public void ChangeAttackSpeedMod(int mod)
    {
        attackSpeedMod += mod;
        if (attackSpeedMod >= 100)
        {
            attackSpeedMod = 100;
        }
        UpdateStats();
    }
    public void ChangeExp(int i)
    {
        Exp += i;
        // Exp is floored at 0 here.
        if (Exp <= 0)
        {
            Exp = 0;
        }
        UpdateStats();
    }
    public void ChangeFragments(int i)
    {
        Fragments += i;
        UpdateStats();
    }
    public void ChangeShield(int Index, int Amount)
    {
        // A negative amount leaves the slot unchanged and only refreshes the UI.
        if (Amount < 0)
        {
            shield[Index] = shield[Index];
            UpdateStats();
            return;
        }
        shield[Index] += Amount;
        UpdateStats();
    }
    public void SetShield(int Index, int Amount)
    {
        // A negative amount clears the slot to 0.
        if (Amount < 0)
        {
            shield[Index] = 0;
            UpdateStats();
            return;
        }
        shield[Index] = Amount;
        UpdateStats();
    }
    public void ChangeAnima(int i, bool forAchievement)
    {
        // The event receives the raw amount before it is added, including negative amounts.
        if (forAchievement)
        {
            animaAdded?.Invoke(i);
        }
        anima += i;
        UpdateStats();
    }
    public void ChangeAbilityPower(int ap)
    {
        abilityPower += ap;
        UpdateStats();
    }
    public int GetLifeSteal()
    {
        return Lifesteal;
    }
    public int GetThornstat()
    {
        return Thornstat;
    }
    /// <summary>
    /// Six slots are created in Awake; LoadData replaces the list with the saved one, so from then
    /// on the slot count follows the save.
    /// </summary>
    List<int> shield = new List<int>();

    public int GetShield()
    {
        int totalShield = 0;
        foreach (int s in shield)
        {
            totalShield += s;
        }
        return totalShield;
    }
    
    public void ChangeLuckPercent(int percent)
    {
        luck += percent;
        if (luck >= 100)
        {
            luck = 100;
        }
        UpdateStats();
    }
    public void LvLUp()
    {
        Lvl++;
        playerHealthBar.IncreaseHealth(10);
        playerHealthBar.HealFullLife();
        ChangeDmg(2);
    }

    /// <summary>
    /// Sets the level directly but adds health and damage on top of the current values, e.g. level
    /// 3 adds 30 max health and 6 damage.
    /// </summary>
    public void debugSetLvl(int lvl)
    {
        Lvl = lvl;
        playerHealthBar.IncreaseHealth(lvl * 10);
        playerHealthBar.HealFullLife();
        ChangeDmg(2 * lvl);
    }

    public void SetDmg(int i)
    {
        Dmg = i;
        UpdateStats();
    }

    public int GetAbilityPower()
    {
        if (apIncreaseForStaffPassiv)
        {
            // With the staff passive, 120 % of ability power is truncated, e.g. 25 gives 0.25 ×
            // 120 = 30.
            float f = abilityPower / 100f;
            return (int)(f * 120);
        }
        return (int)abilityPower;
    }
    public void ChangeDmg(int i)
    {
        Dmg += i;
        UpdateStats();
    }

    public int GetGold()
    {
        return Gold;
    }

    public int GetExp()
    {
        return Exp;
    }
    public void HealFullLife()
    {
        
        playerHealthBar.HealFullLife();
        UpdateStats();
    }

    public void IncreaseMaxHealth(int i)
    {
        playerHealthBar.IncreaseHealth(i);
        UpdateStats();
    }

    public void IncreaseMaxHealthDebug(int i)
    {
        playerHealthBar.IncreaseHealth(i);
        UpdateStats();
    }

    public void tryLifeSteal(int dmg)
    {
        // Lifesteal is an int, so this returns for 0 or less. A hit of 30 with 10 % heals 3, and a
        // hit of 5 gives 0.5, which is raised to 1.
        if (Lifesteal <= 0.99f)
        {
            return;
        }
        float lifestealMod = Lifesteal / 100f;
        float lifestealAmount = dmg * lifestealMod;

        if (lifestealAmount <= 0.99f)
        {
            lifestealAmount = 1;
        }
        PlayerLifeSteal((int)lifestealAmount);
    }


    public void SetCurrentHealth(int health)
    {
        playerHealthBar.SetCurrentHealth(health);
        UpdateStats();
    }

    public void ChangeDefense(int i)
    {
        Defense += i;
        UpdateStats();
    }
    
    public void ChangeThornStat(int i)
    {
        Thornstat += i;
        UpdateStats();
    }
    public void ChangeLifeSteal(int i)
    {
        Lifesteal += i;
        UpdateStats();
    }

    public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
    {
        // Reflects dmg × Thornstat / 100 to the attacker, e.g. 20 damage with 15 thorns returns 3.
        // The player still takes the full dmg.
        if (Thornstat > 0 && caller != null)
        {
            
            float thornMod = Thornstat / 100f;
            float thornDmg = dmg * thornMod;

            // Only zero or negative reflected damage gets the 1-point minimum; small positive
            // values such as 0.3 pass through unchanged.
            if (thornDmg <= 0.0f)
            {
                thornDmg = 1;
            }
            caller.takeDamage(thornDmg, (int)UsableWeapons.SKILL, null);
        }
        PlayerTakeDamage(dmg);
        UpdateStats();
    }

    /// <summary>
    /// Lets StunEnum hold a reference to its stun before StartCoroutine has returned the handle
    /// that is stored in Routine.
    /// </summary>
    private class CoroutineBox
    {
        public Coroutine Routine;
    }
    
    private List<CoroutineBox> StunCoroutines = new List<CoroutineBox>();

    /// <summary>
    /// Each stun adds one movement lock and one options lock. StartCoroutine runs StunEnum up to
    /// its first yield right away, so the locks are taken before box.Routine is set.
    /// </summary>
    public void StunPlayer(float duration)
    {
        CoroutineBox box = new CoroutineBox();
        IEnumerator cor = StunEnum(duration, box);
        StunCoroutines.Add(box);
        box.Routine = StartCoroutine(cor);
    }
    /// <summary>
    /// Copies and then clears the list, so the stuns stopped here are not ended again by StunEnum.
    /// Each box releases the one movement lock and options lock its stun took, which keeps
    /// PlayerMovement's counter balanced.
    /// </summary>
    public void CleanseStun()
    {
        List<CoroutineBox> tempList = new List<CoroutineBox>(StunCoroutines);
        StunCoroutines.Clear();
        foreach (CoroutineBox box in tempList)
        {
            if (box.Routine != null)
            {
                StopCoroutine(box.Routine);
            }
            gameObject.GetComponent<PlayerMovement>().LockMove(false);
            InOptionsModeManager.Instance.LockOptions(false);
        }
        ColorAssets colorAssets = ColorAssets.Instance;
        TextFeedback.Instance.InitFeedback(0, "Cleansed!", gameObject, false, false, colorAssets.CrowdControlColor);

    }

    private IEnumerator StunEnum(float dur, CoroutineBox box)
    {
        InOptionsModeManager.Instance.LockOptions(true); 
        gameObject.GetComponent<PlayerMovement>().LockMove(true);
        ColorAssets colorAssets = ColorAssets.Instance;
        TextFeedback.Instance.InitFeedback(0, "Stunned for " + ((int)dur).ToString() + " Seconds", gameObject, false, false, colorAssets.CrowdControlColor);
        yield return new WaitForSeconds(dur);
        // Skips the release when CleanseStun has already removed this box and unlocked.
        if (StunCoroutines.Contains(box))
        {
            StunCoroutines.Remove(box);
            gameObject.GetComponent<PlayerMovement>().LockMove(false);
            InOptionsModeManager.Instance.LockOptions(false); ;
        }
        
    }

    public void takeKnockBack(Vector3 positionOfKnocker, int howStrong)
    {
    }

    public bool isPlayer()
    {
        return true;
    }

    public Tuple<bool, Transform> canBePulledByPlayer()
    {
        return Tuple.Create(false, (Transform)null);
    }

    /// <summary>
    /// Subtracts the artifact bonuses from eight saved values: max health, damage, pet damage,
    /// chest gold, ability power, anima mod, gold mod and enemy slow. E.g. a saved Dmg of 12 with
    /// an artifact DMG of 4 loads as 8.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        playerHealthBar.SetMaxHealth(data.maxHealth - data.artifactsData[(int)Artifacts.MAX_HEALTH], false);
        playerHealthBar.SetCurrentHealth(data.currentHealth);
        Gold = data.Gold;
        Exp = data.Exp;
        Lvl = data.Lvl;
        Dmg = data.Dmg - data.artifactsData[(int)Artifacts.DMG];
        Defense = data.Defense;
        SkillPoints = data.SkillPoints;
        critPercent = data.critPercent;
        Fragments = data.Fragments;
        petDamage = data.petDamage - data.artifactsData[(int)Artifacts.PET_DMG];
        luck = data.luck;
        // Assigns the saved list itself, so this object and data share one list rather than a
        // copy.
        shield = data.shieldInfo;
        DoubleShotPercent = data.DoubleShotPercent;
        attackSpeedMod = data.attackSpeedMod;
        ItemChestGoldMod = data.ItemChestGoldMod - data.artifactsData[(int)Artifacts.CHEST_GOLD];
        abilityPower = data.abilityPower - data.artifactsData[(int)Artifacts.ABILITY_POWER];
        animaMod = data.animaMod- data.artifactsData[(int)Artifacts.ANIMA];
        anima = data.anima;
        goldMod = data.goldMod- data.artifactsData[(int)Artifacts.GOLD];
        expMod = data.expMod;
        enemySlowMod = data.enemySlowMod- data.artifactsData[(int)Artifacts.ENEMY_SPEED_REDUCTION];
        MovementSpeedMod = data.MovementSpeedMod;
        Thornstat = data.Thornstat;
        Lifesteal = data.lifeSteal;

        UpdateStats();
        

    }
    public delegate void OnDeloadBonusStats(bool onLoad);
    public static event OnDeloadBonusStats onSave;
    public static event OnDeloadBonusStats onSaveFinished;
    /// <summary>
    /// onSave runs before the values are read and onSaveFinished after, so any stat change a
    /// listener makes in between ends up in the save.
    /// </summary>
    public void SaveData(ref DataToLoadSave data)
    {
        onSave?.Invoke(true);
        data.currentHealth = playerHealthBar.getCurrentHealth();
        data.maxHealth = playerHealthBar.getMaxHealth();
        data.Gold = Gold;
        data.Exp = Exp;
        data.Thornstat = Thornstat;
        data.lifeSteal = Lifesteal;
        data.Lvl = Lvl;
        data.Dmg = Dmg;
        data.SkillPoints = SkillPoints;
        data.Fragments = Fragments;
        data.Defense = Defense;
        data.critPercent = critPercent;
        data.petDamage = petDamage;
        data.luck = luck;
        // The list reference is stored, so later shield changes also show in data.
        data.shieldInfo = shield;
        data.DoubleShotPercent = DoubleShotPercent;
        data.attackSpeedMod = attackSpeedMod;
        data.ItemChestGoldMod = ItemChestGoldMod;
        data.abilityPower = abilityPower;
        data.animaMod = animaMod;
        data.anima = anima;
        data.goldMod = goldMod;
        data.expMod = expMod;
        data.enemySlowMod = enemySlowMod;
        data.MovementSpeedMod = MovementSpeedMod;
        onSaveFinished?.Invoke(true);
    }
}
