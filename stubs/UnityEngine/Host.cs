// Host side of the Unity stand-in: NOT Unity API. What the Unity player itself does around the scripts — stepping
// frames, building scenes, delivering taps, the Resources folder, the log — for the console player and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Builds the named scene when the game loads it (Application.LoadLevel).</summary>
        public static Action<string> SceneBuilder;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static readonly List<string> Logs = new List<string>();
        public static Action<string> OnLog;

        public static void Log(string kind, string text)
        {
            string line = "[" + kind + "] " + text;
            Logs.Add(line);
            OnLog?.Invoke(line);
        }

        public static void Step(float dt) { Engine.Step(dt); }

        /// <summary>Steps frames of 0.1 s until that much game time has passed.</summary>
        public static void Wait(float seconds)
        {
            for (double end = Engine.time + seconds - 1e-4; Engine.time < end;) Engine.Step(0.1f);
        }

        /// <summary>Builds live objects from prefab text (every root; Awake and OnEnable in order), returns the first root.</summary>
        public static GameObject Build(string text)
        {
            List<GameObject> built = Engine.Parse(text);
            foreach (GameObject root in built)
            {
                foreach (GameObject g in Engine.Tree(root)) g.isTemplate = false;
                Engine.roots.Add(root);
            }
            foreach (GameObject root in built) Engine.Activate(root);
            return built[0];
        }

        /// <summary>A tap: every IPointerClickHandler on the object (or the nearest parent that has one), as UGUI does.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IPointerClickHandler[] handlers = t.gameObject.components.OfType<IPointerClickHandler>().ToArray();
                if (handlers.Length == 0) continue;
                PointerEventData data = new PointerEventData { pointerPress = t.gameObject };
                foreach (IPointerClickHandler h in handlers)
                {
                    try { h.OnPointerClick(data); }
                    catch (Exception e) { Debug.LogError(e); }
                }
                return true;
            }
            return false;
        }

        /// <summary>Active objects by path from a root ("Canvas_ui/Root/uiPanel"), inactive ones too when asked.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in Engine.roots)
                if (root.name == parts[0] && !root.destroyed)
                {
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        public static IEnumerable<GameObject> Roots { get { return Engine.roots.Where(r => !r.destroyed).ToArray(); } }

        /// <summary>Drops every object and all engine state, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject root in Engine.roots.ToArray())
                foreach (Transform t in All(root.transform)) { t.gameObject.destroyed = true; foreach (Component c in t.gameObject.components) c.destroyed = true; }
            Engine.roots.Clear();
            Engine.destroyQueue.Clear();
            Engine.pendingScene = null;
            Engine.time = 0;
            Engine.frame = 0;
            Time.time = Time.deltaTime = 0;
            Logs.Clear();
            OnLog = null;
            SceneBuilder = null;
            Resources.cache.Clear();
            PlayerPrefs.Unload();
            Application.platform = RuntimePlatform.Android;
            Application.systemLanguage = SystemLanguage.English;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            DG.Tweening.DOTween.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        static IEnumerable<Transform> All(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children) foreach (Transform d in All(c)) yield return d;
        }
    }
}
