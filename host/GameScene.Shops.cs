// The Game scene's gold and anima shops: the upgrade shop and its slots, the defense slot beside them,
// the level-up and heal NPCs, the anima shop, and the reset NPC moved beside the high-score NPC.
using System.Linq;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>The upgrade and anima shops fill their children with the slot scripts in Awake/Start, so the children come first.</summary>
        private static void UpgradeShops(ResetNpc reset)
        {
            var upgrades = Obj("UpgradeShop");
            foreach (var (slot, i) in new[] { "GoldIncome", "ExpIncome", "CritPercent", "AttackSpeed", "DoubleShotPercent", "Damage", "Health" }.Select((s, i) => (s, i)))
                Trigger("Upgrade" + slot, upgrades.transform, -3.75f + 1.5f * i, 1);
            upgrades.AddComponent<UpgradeShop>();
            // UpgradeShop takes seven children; the defense slot, which nothing adds, stands on its own.
            Trigger("UpgradeDefense", null, 6.75f, 1, typeof(UpgradeDefense));
            Trigger("LvLUpNpc", null, -1.5f, -0.9f, typeof(AudioSource), typeof(LvLUpNpc));
            Trigger("HealShopNpc", null, 1.5f, -0.9f, typeof(HealShopNpc));
            reset.transform.position = new Vector3(1.5f, -2.4f);
            Set(Trigger("HighScoreNpc", null, -1.5f, -2.4f, typeof(HighScoreScript)).GetComponent<HighScoreScript>(), "npc", reset);
        }

        /// <summary>The anima shop adds its slots in Start and loads them from that list, so it starts before SaveLoadManager.
        /// Its slots are as small as the ability shop's, clear of the spot where a loaded game puts the player (PlayerMovement.LoadData).</summary>
        private static void AnimaShops()
        {
            var anima = Obj("AnimaShop");
            foreach (var (slot, i) in new[] { "AnimaDmg", "AnimaHealth", "AnimaAbilityPower", "AnimaStartChest", "HealNpc", "PermanentPetDmg" }.Select((s, i) => (s, i)))
                Obj("Icon", Slot("Upgrade" + slot, anima.transform, -3.75f + 1.5f * i, 2.5f).transform, typeof(SpriteRenderer));
            anima.AddComponent<AnimaShop>();
        }
    }
}
