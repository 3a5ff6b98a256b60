/*
 * A skill that raises gold income by 2 per upgrade, capped at 3 upgrades both in ActivateThis and
 * getMaxUpgrades.
 */
using UnityEngine;

public class IncreaseGoldIncome : Skill
{
    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 3;
    }

    protected override int getMaxUpgrades()
    {
        return 3;
    }

    /// <summary>
    /// With 1 upgrade the text reads + 2, and + 2 &gt; +4 until isSkilled() is true; whichUpgrade 0
    /// shows one line.
    /// </summary>
    public override string getToolTip()
    {
        if (whichUpgrade == 0)
        {
            return "Increases Gold Income.";
        }
          
        if (isSkilled())
        {
            return $"Increases Gold Income.\n" +
                   $"Gold Income: + {getUpgradedCount() * 2}\n" +
                   $"Fully Upgraded!";
        }
        return $"Increases Gold Income.\n" +
               $"Gold Income: + {getUpgradedCount() * 2}\n" +
               $"On Upgrade:\n" +
               $"Gold Income: + {getUpgradedCount() * 2} > +{(getUpgradedCount() + 1) * 2}";
        
    }

    protected override void OnUpgrade()
    {
        Playerstats.changeGoldMod(2);
    }
}
