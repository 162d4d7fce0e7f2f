// Stand-in for the Unity engine, the host these scripts run in (not rebuilt): objects, components,
// scenes and the frame loop, with only the members the project's scripts call. It also stands in for
// the renderer and the speaker: it prints each text shown, object shown or hidden, sound played, URL opened
// and scene loaded.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the scenes it can load, taps on the screen, and one call a frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static int SceneToLoad = -1;
        internal static bool Building;
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly FrameContext context = new FrameContext();
        private static double now;
        private static int frame;
        private static bool tapped;

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public double WakeAt;
            public int Frame;
        }

        /// <summary>
        /// Callbacks posted from other threads run on the frame loop's thread at the start of a frame.
        /// </summary>
        private class FrameContext : SynchronizationContext
        {
            public readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                Posted.Enqueue(() => callback(state));
            }
        }

        /// <summary>
        /// Registers the builder that makes scene index, as the engine would load it from a scene file.
        /// </summary>
        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        /// <summary>
        /// Taps the screen at x, y, in pixels from the bottom left, in the next frame.
        /// </summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            tapped = true;
        }

        /// <summary>
        /// Runs one frame of deltaTime seconds: posted callbacks, Start of new scripts, Update, the
        /// coroutines whose wait is over, then the scene load asked for in it.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Input.down = tapped;
            tapped = false;
            while (context.Posted.TryDequeue(out Action callback))
            {
                Guard(callback);
            }
            List<MonoBehaviour> fresh;
            while ((fresh = Scripts(false)).Count > 0)
            {
                foreach (MonoBehaviour script in fresh)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Scripts(true))
            {
                if (script && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                // Here a routine ends only when its owner is destroyed, so coroutines go on
                // running on inactive objects, unlike Unity, which stops a script's coroutines
                // when its GameObject is deactivated.
                if (!routine.Owner)
                {
                    routines.Remove(routine);
                }
                else if (now >= routine.WakeAt && routine.Frame < frame)
                {
                    Resume(routine);
                }
            }
            Input.down = false;
            if (SceneToLoad >= 0)
            {
                int index = SceneToLoad;
                SceneToLoad = -1;
                foreach (GameObject o in Objects.ToArray())
                {
                    if (!o.kept && o.transform.parent == null)
                    {
                        Object.Destroy(o);
                    }
                }
                Say("[scene] " + index + " loaded");
                Building = true;
                scenes[index]();
                Building = false;
            }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator steps)
        {
            Resume(new Routine { Owner = owner, Steps = steps });
        }

        internal static void Awake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
        }

        internal static void Say(string line)
        {
            Console.WriteLine(line);
        }

        internal static void Show(Component shown, ref string text, string value)
        {
            if (text != value)
            {
                Say("[text] " + PathOf(shown.gameObject) + ": " + value);
            }
            text = value;
        }

        internal static string PathOf(GameObject o)
        {
            Transform parent = o.transform.parent;
            return parent == null ? o.name : PathOf(parent.gameObject) + "/" + o.name;
        }

        private static List<MonoBehaviour> Scripts(bool started)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject o in Objects.ToArray())
            {
                if (o.activeInHierarchy)
                {
                    foreach (Component c in o.components)
                    {
                        if (c is MonoBehaviour script && script.enabled && script.started == started)
                        {
                            found.Add(script);
                        }
                    }
                }
            }
            return found;
        }

        private static void Resume(Routine routine)
        {
            bool more = false;
            Guard(() => more = routine.Steps.MoveNext());
            routines.Remove(routine);
            if (more)
            {
                // Any yielded value other than WaitForSeconds, a nested IEnumerator included,
                // waits just one frame here, unlike Unity, which waits for a nested coroutine to
                // finish.
                WaitForSeconds wait = routine.Steps.Current as WaitForSeconds;
                routine.WakeAt = now + (wait == null ? 0 : wait.seconds);
                routine.Frame = frame;
                routines.Add(routine);
            }
        }

        internal static void Call(MonoBehaviour script, string message)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Guard(() => method.Invoke(script, null));
            }
        }

        /// <summary>
        /// As in the engine, an exception in a script is reported and the frame goes on.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = (e as TargetInvocationException)?.InnerException ?? e;
                Say("[error] " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            // Only the object itself is copied: its children are left out and the copy starts
            // active, unlike Unity, which clones the whole hierarchy and keeps the original's
            // active state.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour script)
                {
                    script.awoken = false;
                    script.started = false;
                }
                copy.Attach(clone);
            }
            return copy;
        }

        /// <summary>
        /// The object is destroyed at once, with OnDestroy run during this call, unlike Unity,
        /// which delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(GameObject o)
        {
            foreach (Transform child in o.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            o.transform.parent?.children.Remove(o.transform);
            Engine.Objects.Remove(o);
            o.destroyed = true;
            foreach (Component c in o.components)
            {
                if (c is MonoBehaviour script && script.awoken)
                {
                    Engine.Call(script, "OnDestroy");
                }
                c.destroyed = true;
            }
        }

        /// <summary>
        /// Keeps a root object and its children when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject o)
        {
            o.kept = true;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Finds an active object by name, or by a path of names such as "Player1Box/name".
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject o in Engine.Objects)
            {
                if (o.activeInHierarchy && o.Matches(names, names.Length - 1))
                {
                    return o;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity, which sends them as a script's
        /// object becomes active or inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value && !Engine.Building)
            {
                Engine.Say((value ? "[shown] " : "[hidden] ") + Engine.PathOf(this));
            }
            activeSelf = value;
            if (activeInHierarchy)
            {
                WakeUp();
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour script)
            {
                Engine.Awake(script);
            }
        }

        private void WakeUp()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour script)
                {
                    Engine.Awake(script);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.WakeUp();
                }
            }
        }

        private bool Matches(string[] names, int last)
        {
            Transform parent = transform.parent;
            return name == names[last] && (last == 0 || (parent != null && parent.gameObject.Matches(names, last - 1)));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// position is a plain field with no link to the parent, so moving a parent leaves its
        /// children in place, unlike Unity, where a child follows its parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A null parent throws here, unlike Unity, where SetParent(null) moves the object to the
        /// root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the coroutine at once up to its first yield, then after Update once its wait is over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Start(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
