// The Game scene's world dungeons and ritual dungeon: the three skull-key entrances in town, the blocking objects
// before the second and third, each dungeon's halls with its group positions, doors (the first's wall button, the
// third's ports) and the places the player is put after a win or a death; the town portal that takes a ritual key,
// the ritual room with its damage totem, the 30 s timer and loot-state icon, and the leave portal with its prompt.
using System.Collections.Generic;
using System.Linq;
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void WorldDungeonRooms(WorldDungeonManager manager)
        {
            Set(manager, "EnemiesSpawnContainer", Obj("WorldDungeonEnemies").transform);
            Set(manager, "afterPortPositionWin", Obj("WorldDungeonWin").transform);
            manager.afterPortPositionWin.position = new Vector3(5, 1);
            var loose = new List<Transform>();
            for (int id = 0; id < 3; id++)
            {
                var entrance = Obj("WorldDungeonEntrance" + id, null, typeof(CircleCollider2D), typeof(BoxCollider2D));
                entrance.transform.position = new Vector3(7, -0.5f + 1.5f * id);
                entrance.GetComponent<BoxCollider2D>().isTrigger = true;
                entrance.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
                Obj("SkullDoor", entrance.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank<Sprite>("SkullDoor");
                Obj("PortPosition", entrance.transform).transform.position = new Vector3(200.5f, 100 * id);
                Set(entrance.AddComponent<WorldDungeonEnter>(), "id", id);
                var back = Obj("AfterLoose", entrance.transform);
                back.transform.position = entrance.transform.position + new Vector3(-1.2f, 0);
                loose.Add(back.transform);
                var dungeon = manager.transform.GetChild(id);
                dungeon.gameObject.AddComponent<NavMeshSurface>();
            }
            Set(manager, "AfterPortPositionLoose", loose);
            Set(manager, "WorldDungeonNavMesh", Enumerable.Range(0, 3).Select(i => manager.transform.GetChild(i).GetComponent<NavMeshSurface>()).ToList());
            var blocking = (Transform[])typeof(WorldDungeonManager).GetField("BlockingOpenWorldObjects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(manager);
            for (int i = 0; i < 2; i++)
            {
                blocking[i].position = new Vector3(7, 1 + 1.5f * i);
                blocking[i].gameObject.AddComponent<SpriteRenderer>();
                blocking[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
                blocking[i].gameObject.AddComponent<BlockingWorldObject>().which = i + 1;
            }

            // The first: seven rooms in a row, a door after each, the sixth door opened by the wall button, the boss last.
            var first = manager.transform.GetChild(0);
            first.position = new Vector3(242, 0); // its trigger on the wall button's spot, before the halls are built under it
            var spots = Hall(first, new Vector3(200, 0), 8, 6);
            Set(first.GetComponent<FirstWorldDungeon>(), "PositioningsToSpawn", spots.Take(6).Append(spots[7]).ToList());
            Set(first.GetComponent<FirstWorldDungeon>(), "Doors", Enumerable.Range(0, 7).Select(i => Door(first, spots[i].position + new Vector3(3, 0))).ToList());
            first.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            var button = Obj("PressEOnWall", first, typeof(Canvas));
            Text("Text", button.transform, "Press E");
            button.SetActive(false);
            Set(first.GetComponent<FirstWorldDungeon>(), "EforbuttonOnWall", button.transform);

            // The second: fifteen groups in its hall, a door, then the last three with the boss.
            var second = manager.transform.GetChild(1);
            spots = Hall(second, new Vector3(200, 100), 19, 3);
            Set(second.GetComponent<SecondWorldDungeon>(), "PositioningsToSpawn", spots.Take(15).Concat(spots.Skip(16)).ToList());
            Set(second.GetComponent<SecondWorldDungeon>(), "Doors", new List<Transform> { Door(second, spots[15].position) });

            // The third: six halls joined by ports that open as the groups fall.
            var third = manager.transform.GetChild(2);
            var sections = new[] { 8, 9, 8, 7, 13, 7 };
            var positions = new List<Transform>();
            var ports = new List<DungeonPort>();
            for (int k = 0; k < sections.Length; k++)
            {
                spots = Hall(third, new Vector3(200, 200 + 10 * k), sections[k] + 1, 3);
                positions.AddRange(spots.Take(sections[k]));
                if (k > 0) ports.Last().transform.GetChild(0).position = new Vector3(200.5f, 200 + 10 * k);
                if (k == sections.Length - 1) break;
                var port = Trigger("DungeonPort" + k, third, spots[sections[k]].position.x, spots[sections[k]].position.y);
                Obj("PortTo", port.transform);
                ports.Add(port.AddComponent<DungeonPort>());
            }
            Set(third.GetComponent<ThirdWorldDungeon>(), "PositioningsToSpawn", positions);
            Set(third.GetComponent<ThirdWorldDungeon>(), "Doors", ports);
        }

        /// <summary>A walled hall from start to the right with a spot every step, the player's way in at its left end.</summary>
        private static List<Transform> Hall(Transform dungeon, Vector3 start, int count, float step)
        {
            float length = step * count + 3;
            Wall(dungeon.name + "Top", start.x + length / 2 - 1, start.y + 2, length, 1);
            Wall(dungeon.name + "Bottom", start.x + length / 2 - 1, start.y - 2, length, 1);
            Wall(dungeon.name + "Left", start.x - 1, start.y, 1, 5);
            Wall(dungeon.name + "Right", start.x + length - 1, start.y, 1, 5);
            return Enumerable.Range(0, count).Select(i =>
            {
                var spot = Obj("Spot" + i, dungeon);
                spot.transform.position = start + new Vector3(step * (i + 1), 0);
                return spot.transform;
            }).ToList();
        }

        /// <summary>A door of a world dungeon, across the hall.</summary>
        private static Transform Door(Transform dungeon, Vector3 at)
        {
            var door = Obj("Door", dungeon, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(DoorWorldDungeon));
            door.transform.position = at + new Vector3(1.5f, 0);
            door.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 3);
            return door.transform;
        }

        private static void RitualDungeon(Transform canvas)
        {
            var entrance = Obj("BigDungeonPortal", null, typeof(SpriteRenderer), typeof(BoxCollider2D));
            entrance.transform.position = new Vector3(-3.5f, -3.8f);
            entrance.AddComponent<BigDungeonPortal>();
            Obj("PortLocation", entrance.transform).transform.position = new Vector3(100, -60);

            var room = Obj("BigDungeon");
            room.transform.position = new Vector3(100, -60);
            Obj("AfterPortLocation", room.transform).transform.position = new Vector3(-3.5f, -2.9f);
            Obj("Arena", room.transform);
            var leave = Trigger("LeavePortal", room.transform, 98, -60);
            var press = Obj("PressEToLeave", leave.transform, typeof(Canvas));
            Text("Text", press.transform, "Press E to leave");
            press.SetActive(false);
            leave.SetActive(false);

            var ui = Obj("BigDungeonUi", canvas);
            Obj("Clock", ui.transform, typeof(Image));
            Text("Time", ui.transform, "");
            ui.SetActive(false);
            var loot = Obj("LootUi", canvas);
            var state = Obj("LootState", loot.transform, typeof(Image));
            loot.SetActive(false);

            var totem = Obj("RitualTotem", room.transform, typeof(SpriteRenderer), typeof(BoxCollider2D));
            totem.transform.position = new Vector3(102, -60);
            totem.GetComponent<BoxCollider2D>().enabled = false;
            var enemy = totem.AddComponent<BigDungeonEnemy>();
            var manager = room.AddComponent<BigDungeonManager>();
            Set(enemy, "bdM", manager);
            Set(enemy, "UiLootState", state.transform);
            Set(manager, "thisEnemy", enemy);
            Set(manager, "BigDungeonUi", ui.transform);
            Set(manager, "LootUi", loot.transform);
            Set(manager, "pressEToPort", press.transform);
        }
    }
}
