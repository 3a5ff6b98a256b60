/*
 * Entry portal to the ritual. Touching it with a RitualKey consumes the key and clears
 * projectiles. It then raises onEnter so the manager and enemy reset, records the dungeon for
 * death handling and moves the player inside.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigDungeonPortal : MonoBehaviour
{
    Transform PortLocation;
    bool canEnter;
    public static event OnBigPortalEnter onEnter;

    public delegate void OnBigPortalEnter();
    private void Awake()
    {
        PortLocation = transform.GetChild(0);
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag != "Player")
            return;
        ColorAssets colorAssets = ColorAssets.Instance;
        int whereKeyIs = -1;
        PlayerInventory player = col.gameObject.GetComponent<PlayerInventory>();
        // containsItem returns -1 when no key is found, which leaves canEnter false and shows the
        // warning instead.
        whereKeyIs = player.containsItem(new Item { itemType = Item.Itemtype.RitualKey }, new List<int>());
        if (whereKeyIs != -1)
            canEnter = true;
        if (canEnter)
        {
            player.RemoveItemAtSlot(whereKeyIs, true);
            GameManager.instance.destroyAllProjectiles();
            onEnter?.Invoke();
            GameManager.instance.whichDeath = (int)DungeonCheck.dungeons.BigDungeon;
            col.transform.position = PortLocation.position;
            canEnter = false;
        }
        else
        {
            TextFeedback.Instance.InitFeedback(0, "Can only enter with a dungeon key!", gameObject, false, false, Color.red);
        }
    }
}
