// Stand-in for Unity's navigation (UnityEngine.AI, NavMeshPlus.Components), scene loading (UnityEngine.SceneManagement),
// tilemaps (UnityEngine.Tilemaps), audio mixer (UnityEngine.Audio), URP's Light2D and Visual Scripting's AddComponent extension.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.AI
{
    /// <summary>All but the walls is walkable: the agent moves straight at its speed toward its destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, radius = 0.5f, stoppingDistance;
        public bool isStopped, updateRotation = true, updateUpAxis = true;
        private Vector3? goal;

        public bool isOnNavMesh => isActiveAndEnabled;
        public Vector3 destination { get => goal ?? transform.position; set => goal = value; }
        private Vector3 moved, pushed;
        /// <summary>Set from outside (a dash, a knockback), it moves the agent by that velocity in the next frame, as Unity does.</summary>
        public Vector3 velocity { get => moved; set => moved = pushed = value; }
        public bool SetDestination(Vector3 target)
        {
            goal = target;
            return true;
        }

        public void ResetPath() => goal = null;

        public bool Warp(Vector3 position)
        {
            transform.position = position;
            goal = null;
            return true;
        }

        internal override void Tick()
        {
            moved = Vector3.zero;
            if (pushed != Vector3.zero && !isStopped) Step(transform.position + pushed * Time.deltaTime);
            pushed = Vector3.zero;
            if (goal is null || isStopped) return;
            var here = transform.position;
            var target = new Vector3(goal.Value.x, goal.Value.y, here.z);
            if (Vector3.Distance(here, target) <= stoppingDistance) return;
            Step(Vector3.MoveTowards(here, target, speed * Time.deltaTime));
            moved = (transform.position - here) / Time.deltaTime;
        }

        /// <summary>The baked NavMesh keeps the agent off the walls: it does not step into one (out of one it may).</summary>
        private void Step(Vector3 next)
        {
            if (Physics2D.OutOfWalls(next) == Vector2.zero || Physics2D.OutOfWalls(transform.position) != Vector2.zero) transform.position = next;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The point itself, or out of a wall the nearest point beside it, found if within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            var way = Physics2D.OutOfWalls(sourcePosition);
            hit = new NavMeshHit { position = sourcePosition + (Vector3)way };
            return way.magnitude <= maxDistance;
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition };
            return false;
        }
    }
}

namespace NavMeshPlus.Components
{
    public class NavMeshSurface : MonoBehaviour
    {
        public bool hideEditorLogs;
        public void BuildNavMesh() { }
        public AsyncOperation BuildNavMeshAsync() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class GridLayout : Behaviour
    {
        public Vector3 cellSize = Vector3.one;

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var local = worldPosition - transform.position;
            return new Vector3Int((int)System.Math.Floor(local.x / cellSize.x), (int)System.Math.Floor(local.y / cellSize.y), 0);
        }
    }

    public class Tilemap : GridLayout
    {
        public readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this Object uo) where T : Component =>
            uo is GameObject go ? go.AddComponent<T>() : ((Component)uo).gameObject.AddComponent<T>();
    }
}
