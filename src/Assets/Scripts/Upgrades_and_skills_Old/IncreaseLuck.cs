/*
 * A skill that calls ChangeLuckPercent with 10 per upgrade, up to 2 upgrades, with a tooltip built
 * from the upgrade count.
 */
using UnityEngine;

public class IncreaseLuck : Skill
{
   protected override void ActivateThis(bool fromLoad)
   {
      base.ActivateThis(fromLoad);
      MaxUpgrades = 2;
   }

   protected override int getMaxUpgrades()
   {
      return 2;
   }

   /// <summary>
   /// With 1 upgrade the text reads + 10, and + 10 &gt; +20 until isSkilled() is true.
   /// </summary>
   public override string getToolTip()
   {
      if (whichUpgrade == 0)
      {
         return $"Increases Luck.";
      }
          
      if (isSkilled())
      {
         return $"Increases Luck.\n" +
                $"Luck: + {getUpgradedCount() * 10}\n" +
                $"Fully Upgraded!";
      }
      return $"Increases Luck.\n" +
             $"Luck: + {getUpgradedCount() * 10}\n" +
             $"On Upgrade:\n" +
             $"Luck: + {getUpgradedCount() * 10} > +{(getUpgradedCount() + 1) * 10}";
      
   }

   protected override void OnUpgrade()
   {
      Playerstats.ChangeLuckPercent(10);
   }
}
