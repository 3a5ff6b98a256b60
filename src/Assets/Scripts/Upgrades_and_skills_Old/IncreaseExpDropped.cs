/*
 * A skill that raises the exp drop rate by 2 per upgrade, up to 6 upgrades, and describes that in
 * its tooltip.
 */
using UnityEngine;

public class IncreaseExpDropped : Skill
{
   protected override void ActivateThis(bool fromLoad)
   {
      base.ActivateThis(fromLoad);
      MaxUpgrades = 6;
   }

   protected override int getMaxUpgrades()
   {
      return 6;
   }

   /// <summary>
   /// With 5 upgrades the text reads + 10, and + 10 &gt; +12 while not yet skilled; whichUpgrade 0
   /// shows one line.
   /// </summary>
   public override string getToolTip()
   {
      if (whichUpgrade == 0)
      {
         return "Increases Exp Drop Rate.";
      }
          
      if (isSkilled())
      {
         return $"Increases Exp Drop Rate.\n" +
                $"Exp Drop Rate: + {getUpgradedCount() * 2}\n" +
                $"Fully Upgraded!";
      }
      return $"Increases Exp Drop Rate.\n" +
             $"Exp Drop Rate: + {getUpgradedCount() * 2}\n" +
             $"On Upgrade:\n" +
             $"Exp Drop Rate: + {getUpgradedCount() * 2} > +{(getUpgradedCount() + 1) * 2}";
        
   }

   protected override void OnUpgrade()
   {
      Playerstats.changeExpMod(2);
   }
}
