// Stand-in for the Unity engine (not Unity's code): the host loop. It builds scenes from the builders the example
// registers, sends the lifecycle messages in Unity's order, runs frames (updates, coroutines, agents, audio,
// bodies, triggers, delayed destroys) and clones prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool building;
        internal static Action[] scenes = new Action[0];
        internal static int activeScene, pendingScene = -1;
        /// <summary>Called at the end of every frame (the SDK stand-ins report their loading there).</summary>
        internal static event Action endOfFrame;

        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Host: the scene builders, by build index.</summary>
        public static void SetScenes(params Action[] builders) { scenes = builders; }

        /// <summary>Host: loads a scene now (SceneManager.LoadScene waits for the end of the frame).</summary>
        public static void Load(int index) {
            pendingScene = -1;
            foreach (var root in roots.Where(r => !r.keep).ToList()) DestroyNow(root);
            activeScene = index;
            Build(scenes[index]);
        }

        /// <summary>Host: builds objects with no messages, then wakes them as a loaded scene wakes.</summary>
        public static void Build(Action builder) {
            building = true;
            try { builder(); } finally { building = false; }
            foreach (var mb in behaviours.ToList()) Sync(mb);
        }

        /// <summary>Host: destroys everything, the objects kept across loads too, and resets time.</summary>
        public static void Reset() {
            foreach (var root in roots.ToList()) DestroyNow(root);
            pendingScene = -1;
            doomed.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            Time.timeScale = 1f;
        }

        /// <summary>Host: one frame of dt seconds.</summary>
        public static void Frame(float dt) {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            var list = behaviours.ToList();
            foreach (var mb in list) {
                if (mb.live && !mb.started) { mb.started = true; Call(mb, "Start"); }
            }
            foreach (var mb in list) if (mb.live && mb.started) Call(mb, "Update");
            foreach (var mb in list) if (mb.live && mb.started) Call(mb, "LateUpdate");
            // Coroutines step here, after every LateUpdate, whereas Unity resumes a coroutine that
            // yields null between Update and LateUpdate. Run only calls MoveNext and never reads
            // the yielded value. In this stub any yield, a WaitForSeconds or a nested coroutine
            // too, therefore resumes on the very next frame, where Unity would wait out the
            // seconds or the inner routine.
            foreach (var co in coroutines.ToList()) {
                bool alive = co.Key && co.Key.gameObject.activeInHierarchy;
                if (!alive || !Run(co.Value)) coroutines.Remove(co);
            }
            var active = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (var agent in active.OfType<AI.NavMeshAgent>()) agent.Step(Time.deltaTime);
            foreach (var body in active.OfType<Rigidbody>()) body.Step(Time.deltaTime);
            foreach (var source in active.OfType<AudioSource>()) source.Step(dt);
            Physics.Triggers(active.OfType<Collider>().Where(c => c.enabled).ToList());
            for (int i = 0; i < doomed.Count; i++) doomed[i] = new KeyValuePair<Object, float>(doomed[i].Key, doomed[i].Value - Time.deltaTime);
            foreach (var d in doomed.Where(d => d.Value <= 0f).ToList()) {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            endOfFrame?.Invoke();
            if (pendingScene >= 0) Load(pendingScene);
        }

        /// <summary>Host: an object by its name, active or not (active ones first).</summary>
        public static GameObject Find(string name) {
            return Objects().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) {
            yield return g;
            foreach (var child in g.transform.children.ToList()) {
                foreach (var d in Tree(child.gameObject)) yield return d;
            }
        }

        /// <summary>Host: every object, active or not, parents before their children.</summary>
        public static IEnumerable<GameObject> Objects() { return roots.ToList().SelectMany(Tree); }

        /// <summary>Awake once the object is active, then OnEnable / OnDisable as enabled and active change.</summary>
        internal static void Sync(MonoBehaviour mb) {
            if (mb == null || building) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken) {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool should = mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
            if (should && !mb.live) {
                mb.live = true;
                Call(mb, "OnEnable");
            } else if (!should && mb.live) {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject g) {
            if (building) return;
            foreach (var mb in Tree(g).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) Sync(mb);
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args) {
            var method = FindMethod(mb.GetType(), name, args.Length);
            if (method == null) return;
            try {
                method.Invoke(mb, args);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount) {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            return methods[key] = found;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (Run(routine)) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        static bool Run(IEnumerator routine) {
            try {
                return routine.MoveNext();
            } catch (Exception e) {
                Debug.LogError(e);
                return false;
            }
        }

        internal static void DestroyLater(Object obj, float t) {
            if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, t));
        }

        internal static void DestroyNow(Object obj) {
            if (!obj) return;
            var go = obj as GameObject;
            var parts = go != null ? Tree(go).SelectMany(g => g.components).ToList() : new List<Component> { (Component)obj };
            foreach (var mb in parts.OfType<MonoBehaviour>()) {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            foreach (var c in parts) c.destroyed = true;
            if (go != null) {
                foreach (var g in Tree(go).ToList()) g.destroyed = true;
                go.transform.Attach(null);
                roots.Remove(go);
            } else {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        /// <summary>Instantiate: copies the object's tree, its components and their serialized fields; references
        /// inside the copied tree point at the copies. The copy wakes at once where it lands active.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays) {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try {
                copy = CloneTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList()) Serializer.Copy(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.Attach(parent);
                if (parent == null || worldPositionStays) {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
            } finally {
                building = wasBuilding;
            }
            SyncTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            var types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            var copy = new GameObject(source.name, types);
            copy.SetActiveQuiet(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform))) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }
    }

    /// <summary>Unity's serializer as far as src/ relies on it: which fields a copy takes, and empty collections.</summary>
    static class Serializer {
        static readonly Dictionary<Type, System.Reflection.FieldInfo[]> cache = new Dictionary<Type, System.Reflection.FieldInfo[]>();

        static System.Reflection.FieldInfo[] Fields(Type type) {
            System.Reflection.FieldInfo[] found;
            if (cache.TryGetValue(type, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var list = new List<System.Reflection.FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                list.AddRange(t.GetFields(flags).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)));
            }
            return cache[type] = list.ToArray();
        }

        static bool Serializable(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == typeof(Object).Namespace || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System");
        }

        static bool IsCollectionOrClass(Type t) {
            return !t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t);
        }

        /// <summary>Serialized lists, arrays and [Serializable] objects that are still null become empty ones.</summary>
        internal static void FillEmpty(object target) {
            foreach (var f in Fields(target.GetType()).Where(f => IsCollectionOrClass(f.FieldType) && f.GetValue(target) == null)) {
                var t = f.FieldType;
                f.SetValue(target, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true));
            }
        }

        internal static void Copy(object from, object to, Dictionary<Object, Object> map) {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map));
        }

        static object Value(object v, Dictionary<Object, Object> map) {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var array = v as Array;
            if (array != null) {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Value(array.GetValue(i), map), i);
                return copy;
            }
            var list = v as IList;
            if (list != null) {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(Value(item, map));
                return copy;
            }
            var clone = Activator.CreateInstance(v.GetType(), true);
            Copy(v, clone, map);
            return clone;
        }
    }
}
