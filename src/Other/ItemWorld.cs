/*
 * Represents an item lying in the world. It shows the item's sprite, and when a collider tagged
 * ItemsPickUp enters its trigger it adds the item to the player's inventory and destroys itself,
 * unless the inventory is full. The static pickedUp event fires from OnDestroy, so it fires on any
 * destruction, not only on pick-up.
 */
using UnityEngine;
public class ItemWorld : MonoBehaviour
{
    SpriteRenderer sprite;
    Item item;
    public delegate void OnPickUp(ItemWorld itemWorld);
    public static event OnPickUp pickedUp;

    public string getName(){
        return item.GetName();
    }



    private void Awake(){
        item = new Item();
    }
    public void SetItem(Item item){
        this.item = item;
        
        sprite = GetComponent<SpriteRenderer>();
        sprite.sprite = this.item.GetSprite();
    }
    private void OnDestroy(){
        pickedUp?.Invoke(this);
    }
    private void OnTriggerEnter2D(Collider2D col){
        if(col.tag=="ItemsPickUp"){
            PlayerInventory PlayerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
            if(PlayerInventory.isFull()){
                TextFeedback.Instance.InitFeedback(0, "Inventory full!", transform.gameObject,false,false, Color.red);
                
                return;
            }
            PlayerInventory.AddItem(item);
            Destroy(gameObject);
        }
    }

    public Item getItem(){
        return item;
    }


}
