// The Game scene's enemy enchants: the prefabs EnemyEnchantedAssets hands out and the enchant labels that
// EnchantManager puts over enchanted enemies.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void Enchants(Dictionary<Type, Component> scripts)
        {
            var assets = (EnemyEnchantedAssets)scripts[typeof(EnemyEnchantedAssets)];
            assets.EnchantPf = GameObject.CreatePrefab("EnchantPf", typeof(Light2D)).transform;
            assets.EmptyPfForBehaviours = GameObject.CreatePrefab("EmptyPfForBehaviours").transform;
            assets.BuffingAura = Aura("BuffingAura", 1);
            assets.HealingAura = Aura("HealingAura", 2);
            var puddle = Area("IncreasingPuddle", 0.3f);
            puddle.AddComponent<IncreasePuddle>();
            assets.IncreasingPuddle = puddle.transform;
            assets.MagicBubble = GameObject.CreatePrefab("MagicBubble", typeof(SpriteRenderer)).transform;
            var portal = GameObject.CreatePrefab("VoidPortalPf", typeof(SpriteRenderer));
            Set(portal.AddComponent<VoidTurretEnchant>(), "VoidTurretPf", GameObject.CreatePrefab("VoidTurretPf", typeof(SpriteRenderer)).transform);
            assets.VoidPortalPf = portal.transform;
            assets.VoidPortalProjectile = Area("VoidPortalProjectile", 0.05f).transform;
            var fire = GameObject.CreatePrefab("FireLine", typeof(SpriteRenderer), typeof(BoxCollider2D));
            fire.GetComponent<BoxCollider2D>().isTrigger = true;
            fire.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
            assets.FireLine = fire.transform;
            assets.ExplosiveArea = Area("ExplosiveArea", 0.4f).transform;
            assets.DamageBubble = Area("DamageBubble", 0.12f).transform;
            var hook = Area("Hook", 0.05f);
            hook.AddComponent<SingleTargetHook>();
            assets.Hook = hook.transform;
            var snare = GameObject.CreatePrefab("StunSnareEnchantPf");
            Set(snare.AddComponent<StunRootEnchant>(), "AreaToStunSnarePf", Area("AreaToStunSnarePf", 0.08f).transform);
            assets.StunSnareEnchantPf = snare.transform;

            var labels = Obj("EnchantManager", null, typeof(Canvas));
            var label = GameObject.CreatePrefab("EnchantUiPf");
            Text("Text", Obj("Panel", label.transform).transform, "");
            Set(labels.AddComponent<EnchantManager>(), "enchantUiPf", label.transform);
        }

        /// <summary>An aura around its enemy that buffs (1) or heals (2) the other enemies inside it.</summary>
        private static Transform Aura(string name, int which)
        {
            var aura = Area(name, 0.6f);
            Set(aura.AddComponent<BuffingAura>(), "whichAura", which);
            return aura.transform;
        }
    }
}
