/*
 * Counts unlocked achievements and raises the static allAchievementsReached event when the count
 * equals the number of direct children of this object.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance { get; private set; }
    public delegate void OnAllAchievements();
    public static event OnAllAchievements allAchievementsReached;
    int unlocked = 0;

    private void Awake()
    {
        Instance = this;
        unlocked = 0;
    }

    public void IncreaseUnlocked()
    {
        unlocked++;
        // The test is exact equality, so only the call that reaches the child count fires the
        // event.
        if(unlocked == this.transform.childCount)
        {
            allAchievementsReached?.Invoke();
        }
    }
}
