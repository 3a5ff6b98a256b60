/*
 * Acts as a one-use barrier on a tilemap. Opening it clears listed tiles, places replacement tiles
 * and destroys its own object, rebuilding the dungeon nav mesh when flagged. Action selects how it
 * opens: 1 to 4 consume a blue, green or red key or a hammer from the player's inventory on
 * collision. An Action of -2 opens when the start chest is opened, and it locks the options menu
 * until then. An Action of -3 opens when all achievements are reached. Every blocked collision
 * plays an error sound and shows the configured text in the colour chosen by Color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NavMeshPlus.Components;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

public class UnlockShop : MonoBehaviour, IResetable, ILoadSave
{
    [SerializeField] private List<Vector3Int> positionsToDelete = new List<Vector3Int>();
    [SerializeField] private List<Vector3Int> positionsToPlaceTiles = new List<Vector3Int>();
    //Blue 1 : Green 2 : Red 3 : Yellow 4 
    [SerializeField] private int Action;
    [SerializeField] private int Color;
    /// <summary>
    /// Set only for Action -2, so only a barrier that locked the options will unlock them.
    /// </summary>
    private bool locked;
    private UnityEngine.Color usingColor;
    [SerializeField] private bool affectsDungeonSurface;
    [SerializeField] private ResetNpc resetNpc;
    /// <summary>
    /// For actions 1 to 4 it is recomputed on every collision; for the event-driven actions it
    /// becomes true only when their event fires.
    /// </summary>
    private bool canOpen = false;
    [SerializeField] private Tilemap TilemapToDelete;
    [SerializeField] private Tilemap TilemapToPlace;
    [SerializeField] private string TextDisplaying;
    [SerializeField] private TileBase spriteToPlace;
    [SerializeField] private TileBase spriteToPlace2;

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            //only for keys and hammer
            if (Action >= 1)
            {
                // The check consumes the item when it is found, so each successful opening costs
                // exactly one key or hammer.
                canOpen = CheckIfPlayerHasKey(col.gameObject.GetComponent<PlayerInventory>());
            }
            AudioManager.Instance.ErrorAudio.PlayOneShot(AudioManager.Instance.PlayerGoingAgainstBlockingObjectSound, 2f);
            if (Action == -2 && !canOpen)
            {
                // For the start-chest barrier the text appears at the player rather than at the
                // barrier.
                TextFeedback.Instance.InitFeedback(0, TextDisplaying, col.gameObject, false, false, usingColor);
                return;
            }
            else if (!canOpen)
            {
                TextFeedback.Instance.InitFeedback(0, TextDisplaying, gameObject, false, false, usingColor);
                return;
            }
            openDoor(false);

        }
    }

    /// <summary>
    /// Searches the inventory for the item matching Action and removes it from its slot if found.
    /// containsItem returns -1 when the item is absent, and any Action outside 1 to 4 leaves keyAt
    /// at -1, so the method returns false.
    /// </summary>
    private bool CheckIfPlayerHasKey(PlayerInventory _inventory)
    {
        int keyAt = -1;
        switch (Action)
        {
            case 1:
                keyAt = _inventory.containsItem(new Item { itemType = Item.Itemtype.BlueKey }, new List<int>());
                break;
            case 2:
                keyAt = _inventory.containsItem(new Item { itemType = Item.Itemtype.GreenKey }, new List<int>());
                break;
            case 3:
                keyAt = _inventory.containsItem(new Item { itemType = Item.Itemtype.RedKey }, new List<int>());
                break;
            case 4:
                keyAt = _inventory.containsItem(new Item { itemType = Item.Itemtype.Hammer }, new List<int>());
                break;
        }
        if (keyAt != -1)
        {
            _inventory.RemoveItemAtSlot(keyAt, true);
            return true;
        }
        return false;
    }

    private void Awake()
    {
        StartChest.openedChest += OpenedStartChest;
        AchievementManager.allAchievementsReached += openAchievement;

        // A Color outside 1 to 4 leaves usingColor at its default value.
        switch (Color)
        {
            case 1:
                usingColor = UnityEngine.Color.blue;
                break;
            case 2:
                usingColor = UnityEngine.Color.green;
                break;
            case 3:
                usingColor = UnityEngine.Color.red;
                break;

            case 4:
                usingColor = UnityEngine.Color.yellow;
                break;

        }
    }

    private void openAchievement()
    {
        if (Action == -3)
        {
            canOpen = true;
            openDoor(false);
        }
    }

    /// <summary>
    /// For an Action -2 barrier, OpenedStartChest already opens it with a nav mesh rebuild. For
    /// other actions only the openDoor call has an effect, and it skips the rebuild.
    /// </summary>
    public void openDoorLoad()
    {
        OpenedStartChest();
        openDoor(true);
    }

    private void Start()
    {
        if (Action == -2)
        {
            locked = true;
            InOptionsModeManager.Instance.LockOptions(true);

        }
    }

    private void OpenedStartChest()
    {
        if (Action == -2)
        {
            if (locked)
            {
                InOptionsModeManager.Instance.LockOptions(false);
            }
            canOpen = true;
            openDoor(false);
        }

    }

    private void openDoor(bool fromLoad)
    {
        foreach (var position in positionsToDelete)
        {
            // A zero position marks an empty entry and is skipped.
            if (position == Vector3Int.zero) { continue; }
            TilemapToDelete.SetTile(position, null);
        }

        // Counts every entry, zero or not, so the split between the two tiles follows list
        // position. With 6 entries, indices 0 to 2 get spriteToPlace and indices 3 to 5 get
        // spriteToPlace2.
        int count = 0;
        foreach (var position in positionsToPlaceTiles)
        {
            if (position == Vector3Int.zero)
            {
                count++;
                continue;
            }
            if (count < positionsToPlaceTiles.Count / 2)
            {
                TilemapToPlace.SetTile(position, spriteToPlace);
            }
            else
            {
                TilemapToPlace.SetTile(position, spriteToPlace2);
            }
            count++;
        }

        // A load skips the rebuild; a normal opening starts an asynchronous rebuild when the
        // barrier affects the dungeon surface.
        if (!fromLoad && affectsDungeonSurface)
        {
            GameManager.instance.DungeonNavMesh.GetComponent<NavMeshSurface>().BuildNavMeshAsync();
        }

        // Destroying the barrier also runs OnDestroy, which removes both event subscriptions.
        Destroy(gameObject);
    }

    public void ResetThis()
    {
        // Only the event-driven barriers are cleared; key barriers recompute canOpen on their next
        // collision.
        if (Action == -1 || Action == -2 || Action == -3)
        {
            canOpen = false;
        }
    }
    public void StandartStats()
    {
        return;
    }

    private void OnDestroy()
    {
        StartChest.openedChest -= OpenedStartChest;
        AchievementManager.allAchievementsReached -= openAchievement;

    }

    public void LoadData(DataToLoadSave data)
    {
        // Achievement barriers clear canOpen at once; every other barrier runs ResetThis after a
        // one-second delay through the coroutine.
        if (Action == -3) //if it is an achievement force it to close tiles
        {
            canOpen = false;
        }
        else
        {
            StartCoroutine(delay());
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {

    }

    private IEnumerator delay()
    {
        yield return new WaitForSeconds(1f);
        ResetThis();
    }
}
