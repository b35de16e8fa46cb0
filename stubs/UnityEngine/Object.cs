// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform and MonoBehaviour (not the real engine):
// only the members the game's scripts and the player call, behaving as Unity does where the scripts rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o == null); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, false); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original, null, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Engine.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Instantiate(original, null, true, position, rotation); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isTemplate;
        internal bool keep;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isTemplate = Engine.buildingTemplate;
            // Every GameObject gets a RectTransform in this stub, while Unity gives a plain
            // Transform unless the object is a UI element.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            if (!isTemplate) Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (isTemplate || destroyed || was == activeInHierarchy) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (!isTemplate && activeInHierarchy && c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        /// <summary>Calls the method of that name (any access, 0 or 1 argument) on every MonoBehaviour; none found logs an error.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MethodInfo m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName) : null;
                    if (m == null) continue;
                    found = true;
                    Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Active objects only; "a/b" is a path from a root object, a plain name is searched everywhere.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.roots.ToArray())
            {
                if (root.destroyed || !root.active) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i], true);
                    if (t != null) return t.gameObject;
                }
                else
                {
                    Transform t = FindActive(root.transform, name);
                    if (t != null) return t.gameObject;
                }
            }
            return null;
        }
        static Transform FindActive(Transform t, string name)
        {
            if (t.name == name) return t;
            foreach (Transform c in t.children)
            {
                if (!c.gameObject.active || c.destroyed) continue;
                Transform f = FindActive(c, name);
                if (f != null) return f;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component { }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else if (!gameObject.isTemplate) Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (gameObject.isTemplate || was == gameObject.activeInHierarchy) return;
            if (was) Engine.Deactivate(gameObject); else Engine.Activate(gameObject);
        }

        // Positions add up the parents' local positions; no rotation or scale in that sum.
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        /// <summary>
        /// Rotation likewise adds the parent's and the local Euler angles, where Unity multiplies
        /// quaternions, so the result matches Unity only for turns about one shared axis.
        /// </summary>
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Relative path; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.FindChild(part, false);
                if (t == null) return null;
            }
            return t;
        }
        internal Transform FindChild(string name, bool activeOnly)
        {
            foreach (Transform c in children)
                if (c.name == name && !c.destroyed && (!activeOnly || c.gameObject.active)) return c;
            return null;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal object waitingOn;
        internal double resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledNow;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs to the first yield at once; null waits a frame, WaitForSeconds game time, WWW until done.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return c;
            }
            if (Engine.Resume(this, c)) coroutines.Add(c);
            return c;
        }
        public void StopCoroutine(Coroutine c) { coroutines.Remove(c); }
        public void StopAllCoroutines() { coroutines.Clear(); }
        public static void print(object message) { Debug.Log(message); }
    }
}
