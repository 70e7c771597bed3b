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

        Rigidbody body;
        int bodyVersion = -1;

        public Rigidbody attachedRigidbody
        {
            get
            {
                if (bodyVersion != EngineLoop.HierarchyVersion) { body = GetComponentInParent<Rigidbody>(); bodyVersion = EngineLoop.HierarchyVersion; }
                return body;
            }
        }

        int boundsVersion = -1;
        Vector3 boundsMin, boundsMax, shape;

        /// <summary>The bounds, worked out again only when the collider or something above it has moved or changed size.</summary>
        internal void CachedBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 now = Shape();
            if (boundsVersion != transform.changes || now != shape)
            {
                GetBounds(out boundsMin, out boundsMax);
                boundsVersion = transform.changes;
                shape = now;
            }
            min = boundsMin;
            max = boundsMax;
        }

        internal virtual Vector3 Shape() { return Vector3.zero; }

        /// <summary>World-space bounding box.</summary>
        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            Box(Vector3.zero, Vector3.one, out min, out max);
        }

        internal void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 c = t.TransformPoint(center);
            Quaternion r = t.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            float hx = Math.Abs(size.x * scale.x) * 0.5f, hy = Math.Abs(size.y * scale.y) * 0.5f, hz = Math.Abs(size.z * scale.z) * 0.5f;
            Vector3 half = new Vector3(
                Math.Abs(ax.x) * hx + Math.Abs(ay.x) * hy + Math.Abs(az.x) * hz,
                Math.Abs(ax.y) * hx + Math.Abs(ay.y) * hy + Math.Abs(az.y) * hz,
                Math.Abs(ax.z) * hx + Math.Abs(ay.z) * hy + Math.Abs(az.z) * hz);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void GetBounds(out Vector3 min, out Vector3 max) { Box(center, size, out min, out max); }
        internal override Vector3 Shape() { return center * 7f + size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Shape() { return center + new Vector3(radius, radius * 3f, radius * 5f); }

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
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports whether the wheel touches the
        /// ground.
        /// </summary>
        public bool isGrounded { get { return false; } }
        /// <summary>
        /// Always returns false with an empty hit, unlike Unity, which fills in the contact point
        /// and collider when the wheel is grounded.
        /// </summary>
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

        /// <summary>
        /// The torque is divided by mass here, while Unity divides it by the body's inertia tensor.
        /// </summary>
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

        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity, which also spins the body
        /// when the force acts off the center of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

        /// <summary>
        /// The explosion radius is ignored and the full force applies at any distance, unlike
        /// Unity, which lessens the force with distance and gives none outside the radius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 dir = transform.position - explosionPosition;
            if (dir.sqrMagnitude < 1e-6f) dir = Vector3.up;
            AddForce((dir.normalized + Vector3.up * upwardsModifier).normalized * explosionForce, mode);
        }

        /// <summary>
        /// Constraints, centerOfMass and the inertia are ignored, so frozen axes still move and
        /// turn, unlike Unity.
        /// </summary>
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
        static readonly bool[,] ignoredLayerPairs = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignoredLayerPairs[layer1, layer2] = ignoredLayerPairs[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayerPairs[layer1, layer2]; }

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
            // The normal is never set and stays zero, unlike Unity, which gives the surface normal
            // at the hit point.
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in EngineLoop.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.CachedBounds(out Vector3 min, out Vector3 max);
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

        static Dictionary<long, (Collider, Collider)> touching = new Dictionary<long, (Collider, Collider)>();
        static Dictionary<long, (Collider, Collider)> previous = new Dictionary<long, (Collider, Collider)>();
        static Box[] boxes = new Box[0];
        static float[] keys = new float[0];
        static int[] order = new int[0];

        /// <summary>One fixed step: move bodies, then send trigger messages for pairs that began or ended overlapping.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in EngineLoop.ActiveBodies()) rb.Step(dt);

            List<Collider> active = EngineLoop.ActiveColliders();
            int count = active.Count;
            if (boxes.Length < count)
            {
                boxes = new Box[count * 2];
                keys = new float[count * 2];
                order = new int[count * 2];
            }
            for (int i = 0; i < count; i++)
            {
                boxes[i].collider = active[i];
                boxes[i].body = active[i].attachedRigidbody;
                active[i].CachedBounds(out boxes[i].min, out boxes[i].max);
                keys[i] = boxes[i].min.x;
                order[i] = i;
            }
            Array.Sort(keys, order, 0, count);

            // Sweep along x; only pairs with a rigidbody send trigger messages.
            Dictionary<long, (Collider, Collider)> now = previous;
            now.Clear();
            for (int oi = 0; oi < count; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < count && keys[oj] <= boxes[i].max.x; oj++)
                {
                    int j = order[oj];
                    if (boxes[i].body == boxes[j].body) continue;
                    if (boxes[i].min.z > boxes[j].max.z || boxes[j].min.z > boxes[i].max.z || boxes[i].min.y > boxes[j].max.y || boxes[j].min.y > boxes[i].max.y) continue;
                    Collider a = boxes[i].collider, b = boxes[j].collider;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
                    now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = (a, b);
                }
            }

            List<(Collider, Collider)> entered = new List<(Collider, Collider)>(), exited = new List<(Collider, Collider)>();
            foreach (var pair in now) if (!touching.ContainsKey(pair.Key)) entered.Add(pair.Value);
            foreach (var pair in touching)
            {
                if (now.ContainsKey(pair.Key)) continue;
                var (a, b) = pair.Value;
                if (a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) exited.Add(pair.Value);
            }
            previous = touching;
            touching = now;
            // No OnTriggerStay is ever sent, unlike Unity, which sends it each step while a
            // trigger pair overlaps.
            foreach (var pair in entered) SendPair(pair, "OnTriggerEnter");
            foreach (var pair in exited) SendPair(pair, "OnTriggerExit");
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

        internal static void Clear() { touching.Clear(); Array.Clear(ignoredLayerPairs, 0, ignoredLayerPairs.Length); }
    }
}
