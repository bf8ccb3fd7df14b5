// Stand-in for Unity's physics (Rigidbody, Collider, BoxCollider, Physics) and NavMeshAgent: not
// Unity, plain physics with boxes. Bodies fall under gravity, rest on colliders that have no
// Rigidbody (the ground), slide with friction and fall where there is no ground; overlapping
// colliders send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Overlaps and raycasts use this world-axis box around the rotated collider, so a rotated
        /// box reaches further than in Unity, which tests the oriented box.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Quaternion q = transform.rotation;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            Vector3 e = new Vector3(
                Math.Abs(ax.x * h.x) + Math.Abs(ay.x * h.y) + Math.Abs(az.x * h.z),
                Math.Abs(ax.y * h.x) + Math.Abs(ay.y * h.y) + Math.Abs(az.y * h.z),
                Math.Abs(ax.z * h.x) + Math.Abs(ay.z * h.y) + Math.Abs(az.z * h.z));
            return (c - e, c + e);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once here in every mode; Unity applies the force in the next
            // physics step, so velocity read right after is unchanged there.
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - (position - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            // A radius of 0 returns here for any body away from the point; Unity then applies the
            // full force at any distance.
            if (dist > radius) return;
            AddForce(d.normalized * force * (1 - dist / radius), mode);
        }

        public void MovePosition(Vector3 p) => transform.position = p;
        public void Sleep() => velocity = Vector3.zero;
        internal override void OnCloned() => velocity = Vector3.zero;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>Deceleration of a body sliding on the ground, as by friction.</summary>
        public static float friction = 2f;
        const float Touch = 0.01f;
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }
            else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
        }

        internal static void Reset() => contacts.Clear();

        static List<Collider> AllColliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();

        public static Collider[] OverlapSphere(Vector3 center, float radius, int layerMask = -1) =>
            AllColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Distance(c.Bounds(), center) <= radius).ToArray();

        static float Distance((Vector3 min, Vector3 max) b, Vector3 p)
        {
            Vector3 q = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
            return Vector3.Distance(p, q);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in AllColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var (min, max) = c.Bounds();
                float t0 = 0, t1 = best;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float a = (lo - o) / d, b = (hi - o) / d;
                    if (a > b) (a, b) = (b, a);
                    t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                    miss = t0 > t1;
                }
                // An origin inside a box hits it at distance 0; Unity does not detect colliders
                // that contain the ray's origin.
                if (!miss && t0 <= best) { best = t0; hit = new RaycastHit { collider = c, distance = t0, point = ray.GetPoint(t0) }; }
            }
            return hit.collider != null;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x + Touch && b.min.x <= a.max.x + Touch && a.min.y <= b.max.y + Touch &&
            b.min.y <= a.max.y + Touch && a.min.z <= b.max.z + Touch && b.min.z <= a.max.z + Touch;

        internal static void Step(float dt)
        {
            var colliders = AllColliders();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var ground = colliders.Where(c => !c.isTrigger && bodies[c] == null).ToList();
            // Only colliders without a Rigidbody stop a body, and only from above, so bodies pass
            // through each other and through walls from the side, unlike Unity.
            foreach (var body in bodies.Values.Where(r => r != null).Distinct().ToList())
                Move(body, dt, ground);
            foreach (var agent in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<AI.NavMeshAgent>()).Where(a => a != null && a.enabled).ToList())
                agent.Walk(dt);

            var now = new HashSet<(Collider, Collider)>();
            var bounds = colliders.ToDictionary(c => c, c => c.Bounds());
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (bodies[a] == null && bodies[b] == null || bodies[a] == bodies[b]) continue;
                    if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (Overlap(bounds[a], bounds[b])) now.Add((a, b));
                }
            foreach (var p in now) Notify(p.Item1, p.Item2, contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in contacts.Where(p => !now.Contains(p)).ToList())
                if (p.Item1 && p.Item2) Notify(p.Item1, p.Item2, "Exit");
            contacts = now;
        }

        static void Move(Rigidbody body, float dt, List<Collider> ground)
        {
            Transform t = body.transform;
            var own = t.gameObject.GetComponents<Collider>().Where(c => c.Live && !c.isTrigger).ToList();
            float Bottom() => own.Count > 0 ? own.Min(c => c.Bounds().min.y) : t.position.y;
            float before = Bottom();
            if (body.useGravity) body.velocity += gravity * dt;
            t.position += body.velocity * dt;
            float bottom = Bottom();
            Vector3 p = t.position;
            foreach (var g in ground)
            {
                var (min, max) = g.Bounds();
                if (p.x < min.x || p.x > max.x || p.z < min.z || p.z > max.z) continue;
                if (body.velocity.y > 0 || bottom > max.y + Touch || before < max.y - 0.5f) continue;
                t.position += new Vector3(0, max.y - bottom, 0);
                body.velocity.y = 0;
                Vector3 flat = new Vector3(body.velocity.x, 0, body.velocity.z);
                float speed = flat.magnitude, slowed = Math.Max(0, speed - friction * dt);
                body.velocity = speed > 0 ? flat * (slowed / speed) : Vector3.zero;
                break;
            }
        }

        static void Notify(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, b, phase, trigger);
            Send(b, a, phase, trigger);
        }

        // The message goes to the collider's object and, when the collider is on a child, to its
        // Rigidbody's object too.
        static void Send(Collider self, Collider other, string phase, bool trigger)
        {
            Rigidbody body = self.attachedRigidbody;
            var targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            object arg = trigger ? (object)other : new Collision { collider = other, rigidbody = other.attachedRigidbody };
            foreach (var g in targets)
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                    if (m.started && m.isActiveAndEnabled && (phase == "Exit" || (self.Live && other.Live)))
                        Engine.Send(m, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        /// <summary>
        /// Assigning this field does not start the agent walking, unlike Unity's destination
        /// property; only SetDestination does.
        /// </summary>
        public Vector3 destination;
        bool hasPath;

        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Walk(float dt)
        {
            if (!hasPath) return;
            Vector3 p = transform.position, to = new Vector3(destination.x, p.y, destination.z);
            if (Vector3.Distance(p, to) <= 0.05f) { hasPath = false; return; }
            transform.rotation = Quaternion.LookRotation(to - p);
            // The agent goes straight at full speed and turns at once, with no mesh, obstacles or
            // acceleration.
            transform.position = Vector3.MoveTowards(p, to, speed * dt);
        }
    }
}
