// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy with local and world
// position, rotation and scale, sibling order and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTr; } set { SetParent(value); } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = go.activeInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this);
            else Engine.roots.Remove(go);
            parentTr = p;
            if (p != null) p.children.Add(this);
            else if (!go.isAsset) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (was != now) Engine.ActivationChanged(go, now);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public int GetSiblingIndex() => parentTr != null ? parentTr.children.IndexOf(this) : Engine.roots.IndexOf(go);
        public void SetSiblingIndex(int i)
        {
            // A root object keeps its place here, although Unity would reorder it among the
            // scene's roots.
            if (parentTr == null) return;
            parentTr.children.Remove(this);
            parentTr.children.Insert(Math.Max(0, Math.Min(i, parentTr.children.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void DetachChildren() { foreach (var c in children.ToList()) c.SetParent(null); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        internal List<Transform> SelfAndDescendants()
        {
            var list = new List<Transform>();
            AddTree(list);
            return list;
        }
        internal void AddTree(List<Transform> list)
        {
            list.Add(this);
            for (int i = 0; i < children.Count; i++) children[i].AddTree(list);
        }
        internal T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.go.active) return;
            list.AddRange(t.go.GetComponents<T>());
            foreach (var c in t.children) Collect(c, inactive, list);
        }
        internal T GetComponentInParent<T>()
        {
            for (var t = this; t != null; t = t.parentTr) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public Vector3 position
        {
            get { return parentTr == null ? localPosition : parentTr.TransformPoint(localPosition); }
            set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
            set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        public Vector3 lossyScale => parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale);
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTr == null ? local : parentTr.TransformPoint(local);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTr == null ? p : parentTr.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space space) { position += space == Space.Self ? TransformDirection(t) : t; }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(float x, float y, float z, Space space) => Translate(new Vector3(x, y, z), space);
        public void Translate(Vector3 t, Transform relativeTo) { position += relativeTo != null ? relativeTo.TransformDirection(t) : t; }
        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPos) { Vector3 d = worldPos - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d); }
        public void LookAt(Vector3 worldPos, Vector3 up) { Vector3 d = worldPos - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, up); }
    }

    /// <summary>UI placement: anchoredPosition is the local x/y, sizeDelta a recorded size.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// offsetMin and offsetMax are only stored; in Unity they are computed from the anchors,
        /// anchoredPosition, sizeDelta and pivot.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// rect and SetSizeWithCurrentAnchors use sizeDelta alone and ignore anchorMin and
        /// anchorMax, which matches Unity only while both anchors coincide, as they do by default.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { var s = sizeDelta; s[(int)axis] = size; sizeDelta = s; }
    }
}
