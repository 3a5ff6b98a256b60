/*
 * A skill that raises the anima drop rate by 3 per upgrade, up to 100 upgrades, with a tooltip
 * built from the upgrade count.
 */
using UnityEngine;

public class IncreaseAnimaMod : Skill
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
    /// With 4 upgrades the text reads + 12, and + 12 &gt; +15 until isSkilled() is true.
    /// </summary>
    public override string getToolTip()
    {
        if (whichUpgrade == 0)
        {
            return "Increases Anima DropRate.";
        }
          
        if (isSkilled())
        {
            return $"Increases Anima DropRate.\n" +
                   $"Anima DropRate: + {getUpgradedCount() * 3}\n" +
                   $"Fully Upgraded!";
        }
        return $"Increases Anima DropRate.\n" +
               $"Anima DropRate: + {getUpgradedCount() * 3}\n" +
               $"On Upgrade:\n" +
               $"Anima DropRate: + {getUpgradedCount() * 3} > +{(getUpgradedCount() + 1) * 3}";
        
    }

    protected override void OnUpgrade()
    {
        // 3 matches the tooltip's multiplier.
        Playerstats.changeAnimaMod(3);
    }
}
