/*
 * A skill that adds 10 ability power per upgrade with a cap of 100 upgrades, set both in
 * ActivateThis and getMaxUpgrades.
 */
using UnityEngine;

public class IncreaseAbilityDamage : Skill
{
    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 100;
    }

    protected override int getMaxUpgrades()
    {
        return 100;
    }

    /// <summary>
    /// With 3 upgrades the text reads + 30, and + 30 &gt; +40 unless isSkilled() is true;
    /// whichUpgrade 0 shows only the first line.
    /// </summary>
    public override string getToolTip()
    {
        if (whichUpgrade == 0)
        {
            return "Increases Ability Power.";
        }
          
        if (isSkilled())
        {
            return $"Increases Ability Power.\n" +
                   $"Ability Power: + {getUpgradedCount() * 10}\n" +
                   $"Fully Upgraded!";
        }
        return $"Increases Ability Power.\n" +
               $"Ability Power: + {getUpgradedCount() * 10}\n" +
               $"On Upgrade:\n" +
               $"Ability Power: + {getUpgradedCount() * 10} > +{(getUpgradedCount() + 1) * 10}";
        
    }

    protected override void OnUpgrade()
    {
        Playerstats.ChangeAbilityPower(10); 
    }
}
