/*
 * Bank NPC holding a signed balance, wedsInBank, which counts as savings when positive and as a
 * loan when negative. The BankSlot unlocked event enables this collider; entering it shows a
 * prompt, and E toggles the bank UI. Deposits take gold through TryBuy, and withdrawals hand it
 * out through ChangeGold, which may push the balance below zero up to a cap. On a
 * non-world-dungeon boss death, savings grow, while a loan is collected from the player's gold
 * and, if still unpaid, from their items.
 */
using TMPro;
using UnityEngine;

public class BankShop : MonoBehaviour, ILoadSave, IResetable
{
    [SerializeField] private Transform PressEToOpenBank;
    [SerializeField] private Transform BankUi;
    [SerializeField] private TextMeshProUGUI wedsText;
    [SerializeField] private TextMeshProUGUI takenALoanText;
    private PlayerStats _stats;
    [SerializeField] private TMP_InputField moneyInput;
    private int wedsInBank;
    public bool isActive;
    private bool canPressE;
    private bool isUnlocked;
    private Collider2D thisCol;
    private bool loan;
    private int loanMaxAmount;
    private void Awake() {

        // -1 means no loan cap has been fixed yet; it is computed on the first loan and cleared
        // when the balance returns to zero or above.
        loanMaxAmount = -1;
        Enemy.bossDied+=PayOut;
        thisCol = GetComponent<Collider2D>();
        BankSlot.unlocked+=Unlock;
        thisCol.enabled = false;
    }
    private void OnDestroy() {
        Enemy.bossDied-=PayOut;
        BankSlot.unlocked-=Unlock;
    }
    public bool hasLoan() => loan;
    
    private void PayOut(bool isWorldDungeon){
        //When boss dies or world dungeon is finished, wedsInBank will be changed aswell
        if(isWorldDungeon){return;}
        //Go Out of script if rude player didn't unlock their shop.....
        if(!isUnlocked){return;}
        if(wedsInBank > 0){
            // Savings grow by the current progress's Damage value on each boss kill.
            ChangeWedsInBank(IndividualPlayerProgress.Instance.currentProgress.Damage);
        }
        if(wedsInBank < 0){
            //Checks if the banker will actually get the whole loan
            int amountOfMoney = wedsInBank*-1;
            // playerMoney is read before TryBuy so the fallback can take all of it. Example:
            // balance -300 with 200 gold: TryBuy(300) fails, 200 is taken, and the balance ends at
            // -100, so items are seized. With 400 gold the balance reaches 0 and only the money
            // message shows.
            int playerMoney = _stats.GetGold();
            if(_stats.TryBuy(amountOfMoney)){
                ChangeWedsInBank(amountOfMoney);
            } else {
                //Player can't pay enough
                amountOfMoney = playerMoney;
                _stats.TryBuy(amountOfMoney);
                ChangeWedsInBank(amountOfMoney);
            }
            if(wedsInBank==0){
                AnimationUi.Instance.InitUiWithoutUnlocked("Banker has come!","The banker has taken "+amountOfMoney+" weds from you since you did not pay them back!", ItemAssets.Instance.WedSprite);
                return;
            }
            
            //Player gets items taken by the banker since he could not pay him back
            int itemsToTake = Random.Range(1,16);
            int itemSoFar = 0;
            PlayerInventory playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
            PersonalPlayerChest PlayerChest = GameManager.instance.personalPlayerChest;
            // Items go first from the inventory, then the equipment, then the personal chest,
            // stopping at itemsToTake; itemSoFar ends lower if all three run out.
            for (int i = 0; i < playerInventory.ListOfItems.Length; i++){
                if(itemSoFar == itemsToTake){break;}
                if(playerInventory.ListOfItems[i]!=null){
                    playerInventory.RemoveItemAtSlot(i,true);
                    itemSoFar++;
                }
            }
            for (int i = 0; i < playerInventory.ListOfEquipment.Length; i++){
                if(itemSoFar == itemsToTake){break;}
                if(playerInventory.ListOfEquipment[i]!=null){
                    playerInventory.RemoveItemAtEquipmentSlot(i,true);
                    itemSoFar++;
                }
            }
            for (int i = 0; i < PlayerChest.ItemsInChest.Length; i++){
                if(itemSoFar == itemsToTake){break;}
                if(PlayerChest.ItemsInChest[i]!=null){
                    PlayerChest.RemoveItem(i);
                    itemSoFar++;
                }
            }
            AnimationUi.Instance.InitUiWithoutUnlocked("Banker has come!", "The banker has taken "+amountOfMoney+" weds and "+itemSoFar+" items from you since you could not pay him back!",ItemAssets.Instance.WedSprite);
        }
    }

    private void Start(){
        _stats = GameManager.instance.playerStats;
    }

    public void OnWedsInput(bool deposit)
    {
        //Gets the amount from the input field
        try{
            // int.Parse throws on empty, non-numeric or out-of-range text, and the catch turns
            // that into the "Invalid Input" popup.
            int weds = int.Parse(moneyInput.text);
            if(weds < 0){AnimationUi.Instance.InitUiPopUp("","Invalid Input"); return;}
            //Withdraw measures
            if(!deposit){
                // Plain withdrawal when the balance covers it: 100 in the bank minus 60 leaves 40.
                if(wedsInBank-weds >=0){
                    _stats.ChangeGold(weds);
                    ChangeWedsInBank(-weds);
                    return;
                }
                if(wedsInBank-weds <= 0){
                    //Loan way
                    if(loanMaxAmount==-1){
                        // The cap is the progress Gold value, raised to at least 1, and it stays
                        // fixed until the balance is back at zero or above.
                        loanMaxAmount = IndividualPlayerProgress.Instance.currentProgress.Gold;
                        if(loanMaxAmount <=0){
                            loanMaxAmount = 1;
                        }
                    }
                    //Deluxe check
                    if(wedsInBank-weds < -loanMaxAmount){
                        AnimationUi.Instance.InitUiPopUp("","Loan is too big for you!");
                        return;
                    }
                    _stats.ChangeGold(weds);
                    ChangeWedsInBank(-weds);
                    return;
                } else {
                    AnimationUi.Instance.InitUiPopUp("","Bank has not enough weds!");
                    return;
                }
            }
            //Deposit measure
            if(_stats.TryBuy(weds)){
                ChangeWedsInBank(weds);
            } else {
                AnimationUi.Instance.InitUiPopUp("","Not enough weds!");
            }
        }catch{
            AnimationUi.Instance.InitUiPopUp("","Invalid Input");
            
            return;
        }
        
    }

    /// <summary>
    /// Every balance change goes through here so the text, the loan flag and the loan banner stay
    /// in step.
    /// </summary>
    private void ChangeWedsInBank(int weds){
        wedsInBank+=weds;
        wedsText.text = NumbersDisplayer.Instance.DisplayNumber(wedsInBank) ?? "";
        if(wedsInBank < 0){
            loan = true;
            takenALoanText.gameObject.SetActive(true);
        } else {
            loan = false;
            takenALoanText.gameObject.SetActive(false);
            loanMaxAmount = -1;
        }
    }
    public void BankInfo(){
        AnimationUi.Instance.InitUiWithoutUnlocked("Bank","You can deposit and withdraw your weds here after defeating a boss the banker will reward you with a % of gold that is currently in the bank, You can take a loan from the bank BUT BE AWARE: IT WILL HAVE CONSEQUENCES!",ItemAssets.Instance.QuestionMark);
    }

    private void Update() {
        if(!canPressE){return;}
        // E toggles the bank; Tab and Escape are checked only while it is open, so they can only
        // close it.
        if(Input.GetKeyDown(KeyCode.E)){
            OnChange(isActive);
            return;
        } else if(isActive){
            if(Input.GetKeyDown(KeyCode.Tab)){
                OnChange(isActive);
                return;
            }
            if(Input.GetKeyDown(KeyCode.Escape)){
                OnChange(isActive);
                return;
            }
        }
    }

    private void Unlock(bool unlocked)
    {
        isUnlocked = unlocked;
        // Adding 0 refreshes the text and loan state without changing the balance.
        ChangeWedsInBank(0);
        thisCol.enabled = unlocked;
        TriggerShake();
    }
    private void TriggerShake(){
        // The offset moves by 0.01 and back, so it ends where it started.
        thisCol.offset = new Vector2(thisCol.offset.x+0.01f,thisCol.offset.y+0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x-0.01f,thisCol.offset.y-0.01f);
    }
    /// <summary>
    /// Receives the current state and flips it, locking shooting while the UI is open.
    /// </summary>
    private void OnChange(bool isActive){
        this.isActive = !isActive;
        GameManager.instance.LockShoot(this.isActive);
        PressEToOpenBank.gameObject.SetActive(!this.isActive);
        BankUi.gameObject.SetActive(this.isActive);
    }
    private void OnTriggerEnter2D(Collider2D col) {
        if(!isUnlocked){return;}
        if(col.tag == "Player"){
            canPressE = true;
            PressEToOpenBank.gameObject.SetActive(canPressE);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if(!isUnlocked){return;}
        if(other.tag == "Player"){
            canPressE = false;
            PressEToOpenBank.gameObject.SetActive(canPressE);
            // Walking away closes an open bank.
            if(isActive){onExit();}
        }
    }
    public void onExit()
    {
        GameManager.instance.LockShoot(false);
        BankUi.gameObject.SetActive(false);
        isActive = false;
    }

    public void LoadData(DataToLoadSave data)
    {
        // Adds the saved amount to the current balance, so the result matches the save only when
        // the balance was 0 beforehand.
        ChangeWedsInBank(data.BankAmount);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.BankAmount = wedsInBank;
    }

    public void ResetThis()
    {
        wedsInBank = 0;
    }

    public void StandartStats()
    {
    }
}
