// Stand-in for the Unity engine (not Unity's code): the frame loop that Unity runs, and the
// host's side of it: registering scene builders, marking prefabs, pressing keys, stepping a
// frame and making blank placeholder art and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame moves time by this fixed step times Time.timeScale, whereas Unity's frame
        /// time follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// Where printed lines go: scene loads, clips played, logs and Application.Quit.
        /// </summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static string sceneName = "";
        internal static string nextScene;
        internal static double now;
        static int frame, building;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string invoke;
            public int frame;
            public double due;
            public bool stopped;
        }

        public static void AddScene(string name, Action builder)
        {
            builders[name] = builder;
        }

        /// <summary>
        /// Keeps an object the example built out of the scene, as a prefab asset: it gets no
        /// messages, is not found or simulated, and survives scene loads.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (var child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        public static Sprite MakeSprite(string name, float width, float height)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
        }

        public static AudioClip MakeAudioClip(string name)
        {
            return new AudioClip { name = name };
        }

        public static AnimationClip MakeAnimationClip(string name, float length)
        {
            return new AnimationClip { name = name, length = length };
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.Set(key, down);
        }

        /// <summary>
        /// As opening the scene in the editor and pressing play: every object goes, time starts
        /// again, and the scene is built at once. Assets keep their state.
        /// </summary>
        public static void Play(string scene)
        {
            foreach (var go in objects.ToList())
            {
                DestroyNow(go);
            }
            routines.Clear();
            doomed.Clear();
            Input.Clear();
            Physics2D.Clear();
            now = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
            Load(scene);
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate, physics, Update, the stand-in's own components,
        /// coroutines and invokes, destruction, and a scene load if one was asked for.
        /// </summary>
        public static void Step()
        {
            frame++;
            Input.NextFrame();
            Time.deltaTime = FrameTime * Time.timeScale;
            now += Time.deltaTime;
            StartDue();
            if (Time.deltaTime > 0)
            {
                // FixedUpdate and the physics step run once per frame with that frame's deltaTime.
                // Unity instead runs them zero or more times per frame, at its own fixed timestep
                // (Time.fixedDeltaTime, 0.02 by default).
                Each("FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
            }
            // No LateUpdate message follows Update here, unlike Unity, which calls LateUpdate on
            // every enabled script of an active object each frame.
            Each("Update");
            foreach (var component in Live().SelectMany(go => go.components).ToList())
            {
                component.Tick(Time.deltaTime);
            }
            Resume();
            DestroyDue();
            if (nextScene != null)
            {
                string scene = nextScene;
                nextScene = null;
                Load(scene);
            }
        }

        internal static void Print(string text)
        {
            Output(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}", Time.time, text));
        }

        static void Load(string scene)
        {
            if (!builders.TryGetValue(scene, out var build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            foreach (var go in objects.Where(go => !go.transform.root.gameObject.kept).ToList())
            {
                DestroyNow(go);
            }
            sceneName = scene;
            Print("scene " + scene);
            int kept = objects.Count;
            building++;
            build();
            building--;
            foreach (var go in objects.Skip(kept).ToList())
            {
                if (go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
            DestroyDue();
        }

        /// <summary>
        /// The active objects of the scene, kept ones included, in creation order.
        /// </summary>
        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => go && go.activeInHierarchy).ToList();
        }

        static IEnumerable<MonoBehaviour> Scripts(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().ToList();
        }

        static void StartDue()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (var go in Live())
                {
                    foreach (var script in Scripts(go).Where(s => s && s.awoken && !s.started && s.enabled && go.activeInHierarchy))
                    {
                        script.started = again = true;
                        Send(script, "Start", null);
                    }
                }
            }
        }

        static void Each(string message)
        {
            foreach (var go in Live())
            {
                foreach (var script in Scripts(go).Where(s => s && s.started && s.enabled && go.activeInHierarchy))
                {
                    Send(script, message, null);
                }
            }
        }

        /// <summary>
        /// Sends a message with its argument to every script on an active object.
        /// </summary>
        internal static void Message(GameObject go, string message, object argument)
        {
            foreach (var script in Scripts(go).Where(s => s && go.activeInHierarchy))
            {
                Send(script, message, argument);
            }
        }

        /// <summary>
        /// Calls a script's method by name, private or public, walking its base classes. An
        /// exception is logged and play goes on, as in Unity.
        /// </summary>
        internal static object Send(Object target, string name, object argument)
        {
            var key = new KeyValuePair<Type, string>(target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException, target, name);
                return null;
            }
        }

        static void Fail(Exception e, Object target, string name)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + target.GetType().Name + "." + name + ")\n" + e.StackTrace);
        }

        internal static void Added(Component component)
        {
            if (building == 0 && !component.gameObject.prefab && component.gameObject.activeInHierarchy)
            {
                Wake(component);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (building > 0 || go.prefab)
            {
                return;
            }
            Wake(go);
            foreach (var child in go.transform.children.Where(c => c.gameObject.active).ToList())
            {
                Activate(child.gameObject);
            }
        }

        static void Wake(GameObject go)
        {
            foreach (var component in go.components.ToList())
            {
                Wake(component);
            }
        }

        static void Wake(Component component)
        {
            if (component is MonoBehaviour script && !script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake", null);
            }
            component.OnActivated();
        }

        /// <summary>
        /// Copies an object and its children. Each component gets the original's public and
        /// [SerializeField] fields, or all its state for the stand-in's own components; references
        /// into the copied hierarchy point at the copies. Awake runs at once.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            building++;
            var copy = Copy(original, copies);
            building--;
            copy.name = original.name + "(Clone)";
            // The clone's local scale is set to the original's world scale.
            copy.transform.localScale = original.transform.lossyScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            if (copy.activeSelf)
            {
                Activate(copy);
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copies[original] = go;
            copies[original.transform] = go.transform;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(component.GetType());
                go.Attach(made);
                copies[component] = made;
            }
            foreach (var child in original.transform.children)
            {
                go.transform.Adopt(Copy(child.gameObject, copies).transform);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Engine).Assembly;
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (var field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (standIn || (field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute))) || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case Object o:
                    return o && copies.TryGetValue(o, out var copy) ? copy : o;
                case Array array:
                    var items = (Array)array.Clone();
                    for (int i = 0; i < items.Length; i++)
                    {
                        items.SetValue(CopyValue(array.GetValue(i), copies), i);
                    }
                    return items;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, copies));
                    }
                    return newList;
                // Unity's serializer doesn't copy Dictionary fields on Instantiate, so there the
                // clone keeps what its field initializer gave. Here it gets a new dictionary
                // holding the same keys and values, and those values aren't remapped to the
                // copies.
                case IDictionary dictionary:
                    var newDictionary = (IDictionary)Activator.CreateInstance(dictionary.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        newDictionary[entry.Key] = entry.Value;
                    }
                    return newDictionary;
                default:
                    return value;
            }
        }

        internal static T Find<T>() where T : Object
        {
            return assets.OfType<T>().FirstOrDefault() ?? Live().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        internal static void Destroy(Object target, float delay)
        {
            doomed.Add(new KeyValuePair<Object, double>(target, now + delay));
        }

        static void DestroyDue()
        {
            foreach (var entry in doomed.Where(e => e.Value <= now + 1e-6).ToList())
            {
                doomed.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy messages are sent as objects or components go. Unity calls
        /// OnDestroy on the scripts of a destroyed object that have awoken.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            target.destroyed = true;
            if (target is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                go.components.ForEach(c => c.destroyed = true);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (body != null && Advance(routine))
            {
                routines.Add(routine);
            }
            return new Coroutine();
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (var routine in routines.Where(r => r.owner == owner && r.body != null))
            {
                routine.stopped = true;
            }
            routines.RemoveAll(r => r.stopped);
        }

        internal static void Later(MonoBehaviour owner, string method, float delay)
        {
            routines.Add(new Routine { owner = owner, invoke = method, frame = frame, due = now + delay });
        }

        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Fail(e, routine.owner, "coroutine");
                return false;
            }
            routine.frame = frame;
            routine.due = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return !routine.stopped;
        }

        /// <summary>
        /// Resumes each coroutine and invoke whose wait is over, no sooner than the next frame;
        /// those of destroyed objects end.
        /// </summary>
        static void Resume()
        {
            foreach (var routine in routines.ToList())
            {
                if (!routine.owner)
                {
                    routine.stopped = true;
                }
                if (routine.stopped || routine.frame >= frame || now < routine.due - 1e-6)
                {
                    continue;
                }
                if (routine.invoke != null)
                {
                    routine.stopped = true;
                    Send(routine.owner, routine.invoke, null);
                }
                else if (!Advance(routine))
                {
                    routine.stopped = true;
                }
            }
            routines.RemoveAll(r => r.stopped);
        }
    }
}
