// Stand-in for the Unity engine (not Unity's code): objects, components, game objects and the transform
// hierarchy, written from what src/ calls. The host loop that sends the messages is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Equals compares references only. Unlike Unity's Object.Equals, a destroyed object here
        /// does not equal null, although the == operator above does treat it as null.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }
        /// <summary>
        /// This gives the bare name, whereas Unity appends the type in brackets.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Host.Clone(original, null, true); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
            return (T)Host.Clone(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj, float t = 0f) { Host.DestroyLater(obj, t); }

        public static void DontDestroyOnLoad(Object target) {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // Unity honours DontDestroyOnLoad only for root objects and warns otherwise; this stub
            // instead marks the root of whatever object it is given.
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return Host.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        /// <summary>
        /// A tag that is not defined simply compares unequal here, whereas Unity reports an error.
        /// </summary>
        public bool CompareTag(string tag) { return owner.tag == tag; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component {
        [SerializeField] bool m_Enabled = true;

        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Host.Sync(this as MonoBehaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
    }

    public sealed class GameObject : Object {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keep;
        [NonSerialized] bool active = true;
        [NonSerialized] Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        /// <summary>Host: a new root object; typeof(RectTransform) among the components gives it a RectTransform.</summary>
        public GameObject(string name, params Type[] components) {
            this.name = name;
            ownTransform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            ownTransform.owner = this;
            this.components.Add(ownTransform);
            Host.roots.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform))) {
                AddComponent(type);
            }
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            Host.SyncTree(this);
        }

        internal void SetActiveQuiet(bool value) { active = value; }

        /// <summary>Host: adds a component; outside scene building it wakes at once if the object is active.</summary>
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Serializer.FillEmpty(c);
            var mb = c as MonoBehaviour;
            if (mb != null) {
                Host.behaviours.Add(mb);
                Host.Sync(mb);
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() {
            return Host.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>() {
            // This walk also searches inactive objects, unlike Unity's GetComponentInParent, which
            // by default searches only active ones.
            for (var t = ownTransform; t != null; t = t.parent) {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Host: what an animation event does, the named method called on the object's scripts.</summary>
        public void SendMessage(string methodName) {
            if (!activeInHierarchy) return;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) Host.Call(mb, methodName);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Host.Objects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Transform : Component, IEnumerable {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        internal Vector3 lossyScale {
            get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); }
        }

        public Vector3 position {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
        public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
        internal Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }

        /// <summary>
        /// Scaling by lossyScale one axis at a time before rotating leaves out the shear that
        /// Unity's full matrix gives under a rotated parent with uneven scale.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p) {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform == null ? Host.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays) {
            var pos = position;
            var rot = rotation;
            Attach(parent);
            // Only position and rotation are restored and localScale stays as it was, whereas
            // Unity also adjusts the scale to keep the world size.
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
            }
            Host.SyncTree(gameObject);
        }

        internal void Attach(Transform parent) {
            if (parentTransform == null) Host.roots.Remove(gameObject); else parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent == null) Host.roots.Add(gameObject); else parent.children.Add(this);
        }
    }

    public class RectTransform : Transform {
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta;

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }
}
