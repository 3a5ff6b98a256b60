/*
 * A harvestable world object that only tools of the matching kind can collect. resourceState
 * counts down over six hits, every second hit moves the sprite down one index from 2, and the
 * sixth hit collects it. Each hit restarts a five-second timer that restores the full state and
 * sprite if no further hit comes. On collection, the item goes into the player inventory or is
 * dropped in the world when the inventory is full, and the object is destroyed five seconds later.
 */
using System.Collections;
using UnityEngine;

public class Resource : MonoBehaviour
{

    private int resourceState = resourceStateStart;
    private const int resourceStateStart = 6;
    private int spriteState = spriteStateStart;
    private const int spriteStateStart = 2;
    private Sprite[] resourceSprite;
    private SpriteRenderer thisSprite;

    bool isCollected = false;
    Coroutine lastInactive;

    Item thisItem;
    int which;
    public Vector2 getPosition() { return transform.position; }

    /// <summary>
    /// Must run before any hit; the sprite array needs at least three entries because spriteState
    /// starts at 2.
    /// </summary>
    public void SetResource(int which, Item thisItem, Sprite[] resourceSprite)
    {
        thisSprite = GetComponent<SpriteRenderer>();
        this.which = which;
        this.thisItem = thisItem;
        this.resourceSprite = resourceSprite; thisSprite.sprite = this.resourceSprite[spriteState];


    }
    public int getWhich() { return which; }
    public bool GetsHit(int which)
    {
        // Returns false for the wrong kind or once collected, and true only on the collecting hit.
        if (this.which != which) { return false; }
        if (isCollected) { return false; }
        if (lastInactive != null)
        {
            StopCoroutine(lastInactive);
        }

        lastInactive = StartCoroutine(Inactive());

        // Trace: hits take the state 5, 4, 3, 2, 1, 0; at 4 the sprite index goes to 1, at 2 to 0,
        // and at 0 the object is collected.
        resourceState--;
        if (resourceState % 2 == 0)
        {
            if (resourceState == 0)
            {
                isCollected = true;
                // Stops the reset timer so a collected object does not regain its state.
                if (lastInactive != null) { StopCoroutine(lastInactive); }
                TextFeedback.Instance.InitFeedback(1, thisItem.GetName(), gameObject, true, false, ColorAssets.Instance.GetItemColor);
                StartCoroutine(Collect());
                return true;
            }

            spriteState--;

            thisSprite.sprite = resourceSprite[spriteState];




        }

        TextFeedback.Instance.InitFeedback(0, "!", this.gameObject, false, false, Color.red);
        return false;
    }
    IEnumerator Inactive()
    {
        yield return new WaitForSeconds(5f);
        TextFeedback.Instance.InitFeedback(0, "!", this.gameObject, false, false, Color.green);
        resourceState = resourceStateStart;
        spriteState = spriteStateStart;

        thisSprite.sprite = resourceSprite[spriteState];
    }
    IEnumerator Collect()
    {
        PlayerInventory _inventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        if (_inventory.isFull()) { ItemWorldManager.Instance.SpawnItemWorld(thisItem, transform.position); }
        else { _inventory.AddItem(thisItem); }

        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }


}
