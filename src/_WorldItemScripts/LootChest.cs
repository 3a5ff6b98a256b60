/*
 * A chest that hands its items to the player on the first collision, then shows the opened sprite
 * and destroys itself five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LootChest : MonoBehaviour
{
    private AudioSource aSource;
    private SpriteRenderer sprite;

    private bool opened;

    private List<Item> itemsInThisChest;

    /// <summary>
    /// Must be called before the player touches the chest, because the collision loops over this
    /// list.
    /// </summary>
    public void AddItems(List<Item> items)
    {
        itemsInThisChest = items;
    }
    
    // Start is called before the first frame update
    void Start()
    { 
        aSource = GetComponent<AudioSource>();
        opened = false;
        sprite = GetComponent<SpriteRenderer>();
        sprite.sprite = ItemAssets.Instance.ItemChestClosed;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Later collisions return here, so the items are given only once.
            if (opened)
            {
                return;
            }
            if (!opened)
            {
                if (!aSource.isPlaying)
                {
                    aSource.PlayOneShot(AudioManager.Instance.openDoorsSound,20);
                }
                // Each item goes to the colliding player's PlayerInventory and is announced with
                // green feedback.
                foreach (var item in itemsInThisChest)
                {
                    col.gameObject.GetComponent<PlayerInventory>().AddItem(item);
                    TextFeedback.Instance.InitFeedback(1, item.GetName(), gameObject, true, false, Color.green);
                }
                
            }
            opened = true;
            sprite.sprite = ItemAssets.Instance.ItemChestOpened;
            // The opened sprite stays visible for five seconds before the object is destroyed.
            StartCoroutine(pickUpDelay());
        }
        
    }

    IEnumerator pickUpDelay()
    {
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }
}
