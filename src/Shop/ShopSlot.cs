/*
 * Sells one Item at the item's own price. The first player contact caches inventory, stats and UI
 * references and shows a "buy for N Gold" prompt. Holding E for FillTimer seconds runs
 * InteractAction, which calls TryBuying. On success the item moves to the player's inventory, the
 * slot shows EmptySprite and the shop's SetItems is called.
 */
using UnityEngine;

public class ShopSlot : Interactable
{
    private Item itemInThisSlot;
    private int price;
    public Shop thisShop{get;set;}
    public void SetItem(Item item)
    {
        shiftMod = 8;
        itemInThisSlot = item;
        thisSprite.sprite = item.GetSprite();
        price = itemInThisSlot.GetPrice();
        return;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            // The references are filled on player contact whenever any of them is missing.
            if(playerInventory == null || slider == null || InteractableUi == null || PlayerStats == null){
                playerInventory = col.GetComponent<PlayerInventory>();
                slider = GameManager.instance.InteractESlider;
                InteractableUi = GameManager.instance.InteractableUi;
                PlayerStats = col.GetComponent<PlayerStats>();
            }

            // An empty slot shows no prompt.
            if(itemInThisSlot == null){return;}
            canPurchase = true;
            SendInteractable();
            changeShiftMod();
        }

    }
    public void SendInteractable(){
        if(!canPurchase){return;}
        interactableUiId = InteractableUi.SendInteractable("buy for "+price+" Gold",0,0);
    }
    public void clearItem()
    {
        itemInThisSlot = null;
    }
    private void TryBuying(){
        if(itemInThisSlot == null){return;}
        // A full inventory stops the purchase before any gold is taken.
        if (playerInventory.isFull())
        {
            TextFeedback.Instance.InitFeedback(0,"Inventory full! :(",PlayerStats.gameObject,false,false,Color.red);
            canPurchase = true;
            return;
        }
        if (PlayerStats.TryBuy(price)){
            if(!AudioManager.Instance.UpgradeAudio.isPlaying){
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            AddThisItemToPlayer();
            thisShop.SetItems(true);
        }
        canPurchase = true;
    }
    private System.Collections.IEnumerator InteractAction(){
        isHoldingInteractButton = true;
        yield return new WaitForSeconds(FillTimer);
        isHoldingInteractButton = false;
        if(shiftDown){
            // With left shift held, shiftMod - 1 extra attempts run before the normal one, so a
            // shiftMod of 8 gives 8 attempts; once a purchase empties the slot, each later attempt
            // returns at once.
            for (int i = 0; i < shiftMod-1; i++){
                TryBuying();
            }
        }
        TryBuying();
        changeShiftMod();
        slider.fillAmount = 0;
    }
    protected override void Update()
    {
        
        if(Input.GetKeyDown(KeyCode.LeftShift)){shiftDown = true;}
        if(Input.GetKeyUp(KeyCode.LeftShift)){shiftDown = false;}


        // Starts only when this slot's prompt is the one currently shown.
        if(canPurchase && Input.GetKeyDown(KeyCode.E) && itemInThisSlot != null && InteractableUi.CompareInteractable(interactableUiId))
        {
            lastCoroutine = StartCoroutine(InteractAction());
        }
        if(isHoldingInteractButton){
            slider.fillAmount +=FillAmount*Time.deltaTime;
        }
        // Releasing E before FillTimer has passed stops the coroutine, so nothing is bought and
        // the bar resets.
        if(lastCoroutine != null && Input.GetKeyUp(KeyCode.E)){
            StopCoroutine(lastCoroutine);
            isHoldingInteractButton = false;
            slider.fillAmount = 0;
            canPurchase = true;
        }
    }

    private void AddThisItemToPlayer(){
        TextFeedback.Instance.InitFeedback(1,itemInThisSlot.GetName(),this.gameObject,true,true,Color.blue);
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        playerInventory.AddItem(itemInThisSlot);
        itemInThisSlot = null;
        thisSprite.sprite = EmptySprite;
    }
    public bool HasItem(){
        if (itemInThisSlot == null){
            return false;
        } else {return true;}
    }

}
