/*
 * Counts anima reported by PlayerStats.animaAdded toward the configured goal soll and stores the
 * running total in the save data.
 */
using UnityEngine;

public class AnimaReachedAchievement : AchievementNpc, ILoadSave
{
    [SerializeField]
    int soll;
    protected override void Start()
    {
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftMod = -1;
        changeInteract();
        // global:: is needed because the member named PlayerStats hides the type name here.
        global::PlayerStats.animaAdded += changeReached;
        // If a loaded save already unlocked the achievement, skipping initAchievement keeps the
        // "Unlocked" text instead of resetting it to progress text.
        if (Unlocked)
            return;
        initAchievement(reached, soll, "Master Of Anima", "Anima Collected", "You have collected " + soll + " Anima!");
    }
    private void changeReached(int howMuch)
    {
        // Adds the reported amount, so a single large gain can pass the goal in one step.
        SetReached(reached + howMuch, false);
    }
    public void LoadData(DataToLoadSave data)
    {
        initAchievement(0, soll, "Master Of Anima", "Anima Collected", "You have collected " + soll + " Anima!");
        SetReached(data.AnimaAchivementReached, true);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.AnimaAchivementReached = reached;
    }
}
