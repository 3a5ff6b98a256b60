// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour (UnityEngine):
// destroyed objects equal null, the hierarchy, messages found by name, Instantiate that clones and remaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, destroyQueued;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyQueued) return;
            obj.destroyQueued = true;
            Engine.destroyQueue.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<object, object>();
            var clone = Cloner.CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            if (parent is null)
            {
                Engine.roots.Add(clone);
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            else clone.transform.SetParentKeepLocal(parent);
            Cloner.CopyFields(map);
            if (clone.activeInHierarchy) clone.Activate();
            return (T)map[original];
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var root in Engine.roots.ToArray())
                root.Collect(found, false);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool active = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] componentTypes) : this(name, componentTypes.Contains(typeof(RectTransform)), false)
        {
            foreach (var t in componentTypes.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        /// <summary>An object at the scene root with a plain or a UI transform, not yet woken.</summary>
        internal GameObject(string name, bool rect, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.roots.Add(this);
        }

        /// <summary>Host: a prefab, kept out of the scene's life until Instantiate clones it.</summary>
        public static GameObject CreatePrefab(string name, params Type[] componentTypes)
        {
            var go = new GameObject(name, componentTypes.Contains(typeof(RectTransform)), true);
            foreach (var t in componentTypes.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
            return go;
        }

        public Transform transform => (Transform)components[0];
        /// <summary>Host: the object's components.</summary>
        public Component[] Components => components.Where(c => !c.destroyed).ToArray();
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active || t.gameObject.isPrefab || t.gameObject.destroyed) return false;
                return !destroyed;
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Register(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value && was) Deactivate();
            active = value;
            if (value && activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            if (!active) return;
            foreach (var c in components.ToArray()) Engine.Wake(c);
            foreach (var child in transform.children.ToArray()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            if (!active) return;
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b && b.awoken) b.Disable();
                if (c is MonoBehaviour mb) mb.StopAll();
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.Deactivate();
        }

        internal void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && (!active || isPrefab)) return;
            foreach (var c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            foreach (var child in transform.children) child.gameObject.Collect(found, includeInactive);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public override string name { get => go.name; set => go.name = value; }
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            go.Collect(found, false);
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken, started, onEnableCalled;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!go.activeInHierarchy || !awoken) return;
                if (value) Enable();
                else Disable();
            }
        }

        internal bool isActiveAndEnabled => isEnabled && !destroyed && go.activeInHierarchy;

        internal void Enable()
        {
            if (onEnableCalled) return;
            onEnableCalled = true;
            Engine.Send(this, "OnEnable");
        }

        internal virtual void Tick() { }

        internal void Disable()
        {
            if (!onEnableCalled) return;
            onEnableCalled = false;
            Engine.Send(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        internal void StopAll()
        {
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
        }
    }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class ScriptableObject : Object { }
}
