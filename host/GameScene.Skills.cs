// The Game scene's skill tree: the skill station's window with its points, refusals and tooltip, the HUD's three
// ability slots (Space, Q, R), what the active skills spawn and the paladin's holy stones.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>Made after SaveLoadManager, so that the save is loaded before SkillsManager's Start sets up the tree from it.</summary>
        private static void Skills(Transform canvas, Dictionary<Type, Component> scripts)
        {
            var skills = Trigger("SkillStation", null, 4, 4).AddComponent<SkillsManager>();
            scripts[typeof(SkillsManager)] = skills;
            var tree = Obj("SkillTreeUi", canvas).transform;
            Text("Title", tree, "Skills");
            Text("Points", tree, "");
            for (int i = 0; i < 12; i++) Button("Skill" + i, tree, "", null);
            Set(skills, "UI", tree);
            tree.gameObject.SetActive(false);
            Set(canvas.Find("Inventory").GetComponent<UIPlayerInventory>(), "SkillPointsOnUi", tree.Find("Points").GetComponent<TextMeshProUGUI>());
            var press = Obj("PressEToOpen", skills.transform, typeof(Canvas));
            Text("Text", press.transform, "Press E to open the skill tree");
            press.SetActive(false);
            Set(skills, "PressXtoOpen", press.transform);
            foreach (var (field, text) in new[] { ("cantBeUpgradedText", "Unlock the skill before it first"), ("MaxUpgradedText", "Already fully upgraded"), ("NotEnoughSkillPointsText", "Not enough skill points") })
            {
                Set(skills, field, Text(field, tree, text));
                tree.Find(field).gameObject.SetActive(false);
            }
            var tooltip = Obj("ToolTipForSkills", tree, typeof(Image));
            Text("Text", tooltip.transform, "");
            tooltip.SetActive(false);
            Set(skills, "ToolTipForSkills", tooltip.transform);

            var hud = Obj("AbilitiesUi", canvas);
            var slots = new List<UiAbility>();
            foreach (var key in new[] { "Space", "Q", "R" })
            {
                var slot = Obj(key + "Ability", hud.transform, typeof(Image));
                Obj("Icon", slot.transform, typeof(Image));
                Text("Cooldown", slot.transform, "");
                slots.Add(slot.AddComponent<UiAbility>());
            }
            hud.SetActive(false);
            Set(skills, "AbilitiesUi", hud.transform);
            Set(skills, "UiAbilities", slots);

            var projectiles = Obj("SkillsProjectiles").transform;
            Set(skills, "SkillsProjectilePf", projectiles);
            Set(skills, "ArrowRainPf", Body(Area("ArrowRainPf", 1f)));
            Set(skills, "TrapPf", Body(Area("TrapPf", 0.2f)));
            Set(skills, "ShieldPf", Body(Area("ShieldPf", 0.4f), "CollisionPet"));
            var hook = GameObject.CreatePrefab("AoeHook", typeof(SpriteRenderer), typeof(BoxCollider2D));
            hook.GetComponent<BoxCollider2D>().isTrigger = true;
            hook.GetComponent<BoxCollider2D>().size = new Vector2(16, 10);
            Set(skills, "AoeHook", Body(hook));

            var assets = scripts[typeof(SkillsAssets)];
            Set(assets, "SkillsProjectiles", projectiles);
            var stone = Area("HolyStonePf", 0.5f);
            stone.AddComponent<Animator>();
            stone.AddComponent<HolyStone>();
            Set(assets, "HolyStonePf", Body(stone));
            Set(assets, "HolyStoneShieldPf", Body(Area("HolyStoneShieldPf", 0.6f), "CollisionPet"));
            Set(assets, "HolyStoneProjectilePF", Body(Area("HolyStoneProjectilePF", 0.05f)));
        }

        /// <summary>A skill prefab as its own kinematic body, so that it meets what it overlaps wherever it is parented.</summary>
        private static Transform Body(GameObject prefab, string tag = null)
        {
            prefab.AddComponent<Rigidbody2D>().isKinematic = true;
            if (tag != null) prefab.tag = tag;
            return prefab.transform;
        }
    }
}
