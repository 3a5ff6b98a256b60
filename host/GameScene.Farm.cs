// The Game scene's gathering and farm: the resource prefabs ResourceManager spawns (rocks, trees, herbs, cows) and
// their art, the pickaxe, axe and hoe the player holds, the farm unlock NPC with the fence before the farm door, and
// the farm room with its table, three item slots and their spawn points.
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
        private static void Farm(Transform canvas, Dictionary<Type, Component> scripts)
        {
            var manager = scripts[typeof(ResourceManager)];
            foreach (var name in new[] { "StoneResourcePf", "TreeResourcePf", "HerbResourcePf" }) Set(manager, name, Resource(name).transform);
            var cow = Resource("CowResourcePf", typeof(UnityEngine.AI.NavMeshAgent), typeof(CowResource));
            cow.AddComponent<Rigidbody2D>().isKinematic = true;
            Set(manager, "CowResourcePf", cow.transform);
            var art = scripts[typeof(EnviromentAssets)];
            foreach (var (field, count) in new[] { ("ResourceCow", 4), ("ResourceTree", 3), ("ResourceStone", 3), ("ResourceHerbBlue", 2),
                ("ResourceHerbRed", 2), ("ResourceHerbYellow", 2), ("ResourceHerbOrange", 2) })
                Set(art, field, Enumerable.Range(0, count).Select(i => Blank<Sprite>(field + i)).ToArray());

            var tools = scripts[typeof(WeaponEquipAssets)];
            foreach (var (field, which) in new[] { ("PickAxeToolPf", 0), ("AxeToolPf", 1), ("HoeToolPf", 2) })
            {
                var tool = Weapon<Tool>(field);
                Set(tool.transform.GetChild(0).GetComponent<Tool>(), "which", which);
                Set(tools, field, tool.transform);
            }

            var farm = Obj("Farm", null, typeof(AudioSource));
            var unlock = Trigger("FarmUnlockNpc", farm.transform, -2, -4.2f);
            var fence = Obj("FarmFence", unlock.transform, typeof(BoxCollider2D));
            fence.transform.position = new Vector3(-2, -5.1f);
            fence.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 1.2f);
            unlock.AddComponent<FarmUnlockShop>();
            var door = Trigger("FarmDoor", farm.transform, -2, -5.1f).AddComponent<DoorPortPoint>();
            var inside = Trigger("FarmDoorInside", farm.transform, 20, -23).AddComponent<DoorPortPoint>();
            Obj("Point", door.transform).transform.position = new Vector3(-2, -3.6f);
            Obj("Point", inside.transform).transform.position = new Vector3(20, -21.5f);
            Set(door, "pointToPort", inside);
            Set(inside, "pointToPort", door);

            var table = Trigger("FarmTable", farm.transform, 20, -18);
            for (int i = 0; i < 3; i++) Obj("FarmSpawn" + i, table.transform).transform.position = new Vector3(18 + 2 * i, -20);
            var press = Obj("PressETo", table.transform, typeof(Canvas));
            Text("Text", press.transform, "Press E to open the farm");
            press.SetActive(false);
            var ui = Obj("FarmUi", canvas);
            var growing = new[] { Item.Itemtype.Stone, Item.Itemtype.Iron, Item.Itemtype.Emerald, Item.Itemtype.GoldOre, Item.Itemtype.Wood,
                Item.Itemtype.BlueHerb, Item.Itemtype.RedHerb, Item.Itemtype.YellowHerb, Item.Itemtype.OrangeHerb, Item.Itemtype.Rawmeat }.ToList();
            var slots = Enumerable.Range(0, 3).Select(i =>
            {
                var slot = Obj("FarmSlot" + i, ui.transform, typeof(Image)).AddComponent<GeneralItemSlot>();
                Set(slot, "id", i);
                Set(slot, "DifferentItems", true);
                Set(slot, "DifferentItemsTypes", growing);
                return slot;
            }).ToArray();
            var shop = table.AddComponent<FarmShop>();
            Set(shop, "generalItemSlots", slots);
            Set(shop, "currentSpawningResource", Enumerable.Range(0, 3).Select(i => Obj("Growing" + i, ui.transform).AddComponent<Image>()).ToArray());
            Set(shop, "PressETo", press.transform);
            Set(shop, "UiObject", ui.transform);
            Button("FarmInfo", ui.transform, "?", shop.SetInfo);
            ui.SetActive(false);
        }

        /// <summary>A resource prefab: its sprite, the trigger box tools and weapons hit, and Resource.</summary>
        private static GameObject Resource(string name, params Type[] extra)
        {
            var pf = GameObject.CreatePrefab(name, new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) }.Concat(extra).Append(typeof(Resource)).ToArray());
            pf.GetComponent<BoxCollider2D>().isTrigger = true;
            pf.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            return pf;
        }
    }
}
