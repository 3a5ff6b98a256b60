/*
 * Applies one of ten artifact effects to the player, chosen by whichArtifact, and removes it
 * again. isActive switches state only on a real change and routes through SetArtifact(bool) to the
 * effect method. Flat bonuses store the amount they added, so deactivation can subtract exactly
 * that and then zero every stored amount with Reset; the heal and shield effects instead run
 * self-restarting coroutines. ResetThis reapplies flat bonuses after a delay, and StatForLoad and
 * loadData carry the stored amounts through saves.
 */
using System.Collections;
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
public class Artifact : MonoBehaviour, IResetable
{
    /// <summary>
    /// Scales every effect; Awake starts it at 1.
    /// </summary>
    public int LvL { get; set; }

    /// <summary>
    /// Only active and count are marked for serialization here; LvL and the stored amounts are not.
    /// </summary>
    [DataMember]
    private bool active;
    [DataMember]
    public int count { get; set; }

    public int whichArtifact { get; set; }
    PlayerStats playerStats;
    PlayerInventory playerInventory;
    SpriteRenderer thisSprite;
    /// <summary>
    /// Amounts last added to the player, kept so deactivation subtracts the same value even if LvL
    /// changed in between.
    /// </summary>
    int ArtifactDamage;
    int ArtifactHealth;
    int ArtifactAnimaMod;
    int ArtifactGold;
    /// <summary>
    /// Handle of the latest heal coroutine, replaced on each restart so StopCoroutine reaches the
    /// running one.
    /// </summary>
    Coroutine ArtifactHeal;
    int ArtifactPetDmg;
    int ArtifactSlowEnemy;
    Coroutine ArtifactShield;
    int ArtifactChestMod;
    int ArtifactAbility;

    /// <summary>
    /// Zeroes every stored amount and drops both coroutine handles, not only those of the current
    /// kind; it does not stop the coroutines themselves.
    /// </summary>
    private void Reset()
    {
        ArtifactPetDmg = 0;
        ArtifactSlowEnemy = 0;
        ArtifactHealth = 0;
        ArtifactDamage = 0;
        ArtifactAnimaMod = 0;
        ArtifactGold = 0;
        ArtifactHeal = null;
        ArtifactShield = null;
        ArtifactChestMod = 0;
        ArtifactAbility = 0;
    }

    /// <summary>
    /// Looks up PlayerStats and PlayerInventory on GameManager's player, so that player must exist
    /// when this component wakes; SetArtifact(int, bool) also needs the sprite renderer cached
    /// here.
    /// </summary>
    private void Awake()
    {
        Reset();
        LvL = 1;
        count = 1;
        active = false;
        thisSprite = gameObject.GetComponent<SpriteRenderer>();
        playerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
    }

    /// <summary>
    /// A call with the current state does nothing, so repeated isActive(true) calls do not add a
    /// bonus twice.
    /// </summary>
    public void isActive(bool active)
    {
        if (this.active != active)
        {
            this.active = active;
            SetArtifact(active);
        }
    }

    public bool ActiveNow()
    {
        return active;
    }

    /// <summary>
    /// Any kind outside 0 to 9 throws.
    /// </summary>
    public string getName()
    {
        switch (whichArtifact)
        {
            case 0:
                return "Power Artifact";
            case 1:
                return "Health Artifact";
            case 2:
                return "Anima Artifact";
            case 3:
                return "Gold Artifact";
            case 4:
                return "Heal Artifact";
            case 5:
                return "Pet Artifact";
            case 6:
                return "Impare Enemy Artifact";
            case 7:
                return "Shield Artifact";
            case 8:
                return "Chest Artifact";
            case 9:
                return "Ability Power Artifact";
            default:
                throw new System.Exception("There cant be a 11th artifact!");
        }
    }

    /// <summary>
    /// Flat bonuses show their stored amount, which is 0 while inactive; heal, shield and ability
    /// power are computed from LvL, so LvL 3 shows 3000 heal, 750 shield and 150 ability power.
    /// </summary>
    public string getEffectString()
    {
        switch (whichArtifact)
        {
            case 0:
                return "Effect: + " + ArtifactDamage.ToString() + " Damage";
            case 1:
                return "Effect: + " + ArtifactHealth.ToString() + " Health";
            case 2:
                return "Effect: " + ArtifactAnimaMod.ToString() + "x Anima per DungeonLvL";
            case 3:
                return "Effect: + " + ArtifactGold.ToString() + " Gold per Enemy";
            case 4:
                return "Effect: Healing " + (LvL * 1000).ToString() + " Health every 10 Seconds";
            case 5:
                return "Effect: + " + ArtifactPetDmg.ToString() + " PetDamage";
            case 6:
                return "Effect: Enemies slowed by " + ArtifactSlowEnemy.ToString() + " %";
            case 7:
                return "Effect: Get " + (LvL * 250).ToString() + " Shield every 8 Seconds";
            case 8:
                return "Effect: Gives the starting Chest + " + ArtifactChestMod.ToString() + " Gold";
            case 9:
                return "Effect: Increases Ability Power by " + (LvL * 50).ToString();
            default:
                throw new System.Exception("There cant be a 11th artifact!");
        }
    }

    /// <summary>
    /// Kinds outside 0 to 9 fall through and do nothing.
    /// </summary>
    public void SetArtifact(bool active)
    {
        switch (whichArtifact)
        {
            case 0:
                DmgArtifact(active);
                break;
            case 1:
                HealthArtifact(active);
                break;
            case 2:
                AnimaArtifact(active);
                break;
            case 3:
                GoldIncomeArtifact(active);
                break;
            case 4:
                HealOverTimeArtifact(active);
                break;
            case 5:
                PetDmgArtifact(active);
                break;
            case 6:
                SlowEnemyMovementSpeedArtifact(active);
                break;
            case 7:
                GetShieldEveryXSecondsArtifact(active);
                break;
            case 8:
                ChestGoldArtifact(active);
                break;
            case 9:
                AbilityPowerArtifact(active);
                break;
        }
    }
    /// <summary>
    /// On the player, the sprite is hidden and no effect runs. Otherwise the sprite is set and the
    /// matching effect is called with false, which subtracts whatever amount is stored (0 right
    /// after Awake) and clears all stored amounts.
    /// </summary>
    public void SetArtifact(int which, bool onPlayer)
    {
        whichArtifact = which;
        if(onPlayer)
        {
            thisSprite.sprite = null;
            return;
        }
        thisSprite.sprite = WeaponEquipAssets.Instance.ArtifactSprites[which];
        switch (which)
        {
            case 0:
                DmgArtifact(false);
                break;
            case 1:
                HealthArtifact(false);
                break;
            case 2:
                AnimaArtifact(false);
                break;
            case 3:
                GoldIncomeArtifact(false);
                break;
            case 4:
                HealOverTimeArtifact(false);
                break;
            case 5:
                PetDmgArtifact(false);
                break;
            case 6:
                SlowEnemyMovementSpeedArtifact(false);
                break;
            case 7:
                GetShieldEveryXSecondsArtifact(false);
                break;
            case 8:
                ChestGoldArtifact(false);
                break;
            case 9:
                AbilityPowerArtifact(false);
                break;
        }
    }

    void DmgArtifact(bool active)
    {
        if (active)
        {
            // Example: LvL 2 adds 2000 damage and stores it; deactivation subtracts 2000 and Reset
            // zeroes it.
            ArtifactDamage = LvL * 1000;
            playerStats.ChangeDmg(ArtifactDamage);
        }
        else
        {
            playerStats.ChangeDmg(-ArtifactDamage);
            Reset();
        }
    }
    void HealthArtifact(bool active)
    {
        if (active)
        {
            ArtifactHealth = LvL * 1000;
            playerStats.IncreaseMaxHealth(ArtifactHealth);
            playerStats.HealFullLife();
        }
        else
        {
            playerStats.IncreaseMaxHealth(-ArtifactHealth);
            // Healing to full after removal is skipped when nothing was added.
            if (ArtifactHealth != 0)
            {
                playerStats.HealFullLife();
            }
            Reset();
        }
    }
    void AnimaArtifact(bool active)
    {
        if (active)
        {
            ArtifactAnimaMod = LvL * 10;
            playerStats.changeAnimaMod(ArtifactAnimaMod);
        }
        else
        {
            playerStats.changeAnimaMod(-ArtifactAnimaMod);
            Reset();
        }
    }
    void GoldIncomeArtifact(bool active)
    {
        if (active)
        {
            // Unlike the other bonuses, this adds to the stored amount instead of replacing it.
            ArtifactGold += LvL * 15;
            playerStats.changeGoldMod(ArtifactGold);
        }
        else
        {
            playerStats.changeGoldMod(-ArtifactGold);
            Reset();
        }
    }
    void HealOverTimeArtifact(bool active)
    {
        if (active)
        {
            ArtifactHeal = StartCoroutine(HealOverTime());
        }
        else
        {
            if (ArtifactHeal != null)
            {
                StopCoroutine(ArtifactHeal);
            }
            Reset();
        }
    }
    /// <summary>
    /// Heals at once, waits 10 s, then starts a fresh copy and stores its handle. The loop runs
    /// until HealOverTimeArtifact(false) stops the latest handle.
    /// </summary>
    IEnumerator HealOverTime()
    {
        playerStats.PlayerHeal(LvL * 1000);
        yield return new WaitForSeconds(10f);
        ArtifactHeal = StartCoroutine(HealOverTime());
    }
    void PetDmgArtifact(bool active)
    {
        if (active)
        {
            ArtifactPetDmg = LvL * 100;
            playerStats.ChangePetDamage(ArtifactPetDmg);
        }
        else
        {
            playerStats.ChangePetDamage(-ArtifactPetDmg);
            Reset();
        }
    }
    void SlowEnemyMovementSpeedArtifact(bool active)
    {
        if (active)
        {
            ArtifactSlowEnemy = LvL * 5;
            playerStats.changeEnemySlowMod(ArtifactSlowEnemy);
        }
        else
        {
            playerStats.changeEnemySlowMod(-ArtifactSlowEnemy);
            Reset();
        }
    }
    void GetShieldEveryXSecondsArtifact(bool active)
    {
        if (active)
        {
            ArtifactShield = StartCoroutine(ShieldOverTime());
        }
        else
        {
            if (ArtifactShield != null)
            {
                StopCoroutine(ArtifactShield);
            }
            Reset();
        }
    }
    /// <summary>
    /// Same loop as HealOverTime with an 8 s period; the shield amount and the feedback number both
    /// come from LvL * 250.
    /// </summary>
    IEnumerator ShieldOverTime()
    {
        ColorAssets assets = ColorAssets.Instance;
        playerStats.ChangeShield(1, LvL * 250);
        TextFeedback.Instance.InitFeedback(LvL * 250, "Shield", GameManager.instance.Player.gameObject, true, false, assets.GetSetShieldColor);
        yield return new WaitForSeconds(8f);
        ArtifactShield = StartCoroutine(ShieldOverTime());
    }
    void ChestGoldArtifact(bool active)
    {
        if (active)
        {
            // Example: LvL 2 adds 1000 gold to the starting chest.
            ArtifactChestMod = LvL * 500;
            playerStats.ChangeChestGoldMod(ArtifactChestMod);
        }
        else
        {
            playerStats.ChangeChestGoldMod(-ArtifactChestMod);
            Reset();
        }
    }
    void AbilityPowerArtifact(bool active)
    {
        if (active)
        {
            ArtifactAbility = LvL * 50;
            playerStats.ChangeAbilityPower(ArtifactAbility);
        }
        else
        {
            playerStats.ChangeAbilityPower(-ArtifactAbility);
            Reset();
        }
    }
    /// <summary>
    /// Only an active artifact is reapplied, after a 0.2 s wait.
    /// </summary>
    public void ResetThis()
    {
        if (active)
        {
            StartCoroutine(delay());
        }
    }
    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.2f);
        // Only the flat bonuses 0, 1, 5, 8 and 9 are added again, recomputed from the current LvL;
        // anima, gold, slow, heal and shield are left as they are.
        switch (whichArtifact)
        {
            case 0:
                DmgArtifact(true);
                break;
            case 1:
                HealthArtifact(true);
                break;
            case 5:
                PetDmgArtifact(true);
                break;
            case 8:
                ChestGoldArtifact(true);
                break;
            case 9:
                AbilityPowerArtifact(true);
                break;
        }
    }

    public void StandartStats()
    {
    }

    /// <summary>
    /// Kinds 4 and 7 store no amount and return 0, like any unknown kind.
    /// </summary>
    public int StatForLoad()
    {
        switch (whichArtifact)
        {
            case 0:
                return ArtifactDamage;
            case 1:
                return ArtifactHealth;
            case 2:
                return ArtifactAnimaMod;
            case 3:
                return ArtifactGold;
            case 5:
                return ArtifactPetDmg;
            case 6:
                return ArtifactSlowEnemy;
            case 8:
                return ArtifactChestMod;
            case 9:
                return ArtifactAbility;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Each kind reads its own index in artifactsData, then its effect runs with false, so the
    /// loaded amount is subtracted from the player's stats and all stored amounts are cleared.
    /// Kinds 4 and 7 and unknown kinds are skipped.
    /// </summary>
    public void loadData(DataToLoadSave data)
    {
        switch (whichArtifact)
        {
            case 0:
                ArtifactDamage = data.artifactsData[0];
                DmgArtifact(false);
                break;
            case 1:
                ArtifactHealth = data.artifactsData[1];
                Debug.Log(ArtifactHealth);
                HealthArtifact(false);
                break;
            case 2:
                ArtifactAnimaMod = data.artifactsData[2];
                AnimaArtifact(false);
                break;
            case 3:
                ArtifactGold = data.artifactsData[3];
                GoldIncomeArtifact(false);
                break;
            case 5:
                ArtifactPetDmg = data.artifactsData[5];
                PetDmgArtifact(false);
                break;
            case 6:
                ArtifactSlowEnemy = data.artifactsData[6];
                SlowEnemyMovementSpeedArtifact(false);
                break;
            case 8:
                ArtifactChestMod = data.artifactsData[8];
                ChestGoldArtifact(false);
                break;
            case 9:
                ArtifactAbility = data.artifactsData[9];
                AbilityPowerArtifact(false);
                break;
            default:
                break;
        }
    }
}
