/*
 * Shows PlayerInventory's item and equipment lists as draggable icons and keeps PlayerStats in
 * step with the equipped weapon, head and chest piece. Awake gathers slot components and animators
 * from the Inventory and Equipment children in hierarchy order, so a child's position is its slot
 * index everywhere else. UpdateInventory rebuilds every icon, then each Check method compares the
 * equipped item with the one it last applied and, only on a change, subtracts the old bonus before
 * adding the new one. It then recomputes the inventory-full flag and raises onRefresh.
 * GameManager.instance.Player must be set before Awake runs.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInventory : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Filled in Awake in child order, so index i is slot i; the update methods index these by
    /// position in ListOfItems and ListOfEquipment, so each needs at least as many slots as its
    /// list has entries.
    /// </summary>
    public List<InventorySlot> UiInventorySlots = new List<InventorySlot>();
    public List<EquipmentSlot> UiEquipmentSlots = new List<EquipmentSlot>();

    [SerializeField] private TextMeshProUGUI Gold;
    [SerializeField] private TextMeshProUGUI Exp;
    [SerializeField] private TextMeshProUGUI LvL;
    [SerializeField] private TextMeshProUGUI Health;
    [SerializeField] private TextMeshProUGUI Damage;
    [SerializeField] private TextMeshProUGUI Defense;
    [SerializeField] private TextMeshProUGUI Crit;
    [SerializeField] private TextMeshProUGUI Anima;
    [SerializeField] private TextMeshProUGUI DoubleShot;
    [SerializeField] private TextMeshProUGUI AttackSpeed;
    [SerializeField] private TextMeshProUGUI AbilityPower;
    [SerializeField] private TextMeshProUGUI Fragments;
    [SerializeField] private TextMeshProUGUI SkillPoints;
    [SerializeField] private TextMeshProUGUI SkillPointsOnUi;
    [SerializeField] private TextMeshProUGUI Thornstat;
    [SerializeField] private TextMeshProUGUI LifeSteal;
    [SerializeField] private TextMeshProUGUI MovementSpeed;
    [SerializeField] private TextMeshProUGUI Shield;
    [SerializeField] private TextMeshProUGUI Luck;

    [SerializeField] private ItemInHand itemInHand;
    [SerializeField] private AbilityInHand abilityInHand;
    /// <summary>
    /// Awake writes one animator per child by index, so these lengths bound how many Inventory and
    /// Equipment children there can be; CloseInventory calls every entry, so each must be filled.
    /// </summary>
    public Animator[] ListOfInventoryAnim = new Animator[16];
    public Animator[] ListOfEquipAnim = new Animator[3];

    /// <summary>
    /// Bonuses currently applied to PlayerStats: head damage and health at 0 and 1, chest damage
    /// and health at 2 and 3, kept so the exact amounts can be subtracted when that piece changes.
    /// </summary>
    int[] inventoryStatsList = new int[4]; //Damage - Health - Damage - Health accordingly to the purpose

    /// <summary>
    /// Last equipped items whose bonuses were applied; compared by reference so an unchanged slot
    /// skips the remove-and-reapply.
    /// </summary>
    private Weapon lastWeapon = null;
    private Head lastHead = null;
    private ChestPlate lastChestplate = null;

    [SerializeField] public PlayerInventory inventory;

    private int WeaponComponentsCount = 0;

    [SerializeField] public Transform HeadSprite; //(0)
    [SerializeField] public Transform ChestSprite; //(1)

    /// <summary>
    /// Static, so listeners subscribe without a reference to this object; UpdateInventory raises it
    /// with onLoad false.
    /// </summary>
    public delegate void OnRefreshInventory(bool onLoad);

    public static event OnRefreshInventory onRefresh;

    private Transform Player;
    private PlayerStats PlayerStats;

    [SerializeField] private Transform Inventory;
    [SerializeField] private Transform Equipment;

    private int currentHealth;
    public double DamagePercentPlayerHad;

    #endregion

    #region AwakeAndStart

    private void Awake()
    {
        //Making empty list to work.
        for (int i = 0; i < 4; i++)
        {
            inventoryStatsList[i] = 0;
        }

        // Reads the player from the GameManager singleton, so that instance and its Player must
        // exist before this Awake.
        Player = GameManager.instance.Player;
        PlayerStats = Player.GetComponent<PlayerStats>();
        //Assigning animators and Slot to scripts, so they could identify what slots what animators.
        int slotNumber = 0;
        foreach (Transform t in Inventory)
        {
            InventorySlot x = t.GetComponent<InventorySlot>();
            ListOfInventoryAnim[slotNumber] = t.GetComponent<Animator>();
            UiInventorySlots.Add(x);
            x.SetSlot(slotNumber);
            slotNumber++;
        }

        // Equipment slots get no SetSlot call; their index is only their position in
        // UiEquipmentSlots.
        int equipSlotNumber = 0;
        foreach (Transform t in Equipment)
        {
            EquipmentSlot x = t.GetComponent<EquipmentSlot>();
            ListOfEquipAnim[equipSlotNumber] = t.GetComponent<Animator>();
            UiEquipmentSlots.Add(x);
            equipSlotNumber++;
        }
    }

    #endregion

    #region Tabs

    [SerializeField] private GameObject StatsTabFront;
    [SerializeField] private GameObject StatsTabBack;
    [SerializeField] private GameObject EquipmentTabFront;
    [SerializeField] private GameObject EquipmentTabBack;
    [SerializeField] private GameObject ItemsTabFront;
    [SerializeField] private GameObject ItemsTabBack;
    [SerializeField] private GameObject EnemiesTabFront;
    [SerializeField] private GameObject EnemiesTabBack;

    [SerializeField] private GameObject EquipmentTab;
    [SerializeField] private GameObject StatsTab;
    [SerializeField] private GameObject ItemsTab;
    [SerializeField] private GameObject EnemiesTab;
    private int whichTab = 0;

    /// <summary>
    /// Puts every tab in its unselected state: content hidden, back and front shown. ChangeTab then
    /// hides the chosen front and shows its content.
    /// </summary>
    private void ClearTabs()
    {
        StatsTab.SetActive(false);
        EquipmentTab.SetActive(false);
        ItemsTab.SetActive(false);
        EnemiesTab.SetActive(false);

        StatsTabBack.SetActive(true);
        EquipmentTabBack.SetActive(true);
        ItemsTabBack.SetActive(true);
        EnemiesTabBack.SetActive(true);

        StatsTabFront.SetActive(true);
        EquipmentTabFront.SetActive(true);
        ItemsTabFront.SetActive(true);
        EnemiesTabFront.SetActive(true);
    }

    /// <summary>
    /// A value outside 0 to 3 leaves all four tabs unselected with no content shown; whichTab is
    /// not changed here.
    /// </summary>
    public void ChangeTab(int tab)
    {
        //0 - Equipment, 1 - Stats, 2 - Items, 3 - Enemies
        ClearTabs();

        switch (tab)
        {
            case 0:
                EquipmentTabFront.SetActive(false);
                EquipmentTab.SetActive(true);
                break;
            case 1:
                StatsTabFront.SetActive(false);
                StatsTab.SetActive(true);
                break;
            case 2:
                ItemsTab.SetActive(true);
                ItemsTabFront.SetActive(false);
                break;
            case 3:
                EnemiesTab.SetActive(true);
                EnemiesTabFront.SetActive(false);
                break;
        }
    }

    #endregion

    private void Start()
    {
        // Zeroed before the first refresh so CheckWhichWeapon's initial ChangeDmg(-damageWeapon)
        // removes nothing.
        damageWeapon = 0;
        UpdateInventory();
    }

    #region UpdatingInventory

    public void UpdateInventory()
    {
        // First pass: for each ListOfItems entry, destroys all icons under the slot at the same
        // index. Too few UI slots, as when Awake has not run because the object was inactive,
        // makes the List indexer throw, and that is rethrown as a plain Exception.
        try
        {
            int x = 0;
            foreach (Item y in inventory.ListOfItems)
            {
                foreach (Transform i in UiInventorySlots[x].transform)
                {
                    Destroy(i.gameObject);
                }

                x++;
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {
            throw new System.Exception("Activate Canvas Object you idiot!");
        }

        int slotNumber = 0;
        // Second pass: each non-null item gets a new icon under its slot, tagged with the item,
        // its slot index and an inventory (not equipment) origin for drag-and-drop.
        foreach (Item y in inventory.ListOfItems)
        {
            if (y != null)
            {
                Transform obj = Instantiate(ItemAssets.Instance.ItemUiPf,
                    UiInventorySlots[slotNumber].transform);
                obj.GetComponent<Image>().sprite = y.GetSprite();
                DragDrop dragdrop = obj.GetComponent<DragDrop>();
                dragdrop.FromInventory = true;
                dragdrop.isEquipment = false;
                dragdrop.item = y;
                dragdrop.ComingFromSlot = slotNumber;
            }
            else
            {
                     // Destroy takes effect at end of frame, so childCount still counts icons
                     // scheduled for removal above, and child 0 may be one of them.
                     if (UiInventorySlots[slotNumber].transform.childCount > 0)
                        Destroy(UiInventorySlots[slotNumber].transform.GetChild(0).gameObject);
            }

            slotNumber++;
        }

        // Equipment icons are redrawn before stats are reconciled; each of the three checks
        // touches only its own slot's bonus.
        UpdatingEquipInventory();
        CheckWhichWeapon();
        CheckHead();
        CheckChest();
        // Sets the full flag true, then false at the first null and stops, so it ends true only
        // when no slot is empty. Example: [a, null, b] gives true, then false. An empty list
        // leaves the flag untouched.
        foreach (Item x in inventory.ListOfItems)
        {
            inventory.SetInventory(true);
            if (x == null)
            {
                inventory.SetInventory(false);
                break;
            }
        }
        // The null check avoids a NullReferenceException when nothing has subscribed.
        if(onRefresh != null)
            onRefresh(false);
    }

    public void DebugInv()
    {
    }

    #endregion

    #region EquipWeapons

    /// <summary>
    /// Removes the equipped weapon objects, passes -1 to ChangeWeaponAbility as the no-weapon
    /// index, and empties abilityInHand.
    /// </summary>
    public void EmptyHand()
    {
        RemoveAllComponents();
        WeaponsAbilityManager.Instance.ChangeWeaponAbility(-1);
        abilityInHand.EmptyHand();
    }
    public void UpdateItemInHand(Item item)
    {
        abilityInHand.SetItem(item);
    }

    

    /// <summary>
    /// A weapon lives either as an IWeapon component on Player (fist, staff) or on child 0 of
    /// weaponGo (the rest). Both are checked, and lastAttack is saved before each removal so the
    /// next weapon resumes with it through ChangeLastAttack; if both exist, the weaponGo value is
    /// read last and wins.
    /// </summary>
    private void RemoveAllComponents()
    {
        if ( Player.gameObject.GetComponent<IWeapon>() != null)
        {
            lastAttack = Player.gameObject.GetComponent<IWeapon>().GetLastAttack();
            Player.gameObject.GetComponent<IWeapon>().DestroyThisComponent();
        }

        if (weaponGo != null)
        {
            if (weaponGo.GetChild(0).GetComponent<IWeapon>() != null)
                lastAttack = weaponGo.GetChild(0).GetComponent<IWeapon>().GetLastAttack();

            Destroy(weaponGo.gameObject);
        }
    }

    /// <summary>
    /// Prefab instance under Player for the current weapon; null until one is equipped.
    /// </summary>
    private Transform weaponGo;
    /// <summary>
    /// Last-attack value carried from the removed weapon to the next one.
    /// </summary>
    private float lastAttack;

    /// <summary>
    /// ListOfEquipment index 2 holds the weapon. If it is the same object last applied, returns
    /// without touching stats; otherwise removes the old weapon damage and either empties the hand
    /// or equips the new one. The cast throws InvalidCastException if slot 2 holds a non-Weapon
    /// item.
    /// </summary>
    public void CheckWhichWeapon()
    {
        if (lastWeapon != null)
        {
            if (lastWeapon == (Weapon)inventory.ListOfEquipment[2])
                return;

            lastWeapon = null;
        }

        PlayerStats.ChangeDmg(-damageWeapon);
        damageWeapon = 0;
        // lastWeapon stays null on this path, so later calls with an empty slot run again but
        // subtract 0.
        if (inventory.ListOfEquipment[2] == null)
        {
            EmptyHand();
            return;
        }

        Weapon x = (Weapon)inventory.ListOfEquipment[2];
        lastWeapon = x;
        UpdateItemInHand(x);
        // Availability 3 to 14 picks a prefab. For 3 and 4 the IWeapon component is added to
        // Player itself; for 5 to 14 it must already sit on child 0 of the prefab. Any other value
        // throws after lastWeapon is set and before any damage is applied.
        switch (x.Availability)
        {
            case 3: //Fist
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.HandWeaponPf, Player);
                Player.gameObject.AddComponent<Hand>().ChangeLastAttack(lastAttack);
                break;
            case 4: //Staff
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.StaffWeaponPf, Player);
                Player.gameObject.AddComponent<Staff>().ChangeLastAttack(lastAttack);
                break;
            case 5: //Sword
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.SwordWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Sword>().ChangeLastAttack(lastAttack);
                break;
            case 6: //Bow
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.BowWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Bow>().ChangeLastAttack(lastAttack);
                break;
            case 7: //Spear
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.SpearWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Spear>().ChangeLastAttack(lastAttack);
                break;
            case 8: //Nunchuck
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.NunChucksWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Nunchuck>().ChangeLastAttack(lastAttack);
                break;
            case 9: //Whip
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.WhipWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Whip>().ChangeLastAttack(lastAttack);
                break;
            case 10: //Dagger
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.DaggerWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Dagger>().ChangeLastAttack(lastAttack);
                break;
            case 11: //Scythe
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.ScytheWeaponPf, Player);
                weaponGo.GetChild(0).GetComponent<Scythe>().ChangeLastAttack(lastAttack);
                break;
            case 12: //Pickaxe
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.PickAxeToolPf, Player);
                weaponGo.GetChild(0).GetComponent<Tool>().ChangeLastAttack(lastAttack);
                break;
            case 13: //Axe
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.AxeToolPf, Player);
                weaponGo.GetChild(0).GetComponent<Tool>().ChangeLastAttack(lastAttack);
                break;
            case 14: //Hoe
                RemoveAllComponents();
                weaponGo = Instantiate(WeaponEquipAssets.Instance.HoeToolPf, Player);
                weaponGo.GetChild(0).GetComponent<Tool>().ChangeLastAttack(lastAttack);
                break;
            default:
                throw new System.Exception("There is no weapon with that Availability go check it again!");
        }

        // Ability index is Availability minus 3: fist 0, staff 1, up to hoe 11; EmptyHand uses -1.
        WeaponsAbilityManager.Instance.ChangeWeaponAbility(x.Availability - 3);
        // Stored so the next change can subtract it. Example: swapping a 10-damage weapon for a
        // 15-damage one calls ChangeDmg(-10) then ChangeDmg(15), a net +5.
        damageWeapon = x.GetDmg();
        PlayerStats.ChangeDmg(damageWeapon);
    }
    private int damageWeapon;

    #endregion

    #region HeadCheck

    /// <summary>
    /// Same reconcile pattern as the weapon, for ListOfEquipment index 0 using inventoryStatsList
    /// entries 0 and 1.
    /// </summary>
    private void CheckHead()
    {
        if (lastHead != null)
        {
            if (lastHead == (Head)inventory.ListOfEquipment[0])
                return;
            lastHead = null;
        }

        // The old bonus must be subtracted before the entries are zeroed. Example: replacing a
        // head with 5 damage and 20 health by one with 3 and 40 gives ChangeDmg(-5),
        // IncreaseMaxHealth(-20), then +3 and +40.
        PlayerStats.ChangeDmg(-inventoryStatsList[0]);
        PlayerStats.IncreaseMaxHealth(-inventoryStatsList[1]);
        for (int i = 0; i < 2; i++)
        {
            inventoryStatsList[i] = 0;
        }

        if (inventory.ListOfEquipment[0] == null)
            return;

        lastHead = (Head)inventory.ListOfEquipment[0];
        inventoryStatsList[0] = lastHead.GetDamage();
        inventoryStatsList[1] = lastHead.GetHealth();
        PlayerStats.ChangeDmg(inventoryStatsList[0]);
        PlayerStats.IncreaseMaxHealth(inventoryStatsList[1]);
    }

    #endregion

    #region ChestCheck

    /// <summary>
    /// Head logic applied to ListOfEquipment index 1, using inventoryStatsList entries 2 and 3.
    /// </summary>
    private void CheckChest()
    {
        if (lastChestplate != null)
        {
            if (lastChestplate == (ChestPlate)inventory.ListOfEquipment[1])
                return;
            lastChestplate = null;
        }

        PlayerStats.ChangeDmg(-inventoryStatsList[2]);
        PlayerStats.IncreaseMaxHealth(-inventoryStatsList[3]);
        for (int i = 2; i < 4; i++)
        {
            inventoryStatsList[i] = 0;
        }

        if (inventory.ListOfEquipment[1] == null)
            return;

        lastChestplate = (ChestPlate)inventory.ListOfEquipment[1];
        inventoryStatsList[2] = lastChestplate.GetDamage();
        inventoryStatsList[3] = lastChestplate.GetHealth();
        PlayerStats.ChangeDmg(inventoryStatsList[2]);
        PlayerStats.IncreaseMaxHealth(inventoryStatsList[3]);
    }


    #endregion

    #region EquipmentUpdate

    /// <summary>
    /// Clears every equipment slot's icons, then adds one icon per non-null item; needs at least as
    /// many UiEquipmentSlots as ListOfEquipment entries.
    /// </summary>
    public void UpdatingEquipInventory()
    {
        int equipSlotNumber = 0;
        foreach (Item y in inventory.ListOfEquipment) //Clearing Visual representation
        {
            foreach (Transform i in UiEquipmentSlots[equipSlotNumber].transform)
            {
                Destroy(i.gameObject);
            }

            equipSlotNumber++;
        }

        // x and i2 both advance with the equipment index; z and g stay 0, so every icon's
        // anchoredPosition is (0, 0).
        int x = 0;
        int z = 0;
        int g = 0;
        int i2 = 0;
        foreach (Item y in inventory.ListOfEquipment)
        {
            if (y != null)
            {
                Transform obj = Instantiate(ItemAssets.Instance.ItemUiPf,
                    UiEquipmentSlots[x].transform);
                obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(z, g * (i2 * -200));
                obj.GetComponent<Image>().sprite = y.GetSprite();
                DragDrop dragDrop = obj.GetComponent<DragDrop>();
                // Marks the icon as equipment, with its equipment index as the origin slot.
                dragDrop.isEquipment = true;
                dragDrop.FromInventory = true;
                dragDrop.item = y;
                dragDrop.ComingFromSlot = x;
            }

            i2++;
            x++;
        }
    }

    /// <summary>
    /// Logs each equipment index with the item's name, or nothing for an empty slot, between dashed
    /// lines.
    /// </summary>
    public void DebugEquip()
    {
        int y = 0;
        Debug.Log("------");
        foreach (Item x in inventory.ListOfEquipment)
        {
            if (x == null)
            {
                Debug.Log(y + ": nothing");
                y++;
            }
            else
            {
                Debug.Log(y + ": " + x.GetName());
                y++;
            }
        }

        Debug.Log("------");
    }

    #endregion

    #region OpenAndClose

    public void OpenInventory()
    {
        // Always reopens on the Equipment tab.
        ChangeTab(0);
        gameObject.SetActive(true);
    }

    public void CloseInventory()
    {
        // Returns each slot animator's properties to their defaults before deactivation, so they
        // do not keep values from an animation in progress.
        foreach (Animator x in ListOfInventoryAnim)
        {
            x.WriteDefaultValues();
        }

        foreach (Animator x in ListOfEquipAnim)
        {
            x.WriteDefaultValues();
        }

        gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Writes each stat into its label; most numbers go through NumbersDisplayer, while Thornstat,
    /// LifeSteal and the SkillPoints label use plain ToString. skillPoints fills two labels with
    /// different prefixes.
    /// </summary>
    public void UpdateStats(int gold, int exp, int lvL, int currentHealth, int maxHealth, int damage, int defense,
        float crit, int luck, int Shield, int Anima, float doubleShot, float attackSpeed, float abilityPower,
        int fragments, int skillPoints, int thornstat, int lifesteal)
    {
        Gold.text = NumbersDisplayer.Instance.DisplayNumber(gold);
        Exp.text = NumbersDisplayer.Instance.DisplayNumber(exp);
        LvL.text = "LvL:\n" + NumbersDisplayer.Instance.DisplayNumber(lvL);
        Health.text = NumbersDisplayer.Instance.DisplayNumber(currentHealth) + "/" +
                      NumbersDisplayer.Instance.DisplayNumber(maxHealth);
        Damage.text = "Damage:\n" + NumbersDisplayer.Instance.DisplayNumber(damage);
        Defense.text = "Defense: " + NumbersDisplayer.Instance.DisplayNumber(defense);
        // Crit keeps two decimals: 7.5 shows as Crit: 7.50%.
        Crit.text = string.Format("Crit:\n{0:0.00}%", crit);
        Luck.text = "Luck: " + NumbersDisplayer.Instance.DisplayNumber(luck);
        // The Shield and Anima parameters hide the fields of the same name, so this. selects the
        // label.
        this.Shield.text = NumbersDisplayer.Instance.DisplayNumber(Shield);
        this.Anima.text = NumbersDisplayer.Instance.DisplayNumber(Anima);
        // These floats are cast to int, dropping the fraction: an attack speed of 12.9 shows as
        // 12.
        DoubleShot.text = "DoubleShot: " + NumbersDisplayer.Instance.DisplayNumber((int)doubleShot) + "%";
        AttackSpeed.text = "AttackSpeed:\n" + NumbersDisplayer.Instance.DisplayNumber((int)attackSpeed);
        AbilityPower.text = "AbilityPower: " + NumbersDisplayer.Instance.DisplayNumber((int)abilityPower);
        Fragments.text = "Fragments: " + NumbersDisplayer.Instance.DisplayNumber(fragments);
        SkillPointsOnUi.text = "SkillPoints:\n" + NumbersDisplayer.Instance.DisplayNumber(skillPoints);
        Thornstat.text = "ThornStat: " + thornstat.ToString();
        LifeSteal.text = "LifeSteal: " + lifesteal.ToString();
        SkillPoints.text = "SkillPoints\n" + skillPoints.ToString();
    }
}
