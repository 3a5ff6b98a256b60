/*
 * Runs an NPC that trades Exp for one player level, with a 50% chance of a bonus skill point. The
 * price is (level + 1) times a per-level amount that grows by 5 every fifth purchase. The NPC can
 * be reset to its defaults or saved and loaded as a three-number list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LvLUpNpc : Interactable, IResetable, ILoadSave
{
    private int expNeeded;
    private AudioSource aSource;
    protected override void Awake()
    {
        StandartStats();
        aSource = gameObject.GetComponent<AudioSource>();
    }
    public void StandartStats()
    {
        // With these defaults the first level costs 10 Exp and the per-level amount starts at 12.
        expNeeded = 10;
        upgradedPriceAmount = 12;
        upgradeCount = 0;
    }
    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("Increase LvL by 1 for " + expNeeded + " Exp", 0, 0);
        canPurchase = true;
    }
    protected override void OnInteract()
    {
        if(PlayerStats.TryLvLUp(expNeeded))
        {
            ColorAssets clr = ColorAssets.Instance;
            // Random.Range with int bounds returns 0 or 1, so the skill point comes half the time.
            if(Random.Range(0,2) == 1)
            {
                PlayerStats.ChangeSkillPoints(1);
                TextFeedback.Instance.InitFeedback(0, "SkillPoint", PlayerStats.gameObject, false, false, clr.UpgradedColor);
            }
            if (!aSource.isPlaying)
            {
                aSource.PlayOneShot(AudioManager.Instance.PlayerLvLUpSound);
                StartCoroutine(stopMusic());
            }
            TextFeedback.Instance.InitFeedback(0, "LVL UP!", PlayerStats.gameObject,false, false, clr.UpgradedColor);
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            // The check runs before upgradeCount increments, so the amount rises at counts 0, 5,
            // 10 and so on; the first purchase turns 12 into 17.
            if (upgradeCount % 5 == 0)
            {
                upgradedPriceAmount += 5;
            }
            // If getLvL then reports 1, the next price is (1 + 1) * 17 = 34.
            expNeeded = (PlayerStats.getLvL() + 1) * upgradedPriceAmount;
            SetInteractable();
            upgradeCount++;
        }
        else
        {
            // A failed purchase marks the NPC as unable to sell.
            canPurchase = false;
        }
    }
    private IEnumerator stopMusic()
    {
        yield return new WaitForSeconds(1f);
        aSource.Stop();
    }
    public void ResetThis()
    {
        StandartStats();
    }
    public void LoadData(DataToLoadSave data)
    {
        expNeeded = data.LvLUpNpcData[0];
        upgradeCount = data.LvLUpNpcData[1];
        upgradedPriceAmount = data.LvLUpNpcData[2];
        data.LvLUpNpcData.Clear();
    }
    public void SaveData(ref DataToLoadSave data)
    {
        data.LvLUpNpcData.Clear();
        // The saved price is recomputed from the player's level rather than taken from expNeeded;
        // level 0 saves the default 10.
        if(PlayerStats.getLvL() == 0)
        {
            data.LvLUpNpcData.Add(10);
        }
        else
        {
            data.LvLUpNpcData.Add((PlayerStats.getLvL() + 1) * upgradedPriceAmount);
        }
        // The order price, count, amount must match the indices LoadData reads.
        data.LvLUpNpcData.Add(upgradeCount);
        data.LvLUpNpcData.Add(upgradedPriceAmount);
    }
}
