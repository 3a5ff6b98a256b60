/*
 * Drives the weapon-ability slot in the UI: it shows the held item's sprite, runs a radial
 * cooldown overlay and opens a tooltip on hover. Cooldowns arrive through the static
 * WeaponAbility.cooldown event, which is subscribed in Start and removed in OnDestroy. Update
 * counts the remaining time down and sets the child image's fill to the fraction that is left.
 * Awake fetches both images, so SetItem and EmptyHand rely on it having run first.
 */
using UnityEngine;
using UnityEngine.UI;

internal class AbilityInHand : MonoBehaviour
{
    Item item;
    Sprite Empty;
    Image thisImage;
    Image CdImage;
    UIPlayerInventory UiInventory;
    
    bool onCooldown;
    float currentCooldown;
    float startCoolDown;
    Transform toolTip;
    public void SetItem(Item item){
        this.item = item;
        thisImage.enabled = true;
        thisImage.sprite = item.GetSprite();
    }
    public void EmptyHand(){
        item = null;
        SetOffCooldown();
        thisImage.sprite=Empty;
        thisImage.enabled = false;
    }
    void SetOnCooldown(float coolDown){
        startCoolDown = coolDown;
        CdImage.fillAmount = 1f;
        currentCooldown = coolDown;
        onCooldown = true;
    }
    void SetOffCooldown(){
        onCooldown = false;
        CdImage.fillAmount = 0;
    }
    void Update(){
        if(onCooldown){
            if(currentCooldown <= 0){
                SetOffCooldown();
                return;
            }
            currentCooldown -= Time.deltaTime;
            // For example, a 4 second cooldown with 1 second left gives a fill of 0.25.
            CdImage.fillAmount = currentCooldown/startCoolDown;
        }
    }

    private void Awake()
    { 
        CdImage = transform.GetChild(0).GetComponent<Image>();
        CdImage.fillAmount=0;
        thisImage = GetComponent<Image>();
    }
    private void Start()
    { 
        WeaponAbility.cooldown += SetOnCooldown;
        UiInventory = GameManager.instance.UiInventory;
        // Keeps the slot's starting sprite so EmptyHand can put it back.
        Empty = GetComponent<Image>().sprite;
    }
    void OnDestroy(){
        WeaponAbility.cooldown -= SetOnCooldown;
    }

    void OnMouseEnter(){
        if(item is null) return;
        toolTip = ToolTipManager.Instance.initToolTipForAbility(new ToolTipInformation(item.GetName(), new System.Collections.Generic.List<string> { item.WeaponAbilityToolTip().Item1, }, item.WeaponAbilityToolTip().Item2, -1));
    }

    void OnMouseExit(){
        if (item is null) return;
        if(toolTip == null) return;
        ToolTipManager.Instance.stopToolTip(toolTip);
    }
}
