/*
 * Tracks the highest dungeon level reported by EnemyManager.OnLvlUp against the goal soll and
 * saves it.
 */
using UnityEngine;

public class DungeonLvLAchievement : AchievementNpc, ILoadSave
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
        EnemyManager.OnLvlUp += changeReached;
        if (Unlocked)
            return;
        initAchievement(reached, soll, "Dungeon Conqueror", "Dungeon Levels Reached", "You have reached " + soll + " Levels!");
    }
    private void changeReached(int lvl)
    {
        // Keeps the maximum, so a lower or repeated level, for example after starting over at
        // level 1, changes nothing.
        if (lvl > reached)
        {
            SetReached(lvl, false);
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        initAchievement(0, soll, "Dungeon Conqueror", "Dungeon Levels Reached", "You have reached " + soll + " Levels!");
        // fromSave true suppresses the popup, but a saved value at or above soll still unlocks the
        // achievement and reports it after one second.
        SetReached(data.DungeonLvLAchivementReached,true);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.DungeonLvLAchivementReached = reached;
    }
}
