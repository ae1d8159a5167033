// Plain stand-in for Unity's Transform (hierarchy, local and world position, rotation and scale), written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World position, rotation and scale are worked out on each read by walking up the parent
    /// chain, and setting them turns the value back into local values. Reparenting keeps the world
    /// pose when asked to, and tells EngineLoop when the object's activeInHierarchy changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentOwn;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentOwn; } set { SetParent(value); } }
        public Transform root { get { return parentOwn == null ? this : parentOwn.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// A copy of the children is enumerated, so reparenting inside a foreach leaves the loop
        /// unchanged in this stub, unlike Unity, whose enumerator reads the live child list by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentOwn) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentOwn?.children.Remove(this);
            parentOwn = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) EngineLoop.Activate(gameObject);
            else if (was && !now) EngineLoop.Deactivate(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }
        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public Quaternion rotation
        {
            get { return parentOwn == null ? localRotation : parentOwn.rotation * localRotation; }
            set { localRotation = parentOwn == null ? value : Inverse(parentOwn.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentOwn == null ? localScale : Vector3.Scale(parentOwn.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentOwn == null ? localPosition : parentOwn.TransformPoint(localPosition); }
            set { localPosition = parentOwn == null ? value : parentOwn.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        // Euler angles in Unity's convention (z, then x, then y), in degrees within [0, 360).
        public Vector3 localEulerAngles { get { return ToEuler(localRotation); } set { localRotation = Quaternion.Euler(value); } }
        static Vector3 ToEuler(Quaternion q)
        {
            double sx = Math.Clamp(2.0 * (q.w * q.x - q.y * q.z), -1.0, 1.0);
            double x = Math.Asin(sx);
            double y = Math.Atan2(2.0 * (q.x * q.z + q.w * q.y), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2.0 * (q.x * q.y + q.w * q.z), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
            return new Vector3(Deg(x), Deg(y), Deg(z));
        }
        static float Deg(double r)
        {
            // Angles are rounded to four decimals in this stub, which Unity does not do: 359.99999
            // rounds to 360 and then wraps to 0.
            double d = Math.Round(r * 180.0 / Math.PI, 4) % 360.0;
            return (float)(d < 0 ? d + 360.0 : d);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
