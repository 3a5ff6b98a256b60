/*
 * Singleton that keeps the list of live holy stones through the static HolyStone events and
 * performs the stone-wide abilities. lastType records the type of the stone added last.
 * ActivateAllHolyStone switches every live stone to that type, which also restarts their
 * lifetimes. JumpToNearestStone moves the player onto a stone close to the mouse.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaladinManager : MonoBehaviour
{
    public static PaladinManager instance { get; private set; }

    List<HolyStone> currentHolyStones = new List<HolyStone>();

    private void Awake()
    {
        instance = this;
        HolyStone.spawned += AddStones;
        HolyStone.destroyed += RemoveStones;
        lastType = HolyStone.StoneType.Idle;
    }

    private HolyStone.StoneType lastType;

    #region Stone Actions

    public void ActivateAllHolyStone()
    {
        foreach (var t in new List<HolyStone>(currentHolyStones))
        {
            // Until a stone has been added, lastType is Idle and nothing changes.
            if (lastType == HolyStone.StoneType.Idle) return;

            t.Type = lastType;
        }
    }

    public void JumpToNearestStone()
    {
        Vector2 toGoPos = getNearestStonePos();

        Debug.Log(toGoPos);

        // Zero is what getNearestStonePos returns when no stone qualifies, so the player stays
        // put.
        if (toGoPos == Vector2.zero) return;

        GameManager.instance.Player.position = toGoPos;
    }

    private Vector2 getNearestStonePos()
    {
        Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector2 ToGoPos = Vector2.zero;

        foreach (var item in new List<HolyStone>(currentHolyStones))
        {
            // A stone qualifies only within 0.3 units of the mouse, and the closest one wins; the
            // pick starts at the origin.
            if (Vector2.Distance(item.transform.position, mouse) < 0.3f &&
            Vector2.Distance(item.transform.position, mouse) < Vector2.Distance(ToGoPos, mouse))
            {
                ToGoPos = item.transform.position;
            }
        }

        return ToGoPos;
    }

    #endregion

    #region Add / Remove

    private void AddStones(HolyStone stone)
    {
        if (!currentHolyStones.Contains(stone))
        {
            currentHolyStones.Add(stone);
            lastType = stone.Type;
        }
    }

    private void RemoveStones(HolyStone stone)
    {
        if (currentHolyStones.Contains(stone))
        {
            currentHolyStones.Remove(stone);
        }
    }
    #endregion

    /// <summary>
    /// Static events outlive this object, so its handlers are removed here.
    /// </summary>
    private void OnDestroy()
    {
        HolyStone.spawned -= AddStones;
        HolyStone.destroyed -= RemoveStones;
    }
}
