/*
 * Holds the sprites for items, weapons, keys, resources, potions, tools and UI markers, plus the
 * world and UI item prefabs. Other code reads them through the static Instance. Nothing here is
 * filled in by code, so every reference must be set in the Inspector, or readers get null.
 */
using UnityEngine;

public class ItemAssets : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Anything that reads it before this object wakes sees null.
    /// </summary>
    public static ItemAssets Instance
    {
        get; private set;
    }
    /// <summary>
    /// Each sprite field is read by other code directly.
    /// </summary>
    public Sprite FarmUpgradeSprite;
    public Sprite CoinSprite;
    public Sprite WedSprite;
    public Sprite ExpSprite;
    public Sprite HeadSprite;
    public Sprite ChestPlateSprite;

    public Sprite HandWeaponSprite;
    public Sprite StaffWeaponSprite;
    public Sprite SwordWeaponSprite;
    public Sprite BowWeaponSprite;
    public Sprite SpearWeaponSprite;
    public Sprite NunChucksWeaponSprite;
    public Sprite WhipWeaponSprite;
    public Sprite DaggerWeaponSprite;
    public Sprite ScytheWeaponSprite;

    public Sprite ItemChestClosed;
    public Sprite ItemChestOpened;

    public Sprite RedKey;
    public Sprite GreenKey;
    public Sprite BlueKey;
    public Sprite YellowKey;
    public Sprite GrayKey;


    public Sprite Hammer;
    public Sprite Heart;
    public Sprite HealthPot;
    public Sprite Recipe;
    public Sprite Stone;
    public Sprite Iron;
    public Sprite Purpur;
    public Sprite GoldOre;
    public Sprite Emerald;
    public Sprite Rawmeat;
    public Sprite Cookedmeat;



    public Sprite RedPotion;
    public Sprite BluePotion;
    public Sprite GreenPotion;
    public Sprite YellowPotion;
    public Sprite OrangePotion;
    public Sprite Emptybottle;

    public Sprite Wood;
    public Sprite Mirror;
    public Sprite Bone;

    public Sprite BlueHerb;
    public Sprite RedHerb;
    public Sprite YellowHerb;
    public Sprite OrangeHerb;

    public Sprite Pickaxe;
    public Sprite Axe;
    public Sprite Hoe;

    public Sprite CraftingTableRepairHammer;

    public Sprite AnimaCrystal;
    public Sprite AnimaPile;

    public Sprite LootBag;
    public Sprite SkullKey;
    public Sprite ExclamationMark;
    public Sprite QuestionMark;


    /// <summary>
    /// The prefabs used to show an item in the world and in the UI.
    /// </summary>
    public Transform ItemWorldPf;
    public Transform ItemUiPf;

    /// <summary>
    /// The last ItemAssets to wake becomes the Instance.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

}
