/*
 * Counts SpeechBubbleTrigger.TalkOnce events, one per event, toward soll and persists the count as
 * villagersTalkedTo.
 */
using UnityEngine;
using static SpeechBubbleTrigger;

public class TalkToEveryNpcAchievement : AchievementNpc, ILoadSave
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
        TalkOnce += changeReached;
        // If a loaded save already unlocked the achievement, the "Unlocked" text stays instead of
        // being reset to progress.
        if (Unlocked)
            return;
        initAchievement(reached, soll, "Very Talkative", "Villagers spoken to", "You have Spoken to " + soll + " Villagers!");
    }
    private void changeReached()
    {
        SetReached(reached + 1, false);
    }

    public void LoadData(DataToLoadSave data)
    {
        // Starts from 0 so the saved count alone decides progress. Loading shows no popup.
        initAchievement(0, soll, "Very Talkative", "Villagers spoken to", "You have Spoken to " + soll + " Villagers!");
        SetReached(data.villagersTalkedTo,true);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.villagersTalkedTo = reached;
    }
}
