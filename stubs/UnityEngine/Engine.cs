// Stand-in for Unity's player loop: the fixed-step frame loop, messages by name, the scene registry,
// end-of-frame destruction and the main-thread SynchronizationContext. host/ and the tests drive it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly FrameContext context = new FrameContext();
        private static string pendingScene;
        private static bool building;

        /// <summary>Scene builders by name, registered by the host.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName { get; private set; }
        public static long FrameCount { get; private set; }
        public static double Time { get; private set; }
        public static bool QuitRequested { get; set; }
        /// <summary>The scripts' outstanding async void methods.</summary>
        public static int PendingAsync => context.pending;
        public static IEnumerable<GameObject> Roots => roots.ToArray();

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void Load(string scene)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            pendingScene = scene;
            LoadPending();
        }

        /// <summary>Runs frames for the given game time; while async work is pending, frames follow the clock.</summary>
        public static void Run(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Round(seconds / Step));
            var clock = Stopwatch.StartNew();
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                if (PendingAsync > 0)
                {
                    var ahead = TimeSpan.FromSeconds(Step) - clock.Elapsed;
                    if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
                }
                clock.Restart();
                Frame();
            }
        }

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            FrameCount++;
            Time = FrameCount * (double)Step;
            var live = StartPending();
            foreach (var b in live)
                if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
            Physics2D.Simulate();
            foreach (var b in live)
                if (b.started && b.isActiveAndEnabled)
                {
                    Send(b, "Update");
                    b.Tick();
                }
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.Ready) co.Step();
            coroutines.RemoveAll(co => co.done);
            context.Drain();
            foreach (var b in live)
                if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            FlushDestroyed();
            if (QuitRequested) SendAll("OnApplicationQuit");
            LoadPending();
            Input.EndFrame();
        }

        /// <summary>Runs Start on the active behaviours that have not started, as Unity does before their first frame or any input reaches them; answers the active ones.</summary>
        public static Behaviour[] StartPending()
        {
            var live = behaviours.Where(b => b.isActiveAndEnabled).ToArray();
            foreach (var b in live)
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            return live;
        }

        internal static void RequestScene(string scene) => pendingScene = scene;

        private static void LoadPending()
        {
            if (pendingScene is null) return;
            var scene = pendingScene.StartsWith("Scenes/") ? pendingScene.Substring(7) : pendingScene;
            pendingScene = null;
            if (!Scenes.TryGetValue(scene, out var builder))
            {
                Debug.Log("Scene '" + scene + "' is not built yet");
                return;
            }
            Physics2D.Reset();
            foreach (var root in roots.ToArray()) DestroyNow(root);
            FlushDestroyed();
            coroutines.Clear();
            SceneName = scene;
            Debug.Log("Loaded scene " + scene);
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var root in roots.ToArray())
                if (root.activeInHierarchy) root.Activate();
        }

        private static void SendAll(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.isActiveAndEnabled) Send(b, message);
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Physics2D.Leave(go);
                if (go.activeInHierarchy) go.Deactivate();
                DestroyTree(go);
                var parent = go.transform.parent;
                if (parent is null) roots.Remove(go);
                else parent.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.isActiveAndEnabled) b.Disable();
                if (b is MonoBehaviour mb) mb.StopAll();
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void Register(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
        }

        internal static void Wake(Component c)
        {
            if (building || !(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.isActiveAndEnabled) b.Enable();
        }

        /// <summary>Sends a message by name, as Unity does; the host sends the mouse ones.</summary>
        public static void Send(Component target, string message, object arg = null)
        {
            var method = Find(target.GetType(), message);
            if (method is null) return;
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { arg };
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found is null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            return messages[(type, message)] = found;
        }

        private sealed class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            internal int pending;

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override void OperationStarted() => Interlocked.Increment(ref pending);
            public override void OperationCompleted() => Interlocked.Decrement(ref pending);
            public override SynchronizationContext CreateCopy() => this;

            internal void Drain()
            {
                while (queue.TryDequeue(out var item))
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }

    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Coroutine waitFor;
        private double resumeAt;
        private long resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => waitFor != null ? waitFor.done : Engine.FrameCount >= resumeFrame && Engine.Time >= resumeAt - 1e-6;

        internal void Step()
        {
            waitFor = null;
            while (!done)
            {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy)
                {
                    done = true;
                    break;
                }
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    break;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                resumeFrame = Engine.FrameCount + 1;
                resumeAt = 0;
                switch (stack.Peek().Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        resumeAt = Engine.Time + wait.seconds;
                        return;
                    case Coroutine other when !other.done:
                        waitFor = other;
                        return;
                    default:
                        return;
                }
            }
            owner.coroutines.Remove(this);
        }
    }
}
