// Stand-in for Unity's Transform and RectTransform (UnityEngine): parent and children, local and world position.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localRotation * Scale(point, localScale, false) + localPosition;
            return parentTransform is null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            return Scale(Inverse(localRotation) * (p - localPosition), localScale, true);
        }

        internal Vector3 lossyScale
        {
            get
            {
                var s = parentTransform is null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part && !c.destroyed);
                if (t is null) return null;
            }
            return t;
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            var worldRotation = rotation;
            SetParentKeepLocal(newParent);
            position = world;
            rotation = worldRotation;
        }

        internal void SetParentKeepLocal(Transform newParent)
        {
            bool wasActive = go.activeInHierarchy;
            if (parentTransform is null) Engine.roots.Remove(go);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) Engine.roots.Add(go);
            else newParent.children.Add(this);
            bool isActive = go.activeInHierarchy;
            if (wasActive && !isActive) go.Deactivate();
            if (!wasActive && isActive) go.Activate();
        }

        private static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        private static Vector3 Scale(Vector3 v, Vector3 s, bool divide) => divide
            ? new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z)
            : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
