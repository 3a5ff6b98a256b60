/*
 * Tracks progress toward one achievement and keeps the text shown when the player interacts with
 * the NPC. Subclasses call initAchievement once and then feed counts into SetReached. Reaching the
 * goal shows a popup (except when loading a save), marks the achievement Unlocked and reports it
 * to AchievementManager one second later.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class AchievementNpc : Interactable
{
    string achievementText;
    int toReach;
    protected int reached;
    string AchievementName;
    string AchievementBody;
    string UiBody;
    protected bool Unlocked;
    protected void initAchievement(int reached, int toReach, string AchievementName, string AchievementBody, string UiBody)
    {
        this.toReach = toReach;
        this.reached = reached;
        this.AchievementName = AchievementName;
        this.AchievementBody = AchievementBody;
        this.UiBody = UiBody;
        
        achievementText = AchievementName + "\n" + reached + "/" + toReach + " " + AchievementBody;
    }
    /// <summary>
    /// Once Unlocked is set, later counts are ignored, so the unlock and its report happen at most
    /// once per instance. Example: with toReach 10, reached 9 gives "Name\n9/10 Body", and reached
    /// 10 switches the text to "Name Unlocked".
    /// </summary>
    protected void SetReached(int reached, bool fromSave)
    {
        if (Unlocked)
            return;
        this.reached = reached;
        if(reached >= toReach)
        {
            if(!fromSave)
            {
                AnimationUi.Instance.InitUi(AchievementName, UiBody,ItemAssets.Instance.Hammer);
            }
            StartCoroutine(delayForUnlockDoor());
            achievementText = AchievementName + " Unlocked";
            Unlocked = true;
        }
        else
        {
            achievementText = AchievementName + "\n" + reached + "/" + toReach + " " + AchievementBody;
        }
    }
    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable(achievementText, 0);
    }
    IEnumerator delayForUnlockDoor()
    {
        yield return new WaitForSeconds(1);
        AchievementManager.Instance.IncreaseUnlocked();
    }
}
