/*
 * A Skill on the second UI ability slot that, on Q, places a trap at the mouse position. The
 * trap's duration is 20 plus the upgrade level. Its cooldown is 16 minus that level, and its
 * damage is the player's damage times that level. The internal Trap component then destroys itself
 * on the first non-player damageable it touches, or when its duration runs out.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class TrapSkill : Skill
{
    /// <summary>
    /// Seconds the trap lives, set in ActivateThis and OnUpgrade.
    /// </summary>
    private int duration;
    /// <summary>
    /// The 60 is replaced in ActivateThis before any use.
    /// </summary>
    private int TrapCoolDown = 60;
    private Transform Trap;
    UiAbility setAbility;


    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 10;
        // At upgrade 3: duration 23, cooldown 13. At the cap of 10: duration 30, cooldown 6.
        duration = 20 + whichUpgrade;
        TrapCoolDown = 16 - whichUpgrade;
        setAbility = skillsManager.UiAbilities[1];
        setAbility.SetAbility(TrapCoolDown, SlotsAssets.Instance.abilitiesIconsSprite[5], Id, KeyCode.Q, fromLoad);

    }


    protected override int getMaxUpgrades()
    {
        return 10;
    }

    public override string getToolTip()
    {

        if (whichUpgrade == 0)
        {

            return "Sets up a Deadly Trap.";
        }
        else if (isSkilled())
        {
            return "Sets up a Deadly Trap." +
         "\nCd: " + TrapCoolDown.ToString() +
         "\nDuration: " + duration.ToString() + "\nDamage: " + (Playerstats.getDmg() * whichUpgrade).ToString() +
         "\nFully Upgraded!";
        }

        return "Sets up a Deadly Trap." +
            "\nCd: " + TrapCoolDown.ToString() +
            "\nDuration: " + duration.ToString() + "\nDamage: " + (Playerstats.getDmg() * whichUpgrade).ToString() +
            "\nOn Upgrade: " +
            "\nCd:" + TrapCoolDown.ToString() + " > " + (TrapCoolDown - 1).ToString() +
            "\nDuration: " + duration.ToString() + " > " + (duration + 1).ToString() +
            "\n Damage: " + (Playerstats.getDmg() * whichUpgrade).ToString() +
            " > " + (Playerstats.getDmg() * (whichUpgrade + 1)).ToString()
        ;
    }

    /// <summary>
    /// Both values are recomputed from the new level. UpgradeAbility then restarts the cooldown.
    /// </summary>
    protected override void OnUpgrade()
    {
        TrapCoolDown = 16 - whichUpgrade;
        duration = 20 + whichUpgrade;
        setAbility.UpgradeAbility(TrapCoolDown);
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }

        if (!setAbility.getOnCooldown())
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                SpawnTrap();
                setAbility.SetOnCooldown();
            }
        }
    }


    /// <summary>
    /// Spawns under skillsManager.SkillsProjectilePf. Converting to Vector2 drops z, so the trap
    /// sits at z = 0 in world space.
    /// </summary>
    private void SpawnTrap()
    {
        Trap = Instantiate(skillsManager.TrapPf, skillsManager.SkillsProjectilePf);

        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The Trap behaviour is added at runtime, so the prefab does not need it.
        Trap trap = Trap.AddComponent<Trap>();
        trap.StartTrap(duration, Playerstats.getDmg() * whichUpgrade);
        Trap.position = mousePos;
    }
}

/// <summary>
/// Its lifetime is started by StartTrap. It needs a trigger collider to get OnTriggerEnter2D.
/// </summary>
internal class Trap : MonoBehaviour
{
    private float dmg;

    public void StartTrap(int duration, float dmg)
    {
        this.dmg = dmg;
        StartCoroutine(this.duration(duration));
    }

    /// <summary>
    /// Skips the player. The first other IDamageable takes dmg, with -2 passed through to
    /// takeDamage, and the trap is destroyed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<IDamageable>() != null)
        {
            IDamageable other = col.GetComponent<IDamageable>();
            if (other.isPlayer()) return;
            other.takeDamage(dmg, -2, null);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Removes an untriggered trap after dur seconds.
    /// </summary>
    private IEnumerator duration(int dur)
    {
        yield return new WaitForSeconds(dur);
        Destroy(gameObject);
    }
}
