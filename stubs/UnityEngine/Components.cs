// Stand-in for Unity's rendering, camera, animation and audio components (UnityEngine): they keep what they
// are given and answer it back; art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>Host: the art's physics outline, as closed paths, that a PolygonCollider2D added beside it takes.</summary>
        public Vector2[][] outline;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) => colors[property] = color;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        private Material shared;
        public Material material { get => shared ??= new Material { name = name }; set => shared = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int eventMask = -1;

        private static Camera cached;

        public static Camera main => cached != null && cached.isActiveAndEnabled ? cached
            : cached = Engine.behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            var p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
        }

        /// <summary>Host: the screen pixel that shows a world point.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            var p = transform.position;
            return new Vector3((position.x - p.x) * pixelsPerUnit + Screen.width / 2f, (position.y - p.y) * pixelsPerUnit + Screen.height / 2f, 0);
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true, ignoreParentGroups;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string lastTrigger;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            lastTrigger = name;
        }

        public void WriteDefaultValues() => parameters.Clear();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastPlayed;
        private double playingUntil = -1;

        public bool isPlaying => Engine.Time < playingUntil;
        public void Play() => PlayOneShot(clip);
        public void Stop() => playingUntil = -1;
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip)
        {
            if (clip is null) return;
            lastPlayed = clip;
            playingUntil = Engine.Time + clip.length;
        }
    }
}
