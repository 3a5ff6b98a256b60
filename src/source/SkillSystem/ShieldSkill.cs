/*
 * Adds a Space-bound skill that spawns a shield prefab under the player for a limited time. Each
 * upgrade shortens the cooldown and lengthens the duration. SpawnShield and the ShieldDelay
 * coroutine share the shield and lastRoutine fields, so only one shield and one expiry timer exist
 * at a time.
 */
using System.Collections;
using UnityEngine;

public class ShieldSkill : Skill
{
    private int duration;
    private int ShieldCooldown = 60;
    private Transform shield;
    private Coroutine lastRoutine;
    private UiAbility setAbility;

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 5;
        duration = 2 + whichUpgrade;
        // The cooldown falls by 8 per level and the duration rises by 1. Level 1 gives a 56 second
        // cooldown and 3 seconds of shield; level 5 gives 24 and 7.
        ShieldCooldown = 64 - whichUpgrade * 8;
        
        setAbility = skillsManager.UiAbilities[0]; 
        setAbility.SetAbility(ShieldCooldown, SlotsAssets.Instance.abilitiesIconsSprite[4], Id,KeyCode.Space, fromLoad);
    }

    protected override int getMaxUpgrades()
    {
        return 5;
    }

    public override string getToolTip()
    {
        return whichUpgrade == 0
            ? "Protects you with a Shield from \nProjectiles."
            : isSkilled()
                ? "Protects you with a Shield from \nProjectiles.\nCd: " + ShieldCooldown + "\nDuration: " +
                  duration +
                  "\nFully Upgraded!"
                : "Protects you with a Shield from \nProjectiles.\nCd: " + ShieldCooldown + "\nDuration: " +
                  duration +
                  "\nOn Upgrade: " + "\nCd:" +
                  ShieldCooldown + " > " +
                  (ShieldCooldown - 8) + "\nDuration: " + duration + " > " + (duration + 1);
    }

    protected override void OnUpgrade()
    {
        ShieldCooldown = 64 - whichUpgrade * 8;
        duration = 2 + whichUpgrade;
        setAbility.UpgradeAbility(ShieldCooldown);
    }

    private void Update()
    {
       if (!isActive) return;
       if(!setAbility.getOnCooldown() && Input.GetKeyDown(KeyCode.Space))
       {
           SpawnShield();
           setAbility.SetOnCooldown();
       }
        
    }
    
    private void SpawnShield()
    {
        if(shield!=null)
        {
            // The old timer is stopped before the old shield is replaced. Otherwise it would later
            // destroy the new shield held in the same field.
            if (lastRoutine != null)
            {
                StopCoroutine(lastRoutine);    
            }
            Destroy(shield.gameObject);
        }
        shield = Instantiate(skillsManager.ShieldPf, Player);
        lastRoutine = StartCoroutine(ShieldDelay(duration));
    }
 
    IEnumerator ShieldDelay(int duration) {
        yield return new WaitForSeconds(duration);
        // Exits quietly if the shield was already destroyed elsewhere before the timer ran out.
        if (shield==null) yield break;
        Destroy(shield.gameObject);
    }
}
