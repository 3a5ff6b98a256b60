/*
 * Base class for the weapon abilities. Update calls OnAbilityUse on a right mouse press if the
 * shoot lock check passes and more than coolDown seconds have passed since the last use.
 * Subclasses set coolDown and AbilityAnimationTime before base.Start broadcasts the cooldown.
 */
using UnityEngine;

public class WeaponAbility : MonoBehaviour
{
    protected float coolDown;
    protected float AbilityAnimationTime = 2;

    //instance variables
    protected float lastAbilityUse;
    protected int whichWeapon;

    public delegate void OnWeaponAbilityUse(float animationTime, int whichWeapon);
    public static event OnWeaponAbilityUse usedWeaponAbility;

    public delegate void OnCooldown(float cooldown);
    public static event OnCooldown cooldown;

    private bool lastAbilityUsed;

    void Awake()
    {
        // Because the timer starts at spawn, the first use still waits a full cooldown after the
        // ability appears.
        lastAbilityUse = Time.time;
    }

    protected virtual void Start()
    {
        cooldown?.Invoke(coolDown);
    }

    public void setNewAbility(int whichWeapon)
    {
        this.whichWeapon = whichWeapon;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse1) && GameManager.instance.getShootLock() && Time.time - lastAbilityUse > coolDown)
        {
            OnAbilityUse();
            lastAbilityUse = Time.time;
        }
    }



    protected virtual void OnAbilityUse()
    {
        cooldown?.Invoke(coolDown);
        // Listeners get the animation time and the weapon index passed in by setNewAbility.
        usedWeaponAbility?.Invoke(AbilityAnimationTime, whichWeapon);


    }
}
