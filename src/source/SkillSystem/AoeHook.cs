/*
 * Adds an active skill, bound to R, that pulls in enemies in range and damages them. ActivateThis
 * and OnUpgrade derive a cooldown from the upgrade level and push it to the ability slot. Update
 * fires when that slot is off cooldown, spawning a hook prefab under the player. The attached
 * HookScript gathers targets for one second, then strikes them all at once and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;

public class AoeHook : Skill
{
    private int HookCooldown;
    private Transform hook;
    private UiAbility setAbility;

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 3;
        // The cooldown drops by 10 per upgrade: level 1 gives 60, and level 3 (the maximum) gives
        // 40.
        HookCooldown = 70 - 10 * whichUpgrade;
        
        setAbility = skillsManager.UiAbilities[2]; 
        setAbility.SetAbility(HookCooldown, SlotsAssets.Instance.abilitiesIconsSprite[6], Id,KeyCode.R, fromLoad);
    }

    protected override int getMaxUpgrades()
    {
        return 3;
    }

    public override string getToolTip()
    {
        return whichUpgrade == 0
            ? "Hooks every enemy on screen\nand deals massiv Damage."
            : isSkilled()
                ? "Hooks every enemy on screen\nand deals massiv Damage.\nCd: " + HookCooldown +
                  "\nDamage: " + Playerstats.getDmg() * 2 * whichUpgrade + "\nFully Upgraded!"
                : "Hooks every enemy on screen\nand deals massiv Damage.\nCd: " + HookCooldown +
                  "\nDamage: " + Playerstats.getDmg() * 2 * whichUpgrade + "\nOn Upgrade: " + "\nCd:" +
                  HookCooldown + " > " + (HookCooldown - 10) + "\n" + " Damage: " +
                  Playerstats.getDmg() * 2 * whichUpgrade + " > " +
                  Playerstats.getDmg() * 2 * (whichUpgrade + 1);
    }
    protected override void OnUpgrade()
    {
        HookCooldown = 70 - 10 * whichUpgrade;
        setAbility.UpgradeAbility(HookCooldown);
    }

    private void Update()
    {
        if (!isActive) return;
        if(!setAbility.getOnCooldown() && Input.GetKeyDown(KeyCode.R))
        {
            AoeHooking();
            setAbility.SetOnCooldown();
        }

    }
    
    private void AoeHooking()
    {
        hook = Instantiate(skillsManager.AoeHook, Player);
        // Damage is twice the player's damage per upgrade level. For example, damage 10 at level 2
        // gives 40.
        hook.AddComponent<HookScript>().setDmg(Playerstats.getDmg() * 2 *whichUpgrade);
    }
    
}

/// <summary>
/// Collects every non-player IDamageable inside its trigger during a one-second window, then
/// damages them together. Instantiating it as a child of the player keeps the area centred on the
/// player while it waits.
/// </summary>
class HookScript : MonoBehaviour {
    private List<Transform> ToDamage = new List<Transform>();
    private int dmg;

    public void setDmg(int dmg)
    {
        this.dmg = dmg;
    }
    private void Awake() {
        StartCoroutine(Delay());
    }
    
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1);
        // Iterates a snapshot, because the list can change through trigger callbacks while damage
        // is applied. Entries whose objects were already destroyed are skipped.
        foreach (var toDamage in ToDamage.ToList())
        {
            if(toDamage == null) continue;
            var im = toDamage.GetComponent<IDamageable>();
            // Targets that report they can be pulled are moved to the player's position before
            // they take damage.
            if (im.canBePulledByPlayer().Item1) {
                im.canBePulledByPlayer().Item2.position = GameManager.instance.Player.position;
            }
            im.takeDamage(dmg, (int) HitIcons.SKILL);
        }

        // Calls LockPlayerGetDmg on the player's health bar with 0.2 after the strike, then
        // destroys the hook.
        GameManager.instance.Player.GetComponent<PlayerStats>().playerHealthBar.LockPlayerGetDmg(0.2f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.GetComponent<IDamageable>() != null)
        {
            if (col.GetComponent<IDamageable>().isPlayer())
            {
                return;
            }
            
            ToDamage.Add(col.transform);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.GetComponent<IDamageable>() != null)
        {
            if (ToDamage.Contains(other.transform))
            {
                ToDamage.Remove(other.transform);
            }
        }
    }
}
