// Stands in for the Unity engine (UnityEngine): Transform, the hierarchy and local/world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform() { }

        public bool hasChanged { get; set; }
        /// <summary>
        /// hierarchyCapacity is only a stored value here. It starts at 0 and nothing raises it to
        /// match hierarchyCount. Unity's hierarchyCapacity always reports at least the number of
        /// transforms in the hierarchy, and setting it there resizes the engine's storage.
        /// </summary>
        public int hierarchyCapacity { get; set; }
        public int hierarchyCount { get { int n = 1; foreach (var c in m_Children) n += c.hierarchyCount; return n; } }

        // ---- hierarchy ----
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its child"); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else PlayerLoopDriver.RootRemoved(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else PlayerLoopDriver.RootAdded(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            hasChanged = true;
            bool now = m_GameObject.activeInHierarchy;
            if (was != now && !m_GameObject.m_IsAsset && !m_GameObject.m_Destroyed) Lifecycle.HierarchyActiveChanged(m_GameObject, now);
        }
        static float Div(float a, float b) => b == 0f ? a : a / b;
        internal void SetParentRaw(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else PlayerLoopDriver.RootRemoved(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else PlayerLoopDriver.RootAdded(this);
        }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }
        public void DetachChildren() { foreach (var c in m_Children.ToArray()) c.SetParent(null, true); }
        public int GetSiblingIndex() => m_Parent != null ? m_Parent.m_Children.IndexOf(this) : PlayerLoopDriver.RootIndex(this);
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) { PlayerLoopDriver.SetRootIndex(this, index); return; }
            var l = m_Parent.m_Children; l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_Parent) if (ReferenceEquals(t, parent)) return true;
            return false;
        }
        /// <summary>
        /// When no child matches and the owning game object is flagged as a placeholder, a
        /// non-empty path is built on demand through PlaceholderFactory. Unity's Find would return
        /// null for a missing child instead.
        /// </summary>
        public Transform Find(string n)
        {
            var t = FindNoCreate(n);
            if (t == null && m_GameObject.m_IsPlaceholder && !string.IsNullOrEmpty(n)) t = PlaceholderFactory.CreateChildPath(this, n);
            return t;
        }
        [Obsolete] public Transform FindChild(string n) => Find(n);
        internal Transform FindNoCreate(string n)
        {
            if (n == null) return null;
            if (n.Length == 0) return this;
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { cur = cur.m_Parent; if (cur == null) return null; continue; }
                Transform found = null;
                foreach (var c in cur.m_Children) if (!c.m_Destroyed && c.m_GameObject.m_Name == part) { found = c; break; }
                if (found == null) return null;
                cur = found;
            }
            return cur;
        }
        /// <summary>
        /// The loop runs over a copy of the child list taken when enumeration starts, so
        /// reparenting or destroying children inside a foreach neither skips entries nor throws.
        /// Unity's enumerator reads children by index as it goes, so detaching children during such
        /// a loop skips some of them there.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        // ---- placement ----
        public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = Quaternion.Normalize(value); hasChanged = true; } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition;
            set => localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation;
            set => localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Scales are multiplied component by component up the parent chain, and any rotation
        /// between levels is ignored. Unity derives lossyScale from the world rotation-scale
        /// matrix, so the two results differ when a rotated parent is scaled unevenly.
        /// </summary>
        public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation) { this.localPosition = localPosition; this.localRotation = localRotation; }
        public void GetPositionAndRotation(out Vector3 position, out Quaternion rotation) { position = this.position; rotation = this.rotation; }
        public Matrix4x4 localToWorldMatrix
        {
            get { var m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale); return m_Parent != null ? m_Parent.localToWorldMatrix * m : m; }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent != null ? m_Parent.TransformPoint(r) : r;
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_Parent != null ? m_Parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));
        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 r = m_LocalRotation * Vector3.Scale(m_LocalScale, v);
            return m_Parent != null ? m_Parent.TransformVector(r) : r;
        }
        public Vector3 TransformVector(float x, float y, float z) => TransformVector(new Vector3(x, y, z));
        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 local = m_Parent != null ? m_Parent.InverseTransformVector(v) : v;
            Vector3 r = Quaternion.Inverse(m_LocalRotation) * local;
            return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
        }
        public Vector3 InverseTransformVector(float x, float y, float z) => InverseTransformVector(new Vector3(x, y, z));

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if (relativeTo != null) position += relativeTo.TransformDirection(translation);
            else position += translation;
        }
        public void Translate(float x, float y, float z, Transform relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        [Obsolete] public void RotateAround(Vector3 axis, float angle) => Rotate(axis, angle, Space.World);

        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    /// <summary>
    /// UnityException derives from Exception here. Unity's UnityException derives from
    /// SystemException, so a catch on SystemException would catch Unity's exception but not this
    /// one.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
    public class MissingComponentException : Exception
    {
        public MissingComponentException() { }
        public MissingComponentException(string message) : base(message) { }
    }
    public class UnassignedReferenceException : Exception
    {
        public UnassignedReferenceException() { }
        public UnassignedReferenceException(string message) : base(message) { }
    }
}
