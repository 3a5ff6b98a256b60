/*
 * Counts enemy deaths from Enemy.enemyDied, one per event, toward the goal soll and persists the
 * count.
 */
using UnityEngine;
using static Enemy;

public class EnemiesKilledAchievement : AchievementNpc, ILoadSave
{
    [SerializeField]
    int soll;
    protected override void Start()
    {
        enemyDied += changeReached;
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftMod = -1;
        changeInteract();
        // An achievement already unlocked by a loaded save keeps its "Unlocked" text, because
        // initAchievement would overwrite it.
        if (Unlocked)
            return;
        initAchievement(reached, soll, "We hate the dungeon", "Enemies Killed", "You have killed " + soll + " enemies!");
    }
    private void changeReached()
    {
        SetReached(reached + 1, false);
    }

    public void LoadData(DataToLoadSave data)
    {
        // Seeds with the current reached value, then SetReached replaces it with the saved count
        // and suppresses the popup.
        initAchievement(reached, soll, "We hate the dungeon", "Enemies Killed", "You have killed " + soll + " enemies!");
        SetReached(data.EnemiesKilledReached, true);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.EnemiesKilledReached = reached;
    }
}
