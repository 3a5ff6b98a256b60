// The Game scene's passive abilities and pets: the ability shop with its six slots, the ability prefabs and what they
// spawn, the target trigger around the player, the HUD's active-ability icon; the pet shop with its six slots, the
// pet prefabs and their projectiles.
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
        private static void AbilitiesAndPets(GameObject player, Transform canvas, GameManager gameManager, Dictionary<Type, Component> scripts)
        {
            var assets = scripts[typeof(WeaponEquipAssets)];
            Set(assets, "AbilitySprite", Enumerable.Range(0, 6).Select(i => Blank<Sprite>("AbilitySprite" + i)).ToArray());

            // TargetManager's trigger is the abilities' reach; its children are the abilities the shop instantiates.
            var targets = scripts[typeof(TargetManager)];
            targets.transform.SetParent(player.transform);
            targets.transform.localPosition = Vector3.zero;
            targets.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            var reach = targets.gameObject.AddComponent<CircleCollider2D>();
            reach.isTrigger = true;
            reach.radius = 1.2f;

            var shop = Obj("AbilityShop");
            for (int i = 0; i < 6; i++) Obj("Icon", Slot("AbilitySlot" + i, shop.transform, -3f + 0.5f * i, 3.3f).transform, typeof(SpriteRenderer));
            shop.SetActive(false);
            var abilityShop = shop.AddComponent<AbilityShop>();
            Set(abilityShop, "playerAbilityHolder", targets.transform);
            Set(abilityShop, "_assets", assets);
            Set(abilityShop, "LightningAbilityPf", Ability<LightningAbility>("LightningPf", "LightningPf"));
            Set(abilityShop, "FlameRainAbilityPf", Ability<FlameRainAbility>("FlamePf", "FlameRainPf"));
            Set(abilityShop, "PoisonAbilityPf", Ability<PoisonAbility>("PoisonPf", "PoisonPf"));
            Set(abilityShop, "FireBallAbilityPf", Ability<FireBallAbility>("FlamePf", "FireBallPf"));
            Set(abilityShop, "SpawningWolfAbilityPf", Ability<SpawningWolfAbility>("WolfPf", "WolfPf", typeof(UnityEngine.AI.NavMeshAgent)));
            Set(abilityShop, "SpawningBeesAbilityPf", Ability<SpawningBeeAbility>("BeePf", "BeePf", typeof(UnityEngine.AI.NavMeshAgent)));
            shop.SetActive(true);

            var hud = Obj("PassiveAbilityUI", canvas, typeof(BoxCollider2D));
            var icon = Obj("AbilityImage", hud.transform).AddComponent<Image>();
            Set(hud.AddComponent<PassiveAbilityUI>(), "image", icon);

            // Pets: the shop's slots, and the pets the slots instantiate into GameManager's container.
            Set(gameManager, "PetsContainer", Obj("PetsContainer").transform);
            var pets = Obj("PetShop");
            for (int i = 0; i < 6; i++) Slot("PetSlot" + i, pets.transform, 0.5f + 0.5f * i, 3.3f);
            pets.AddComponent<PetShop>();
            var ranged = new[] { typeof(AudioSource), typeof(CircleCollider2D), typeof(Rigidbody2D) };
            Set(assets, "DamagePetPf", Pet<DamagePet>("DamagePetPf", ranged));
            var shot = Shot("PetProjectilePF", 0.1f, typeof(Rigidbody2D));
            shot.GetComponent<Rigidbody2D>().isKinematic = true;
            Set(assets, "PetProjectilePF", shot);
            Set(assets, "LuckPetPf", Pet<LuckPet>("LuckPetPf"));
            Set(assets, "SupportPetPf", Pet<SupportPet>("SupportPetPf"));
            Set(assets, "MultiDmgPetPf", Pet<MultiDmgPet>("MultiDmgPetPf", ranged));
            var aoe = GameObject.CreatePrefab("AoePetProjectilePF");
            var area = Obj("Area", aoe.transform, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D), typeof(Rigidbody2D));
            area.GetComponent<CircleCollider2D>().isTrigger = true;
            area.GetComponent<CircleCollider2D>().radius = 1.2f;
            area.GetComponent<Rigidbody2D>().isKinematic = true;
            Set(assets, "AoePetProjectilePF", aoe.transform);
            Set(assets, "NotLonelyPetPf", Pet<NotLonelyPet>("NotLonelyPetPf"));
            var guard = GameObject.CreatePrefab("ProjectilePetPf", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(AntiProjectilesPet));
            guard.tag = "CollisionPet";
            guard.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            guard.GetComponent<Rigidbody2D>().isKinematic = true;
            Set(assets, "ProjectilePetPf", guard.transform);
        }

        /// <summary>A shop slot: its sprite and the trigger the player stands in to hold E.</summary>
        private static GameObject Slot(string name, Transform shop, float x, float y)
        {
            var slot = Trigger(name, shop, x, y);
            slot.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            return slot;
        }

        /// <summary>An ability prefab: the ability with its sound, and the prefab it spawns on its target in its field.</summary>
        private static Transform Ability<T>(string field, string spawned, params Type[] spawnedParts) where T : Ability
        {
            var pf = GameObject.CreatePrefab(typeof(T).Name + "Pf", typeof(AudioSource), typeof(T));
            Set(pf.GetComponent<T>(), field, GameObject.CreatePrefab(spawned, spawnedParts.Prepend(typeof(SpriteRenderer)).ToArray()).transform);
            return pf.transform;
        }

        /// <summary>A pet prefab that walks after its pet position; a ranged pet's trigger circle is its reach.</summary>
        private static Transform Pet<T>(string name, params Type[] parts) where T : MonoBehaviour
        {
            var pf = GameObject.CreatePrefab(name, parts.Prepend(typeof(SpriteRenderer)).Prepend(typeof(UnityEngine.AI.NavMeshAgent)).Append(typeof(T)).ToArray());
            if (pf.GetComponent<CircleCollider2D>() is CircleCollider2D range)
            {
                range.isTrigger = true;
                range.radius = 1.2f;
                pf.GetComponent<Rigidbody2D>().isKinematic = true;
            }
            return pf.transform;
        }
    }
}
