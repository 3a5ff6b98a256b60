/*
 * Holds the sprites and prefabs for weapons, tools, pets, projectiles and artifacts, read by other
 * code through the static Instance. Nothing is assigned in code, so each reference has to be set
 * in the Inspector.
 */
using UnityEngine;

public class WeaponEquipAssets : MonoBehaviour
{
    /// <summary>
    /// These array sizes are only defaults; serialized arrays replace them.
    /// </summary>
    public Sprite[] AbilitySprite = new Sprite[6];
    public Sprite[] ArtifactSprites = new Sprite[10];
    public Sprite HandWeaponStartSprite;
    public Transform StaffShootPf;
    public Sprite flyingParticle;
    public Sprite landingParticle;

    public Transform HandObjectPf;
    public Transform HandWeaponPf;
    public Transform StaffWeaponPf;
    public Transform SwordWeaponPf;
    public Transform BowWeaponPf;
    public Transform SpearWeaponPf;
    public Transform NunChucksWeaponPf;
    public Transform WhipWeaponPf;
    public Transform DaggerWeaponPf;
    public Transform ScytheWeaponPf;
    public Transform PickAxeToolPf;
    public Transform AxeToolPf;
    public Transform HoeToolPf;
    public Transform PetProjectilePF;
    public Transform AoePetProjectilePF;
    public Transform DamagePetPf;
    public Transform LuckPetPf;
    public Transform SupportPetPf;
    public Transform MultiDmgPetPf;
    public Transform NotLonelyPetPf;
    public Transform ProjectilePetPf;
    public Transform BowProjectilePf;
    public Transform ArtifactPf;
    public Sprite Arrow;
    /// <summary>
    /// Set in Awake, so reads made earlier see null.
    /// </summary>
    public static WeaponEquipAssets Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
