// Stand-in for the Unity engine (no Unity here): the hierarchy. Positions, rotations and scales
// are plain numbers (world values follow the parents); nothing is laid out or drawn, and
// RectTransform keeps only its size.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (destroyed || p == this)
            {
                return;
            }
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = LossyScale();
            bool before = gameObject.activeInHierarchy;
            if (before && p != null && !p.gameObject.activeInHierarchy)
            {
                gameObject.Deactivate();
            }
            SetParentRaw(p);
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                Vector3 ps = p == null ? Vector3.one : p.LossyScale();
                localScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
            }
            if (!before && gameObject.activeInHierarchy)
            {
                gameObject.Activate();
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p == null || p.destroyed ? null : p;
            if (parentTransform != null)
            {
                parentTransform.children.Add(this);
            }
        }

        // Past the last child, blank children are made (no scene holds them here).
        public Transform GetChild(int index)
        {
            // Unity throws for an index out of range instead of making children; here a negative
            // index still fails, at the list lookup.
            while (index >= children.Count && index >= 0)
            {
                new GameObject("Child" + children.Count).transform.SetParent(this, false);
            }
            return children[index];
        }

        // A child by name, or a path of names below this one; inactive children count too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPosition;
                }
                return parentTransform.position
                    + parentTransform.rotation * Vector3.Scale(parentTransform.LossyScale(), localPosition);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.LossyScale();
                localPosition = new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 LossyScale()
        {
            return parentTransform == null ? localScale : Vector3.Scale(parentTransform.LossyScale(), localScale);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal RectTransform()
        {
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            sizeDelta = ((RectTransform)other).sizeDelta;
        }
    }
}
