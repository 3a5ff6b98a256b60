/*
 * Adds an R-bound skill that grants a shield and damage immunity. The cooldown stays at 60 seconds
 * at every level. Upgrades raise only the shield amount and the immunity duration, both applied
 * through Playerstats when the key is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InvincibleSkill : Skill
{
    private int InvincibleCooldown = 60;
    private UiAbility setAbility;

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 20;
        InvincibleCooldown = 60;
        setAbility = skillsManager.UiAbilities[2];
        setAbility.SetAbility(InvincibleCooldown, SlotsAssets.Instance.abilitiesIconsSprite[3], Id ,KeyCode.R, fromLoad);
    }

    protected override int getMaxUpgrades()
    {
        return 20;
    }

    public override string getToolTip()
    {
        return whichUpgrade == 0
            ? "Makes You Invincible and grants \na Shield."
            : isSkilled()
                ? "Makes You Invincible and grants \na Shield.\nCd: 60\nShield: " + whichUpgrade * 100 + "\nDuration: " +
                  whichUpgrade + "\nFully Upgraded!"
                : "Makes You Invincible and grants \na Shield.\nCd: 60\nShield: " + whichUpgrade * 100 + "\nDuration: " +
                  whichUpgrade + "\nOnUpgrade" + "\nDuration: " +
                  whichUpgrade + " > " + (whichUpgrade + 1) + "\nShield: " + whichUpgrade * 100 +
                  " > " + (whichUpgrade + 1) * 100;
    }

    protected override void OnUpgrade()
    {
        InvincibleCooldown = 60;
        setAbility.UpgradeAbility(InvincibleCooldown);
    }

    private void Update()
    {
        if (!isActive) return;
        if(!setAbility.getOnCooldown() && Input.GetKeyDown(KeyCode.R))
        {
            // The shield is 100 per level and the immunity call receives the level itself. For
            // example, level 3 gives a 300 shield and passes 3.
            Playerstats.ChangeShield((int) ShieldChangeType.INVINCIBILITY,whichUpgrade*100);
            Playerstats.playerHealthBar.LockPlayerGetDmg(whichUpgrade);
            setAbility.SetOnCooldown();
        }

    }
}
