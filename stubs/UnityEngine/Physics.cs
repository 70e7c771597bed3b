// Stand-in for the Unity engine's physics, kept plain: rigidbodies move by their velocity each fixed
// step, colliders are bounding boxes that send OnTriggerEnter/Exit when a trigger starts or stops
// overlapping, and raycasts hit collider bounds. No collision response, no wheel simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>World-space bounding box.</summary>
        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            Box(Vector3.zero, Vector3.one, out min, out max);
        }

        internal void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
                Vector3 w = t.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void GetBounds(out Vector3 min, out Vector3 max) { Box(center, size, out min, out max); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            min = c - new Vector3(r, r, r);
            max = c + new Vector3(r, r, r);
        }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float steerAngle, motorTorque, brakeTorque;
        public bool isGrounded { get { return false; } }
        public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit(); return false; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }

        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z), ForceMode.Force); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 world = transform.TransformDirection(torque);
            switch (mode)
            {
                case ForceMode.Force: angularVelocity += world * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: angularVelocity += world * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: angularVelocity += world / mass; break;
                default: angularVelocity += world; break;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 dir = transform.position - explosionPosition;
            if (dir.sqrMagnitude < 1e-6f) dir = Vector3.up;
            AddForce((dir.normalized + Vector3.up * upwardsModifier).normalized * explosionForce, mode);
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Math.Max(0f, 1f - drag * dt);
            transform.position = transform.position + velocity * dt;
            if (angularDrag > 0) angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
            float speed = angularVelocity.magnitude;
            if (speed > 1e-6f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            int a = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignoredLayerPairs.Add(a); else ignoredLayerPairs.Remove(a);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayerPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in EngineLoop.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.GetBounds(out Vector3 min, out Vector3 max);
                if (RayBox(ray, min, max, out float d) && d <= best)
                {
                    best = d;
                    hit = true;
                    hitInfo.collider = c;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                }
            }
            return hit;
        }

        static bool RayBox(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            double tMin = 0, tMax = double.MaxValue;
            if (ray.origin.x >= min.x && ray.origin.x <= max.x && ray.origin.y >= min.y && ray.origin.y <= max.y
                && ray.origin.z >= min.z && ray.origin.z <= max.z) { distance = 0; return false; }
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) { distance = 0; return false; }
            }
            distance = (float)tMin;
            return true;
        }

        struct Box
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min, max;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>One fixed step: move bodies, then send trigger messages for pairs that began or ended overlapping.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in EngineLoop.ActiveBodies()) rb.Step(dt);

            List<Box> boxes = new List<Box>();
            foreach (Collider c in EngineLoop.ActiveColliders())
            {
                Box b = new Box { collider = c, body = c.attachedRigidbody };
                c.GetBounds(out b.min, out b.max);
                boxes.Add(b);
            }
            boxes.Sort((a, b) => a.min.x.CompareTo(b.min.x));

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Box a = boxes[i];
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= a.max.x; j++)
                {
                    Box b = boxes[j];
                    if (!a.collider.isTrigger && !b.collider.isTrigger) continue;
                    if (a.body == null && b.body == null) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer)) continue;
                    if (a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    now.Add(Order(a.collider, b.collider));
                }
            }

            List<(Collider, Collider)> entered = new List<(Collider, Collider)>(), exited = new List<(Collider, Collider)>();
            foreach (var pair in now) if (!touching.Contains(pair)) entered.Add(pair);
            foreach (var pair in touching)
            {
                if (now.Contains(pair)) continue;
                if (pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled
                    && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) exited.Add(pair);
            }
            touching = now;
            foreach (var pair in entered) SendPair(pair, "OnTriggerEnter");
            foreach (var pair in exited) SendPair(pair, "OnTriggerExit");
        }

        static (Collider, Collider) Order(Collider a, Collider b)
        {
            return a.GetInstanceID() <= b.GetInstanceID() ? (a, b) : (b, a);
        }

        static void SendPair((Collider, Collider) pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (!self || !other) return;
            EngineLoop.SendTrigger(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) EngineLoop.SendTrigger(body.gameObject, message, other);
        }

        internal static void Clear() { touching.Clear(); ignoredLayerPairs.Clear(); }
    }
}
