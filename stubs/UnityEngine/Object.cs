// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour. Plain: it renders nothing; the frame loop is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : false; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, null, null, parent); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation, null); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same
            // instance, not a copy; Unity clones such objects too (a ScriptableObject, for one).
            if (source == null) return original;
            var map = new Dictionary<object, object>();
            GameObject copy = source.CopyTree(map);
            foreach (var c in map.Values.OfType<Component>()) c.RemapFields(map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.name = source.name + "(Clone)";
            copy.Register();
            return original is Component ? (Object)map[original] : copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            Loop.DestroyLater(obj, Time.time + t);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (this is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) child.gameObject.DestroyNow();
                foreach (var c in go.components.ToArray()) c.destroyed = true;
                go.transform.SetParent(null);
                GameObject.all.Remove(go);
            }
            else if (this is Component c)
            {
                // A Transform is removed like any other component here; Unity refuses to destroy a
                // Transform component and logs an error instead.
                c.gameObject.components.Remove(c);
            }
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its root here; Unity honours DontDestroyOnLoad only for root
            // objects or components on them, and otherwise just warns.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) return go;
                    foreach (var c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
                }
            return null;
        }
    }

    /// <summary>Thrown, as Unity does, where a destroyed object is still used.</summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool registered;
        bool active = true;

        /// <summary>
        /// Any string is accepted as a tag and compared as it stands, so CompareTag and the tag
        /// searches simply find no match for an unknown tag; Unity rejects a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        Transform ownTransform;
        public Transform transform
        {
            get
            {
                if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
                return ownTransform;
            }
            private set { ownTransform = value; }
        }
        public GameObject gameObject { get { return this; } }

        /// <summary>Every object of the scene, active or not (prefabs are kept out).</summary>
        public static IEnumerable<GameObject> Live { get { return all.ToArray(); } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = AddComponentOfType(typeof(Transform), false) as Transform;
            if (register) Register();
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal void Register()
        {
            if (registered) return;
            registered = true;
            all.Add(this);
            Loop.OnRegistered(this);
            foreach (Transform child in transform.children) child.gameObject.Register();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && registered && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            // Only becoming active in the hierarchy is reported to Loop; going inactive is not
            // reported, whereas Unity calls OnDisable on the enabled scripts of an object that
            // goes inactive.
            if (!wasActive && activeInHierarchy) Loop.OnActivated(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return AddComponentOfType(type, true); }

        Component AddComponentOfType(Type type, bool withRequired)
        {
            if (withRequired)
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(req.type) == null) AddComponent(req.type);
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rect = new RectTransform { gameObject = this };
                rect.CopyFrom(transform);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (registered) Loop.OnAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Every MonoBehaviour is tried, whether or not the object is active; Unity sends no
            // message to an inactive object.
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                received |= c.Receive(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] path = name.Trim('/').Split('/');
                foreach (var go in all.ToArray())
                    if (go.transform.parent == null && go.name == path[0] && go.activeInHierarchy)
                    {
                        Transform t = go.transform.Find(string.Join("/", path.Skip(1)));
                        if (path.Length == 1) return go;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return all.ToArray().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.ToArray().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.ToArray().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, false) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            if (transform is RectTransform rect)
                ((RectTransform)copy.AddComponentOfType(typeof(RectTransform), false)).sizeDelta = rect.sizeDelta;
            map[transform] = copy.transform;
            copy.transform.CopyFrom(transform);
            foreach (var c in components)
            {
                if (c is Transform) continue;
                var cc = c.ShallowCopy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        /// <summary>
        /// MemberwiseClone copies every field, non-serialized private ones included, and
        /// RemapFields then redirects all of them; Unity's Instantiate copies only serialized
        /// fields and leaves the others at their defaults.
        /// </summary>
        internal virtual Component ShallowCopy() { return (Component)MemberwiseClone(); }

        /// <summary>Points references into the copied tree at the copies, as Instantiate does.</summary>
        internal void RemapFields(Dictionary<object, object> map)
        {
            for (Type t = GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out object mapped)) f.SetValue(this, mapped);
                    else if (v is Object[] arr && arr.Any(o => o != null && map.ContainsKey(o)))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out object m)) copy[i] = (Object)m;
                        f.SetValue(this, copy);
                    }
                    else if (v is IList list && f.FieldType.IsGenericType && list.Cast<object>().Any(o => o != null && map.ContainsKey(o)))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var o in list) copy.Add(o != null && map.TryGetValue(o, out object m) ? m : o);
                        f.SetValue(this, copy);
                    }
                }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            // The setter only stores the flag; Unity calls OnEnable or OnDisable when enabled
            // changes on an active object.
            set { isEnabled = value; }
        }
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal MonoBehaviour owner;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return methods[(type, name)] = m;
            }
        }

        /// <summary>Calls the named message on this component, as Unity finds messages: by name,
        /// private or public, with the argument when the method takes one.</summary>
        internal bool Receive(string name, object value)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new object[] { Loop.Convert(value, ps[0].ParameterType) };
            object result;
            try { result = m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even when the object is inactive; Unity refuses to start a
            // coroutine on an inactive object and logs an error.
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Loop.coroutines.Add(co);
            Loop.Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)FindMethod(GetType(), methodName).Invoke(this, new object[0]));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Loop.coroutines.ToArray()) if (co.stack.Contains(routine)) co.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (var co in Loop.coroutines.ToArray()) if (co.owner == this) co.done = true;
        }

        public void Invoke(string methodName, float time) { Loop.invokes.Add(new Loop.Invocation { target = this, method = methodName, due = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Loop.invokes.Add(new Loop.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { Loop.invokes.RemoveAll(i => i.target == this); }
        public void CancelInvoke(string methodName) { Loop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Loop.invokes.Any(i => i.target == this && i.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
