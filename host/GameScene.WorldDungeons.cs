// The Game scene's ritual dungeon (J13): the town portal that takes a ritual key, the ritual room with its damage
// totem, the 30 s timer and loot-state icon on the HUD, and the leave portal with its "Press E" prompt.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void RitualDungeon(Transform canvas)
        {
            var entrance = Obj("BigDungeonPortal", null, typeof(SpriteRenderer), typeof(BoxCollider2D));
            entrance.transform.position = new Vector3(-2, -5);
            entrance.AddComponent<BigDungeonPortal>();
            Obj("PortLocation", entrance.transform).transform.position = new Vector3(100, -60);

            var room = Obj("BigDungeon");
            room.transform.position = new Vector3(100, -60);
            Obj("AfterPortLocation", room.transform).transform.position = new Vector3(-2, -3.5f);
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
