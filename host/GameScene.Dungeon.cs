// The Game scene's dungeon run: the town portal and the spot before it, the next-level portal prefabs with
// the hard-mode one, the boss room's portal behind ChangeDungeonLvlManager's collider, the "Press E" prompt, the timer
// and boss bar on the HUD, and the quick-mode room with its portal in and its way out.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>Where the next-level portals put the player: in town, before the dungeon portal.</summary>
        private static readonly Vector3 BeforePortal = new Vector3(0, -2.5f);

        private static void DungeonRun(EnemyManager manager, Transform canvas)
        {
            manager.BeforePortalSpawnPoint.position = BeforePortal;
            manager.transform.GetChild(0).position = manager.SpawnPos.GetChild(1).position;
            manager.transform.GetChild(1).position = manager.SpawnPos.GetChild(0).position;
            manager.BossSlider.transform.SetParent(canvas);
            manager.transform.Find("TimerUi").SetParent(canvas);

            var change = manager.transform.Find("ChangeDungeonLvlManager");
            change.position = manager.SpawnPos.GetChild(0).position + new Vector3(0, -3);
            change.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            var bossPortal = NextLevelPortal(Trigger("BossPortal", null, 0, 0, typeof(Animator)), false);
            bossPortal.transform.position = change.position;
            bossPortal.transform.GetChild(0).position = BeforePortal;
            var portals = (Transform[])typeof(ChangeDungeonLvlManager).GetField("DungeonPortals", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(change.GetComponent<ChangeDungeonLvlManager>());
            for (int i = 0; i < portals.Length; i++)
            {
                var portal = portals[i].gameObject;
                portal.AddComponent<SpriteRenderer>().sprite = Blank<Sprite>("DungeonPortal");
                portal.AddComponent<Animator>();
                var col = portal.AddComponent<BoxCollider2D>();
                col.isTrigger = true;
                col.size = new Vector2(0.5f, 0.5f);
                portal.transform.GetChild(0).position = BeforePortal + new Vector3(i - 1, 0);
                NextLevelPortal(portal, i == 2);
            }
            var prompt = Obj("EnterPortalUi").AddComponent<EnterPortalUi>();
            var press = Obj("PressEToEnter", prompt.transform, typeof(Canvas));
            Text("Text", press.transform, "Press E to enter");
            press.SetActive(false);
            Set(prompt, "UiObject", press.transform);

            var townPortal = Find("Portal");
            townPortal.AddComponent<AudioSource>();
            var quickRoom = Obj("QuickModeRoom");
            quickRoom.transform.position = new Vector3(100, -30);
            Set(townPortal.GetComponent<Portal>(), "PortallocationFastMode", quickRoom.transform);
            var fastSpawn = Obj("FastModeSpawn", quickRoom.transform);
            fastSpawn.transform.position = new Vector3(103, -30);
            Set(manager, "FastModeSpawn", fastSpawn.transform);
            Trigger("LeaveQuickModePortal", quickRoom.transform, 97, -30, typeof(LeaveQuickModePortal));
            var quick = Obj("QuickModePortal", null, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
            quick.transform.position = new Vector3(4.5f, -3.8f);
            var quickPortal = quick.AddComponent<QuickModePortal>();
            Set(quickPortal, "portal", townPortal.GetComponent<Portal>());
            Fill(quickPortal);
        }

        /// <summary>An AfterPortal: its port location as child 0 and whether it is the hard-mode portal.</summary>
        private static GameObject NextLevelPortal(GameObject portal, bool hardMode)
        {
            if (portal.transform.childCount == 0) Obj("PortLocation", portal.transform);
            Set(portal.AddComponent<AfterPortal>(), "isHardModePortal", hardMode);
            return portal;
        }
    }
}
