/*
 * Records the highest dungeon level reached, taken from EnemyManager level-up events. It reports
 * that level when the player interacts with it and keeps it in save data.
 */
using UnityEngine;

public class HighScoreScript : Interactable , ILoadSave
{
    [SerializeField] ResetNpc npc;
    private int  maxDungeonReached = 0;
    private void OnEnable()
    {
        // Starts at zero on enable; LoadData replaces it with the saved value.
        maxDungeonReached = 0;
        EnemyManager.OnLvlUp += DngCheck;
        shiftMod = -1;
    }
    private void OnDisable()
    {
        EnemyManager.OnLvlUp -= DngCheck;
    }
    void DngCheck(int LvL)
    {
        // Keeps only the largest level seen, so reports of lower levels change nothing.
        if(maxDungeonReached < LvL)
        {
            maxDungeonReached  =  LvL;
        }
    }
    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("get your highest DungeonLvL Reached!" , 0 ,0);
        this.canPurchase = true;
    }

    protected override void OnInteract()
    {
        if(!canPurchase)
            return;

        // The sound plays only when it isn't already playing, so repeated presses don't stack it.
        if(!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }

                ColorAssets color = ColorAssets.Instance;

        TextFeedback.Instance.InitFeedback(0 , maxDungeonReached.ToString()+ " was the Highest you have reached!", this.gameObject, false, false, color.UpgradedColor);
        // Removes the UI entry and registers a fresh one, so the object can be used again.
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        SetInteractable();

    }

    public void LoadData(DataToLoadSave data)
    {
        maxDungeonReached = data.HighestDungeonReachedForHighScoreScript;
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.HighestDungeonReachedForHighScoreScript = maxDungeonReached;
    }
}
