/*
 * Weapon unlock slot that BuyWeaponsShop adds and configures at runtime. Until it is bought it
 * offers "Unlock <type> for <price> Gold". A purchase marks it unlocked, writes true into the
 * shop's unlocked list at thisId and raises the static OnUnlock event with whichWeapon. The
 * component is added at runtime, so its Start runs after the shop has set standartPrice, and
 * StandartStats copies the right price.
 */
using UnityEngine;

public class BuyWeaponSlot : UpgradeSlot, IResetable
{
    public string WeaponType { get; set; }
    public int whichWeapon { get; set; }
    public Sprite WeaponSprite { get; set; }
    public string WeaponDescription { get; set; }
    private string ModifiableUpgradeText;
    public BuyWeaponsShop thisShop;
    public int thisId;
    private bool unlocked;
    private int standartPrice;
    public delegate void UnlockWeaponAction(int Weapon);
    public static event UnlockWeaponAction OnUnlock;
    //Sets shift mod for this slot
    protected override void Start()
    {

        shiftModText = GameManager.instance.shiftModifiableText;
        slider = GameManager.instance.InteractESlider;
        shiftMod = -1;
        StandartStats();
    }
    protected override void SetInteractable()
    {
        base.SetInteractable();
        changeShiftMod();
    }
    public void SetStandartPrice(int howMuch){
        standartPrice = howMuch;
    }
    public void StandartStats(){
        //Sets the price
        price = standartPrice;
        // An unlocked slot keeps its "Already Unlocked!" text and only has its price refreshed.
        if(unlocked){return;}
        ModifiableUpgradeText = "Unlock "+WeaponType+" for "+price.ToString()+" Gold";
        return;
    }
    private void FixedUpdate()
    {
    }
    protected override string UpgradeText()
    {
        return ModifiableUpgradeText;
    }
    protected override void OnInteract()
    {
        base.OnInteract();
        // Checked after the base call; nothing is unlocked when canPurchase is false.
        if(!canPurchase){return;}
        if(!AudioManager.Instance.UpgradeAudio.isPlaying){
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }
        ColorAssets colorAssets = ColorAssets.Instance;
        AnimationUi.Instance.InitUiWithoutUnlocked(WeaponType+" can be dropped now!", WeaponDescription,WeaponSprite);
        OnUnlock?.Invoke(whichWeapon);
        UnlockThisWeapon();
        SetInteractable();

    }
    public void UnlockThisWeapon(){
        unlocked = true;
        ModifiableUpgradeText = "Already Unlocked!";
        thisShop.unlocked[thisId] = true;
        this.changeInteract();
    }

    public void ResetThis()
    {
        unlocked = false;
        // Skips the write when the shop's list is empty.
        if(thisShop.unlocked.Count > 0){
            thisShop.unlocked[thisId] = false;
        }
        StandartStats();
        ResetInteractable();
    }
}
