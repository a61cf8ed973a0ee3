// Stand-in for the Unity engine: plain physics. Rigidbodies are integrated each fixed step with
// gravity and drag; a moving body's sphere meets solid axis-aligned boxes (push-out and bounce);
// triggers report overlaps; raycasts test boxes and spheres.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Steps physics once per fixed step. Step collects live colliders and treats those with no
    /// rigidbody, or a kinematic one, as fixed shapes. It integrates each body, moves it in
    /// sub-steps sized to half its sphere radius and pushes its solid sphere out of fixed boxes. It
    /// then turns the touching and overlapping pair sets, kept between steps, into collision and
    /// trigger messages. Raycast and Linecast test the same shapes along a ray and keep the nearest
    /// hit.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;

        public PhysicMaterial() { }

        public PhysicMaterial(string name)
        {
            objectName = name;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        int mask;

        public int value
        {
            get => mask;
            set => mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };
    }

    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get => dir;
            set => dir = value.normalized;
        }

    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Unity's RaycastHit.transform gives the attached rigidbody's transform when there is one;
        /// this stub always gives the hit collider's own transform.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        internal ContactPoint[] contactPoints;

        public Collider collider { get; internal set; }
        /// <summary>
        /// Both give the other collider's own object here, while Unity's Collision.gameObject and
        /// transform give the other rigidbody's object when it has one.
        /// </summary>
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public ContactPoint[] contacts => contactPoints;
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
        public float maxAngularVelocity = 7f;

        [NonSerialized] internal Vector3 pendingForce, pendingAcceleration, pendingImpulse, pendingVelocityChange;
        [NonSerialized] internal Vector3 pendingTorque;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // Forces are gathered and applied at the next fixed step, as in Unity.
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: pendingForce += force; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingImpulse += force; break;
                case ForceMode.VelocityChange: pendingVelocityChange += force; break;
            }
        }

        // The body is taken as a unit sphere of inertia: torque / mass. Only ForceMode.Force is
        // passed.
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            pendingTorque += torque / mass;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                ClearPending();
                return;
            }
            float m = mass > 0f ? mass : 1f;
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v += (pendingForce / m + pendingAcceleration) * dt + pendingImpulse / m + pendingVelocityChange;
            v *= 1f / (1f + drag * dt);
            velocity = v;

            Vector3 w = angularVelocity + pendingTorque * dt;
            w *= 1f / (1f + angularDrag * dt);
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            angularVelocity = w;
            ClearPending();

            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                Transform t = go.transformRef;
                t.rotation = Quaternion.AngleAxis(angle, w) * t.rotation;
            }
        }

        void ClearPending()
        {
            pendingForce = pendingAcceleration = pendingImpulse = pendingVelocityChange = Vector3.zero;
            pendingTorque = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRef)
                {
                    foreach (Component c in t.go.components)
                    {
                        if (c is Rigidbody rb && !rb.destroyed) return rb;
                    }
                }
                return null;
            }
        }

        internal bool Live => !destroyed && enabled && go != null && Engine.ActiveInHierarchy(go);
    }


    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static float bounceThreshold = 2f;
        const float ContactOffset = 0.01f;

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        internal struct Shape
        {
            public Collider collider;
            public bool sphere;
            public Vector3 center;
            public float radius;
            public Vector3 min, max;
        }

        // Boxes stay axis-aligned: position + center * scale, size * lossy scale.
        internal static Shape ShapeOf(Collider c)
        {
            Transform t = c.go.transformRef;
            Vector3 scale = t.lossyScale;
            Vector3 abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
            Shape s = new Shape { collider = c };
            if (c is SphereCollider sc)
            {
                s.sphere = true;
                s.center = t.position + Vector3.Scale(sc.center, scale);
                s.radius = sc.radius * Math.Max(abs.x, Math.Max(abs.y, abs.z));
                Vector3 r = new Vector3(s.radius, s.radius, s.radius);
                s.min = s.center - r;
                s.max = s.center + r;
            }
            else
            {
                BoxCollider bc = c as BoxCollider;
                Vector3 center = bc != null ? bc.center : Vector3.zero;
                Vector3 size = bc != null ? bc.size : Vector3.one;
                s.center = t.position + Vector3.Scale(center, scale);
                Vector3 half = Vector3.Scale(new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)), abs) / 2f;
                s.min = s.center - half;
                s.max = s.center + half;
            }
            return s;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.sphere && b.sphere) return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
            if (a.sphere || b.sphere)
            {
                Shape sp = a.sphere ? a : b, box = a.sphere ? b : a;
                Vector3 q = Vector3.Max(box.min, Vector3.Min(box.max, sp.center));
                return (q - sp.center).sqrMagnitude <= sp.radius * sp.radius;
            }
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        internal static void ClearContacts()
        {
            touching.Clear();
            overlapping.Clear();
        }

        internal static void Step(float dt)
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (c.Live) live.Add(c);
            }
            Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
            List<Shape> statics = new List<Shape>();
            foreach (Collider c in live)
            {
                Rigidbody rb = c.attachedRigidbody;
                if (rb != null) owner[c] = rb;
                // Only these fixed shapes are tested against moving bodies, so two non-kinematic
                // rigidbodies pass through each other and never trigger each other, unlike in
                // Unity.
                if (rb == null || rb.isKinematic) statics.Add(ShapeOf(c));
            }

            HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>();
            HashSet<(Collider, Collider)> nowOverlapping = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, Vector3, Vector3)> contacts = new List<(Collider, Collider, Vector3, Vector3)>();

            foreach (Rigidbody rb in Engine.bodies.ToArray())
            {
                if (rb.destroyed || !Engine.ActiveInHierarchy(rb.go)) continue;
                List<Collider> own = new List<Collider>();
                foreach (Collider c in live)
                {
                    if (owner.TryGetValue(c, out Rigidbody o) && o == rb) own.Add(c);
                }
                bool moving = !rb.isKinematic;
                rb.Integrate(dt);
                Transform t = rb.go.transformRef;
                Vector3 move = moving ? rb.velocity * dt : Vector3.zero;
                float radius = 0.5f;
                foreach (Collider c in own)
                {
                    if (c is SphereCollider && !c.isTrigger) radius = ShapeOf(c).radius;
                }
                int steps = Math.Max(1, Math.Min(200, (int)Math.Ceiling(move.magnitude / Math.Max(radius * 0.5f, 0.01f))));
                for (int s = 0; s < steps; s++)
                {
                    // Each part of the step moves with the velocity as it is after any bounce so far.
                    if (moving) t.position += rb.velocity * (dt / steps);
                    foreach (Collider c in own)
                    {
                        Shape mine = ShapeOf(c);
                        foreach (Shape other in statics)
                        {
                            if (other.collider == c || (owner.TryGetValue(other.collider, out Rigidbody ob) && ob == rb)) continue;
                            if (c.isTrigger || other.collider.isTrigger)
                            {
                                if (Overlap(mine, other)) nowOverlapping.Add(TriggerKey(c, other.collider));
                                continue;
                            }
                            // Solid contact is worked out only for a moving body's sphere against
                            // a fixed box. Box-shaped bodies and sphere-on-sphere meetings pass
                            // through without contact, unlike in Unity.
                            if (!moving || !mine.sphere || other.sphere) continue;
                            SphereBox(rb, c, ref mine, other, contacts, nowTouching);
                        }
                    }
                }
            }

            // Contacts ended this step.
            foreach (var pair in touching)
            {
                if (!nowTouching.Contains(pair)) SendCollision("OnCollisionExit", pair.Item1, pair.Item2, Vector3.zero, Vector3.zero);
            }
            foreach (var c in contacts)
            {
                string message = touching.Contains(Key(c.Item1, c.Item2)) ? "OnCollisionStay" : "OnCollisionEnter";
                SendCollision(message, c.Item1, c.Item2, c.Item3, c.Item4);
            }
            touching.Clear();
            touching.UnionWith(nowTouching);

            // Only OnTriggerEnter is ever sent, on the first step a pair overlaps; Unity also
            // sends OnTriggerStay while the overlap lasts and OnTriggerExit when it ends.
            foreach (var pair in nowOverlapping)
            {
                if (overlapping.Contains(pair)) continue;
                Collider a = pair.Item1, b = pair.Item2;
                if (a.destroyed || b.destroyed) continue;
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
            overlapping.Clear();
            overlapping.UnionWith(nowOverlapping);
        }

        static (Collider, Collider) Key(Collider a, Collider b) => (a, b);

        static (Collider, Collider) TriggerKey(Collider a, Collider b) => a.instanceId < b.instanceId ? (a, b) : (b, a);

        // Pushes the body's sphere out of a solid box and reflects the velocity going into it.
        static bool SphereBox(Rigidbody rb, Collider mineCollider, ref Shape mine, Shape box, List<(Collider, Collider, Vector3, Vector3)> contacts, HashSet<(Collider, Collider)> nowTouching)
        {
            Vector3 c = mine.center;
            Vector3 q = Vector3.Max(box.min, Vector3.Min(box.max, c));
            Vector3 d = c - q;
            float dist = d.magnitude;
            float skin = ContactOffset;
            if (dist > mine.radius + skin) return false;
            Vector3 normal;
            float depth;
            if (dist > 1E-06f)
            {
                normal = d / dist;
                depth = mine.radius - dist;
            }
            else
            {
                // Centre inside the box: out along the axis of least penetration.
                float[] pen = { c.x - box.min.x, box.max.x - c.x, c.y - box.min.y, box.max.y - c.y, c.z - box.min.z, box.max.z - c.z };
                Vector3[] axes = { Vector3.left, Vector3.right, Vector3.down, Vector3.up, Vector3.back, Vector3.forward };
                int best = 0;
                for (int i = 1; i < 6; i++)
                {
                    if (pen[i] < pen[best]) best = i;
                }
                normal = axes[best];
                depth = pen[best] + mine.radius;
                q = c - normal * pen[best];
            }
            if (depth > 0f)
            {
                rb.go.transformRef.position += normal * depth;
                mine = ShapeOf(mineCollider);
            }
            float vn = Vector3.Dot(rb.velocity, normal);
            if (vn < 0f)
            {
                float e = vn < -bounceThreshold ? Bounce(mineCollider.material, box.collider.material) : 0f;
                rb.velocity -= (1f + e) * vn * normal;
            }
            var key = Key(mineCollider, box.collider);
            if (nowTouching.Add(key)) contacts.Add((mineCollider, box.collider, q, normal));
            return true;
        }

        // The two bouncinesses averaged, Unity's default combine.
        static float Bounce(PhysicMaterial a, PhysicMaterial b)
        {
            float ea = a != null ? a.bounciness : 0f, eb = b != null ? b.bounciness : 0f;
            return (ea + eb) / 2f;
        }

        static void SendCollision(string message, Collider body, Collider other, Vector3 point, Vector3 normal)
        {
            if (body.destroyed || other.destroyed) return;
            Rigidbody rb = body.attachedRigidbody;
            Collision toBody = new Collision
            {
                collider = other,
                contactPoints = new[] { new ContactPoint { point = point, normal = normal } }
            };
            Collision toOther = new Collision
            {
                collider = body,
                contactPoints = new[] { new ContactPoint { point = point, normal = -normal } }
            };
            SendTo(body.go, rb != null ? rb.go : null, message, toBody);
            SendTo(other.go, other.attachedRigidbody?.go, message, toOther);
        }

        static void SendTrigger(Collider self, Collider other)
        {
            Rigidbody rb = self.attachedRigidbody;
            SendTo(self.go, rb != null ? rb.go : null, "OnTriggerEnter", other);
        }

        static void SendTo(GameObject go, GameObject bodyGo, string message, object arg)
        {
            foreach (GameObject target in bodyGo != null && bodyGo != go ? new[] { go, bodyGo } : new[] { go })
            {
                if (target.destroyed || !Engine.ActiveInHierarchy(target)) continue;
                foreach (Component c in target.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Send(mb, message, arg, true);
                }
            }
        }

        // ---- queries ----

        // Triggers are hit too, as with Unity's default settings.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            return Cast(start, d, d.magnitude, layerMask, out hitInfo);
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (!c.Live) continue;
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                Shape s = ShapeOf(c);
                if (!RayShape(origin, dir, s, out float dist, out Vector3 normal)) continue;
                if (dist <= maxDistance && dist < best)
                {
                    best = dist;
                    hitInfo = new RaycastHit { point = origin + dir * dist, normal = normal, distance = dist, collider = c };
                }
            }
            return best < float.PositiveInfinity;
        }

        static bool RayShape(Vector3 o, Vector3 dir, Shape s, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            if (s.sphere)
            {
                Vector3 m = o - s.center;
                float b = Vector3.Dot(m, dir);
                float cc = Vector3.Dot(m, m) - s.radius * s.radius;
                if (cc > 0f && b > 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                dist = -b - (float)Math.Sqrt(disc);
                if (dist < 0f) return false;
                normal = (o + dir * dist - s.center).normalized;
                return true;
            }
            // Slab test; a ray starting inside a box does not hit it (as in Unity).
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = dir[i], lo = s.min[i], hi = s.max[i];
                if (Math.Abs(di) < 1E-12f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || axis < 0) return false;
            dist = tmin;
            Vector3 n = Vector3.zero;
            n[axis] = dir[axis] > 0f ? -1f : 1f;
            normal = n;
            return true;
        }
    }
}
