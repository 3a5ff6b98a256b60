// The start: stands in for the Unity player. Loads StartAnimation, then runs frames as commands arrive on
// standard input (see README.md): wait, hold, release, press, mouse, click, type, drag, hover, unhover, screen, show, quit.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int data = Array.IndexOf(args, "--data");
            MenuScenes.UpdateServer = Environment.GetEnvironmentVariable("UPDATE_SERVER") ?? MenuScenes.UpdateServer;
            Start(data >= 0 && data + 1 < args.Length ? args[data + 1] : "save");
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Run(line)) break;
                }
                catch (FormatException e)
                {
                    Console.WriteLine("? " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>Points the game at its data folder and update server, registers the scenes and loads the first.</summary>
        public static void Start(string dataFolder)
        {
            Application.persistentDataPath = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(Application.persistentDataPath);
            MenuScenes.Register();
            GameScene.Register();
            Engine.Load("StartAnimation");
        }

        /// <summary>Carries out one command line; false on quit.</summary>
        public static bool Run(string line)
        {
            var words = System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            var rest = words.Skip(1).Concat(new[] { "", "" }).ToArray();
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Engine.Run(Float(rest[0]));
                    return true;
                case "hold":
                case "release":
                    foreach (var key in rest.Where(k => k != "")) Input.SetKey(Key(key), words[0] == "hold");
                    return true;
                case "press":
                    Input.SetKey(Key(rest[0]), true);
                    Engine.Frame();
                    Input.SetKey(Key(rest[0]), false);
                    Engine.Frame();
                    return true;
                case "mouse":
                    var world = new Vector3(Float(rest[0]), Float(rest[1]));
                    Input.mousePosition = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world;
                    return true;
                case "screen":
                    Console.WriteLine(SceneKit.Screen());
                    return true;
            }
            if (words[0] != "show") Engine.StartPending();
            var target = SceneKit.Find(rest[0]);
            if (target == null)
            {
                Console.WriteLine("? no object at '" + rest[0] + "' for " + words[0]);
                return true;
            }
            try
            {
                return Act(words, target);
            }
            catch (Exception e) when (!(e is FormatException))
            {
                Console.WriteLine("Exception: " + e);
                return true;
            }
        }

        /// <summary>A command on the object at its path, as the event system would deliver it.</summary>
        private static bool Act(string[] words, GameObject target)
        {
            var rest = words.Skip(1).Concat(new[] { "", "" }).ToArray();
            if (words[0] != "show" && !target.activeInHierarchy)
            {
                Console.WriteLine("? " + rest[0] + " is not on the screen");
                return true;
            }
            var pointer = new PointerEventData { pointerDrag = target, pointerEnter = target };
            switch (words[0])
            {
                case "show":
                    Console.WriteLine(SceneKit.Show(target));
                    return true;
                case "click":
                    target.GetComponent<Button>()?.onClick.Invoke();
                    target.GetComponent<IPointerDownHandler>()?.OnPointerDown(pointer);
                    break;
                case "type":
                    var field = target.GetComponent<TMP_InputField>();
                    field.text = string.Join(" ", words.Skip(2));
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "drag":
                    var onto = SceneKit.Find(rest[1]);
                    target.GetComponent<IPointerDownHandler>()?.OnPointerDown(pointer);
                    target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(pointer);
                    target.GetComponent<IDragHandler>()?.OnDrag(pointer);
                    foreach (var mb in target.Components.OfType<MonoBehaviour>()) Engine.Send(mb, "OnMouseDrag");
                    if (onto != null && onto.activeInHierarchy) onto.GetComponent<IDropHandler>()?.OnDrop(pointer);
                    else Console.WriteLine("? " + rest[1] + " is not on the screen");
                    target.GetComponent<IEndDragHandler>()?.OnEndDrag(pointer);
                    break;
                case "hover":
                case "unhover":
                    bool enter = words[0] == "hover";
                    foreach (var c in target.Components)
                    {
                        if (enter) (c as IPointerEnterHandler)?.OnPointerEnter(pointer);
                        else (c as IPointerExitHandler)?.OnPointerExit(pointer);
                        if (c is MonoBehaviour mb) Engine.Send(mb, enter ? "OnMouseEnter" : "OnMouseExit");
                    }
                    break;
                default:
                    Console.WriteLine("? unknown command " + words[0]);
                    return true;
            }
            Engine.Frame();
            return true;
        }

        private static float Float(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        private static KeyCode Key(string name) => Enum.TryParse<KeyCode>(name, true, out var key) ? key : throw new FormatException("no key " + name);
    }
}
