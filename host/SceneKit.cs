// What the scene builders share: creating objects, wiring serialized fields as the Unity scene would,
// placeholder art, finding objects by path and reading what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class SceneKit
    {
        /// <summary>A new object under parent (or at the scene root) with the given components.</summary>
        public static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A UI text under parent.</summary>
        public static TextMeshProUGUI Text(string name, Transform parent, string text)
        {
            var t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        /// <summary>A button under parent whose click calls the listener, with its label.</summary>
        public static Button Button(string name, Transform parent, string label, UnityEngine.Events.UnityAction onClick)
        {
            var go = Obj(name, parent, typeof(Image));
            var button = go.AddComponent<Button>();
            button.image = go.GetComponent<Image>();
            if (onClick != null) button.onClick.AddListener(onClick);
            Text("Text", go.transform, label);
            return button;
        }

        /// <summary>A blank placeholder for art or sound, named after its field.</summary>
        public static T Blank<T>(string name) where T : Object, new() => new T { name = name };

        /// <summary>Sets a serialized field (public or [SerializeField] private) as the scene would.</summary>
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                f.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Fills what the scene leaves to the inspector and this builder did not set: art and sound get blank
        /// placeholders named after their fields, prefabs an empty prefab, containers and UI parts an object of that
        /// name under the script's object, references to scripts the scene's object of that type.
        /// </summary>
        public static void Fill(Component c, int artCount = 10)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly) continue;
                    var value = f.GetValue(c);
                    var type = f.FieldType;
                    if (value is Object o && o != null || value is Array a && a.Length > 0 || value is System.Collections.IList l && l.Count > 0) continue;
                    var made = Make(type, f.Name, c.transform, artCount);
                    if (made != null) f.SetValue(c, made);
                }
        }

        private static object Make(Type type, string name, Transform parent, int artCount)
        {
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(UnityEngine.Audio.AudioMixer) || type == typeof(Material))
            {
                var blank = (Object)Activator.CreateInstance(type);
                blank.name = name;
                return blank;
            }
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element == typeof(Sprite) || element == typeof(AudioClip))
            {
                var items = Enumerable.Range(0, artCount).Select(i => Make(element, name + i, parent, 0)).ToArray();
                var array = Array.CreateInstance(element, artCount);
                Array.Copy(items, array, artCount);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            if (element != null) return Activator.CreateInstance(type, 0);
            bool prefab = name.EndsWith("Pf", StringComparison.OrdinalIgnoreCase) || name.Contains("Prefab") || name.EndsWith("PfTransform");
            if (type == typeof(Transform) || type == typeof(GameObject))
            {
                var go = prefab ? GameObject.CreatePrefab(name) : Obj(name, parent);
                return type == typeof(Transform) ? go.transform : go;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (type.Assembly == typeof(Object).Assembly) return Obj(name, parent, type).Components.First(type.IsInstanceOfType);
            return Engine.Roots.SelectMany(r => r.transform.GetComponentsInChildren<Component>()).FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>The object at PATH: names joined by '/', the first found anywhere in the scene; a last name NAME#N picks the Nth child of that name.</summary>
        public static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#'), cut = path.LastIndexOf('/');
            if (hash > cut && int.TryParse(path.Substring(hash + 1), out var nth) && cut > 0)
                return Find(path.Substring(0, cut))?.transform.Cast<Transform>().Where(t => t.name == path.Substring(cut + 1, hash - cut - 1)).ElementAtOrDefault(nth - 1)?.gameObject;
            var parts = path.Split('/', 2);
            foreach (var root in Engine.Roots)
            {
                var first = Search(root.transform, parts[0]);
                if (first == null) continue;
                var found = parts.Length == 1 ? first : first.Find(parts[1]);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        private static Transform Search(Transform t, string name)
        {
            if (t.name == name) return t;
            foreach (Transform child in t)
            {
                var found = Search(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>Every active text, image and slider of the UI, with its path.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder("scene " + Engine.SceneName + "\n");
            foreach (var root in Engine.Roots.Where(r => r.activeInHierarchy))
                foreach (var ui in root.transform.GetComponentsInChildren<Graphic>().Cast<Component>().Concat(root.transform.GetComponentsInChildren<Slider>()))
                {
                    string what = ui switch
                    {
                        TMP_Text text => "text \"" + text.text.Replace("\n", "\\n") + "\"",
                        Image image => "image " + (image.sprite != null ? image.sprite.name : "-") + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.##") : ""),
                        Slider slider => "slider " + slider.value.ToString("0.##") + "/" + slider.maxValue.ToString("0.##"),
                        _ => null
                    };
                    if (what != null && ((Behaviour)ui).enabled && ui.GetComponentInParent<Canvas>() != null) sb.Append("  ").Append(PathOf(ui.transform)).Append(": ").Append(what).Append('\n');
                }
            return sb.ToString().TrimEnd();
        }

        /// <summary>One object: active or not, position, and the readable values of its components.</summary>
        public static string Show(GameObject go)
        {
            var p = go.transform.position;
            var sb = new StringBuilder($"{PathOf(go.transform)}: {(go.activeInHierarchy ? "active" : "inactive")} at ({p.x:0.##}, {p.y:0.##})");
            // What the art shows of its turn and size (a ring's gap, how far it has shrunk).
            float turn = go.transform.eulerAngles.z;
            if (turn != 0) sb.Append($" turned {turn:0}°");
            if (go.transform.localScale != Vector3.one) sb.Append($" scaled {go.transform.localScale.x:0.##}");
            sb.Append('\n');
            foreach (var c in go.Components.Where(c => !(c is Transform)))
            {
                sb.Append("  ").Append(c.GetType().Name).Append(':');
                for (var t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Readable(f.FieldType) && !f.Name.Contains('<')) sb.Append(' ').Append(f.Name).Append('=').Append(Describe(f.GetValue(c)));
                sb.Append('\n');
            }
            return sb.ToString().TrimEnd();
        }

        private static bool Readable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3)
            || typeof(Object).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);

        private static string Describe(object v) => v switch
        {
            null => "null",
            UnityEngine.Audio.AudioMixer m => m.name + Describe(m.floats),
            Object o => o == null ? "null" : o.name,
            System.Collections.IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + d[k])) + "}",
            float f => f.ToString("0.###"),
            _ => v.ToString()
        };
    }
}
