// Stand-in for UnityEngine's Transform and RectTransform. Positions are plain offsets: the world
// position is the parent's world position plus the local one (no scale or rotation applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // The list holding this transform: its parent's children or the scene's roots (none for a prefab root).
        internal List<Transform> Siblings => parent != null ? parent.children : gameObject.prefab ? null : PlayerLoop.roots;

        internal void Attach(Transform newParent)
        {
            Siblings?.Remove(this);
            parent = newParent;
            Siblings?.Add(this);
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            localEulerAngles = source.localEulerAngles;
        }

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            bool wasActive = gameObject.activeInHierarchy;
            Attach(newParent);
            position = worldPosition;
            PlayerLoop.ActivityChanged(gameObject, wasActive);
        }

        public void SetAsLastSibling() => Attach(parent);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles += new Vector3(xAngle, yAngle, zAngle);

        // A direct child by name.
        public Transform Find(string name) => children.Find(c => c.name == name);

        public Transform FindChild(string name) => Find(name);
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        // New UI objects are 100 x 100.
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Centred on the pivot, which is the middle.
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
