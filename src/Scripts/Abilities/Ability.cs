/*
 * Base behaviour for player abilities. It keeps a level, an on/off flag and a list of target
 * transforms, and it raises the static activated event with a tooltip and a sprite whenever
 * Activate or upgrade runs. Start takes the player and its PlayerStats from GameManager.instance
 * and sets the level to 1. ChangeTarget reorders the target list at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ability : MonoBehaviour
{
    public delegate void OnActivate(ToolTipInformation info, Sprite sprite);
    protected int LvL;
    public bool isActive;
    protected string AbilityName;
    protected int Damage;
    protected Transform player;
    protected string Description;

    protected PlayerStats PlayerStats;
    protected List<Transform> targets = new();
    private Sprite ThisSprite;
    /// <summary>
    /// This event is static, so one subscriber hears every ability instance. It receives the
    /// tooltip from getToolTip and the sprite passed to Activate.
    /// </summary>
    public static event OnActivate activated;

    public virtual void OnPause()
    {
    }


    /// <summary>
    /// Returns a random permutation in a new list by writing each element, in order, to a random
    /// index that is not yet taken. Example: for A, B, C with draws 2, 0, 1 the result is B, C, A.
    /// An empty list gives an empty copy.
    /// </summary>
    public List<Transform> Shuffle(List<Transform> oldList)
    {
        var newList = new List<Transform>(oldList);
        var alreadyUsedList = new List<int>();
        for (var i = 0; i < oldList.Count; i++)
            newList[getNumber(oldList.Count, ref alreadyUsedList)] = oldList[i];

        return newList;
    }

    /// <summary>
    /// Draws again until the index is not in alreadyUsed, then records it, so each index comes back
    /// once per shuffle.
    /// </summary>
    private int getNumber(int listCount, ref List<int> alreadyUsed)
    {
        var returnNumber = Random.Range(0, listCount);
        if (alreadyUsed.Contains(returnNumber)) return getNumber(listCount, ref alreadyUsed);

        alreadyUsed.Add(returnNumber);
        return returnNumber;
    }


    public void AddTarget(Transform target)
    {
        targets.Add(target);
    }

    public void ChangeTarget()
    {
        // With zero or one target there is nothing to reorder.
        if (targets.Count <= 1) return;
        targets = Shuffle(targets);
    }

    public void RemoveTarget(Transform target)
    {
        targets.Remove(target);
    }

    private void Start()
    {
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        AbilityName = "";
        player = GameManager.instance.Player;
        LvL = 1;
    }

    public void Switch(bool Active)
    {
        isActive = Active;
    }

    public string getAbilityName()
    {
        return AbilityName;
    }

    public virtual string getDescription()
    {
        return Description;
    }

    public void upgrade()
    {
        LvL++;
        // Uses ThisSprite, which stays null until Activate has run.
        activated?.Invoke(getToolTip(), ThisSprite);
    }

    private ToolTipInformation getToolTip()
    {
        var localAbilityName = getAbilityName();
        var localInputInformation = new List<string>();
        localInputInformation.Add("Press 'G' to change the target of the ability");
        return new ToolTipInformation(localAbilityName, localInputInformation, getDescription(), -1);
    }

    public void Activate(Sprite sprite)
    {
        isActive = true;
        ThisSprite = sprite;
        activated?.Invoke(getToolTip(), sprite);
    }

    public virtual void Deactivate()
    {
        isActive = false;
    }
}
