// Stand-in for Unity's Instantiate internals: clones a hierarchy, copies the serialized fields
// (public and [SerializeField]) and points references into the cloned hierarchy at the clone's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var from = source.transform;
            var clone = new GameObject(source.name, from is RectTransform, false) { active = source.active, layer = source.layer, tag = source.tag };
            Engine.roots.Remove(clone);
            var to = clone.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = clone;
            map[from] = to;
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in from.children.Where(t => !t.destroyed))
            {
                var childClone = CloneTree(child.gameObject, map).transform;
                childClone.SetParentKeepLocal(to);
            }
            return clone;
        }

        internal static void CopyFields(Dictionary<object, object> map)
        {
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(Fields).Where(f => Serialized(f, c)))
                            f.SetValue(pair.Value, Remap(f.GetValue(c), map, 0));
        }

        private static bool Serialized(FieldInfo f, object owner)
        {
            if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            if (IsEngine(f.DeclaringType)) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() is null) return false;
            return SerializableType(f.FieldType);
        }

        private static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngine(t)) return true;
            return !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable;
        }

        /// <summary>A listener bound to an object of the cloned hierarchy, bound to its clone instead.</summary>
        internal static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map) =>
            d.Target is Object target && map.TryGetValue(target, out var to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;

        private static object Remap(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase e:
                    return e.CloneFor(map);
                case Delegate d:
                    return RemapDelegate(d, map);
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map, depth + 1));
                    return copy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 8 || !type.IsSerializable || IsEngine(type) && type.IsValueType) return value;
            var clone = type.IsValueType ? value : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields).Where(f => !f.IsLiteral && !f.IsNotSerialized))
                    f.SetValue(clone, Remap(f.GetValue(value), map, depth + 1));
            return clone;
        }
    }
}
