// Stand-in for the Unity engine's Transform: local position, rotation and scale under a parent, with
// world values computed through the hierarchy as the engine does.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public sealed class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // World values, computed from the parent's on demand and kept until something above or here moves.
        bool dirty = true;
        Vector3 worldPos, worldScale;
        Quaternion worldRot;

        /// <summary>Counts the times this transform's world values were made stale.</summary>
        internal int changes;

        void Invalidate()
        {
            if (dirty) return;
            dirty = true;
            changes++;
            for (int i = 0; i < children.Count; i++) children[i].Invalidate();
        }

        void Refresh()
        {
            if (!dirty) return;
            if (parentTransform == null)
            {
                worldPos = localPos;
                worldRot = localRot;
                worldScale = localScl;
            }
            else
            {
                parentTransform.Refresh();
                worldPos = parentTransform.worldPos + parentTransform.worldRot * Vector3.Scale(parentTransform.worldScale, localPos);
                worldRot = parentTransform.worldRot * localRot;
                worldScale = Vector3.Scale(parentTransform.worldScale, localScl);
            }
            dirty = false;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; Invalidate(); } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; Invalidate(); } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; Invalidate(); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { Refresh(); return worldPos; }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { Refresh(); return worldScale; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool wasActive = gameObject.inHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            EngineLoop.HierarchyVersion++;
            dirty = false;
            Invalidate();
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool nowActive = gameObject.ActiveUnder(newParent);
            if (wasActive != nowActive) EngineLoop.Activate(gameObject, nowActive);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal void DetachChild(Transform child) { children.Remove(child); }
        internal void ClearParent() { parentTransform = null; dirty = false; Invalidate(); }

        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException in this stub, where
        /// Unity throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// This stub matches only a direct child whose name equals the argument, while Unity's
        /// Transform.Find also takes a slash-separated path and walks down it.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform c in children) if (c.name == childName) return c;
            return null;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Refresh();
            return worldPos + worldRot * Vector3.Scale(worldScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Refresh();
            Vector3 v = Quaternion.Inverse(worldRot) * (p - worldPos);
            return new Vector3(Div(v.x, worldScale.x), Div(v.y, worldScale.y), Div(v.z, worldScale.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRot * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }
}
