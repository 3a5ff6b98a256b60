/*
 * Runs the full reset of the run. It listens to dungeon level-ups, and above level 100 it grants
 * artifacts and builds up an anima reward, while tracking the best level this reset and overall.
 * Interacting calls ResetAll. Unless a bank loan is open, ResetAll pays out the anima, resets
 * every IResetable in the scene and grants skill points, and one second later it hands out
 * milestone items and saves. All counters persist through ILoadSave.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class ResetNpc : Interactable, ILoadSave
{
    /// <summary>
    /// Anima paid out by the next reset. It grows in CheckdngLvl on each new all-time level and is
    /// zeroed by ResetAll.
    /// </summary>
    public int anima;
    private int animaMod;
    /// <summary>
    /// Starts at 1, so the number of counted resets is resetCounter - 1, as getResets and the
    /// prompt show.
    /// </summary>
    private int resetCounter;
    private int maxDungeonLvlReached;
    private int dungeonToUnlock;
    private bool activated;
    /// <summary>
    /// Set when a level beats maxDungeonLvlReached. A reset without it neither raises resetCounter
    /// nor gives milestone items.
    /// </summary>
    private bool MadeProgress;
    private int maxDungeonLvlReachedThisReset;
    [SerializeField] private BankShop _bankShop;

    protected override void Awake()
    {
        base.Awake();
        shiftMod = -1;
        activated = false;
        MadeProgress = false;
        dungeonToUnlock = 101;
        resetCounter = 1;
        // Feeds every level-up from the static EnemyManager.OnLvlUp into CheckdngLvl.
        EnemyManager.OnLvlUp += CheckdngLvl;
        maxDungeonLvlReached = 1;
        maxDungeonLvlReachedThisReset = 1;
        anima = 0;
        animaMod = 1;
    }


    public int getResets()
    {
        return resetCounter - 1;
    }

    private void CheckdngLvl(int lvl)
    {
        if (lvl <= 100) return;
        // Grants an artifact with a random id from 0 to 9 at 101, 201, 301 and so on, once per
        // reset, because the best level this reset must still be lower.
        if ((lvl - 1) % 100 == 0 && lvl > maxDungeonLvlReachedThisReset)
            GameManager.instance.Player.GetComponent<PlayerInventory>().addArtifact(Random.Range(0, 10));
        if (lvl > maxDungeonLvlReachedThisReset) maxDungeonLvlReachedThisReset = lvl;
        if (lvl > maxDungeonLvlReached)
        {
            MadeProgress = true;
            maxDungeonLvlReached = lvl;
            // Every tenth level from 101 on (101, 111, 121, and so on) raises the per-level reward
            // by 1 + resetCounter. Example: with resetCounter 1 and animaMod 1, first reaching 101
            // makes animaMod 3 and adds 3 plus the player's anima bonus. Reaching 102 then adds
            // the same amount again.
            if ((lvl - 1) % 10 == 0) animaMod += 1 + resetCounter;
            if (PlayerStats != null)
                anima += animaMod + PlayerStats.getAnimaMod();
            else
            {
                // Fetches PlayerStats here when it has not been set yet.
                PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
                anima += animaMod + PlayerStats.getAnimaMod();
            }
        }
    }

    public int getMaxDungeonReached()
    {
        return maxDungeonLvlReached;
    }

    protected override void SetInteractable()
    {
        // dungeonToUnlock starts at 101. After a reset with progress it becomes one past the best
        // level reached.
        interactableUiId = InteractableUi.SendInteractableForReset(
            "Reset The Run (" + (resetCounter - 1) + " Total Resets)",
            0, dungeonToUnlock);
        canPurchase = true;
    }

    protected override void OnInteract()
    {
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        ResetAll();
        canPurchase = false;
    }

    /// <summary>
    ///     This is the function to reset players permanent progress to start all over.
    ///     This will reward the player with some anima based on how far he is in dungeon progress
    /// </summary>
    public void ResetAll()
    {
        // An open loan cancels the reset before any state changes.
        if (_bankShop.hasLoan())
        {
            AnimationUi.Instance.InitUiPopUp("", "You still have an ongoing loan in the bank!");
            return;
        }

        PlayerStats.ChangeAnima(anima, true);
        maxDungeonLvlReachedThisReset = 1;
        anima = 0;
        // Captured before MadeProgress is cleared, so saveDelay knows whether this reset counted.
        bool newReset = MadeProgress;
        if (MadeProgress)
        {
            dungeonToUnlock = getMaxDungeonReached() + 1;
            resetCounter++;
        }

        MadeProgress = false;
        //The bonus stats go first: the inventory's reset then takes off no bonus from stats that their own reset has already cleared
        foreach (var i in FindObjectsOfType<MonoBehaviour>().OfType<IResetable>().OrderBy(i => !(i is BonusStatsManager)))
            i.ResetThis();
        // Passes the number of counted resets so far.
        PlayerStats.ChangeSkillPoints(resetCounter - 1);
        StartCoroutine(saveDelay(newReset));
    }

    /// <summary>
    /// Waits one second, then gives the item for the first to fourth counted resets (resetCounter 2
    /// to 5). It saves every time, including after a reset with no progress.
    /// </summary>
    IEnumerator saveDelay(bool newReset)
    {
        yield return new WaitForSeconds(1f);
        if (newReset && resetCounter == 2)
        {
            AnimationUi.Instance.InitUi("BLUE KEY", "This key has blue shimmering all over it, usually those are used to open doors... maybe this time its different (its not)", ItemAssets.Instance.BlueKey);
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.BlueKey });
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.BlueKey });
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.BlueKey });
            AnimationUi.Instance.InitUi("WORLD LEVEL", "Since you have resetted, your World Level is on beginner again, if you want it to increase visit a World Dungeon and finish it!", ItemAssets.Instance.QuestionMark);
        }
        if (newReset && resetCounter == 3)
        {
            AnimationUi.Instance.InitUi("GREEN KEY", "This key has green shimmering all over it, usually those are used to open doors... maybe this time its different (its not)", ItemAssets.Instance.GreenKey);
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.GreenKey });
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.GreenKey });
        }
        if (newReset && resetCounter == 4)
        {
            AnimationUi.Instance.InitUi("RED KEY", "This key has red shimmering all over it, usually those are used to open doors... maybe this time its different (its not)", ItemAssets.Instance.RedKey);
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.RedKey });
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.RedKey });
        }
        if (newReset && resetCounter == 5)
        {
            AnimationUi.Instance.InitUi("HAMMER", "This thing could be used to smash skulls, maybe even little rocks...", ItemAssets.Instance.Hammer);
            playerInventory.AddItem(new Item { itemType = Item.Itemtype.Hammer });
        }
        SaveLoadManager.Instance.SaveGame();
    }

    /// <summary>
    /// Restores the same eight fields that SaveData writes.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        anima = data.resetAnima;
        animaMod = data.resetAnimaMod;
        resetCounter = data.resetCounter;
        maxDungeonLvlReached = data.maxDungeonLvlReached;
        dungeonToUnlock = data.dungeonToUnlock;
        activated = data.activated;
        MadeProgress = data.MadeProgress;
        maxDungeonLvlReachedThisReset = data.maxDungeonLvlReachedThisReset;
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.resetAnima = anima;
        data.resetAnimaMod = animaMod;
        data.resetCounter = resetCounter;
        data.maxDungeonLvlReached = maxDungeonLvlReached;
        data.dungeonToUnlock = dungeonToUnlock;
        data.activated = activated;
        data.MadeProgress = MadeProgress;
        data.maxDungeonLvlReachedThisReset = maxDungeonLvlReachedThisReset;
    }
}
