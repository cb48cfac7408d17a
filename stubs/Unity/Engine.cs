// Stand-in for the Unity engine, written for this project: the player loop, coroutines, scene loading,
// and Engine, the controls the host and the tests use in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Not Unity's: runs frames and lets the host build scenes and feed input.
    // A frame: pending Starts, Updates, coroutines, OnGUI, then the end of frame (Destroys, a
    // pending scene load, one-frame input cleared).
    public static class Engine
    {
        public static float FrameTime = 0.1f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene = "";
        public static bool QuitRequested;

        // Every live GameObject (prefab assets too) and MonoBehaviour, in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Component> awakeQueue = new List<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;
        private static string sceneToLoad;
        private static int frameCount;
        internal static string guiText;
        internal static string guiClick;

        // What the last OnGUI pass drew: "label TEXT", "button LABEL", "field TEXT".
        public static List<string> GuiDrawn { get; private set; } = new List<string>();

        // Root objects in the scene (DontDestroyOnLoad ones too), in creation order.
        public static List<GameObject> Roots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (GameObject o in objects)
                {
                    if (!o.destroyed && !o.isPrefab && (object)o.transform.parent == null)
                    {
                        roots.Add(o);
                    }
                }
                return roots;
            }
        }

        // An asset: not in the scene, never updated or found; nothing runs on it or on objects
        // under it. Instantiate(prefab) makes a scene object.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        public static void PressKey(KeyCode key)
        {
            Input.next.Add(key);
        }

        public static void GuiType(string text)
        {
            guiText = text;
        }

        public static void GuiClick(string label)
        {
            guiClick = label;
        }

        public static void Run(float seconds)
        {
            double elapsed = 0;
            do
            {
                Frame();
                elapsed += FrameTime;
            }
            while (elapsed < seconds - 1e-6);
        }

        /// <summary>
        /// Only Start, Update, coroutines and OnGUI are driven by this stub; LateUpdate,
        /// FixedUpdate, OnEnable, OnDisable and OnDestroy, which Unity calls, never run here.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Input.down.Clear();
            Input.down.UnionWith(Input.next);
            Input.next.Clear();
            // deltaTime is always FrameTime times timeScale (0.1 s by default), whereas Unity
            // measures it from the real time each frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.unscaledNow += FrameTime;

            RunStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo update = Method(b, "Update");
                if (update != null && b.started && Runs(b))
                {
                    Call(b, update);
                }
            }
            AdvanceCoroutines();
            GuiDrawn = new List<string>();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo onGui = Method(b, "OnGUI");
                if (onGui != null && Runs(b))
                {
                    Call(b, onGui);
                }
            }

            foreach (Object o in toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            Cleanup();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadNow(name);
            }
            Input.down.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject o in objects)
            {
                MarkDestroyed(o);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            awakeQueue.Clear();
            Scenes.Clear();
            sceneToLoad = null;
            building = false;
            frameCount = 0;
            PlayerPrefs.DeleteAll();
            Input.next.Clear();
            Input.down.Clear();
            guiText = null;
            guiClick = null;
            GuiDrawn = new List<string>();
            Time.now = 0;
            Time.unscaledNow = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1f;
            Screen.SetResolution(1920, 1080, true);
            Screen.sleepTimeout = -2;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            QuitRequested = false;
            ActiveScene = "";
        }

        internal static void RequestLoad(string name)
        {
            sceneToLoad = name;
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed)
            {
                toDestroy.Add(obj);
            }
        }

        // Runs Awake of a new component now, or after the scene builder that is running returns.
        internal static void Awaken(Component c)
        {
            if (building)
            {
                awakeQueue.Add(c);
            }
            else if (c is MonoBehaviour && !c.destroyed && !c.gameObject.IsAsset)
            {
                // Awake runs here even when the GameObject is inactive, unlike Unity, which delays
                // Awake until the object is first activated.
                Call((MonoBehaviour)c, Method((MonoBehaviour)c, "Awake"));
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, all, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        private static MethodInfo Method(MonoBehaviour b, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((b.GetType(), name), out m))
            {
                m = FindMethod(b.GetType(), name);
                methods[(b.GetType(), name)] = m;
            }
            return m;
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // As in Unity, an exception in a script's method is reported and the loop goes on.
        private static object Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(b.GetType().Name + "." + m.Name, e.InnerException);
                return null;
            }
        }

        private static void Report(string where, Exception e)
        {
            string[] stack = (e.StackTrace ?? "").Split('\n');
            // Unity logs such an exception through its console with the full stack, while this
            // stub writes only its type, message and the first stack line to standard error.
            Console.Error.WriteLine(where + ": " + e.GetType().Name + ": " + e.Message + " " + stack[0].Trim());
        }

        // All pending Starts in creation order, again and again while Starts make new ones runnable.
        private static void RunStarts()
        {
            bool ran = true;
            while (ran)
            {
                ran = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.started && Runs(b))
                    {
                        b.started = true;
                        ran = true;
                        IEnumerator routine = Call(b, Method(b, "Start")) as IEnumerator;
                        if (routine != null)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Step(c);
            if (!c.done)
            {
                coroutines.Add(c);
            }
            return c;
        }

        // Runs the routine to its next yield and notes what it waits for.
        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(c.owner.GetType().Name + " coroutine", e);
                return;
            }
            object yielded = c.routine.Current;
            c.frame = frameCount;
            c.resumeAt = Time.now;
            c.waitFor = null;
            if (yielded is WaitForSeconds)
            {
                c.resumeAt = Time.now + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is IEnumerator)
            {
                c.waitFor = StartCoroutine(c.owner, (IEnumerator)yielded);
            }
            else if (yielded is Coroutine)
            {
                c.waitFor = (Coroutine)yielded;
            }
            // null, a WWW (done at once) and anything else wait one frame.
        }

        private static void AdvanceCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                // Only destruction ends a coroutine here; deactivating the owner's GameObject
                // leaves it running, unlike Unity, which stops a behaviour's coroutines when its
                // GameObject is deactivated.
                if (c.owner.destroyed)
                {
                    c.done = true;
                }
                else if (frameCount > c.frame && Time.now >= c.resumeAt - 1e-5 && (c.waitFor == null || c.waitFor.done))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A Transform given to Destroy is silently skipped here, while Unity refuses it and
            // logs an error.
            if (obj is GameObject)
            {
                var go = (GameObject)obj;
                go.transform.SetParent(null);
                MarkDestroyed(go);
            }
            else if (obj is Component && !(obj is Transform))
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void Cleanup()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Destroys the roots not kept by DontDestroyOnLoad, then runs the scene's builder; the
        // Awakes of what it makes run, in creation order, when it returns.
        private static void LoadNow(string name)
        {
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                // An unregistered scene is only logged as a plain message and the current scene
                // stays, whereas Unity logs an error for a scene missing from the build settings.
                Debug.Log("Scene '" + name + "' is not in this build");
                return;
            }
            foreach (GameObject root in Roots)
            {
                if (!root.keepOnLoad)
                {
                    DestroyNow(root);
                }
            }
            Cleanup();
            ActiveScene = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            List<Component> built = new List<Component>(awakeQueue);
            awakeQueue.Clear();
            foreach (Component c in built)
            {
                Awaken(c);
            }
        }
    }

    // A running coroutine, as StartCoroutine returns it; yielding it waits until it ends.
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int frame;
        internal double resumeAt;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Loads at the end of the frame; see Engine.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }
    }
}
