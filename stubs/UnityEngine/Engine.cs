// Stand-in for the Unity engine's player loop (not the real engine): lifecycle calls, coroutines, Destroy at the end of
// the frame, scene switches, Instantiate's copy of hierarchy and serialized fields, and the plain-text prefab reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool buildingTemplate;
        internal static string pendingScene;
        internal static double time;
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(t, name)] = m;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }
        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            object r = Call(mb, m, null);
            if (r is IEnumerator e) mb.StartCoroutine(e);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (!mb.enabledNow && !mb.destroyed) { mb.enabledNow = true; Message(mb, "OnEnable"); }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            if (!go.active || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform c in go.transform.children.ToArray()) Activate(c.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabledNow)
                    {
                        mb.enabledNow = false;
                        mb.coroutines.Clear();
                        Message(mb, "OnDisable");
                    }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (!immediate) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); return; }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                // A Transform passed here is cast and removed like any other component, whereas
                // Unity refuses to destroy a Transform and logs an error instead.
                Component c = (Component)obj;
                if (c is MonoBehaviour mb) { if (mb.enabledNow) { mb.enabledNow = false; Message(mb, "OnDisable"); } if (mb.awoken) Message(mb, "OnDestroy"); }
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            if (!go.isTemplate && go.activeInHierarchy) Deactivate(go);
            List<GameObject> all = Tree(go).ToList();
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) mb.coroutines.Clear(); }
            }
            if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go);
        }

        internal static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject g in Tree(root))
                    if (g.activeInHierarchy)
                        foreach (Component c in g.components) if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        /// <summary>One frame: pending Start, Update, coroutines, then the end of the frame.</summary>
        internal static void Step(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            Time.time = (float)time;
            // An ad on screen reports its result on the next frame (the Unity Ads stand-in).
            Action ads = Advertisements.Advertisement.finished;
            Advertisements.Advertisement.finished = null;
            ads?.Invoke();
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Message(mb, "Start"); }
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which Unity
            // also calls during its player loop, are never invoked by this stub.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "Update");
            foreach (MonoBehaviour mb in LiveBehaviours())
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.coroutines.Contains(c) || !Ready(c)) continue;
                    if (!Resume(mb, c)) mb.coroutines.Remove(c);
                }
            foreach (Object o in destroyQueue.ToArray()) Destroy(o, true);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject root in roots.ToArray()) if (!root.keep) Destroy(root, true);
                Host.Log("scene", scene);
                Host.SceneBuilder?.Invoke(scene);
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn is WaitForSeconds) return time + 1e-4 >= c.resumeAt;
            if (c.waitingOn is WWW www) return www.isDone;
            if (c.waitingOn is Coroutine inner) return inner.routine == null;
            return frame > c.frame;
        }

        /// <summary>Runs a coroutine to its next yield; false when it has ended.</summary>
        internal static bool Resume(MonoBehaviour mb, Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { c.routine = null; return false; }
            c.waitingOn = c.routine.Current;
            c.frame = frame;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = time + w.seconds;
            if (c.waitingOn is IEnumerator nested) c.waitingOn = mb.StartCoroutine(nested);
            return true;
        }

        // ---- Instantiate: copies the hierarchy and the serialized fields of every component ----

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool was = buildingTemplate;
            buildingTemplate = true;
            GameObject copy = Clone(src, map);
            buildingTemplate = was;
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (!buildingTemplate) foreach (GameObject g in Tree(copy)) g.isTemplate = false;
            copy.transform.SetParent(parent, false);
            if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            if (!copy.isTemplate && copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name) { active = src.active };
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = Clone(child.gameObject, map);
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsInitOnly) continue;
                    object v = f.GetValue(from);
                    if (CopyValue(f.FieldType, v, map, out object nv)) f.SetValue(to, nv);
                }
        }

        // Unity serializes values, strings, Object references (pointed at the copies inside the copied hierarchy) and
        // lists and arrays of those; anything else keeps the new component's own initial value.
        static bool CopyValue(Type type, object v, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            // Custom classes and structs marked [Serializable] are not copied field by field here
            // and keep the new component's initial value, whereas Unity serializes and copies them
            // on Instantiate.
            if (type.IsValueType || type == typeof(string)) return !typeof(Delegate).IsAssignableFrom(type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v != null && map.TryGetValue((Object)v, out Object mapped)) result = mapped;
                return true;
            }
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element == null || v == null) return false;
            IList list = type.IsArray ? Array.CreateInstance(element, ((Array)v).Length) : (IList)Activator.CreateInstance(type);
            int i = 0;
            foreach (object item in (IList)v)
            {
                if (!CopyValue(element, item, map, out object ni)) return false;
                if (type.IsArray) list[i++] = ni; else list.Add(ni);
            }
            result = list;
            return true;
        }

        // ---- The plain-text prefab reader (see README): one object a line, indented lines set inspector values ----

        internal static List<GameObject> Parse(string text)
        {
            Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            List<GameObject> result = new List<GameObject>();
            List<(GameObject, string, string)> values = new List<(GameObject, string, string)>();
            GameObject current = null;
            bool was = buildingTemplate;
            buildingTemplate = true;
            try
            {
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                    if (char.IsWhiteSpace(raw[0]))
                    {
                        int eq = raw.IndexOf('=');
                        values.Add((current, raw.Substring(0, eq).Trim(), raw.Substring(eq + 1).Trim()));
                        continue;
                    }
                    string line = raw.Trim();
                    bool inactive = line.StartsWith("!");
                    string[] parts = line.TrimStart('!').Split(':');
                    string path = parts[0].Trim();
                    int slash = path.LastIndexOf('/');
                    current = new GameObject(path.Substring(slash + 1)) { active = !inactive };
                    if (slash < 0) result.Add(current); else current.transform.SetParent(objects[path.Substring(0, slash)].transform, false);
                    objects[path] = current;
                    if (parts.Length > 1)
                        foreach (string typeName in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                            current.AddComponent(FindType(typeName));
                }
                foreach ((GameObject go, string key, string value) in values) SetValue(go, key, value, objects);
            }
            finally { buildingTemplate = was; }
            return result;
        }

        static Type FindType(string name)
        {
            Type t = typeof(Object).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x))
                     ?? Type.GetType(name + ", Assembly-CSharp");
            if (t == null) throw new ArgumentException("prefab: no component type " + name);
            return t;
        }

        static void SetValue(GameObject go, string key, string value, Dictionary<string, GameObject> objects)
        {
            string typeName = null;
            int dot = key.IndexOf('.');
            if (dot > 0) { typeName = key.Substring(0, dot); key = key.Substring(dot + 1); }
            List<Component> order = go.components.Skip(1).Concat(go.components.Take(1)).ToList();
            foreach (Component c in order)
            {
                if (typeName != null && c.GetType().Name != typeName) continue;
                MemberInfo m = c.GetType().GetMember(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo);
                if (m == null) continue;
                Type type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
                object v = Convert(type, value, objects);
                if (m is FieldInfo fi) fi.SetValue(c, v); else ((PropertyInfo)m).SetValue(c, v);
                return;
            }
            throw new ArgumentException("prefab: " + go.name + " has no value " + key);
        }

        static object Convert(Type type, string value, Dictionary<string, GameObject> objects)
        {
            if (value.StartsWith("@"))
            {
                GameObject target = objects[value.Substring(1)];
                if (type == typeof(GameObject)) return target;
                return target.GetComponent(type);
            }
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            float[] n = type.IsValueType && !type.IsPrimitive ? value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(value, type);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
