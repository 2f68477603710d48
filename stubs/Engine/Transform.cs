// Stand-in for UnityEngine's Transform: local position/rotation/scale in a parent/child tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation => parentT is null ? localRotation : parentT.rotation * localRotation;
        public Transform parent { get => parentT; set => SetParent(value, true); }

        // World position: the parents' positions plus the local one (parents' rotation and scale ignored).
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Link(parent);
            if (worldPositionStays)
                position = world;
            EngineHost.SyncTree(gameObject);
        }

        internal void Link(Transform p)
        {
            parentT?.kids.Remove(this);
            parentT = p;
            p?.kids.Add(this);
        }

        public IEnumerator GetEnumerator() => kids.GetEnumerator();
        public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
    }
}
