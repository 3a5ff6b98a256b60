/*
 * Counts completed quests from QuestsManager.completedQuest toward soll. The count is saved in and
 * loaded from data.BoughtWeaponsAchivementReached.
 */
using UnityEngine;

public class QuestsCompletedAchievement : AchievementNpc, ILoadSave
{
    [SerializeField]
    int soll;
    protected override void Start()
    {
        QuestsManager.completedQuest += changeReached;
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftMod = -1;
        changeInteract();
        // Skipping initAchievement when already unlocked preserves the "Unlocked" text.
        if (Unlocked)
            return;
        initAchievement(reached, soll, "A million Quests", "Quests Completed", "You have completed " + soll + " Quests!");
    }
    private void changeReached()
    {
        // Each completion event adds exactly one, whatever quest raised it.
        SetReached(reached + 1, false);
    }

    public void LoadData(DataToLoadSave data)
    {
        initAchievement(reached, soll, "A million Quests", "Quests Completed", "You have completed " + soll + " Quests!");
        SetReached(data.BoughtWeaponsAchivementReached, true);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.BoughtWeaponsAchivementReached = reached;
    }
}
