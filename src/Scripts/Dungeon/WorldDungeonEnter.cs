/*
 * Controls the entrance to one world dungeon, chosen by the serialized id. When the player bumps
 * into it, the entrance spends a skull key and unlocks; without a key it shows a red message
 * naming the key it needs. Unlocking hides the first child's sprite and disables the circle
 * collider, and OnTriggerEnter2D raises enteredDungeon with the id and the second child as the
 * arrival point. The unlock flag is saved and loaded by id, and WorldDungeonManager.onReset can
 * also unlock the entrance.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldDungeonEnter : MonoBehaviour, ILoadSave
{
    public delegate void StartWorldDungeon(int id, Transform pos);
    public static event StartWorldDungeon enteredDungeon;

    private PlayerInventory _playerInventory;
    private bool isUnlocked = false;

    [SerializeField]
    private int id;

    private void Start()
    {
        WorldDungeonManager.onReset += OpenDungeonDoor;
        _playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
    }
    
    /// <summary>
    /// Returns true only when a key was found, and removes it in the same call, so each successful
    /// check uses up one key.
    /// </summary>
    private bool CheckIfHasSkullKey()
    {
        Item item = new Item { itemType = Item.Itemtype.SkullKey };
        int place = _playerInventory.containsItem(item, new List<int>());

        if(place != -1)
            _playerInventory.RemoveItemAtSlot(place, true);

        return place != -1;

    }

    /// <summary>
    /// Every entrance subscribes to the same static event, so this check makes the others ignore an
    /// id that is not theirs.
    /// </summary>
    private void OpenDungeonDoor(int id)
    {
        if(id != this.id) return;
        isUnlocked = true;

        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        GetComponent<CircleCollider2D>().enabled = false;
    }

    private void PortToDungeon()
    {
        enteredDungeon?.Invoke(id, transform.GetChild(1));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            PortToDungeon();
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.transform.tag == "Player")
        {
            if (CheckIfHasSkullKey())
            {
                OpenDungeonDoor(id);
            }
            else
            {
                // For any id outside 0 to 3 the key name stays empty.
                string skullType = "";
                switch(id)
                {
                    case 0:
                        skullType = "FIRST";
                        break;
                    case 1:
                        skullType = "SECOND";
                        break;
                    case 2:
                        skullType = "THIRD";
                        break;
                    case 3:
                        skullType = "FOURTH";
                        break;
                }
                TextFeedback.Instance.InitFeedback(0, "Can not open without the " + skullType + " Skull key!", transform.GetChild(0).gameObject, false, false, Color.red);
            }
        }
    }

    #region Saving / Loading
    public void LoadData(DataToLoadSave data)
    {
        // unlockedOnId must hold an entry at this id.
        isUnlocked = data.unlockedOnId[id];

        if(isUnlocked)
            OpenDungeonDoor(id);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.unlockedOnId[id] = isUnlocked;
    }

    #endregion

}
