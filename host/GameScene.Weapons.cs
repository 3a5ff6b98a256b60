// The Game scene's weapons: the nine weapon prefabs and their projectiles, the weapon abilities and what they spawn,
// the debuff icons, the companion skeleton and the training dummy.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void Weapons(GameObject player, Transform canvas, Dictionary<Type, Component> scripts)
        {
            var assets = scripts[typeof(WeaponEquipAssets)];
            var hand = GameObject.CreatePrefab("HandWeaponParentPf", typeof(AudioSource), typeof(WeaponParent));
            Obj("Fist", hand.transform, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0.3f, 0);
            Set(assets, "HandWeaponPf", hand.transform);
            Set(assets, "HandObjectPf", Shot("HandObjectPf", 0.15f));
            var staff = GameObject.CreatePrefab("StaffParentPf", typeof(AudioSource), typeof(WeaponParent));
            Obj("Staff", staff.transform, typeof(SpriteRenderer));
            Set(assets, "StaffWeaponPf", staff.transform);
            Set(assets, "StaffShootPf", Shot("StaffShootPf", 0.1f, typeof(Projectile)));
            Set(assets, "BowProjectilePf", Shot("BowProjectilePf", 0.1f, typeof(Projectile)));
            var sword = GameObject.CreatePrefab("SwordWeaponPf", typeof(AudioSource), typeof(WeaponParent));
            var blade = Obj("Weapon", sword.transform, typeof(BoxCollider2D), typeof(AudioSource));
            Melee(blade);
            Obj("Visual", Obj("Sprite", blade.transform, typeof(Animator), typeof(SpriteRenderer)).transform);
            blade.AddComponent<Sword>();
            Set(assets, "SwordWeaponPf", sword.transform);
            Set(assets, "BowWeaponPf", Weapon<Bow>("BowWeaponPf").transform);
            Set(assets, "NunChucksWeaponPf", Weapon<Nunchuck>("NunChucksWeaponPf", typeof(Animator)).transform);
            Set(assets, "WhipWeaponPf", Weapon<Whip>("WhipWeaponPf").transform);
            Set(assets, "DaggerWeaponPf", Weapon<Dagger>("DaggerWeaponPf", typeof(Animator)).transform);
            Set(assets, "ScytheWeaponPf", Weapon<Scythe>("ScytheWeaponPf").transform);

            var manager = scripts[typeof(WeaponsAbilityManager)];
            manager.transform.SetParent(player.transform);
            manager.transform.localPosition = Vector3.zero;
            Set(manager, "WeaponsAbilityStaticContainer", Obj("WeaponsAbilityStaticContainer").transform);
            var abilities = new[] { typeof(HandAbility), typeof(StaffAbility), typeof(SwordAbility), typeof(BowAbility), typeof(SpearAbility),
                typeof(NunChuksAbility), typeof(WhipAbility), typeof(DaggerAbility), typeof(ScytheAbility) };
            var pf = abilities.Select(t => GameObject.CreatePrefab(t.Name + "Pf", t).transform).ToList();
            Set(manager, "WeaponAbilitiesPf", pf);
            var comet = Area("Comet", 0.3f);
            comet.GetComponent<CircleCollider2D>().enabled = false;
            comet.AddComponent<Rigidbody2D>().isKinematic = true;
            Set(pf[1].GetComponent<StaffAbility>(), "Comet", comet.transform);
            Set(pf[1].GetComponent<StaffAbility>(), "HitBoxCirle", GameObject.CreatePrefab("HitBoxCirle", typeof(SpriteRenderer)).transform);
            Set(pf[2].GetComponent<SwordAbility>(), "whirlPf", Area("whirlPf", 0.8f).transform);
            var catcher = GameObject.CreatePrefab("SpearCatcher", typeof(BoxCollider2D));
            catcher.GetComponent<BoxCollider2D>().isTrigger = true;
            catcher.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            catcher.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.34f);
            Set(pf[4].GetComponent<SpearAbility>(), "SpearCatcher", catcher.transform);
            Set(pf[4].GetComponent<SpearAbility>(), "SpearAllAround", Area("SpearAllAround", 0.35f).transform);
            var thrower = Area("NunChucksThrowerPf", 0.2f);
            thrower.AddComponent<Rigidbody2D>().isKinematic = true;
            Set(pf[5].GetComponent<NunChuksAbility>(), "NunChucksThrowerPf", thrower.transform);
            var trail = Area("FireTrailPf", 0.5f); // the whip lays its pieces a unit apart: each reaches the next
            trail.AddComponent<Rigidbody2D>().isKinematic = true;
            Set(pf[6].GetComponent<WhipAbility>(), "FireTrailPf", trail.transform);

            var debuffs = scripts[typeof(DebuffsManager)];
            Set(debuffs, "UiContainer", Obj("DebuffContainer", null, typeof(Canvas)).transform);
            Set(debuffs, "DebuffShowerPf", GameObject.CreatePrefab("DebuffShowerPf").transform);
            var single = GameObject.CreatePrefab("SingleDebuffShowPf", typeof(Image));
            Text("Stacks", single.transform, "");
            Set(debuffs, "SingleDebuffShowPf", single.transform);
            Set(scripts[typeof(SkeletonSpawner)], "skeleton", GameObject.CreatePrefab("CompanionSkeleton", typeof(UnityEngine.AI.NavMeshAgent), typeof(SpriteRenderer), typeof(Animator)).transform);

            var debug = (DebugClass)scripts[typeof(DebugClass)];
            var panel = Obj("DebugUI", canvas);
            for (int i = 0; i < 12; i++)
            {
                int which = i;
                Button("AddWeapon" + i, panel.transform, "Weapon " + i, () => debug.AddWeapon(which));
            }
            var enemyField = Obj("EnemyInput", panel.transform, typeof(Image)).AddComponent<TMPro.TMP_InputField>();
            enemyField.onEndEdit.AddListener(_ => debug.WhichEnemy());
            Set(debug, "textEnemy", enemyField);
            Set(debug, "whichEnemyText", Text("WhichEnemyText", panel.transform, ""));
            Button("SpawnEnemy", panel.transform, "Spawn enemy", debug.SpawnEnemy);
            DebugPanel(debug, panel.transform);
            panel.SetActive(false);
            Set(debug, "DebugUI", panel.transform);
            debug.transform.position = new Vector3(-30, 0);
            Set(debug, "debugPos", new Vector2(-30, -1));
            Wall("DebugRoomFloor", -30, -3, 6, 1);
            var training = Obj("TrainingGround");
            training.transform.position = new Vector3(2, 0);
            Obj("Dummy", training.transform, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(Dummy));
        }

        /// <summary>A projectile or punch prefab: sprite and trigger circle, with its script where the weapon does not add it.</summary>
        private static Transform Shot(string name, float radius, params Type[] scripts)
        {
            var shot = Area(name, radius);
            foreach (var t in scripts) shot.AddComponent(t);
            return shot.transform;
        }

        /// <summary>A prefab that hits what enters its trigger circle.</summary>
        private static GameObject Area(string name, float radius)
        {
            var go = GameObject.CreatePrefab(name, typeof(SpriteRenderer), typeof(CircleCollider2D));
            go.GetComponent<CircleCollider2D>().isTrigger = true;
            go.GetComponent<CircleCollider2D>().radius = radius;
            return go;
        }

        /// <summary>A melee weapon's reach: a trigger box in front of the weapon parent, which turns toward the mouse.</summary>
        private static void Melee(GameObject weapon)
        {
            weapon.transform.localPosition = new Vector3(0.5f, 0);
            var box = weapon.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.6f, 0.6f);
        }
    }
}
