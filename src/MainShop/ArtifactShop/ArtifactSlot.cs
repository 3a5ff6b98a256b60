/*
 * Runs one artifact slot in the artifact shop. SetArtifact spawns the artifact prefab under this
 * slot and must run first, because every other member reads artifactInThisSlot and whichOne. While
 * the artifact is inactive, interacting raises the static activate event and turns the prompt into
 * an upgrade offer. Once it is active, FixedUpdate watches the player's count of this artifact and
 * rebuilds the upgrade text, and each interaction passes upgradeAmount to PlayerStats.TryUpgrade.
 * SaveData and LoadData keep seven ints per slot in a fixed order.
 */
using TMPro;
using UnityEngine;

using UnityEngine.UI;

public class ArtifactSlot : Interactable, ILoadSave
{
    private Artifact artifactInThisSlot;
    private string modifiableString;
    private bool Avail;
    private int whichOne;
    /// <summary>
    /// Count passed to TryUpgrade; it starts at 3 and grows by 3 on each success, so the costs run
    /// 3, 6, 9.
    /// </summary>
    private int upgradeAmount;
    /// <summary>
    /// Last inventory count seen by FixedUpdate; seeded with 1, so the text is first rebuilt when
    /// the count differs from 1.
    /// </summary>
    private int lastAmountofArtifacts;
    public bool isLoaded;
    public delegate void OnActivate(int whichSlot,bool fromLoad);
    public static event OnActivate activate;
    private ArtifactShop shop;
    //Spawn and gets the artifact component
    public void SetArtifact(int whichOne,ArtifactShop thisShop){
        Avail = true;
        artifactInThisSlot = Instantiate(WeaponEquipAssets.Instance.ArtifactPf,this.transform).GetComponent<Artifact>();
        artifactInThisSlot.isActive(false);
        artifactInThisSlot.SetArtifact(whichOne,false);
        this.SetbasicInteractable();
        lastAmountofArtifacts = 1;
        upgradeAmount = 3;
        shop = thisShop;
        this.whichOne =whichOne;
    }
    public void changeInteractForArtiShop(bool canBuy){
        // An active artifact keeps its upgrade prompt; only an inactive one switches between the
        // activate text and the locked text.
        if(artifactInThisSlot.ActiveNow()){return;}
        this.Avail = canBuy;
        if(canBuy){
            this.SetbasicInteractable();
            ResetInteractable();
            return;
        }
        this.modifiableString = "The Power of change fates, what to do...";
        this.changeInteract();
    }
    public int getWhichArtifact(){
        return this.artifactInThisSlot.whichArtifact;
    }
    public ToolTipInformation getToolTip(){
        return new ToolTipInformation(this.artifactInThisSlot.getName(),new(),this.artifactInThisSlot.getEffectString(),-1);
    }
    public void Activate(bool active){
        if(!active){
            this.artifactInThisSlot.isActive(active);
            this.SetbasicInteractable();
        }
        this.artifactInThisSlot.isActive(active);
        return;
    }
    private void SetbasicInteractable(){
        shiftMod = -1;
        modifiableString = "activate "+artifactInThisSlot.getName();
    }
    protected override void SetInteractable()
    {
        if(interactChanged){
            interactableUiId = InteractableUi.SendInteractable(modifiableString,0);
            canPurchase = true;
            return;
        }
        interactableUiId = InteractableUi.SendInteractable(modifiableString,0,0);
        canPurchase = true;
    }
    private void FixedUpdate()
    {
        // Skips the rebuild while the count is unchanged, the artifact is inactive or the slot is
        // unavailable.
        if(playerInventory.getArtifactsCount(artifactInThisSlot.whichArtifact) == lastAmountofArtifacts || !artifactInThisSlot.ActiveNow() || !Avail){
            return;
        }
        bool ifInteracting = false;
        lastAmountofArtifacts = playerInventory.getArtifactsCount(artifactInThisSlot.whichArtifact);
        // After removal the prompt is re-sent only if it was the one shown, so a hidden slot just
        // gets new text.
        if(InteractableUi.CompareInteractable(interactableUiId)){ifInteracting = true;}
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        // Example: the count rises from 1 to 2 with upgradeAmount 3, giving "Upgrade <name>
        // (2/3)".
        modifiableString = "Upgrade "+artifactInThisSlot.getName()+" ("+playerInventory.getArtifactsCount(artifactInThisSlot.whichArtifact).ToString()+"/"+upgradeAmount+")";
        if(ifInteracting){SetInteractable();}
    }
    

    protected override void OnInteract()
    {
        if(!canPurchase){return;}
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        //Upgrade Artifact if it is Active else activates it
        if(artifactInThisSlot.ActiveNow() && PlayerStats.TryUpgrade(artifactInThisSlot.whichArtifact,upgradeAmount)){
            if(!AudioManager.Instance.UpgradeAudio.isPlaying){
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            ColorAssets colorAssets = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0,"Artifact Upgraded!",playerInventory.gameObject,false,false,colorAssets.UpgradedColor);
            artifactInThisSlot.LvL++;
            upgradeAmount += 3;
            artifactInThisSlot.SetArtifact(false);
            artifactInThisSlot.SetArtifact(true);
            shop.RefreshUiText();
        }
        if(!artifactInThisSlot.ActiveNow()){
            if(!AudioManager.Instance.UpgradeAudio.isPlaying){
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            activate?.Invoke(artifactInThisSlot.whichArtifact,false);
            shiftMod = 5;
        }



        modifiableString = "Upgrade "+artifactInThisSlot.getName()+" ("+playerInventory.getArtifactsCount(artifactInThisSlot.whichArtifact).ToString()+"/"+upgradeAmount +")";
        SetInteractable();
        // SetInteractable sets canPurchase to true, so it is cleared after that call; further
        // interactions are blocked until something sets it again.
        canPurchase = false;
    }
    public void LoadData(DataToLoadSave data)
    {
        isLoaded = true;
        // Index layout matches SaveData: 0 available, 1 active, 2 upgradeAmount, 3 upgradeCount, 4
        // upgradedPriceAmount, 5 shiftMod, 6 LvL. The list is read by whichOne, so SetArtifact
        // must already have run.
        if(data.getArtiData(whichOne)[0]==1){
            Avail = true;
        } else {Avail = false;}
        if(data.getArtiData(whichOne)[1]==1){
            activate?.Invoke(artifactInThisSlot.whichArtifact,true);
            modifiableString = "Upgrade "+artifactInThisSlot.getName()+" ("+playerInventory.getArtifactsCount(artifactInThisSlot.whichArtifact).ToString()+"/"+data.getArtiData(whichOne)[2]+")";
            shiftMod = 5;
        }
        upgradeAmount = data.getArtiData(whichOne)[2];
        upgradeCount = data.getArtiData(whichOne)[3];
        upgradedPriceAmount = data.getArtiData(whichOne)[4];
        shiftMod = data.getArtiData(whichOne)[5];
        artifactInThisSlot.LvL = data.getArtiData(whichOne)[6];
        data.getArtiData(whichOne).Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Artifact stats are keyed by the artifact index, while the slot list below is keyed by
        // this slot's whichOne.
        data.artifactsData[artifactInThisSlot.whichArtifact] = artifactInThisSlot.StatForLoad();
        // Emptied first, so the list holds exactly the seven values added below.
        data.getArtiData(whichOne).Clear();
        if(Avail){
            data.getArtiData(whichOne).Add(1);
        } else {data.getArtiData(whichOne).Add(0);}
        if(artifactInThisSlot.ActiveNow()){
            data.getArtiData(whichOne).Add(1);
        } else {data.getArtiData(whichOne).Add(0);}
        data.getArtiData(whichOne).Add(upgradeAmount);
        data.getArtiData(whichOne).Add(upgradeCount);
        data.getArtiData(whichOne).Add(upgradedPriceAmount);
        data.getArtiData(whichOne).Add(shiftMod);
        data.getArtiData(whichOne).Add(artifactInThisSlot.LvL);
    }
}
