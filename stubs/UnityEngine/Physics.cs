// Stand-in for the Unity engine (not Unity's code): colliders, bodies, renderers, cameras, raycasts, view frustums
// and trigger contacts. Shapes are boxes; overlaps and rays use their world-aligned bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Collider : Component {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        internal virtual Bounds worldBounds { get { return Bounds.Around(transform, Vector3.zero, new Vector3(1f, 1f, 1f)); } }
    }

    public class BoxCollider : Collider {
        /// <summary>Host: the box in the object's own space.</summary>
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Bounds worldBounds { get { return Bounds.Around(transform, center, size); } }
    }

    public enum ForceMode { Impulse = 1 }

    /// <summary>A free body falls with gravity and spins from torque; a kinematic one only carries trigger messages.</summary>
    public class Rigidbody : Component {
        public bool isKinematic;
        public bool useGravity = true;
        [NonSerialized] Vector3 velocity, spin;

        public void AddTorque(Vector3 torque, ForceMode mode) {
            // The mode is ignored and the torque is added straight to the spin, as if mass and
            // inertia were one. The cap of 7 matches Unity's default maxAngularVelocity.
            spin = spin + torque;
            if (spin.magnitude > 7f) spin = spin.normalized * 7f;
        }

        internal void Step(float dt) {
            // No drag ever slows velocity or spin here, while Unity's default angularDrag is 0.05.
            if (isKinematic) return;
            if (useGravity) velocity = velocity + new Vector3(0f, -9.81f * dt, 0f);
            transform.position = transform.position + velocity * dt;
            float angle = spin.magnitude * dt * 57.29578f;
            if (angle > 0f) transform.rotation = Quaternion.Euler(spin.normalized * angle) * transform.rotation;
        }
    }

    public class Material : Object {
        public Material(string name) { this.name = name; }
    }

    /// <summary>Without meshes, a renderer's bounds are a unit box around its object, scaled with it.</summary>
    public class Renderer : Component {
        [SerializeField] bool m_Enabled = true;
        public Material material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Bounds bounds { get { return Bounds.Around(transform, Vector3.zero, new Vector3(1f, 1f, 1f)); } }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        /// <summary>The screen's width over its height (a phone held sideways).</summary>
        internal const float screenAspect = 16f / 9f;

        public static Camera main {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public class Light : Behaviour { }

    public class AudioReverbZone : Behaviour { }

    public struct Bounds {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        /// <summary>The world-aligned box around a box given in a transform's own space.</summary>
        internal static Bounds Around(Transform t, Vector3 center, Vector3 size) {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++) {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                var p = t.TransformPoint(corner);
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        internal bool Intersects(Bounds o) {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }

        /// <summary>Distance along a unit ray to where it enters the box; null when it misses or starts inside.</summary>
        internal float? Enter(Vector3 origin, Vector3 dir) {
            float near = float.MinValue, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++) {
                if (Math.Abs(d[i]) < 1e-8f) {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near > 0f ? near : (float?)null;
        }
    }

    public struct Plane {
        internal Vector3 normal;
        internal float distance;

        internal Plane(Vector3 inNormal, Vector3 point) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, point); }
    }

    public static class GeometryUtility {
        /// <summary>The six planes of the camera's view, normals inward; a narrower rect narrows the view.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera) {
            var t = camera.transform;
            Vector3 eye = t.position, f = t.forward, r = t.right, u = t.up;
            float tanV = (float)Math.Tan(camera.fieldOfView * Math.PI / 360.0);
            float tanH = tanV * Camera.screenAspect * camera.rect.width / camera.rect.height;
            return new[] {
                new Plane(r + f * tanH, eye), new Plane(f * tanH - r, eye),
                new Plane(u + f * tanV, eye), new Plane(f * tanV - u, eye),
                new Plane(f, eye + f * camera.nearClipPlane), new Plane(-f, eye + f * camera.farClipPlane)
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
            foreach (var p in planes) {
                var n = p.normal;
                var far = bounds.center + new Vector3(Math.Sign(n.x) * bounds.extents.x, Math.Sign(n.y) * bounds.extents.y, Math.Sign(n.z) * bounds.extents.z);
                if (Vector3.Dot(n, far) + p.distance < 0f) return false;
            }
            return true;
        }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit {
        /// <summary>
        /// Only the collider is recorded, whereas Unity's RaycastHit also gives point, normal and
        /// distance.
        /// </summary>
        public Collider collider;
    }

    public static class Physics {
        internal static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        static IEnumerable<Collider> Live() {
            return Host.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
            // A mask of -1 includes the Ignore Raycast layer, which Unity's default raycast mask
            // leaves out.
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1, QueryTriggerInteraction.UseGlobal);
        }

        /// <summary>The nearest enabled collider of an active object along the ray; Ignore skips triggers.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            float best = maxDistance;
            if (dir == Vector3.zero) return false;
            foreach (var c in Live()) {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                var d = c.worldBounds.Enter(origin, dir);
                if (d.HasValue && d.Value <= best) {
                    best = d.Value;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Enter and exit messages for pairs of overlapping colliders of which one is a trigger.</summary>
        internal static void Triggers(List<Collider> live) {
            var bounds = live.Select(c => c.worldBounds).ToList();
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++) {
                for (int j = i + 1; j < live.Count; j++) {
                    // Unity sends trigger messages only when one collider of the pair has a
                    // Rigidbody, and never between colliders of one body. Here any overlapping
                    // pair on different objects counts, as long as one of them is a trigger.
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && bounds[i].Intersects(bounds[j])) {
                        now.Add(live[i].id < live[j].id ? Tuple.Create(live[i], live[j]) : Tuple.Create(live[j], live[i]));
                    }
                }
            }
            foreach (var gone in contacts.Where(p => !now.Contains(p)).ToList()) Send(gone, "OnTriggerExit");
            foreach (var met in now.Where(p => !contacts.Contains(p)).ToList()) Send(met, "OnTriggerEnter");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send(Tuple<Collider, Collider> pair, string message) {
            Tell(pair.Item1, pair.Item2, message);
            Tell(pair.Item2, pair.Item1, message);
        }

        /// <summary>To the scripts on the collider's object, and on the object of the body it hangs under.</summary>
        static void Tell(Collider to, Collider other, string message) {
            if (!to || !to.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { to.gameObject };
            var body = to.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (var mb in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
                if (mb.live) Host.Call(mb, message, other);
            }
        }
    }
}
