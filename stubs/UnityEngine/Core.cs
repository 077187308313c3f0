// Stand-in for the core of the Unity engine: objects, game objects, components and their lifecycle, coroutines,
// scenes, prefabs and resources, time, application, player prefs and the log. Plain, but the scripts really run on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objectName; }
            set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = a, aliveB = b;
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the short type name is used: a cube gives "Cube (GameObject)" here, where Unity
            // prints "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Cloner.Clone(original, null, false);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
                Engine.Refresh(t.gameObject);
            }
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // Given a child, this keeps its whole root here; Unity keeps only root objects
                // and, for a child, only warns.
                go.transform.root.gameObject.dontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    found.AddRange(go.components.OfType<T>().Where(c => c));
                }
            }
            return found.ToArray();
        }

        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroy;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            isAsset = Engine.assetDepth > 0;
            if (!isAsset)
            {
                Engine.objects.Add(this);
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Any string is taken as a tag here. Unity throws when the tag set is not defined in the
        /// project, and its CompareTag logs an error for such a tag.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal void SetActiveQuietly(bool value)
        {
            active = value;
        }

        public Component AddComponent(Type componentType)
        {
            Component component = Attach(componentType);
            if (component is MonoBehaviour behaviour)
            {
                Engine.UpdateState(behaviour);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component Attach(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && !isAsset)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
            {
                return;
            }
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name, public or private, on every script of the object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Engine.Send(behaviour, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public bool CompareTag(string tag) => go.CompareTag(tag);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (this is MonoBehaviour behaviour)
                    {
                        Engine.UpdateState(behaviour);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool isOn;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Finish();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this).ToArray())
            {
                coroutine.Finish();
            }
        }

        public void Invoke(string methodName, float time)
        {
            // When the time comes, a name with no matching method is dropped here with no message;
            // Unity logs an error that the method couldn't be called.
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Every transform is a RectTransform here, so UI and 3D objects share one kind.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are kept. When worldPositionStays is true, Unity also
            // keeps the world scale, changing localScale under a scaled parent.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.Refresh(gameObject);
        }

        public Vector3 position
        {
            // Parent scale plays no part in either direction here. Unity scales localPosition by
            // the parent's scale, so a child at local (1,0,0) under a parent scaled 2 sits at
            // world x 2 in Unity but at x 1 here.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }

        internal void SetParentQuietly(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// The pivot is always the centre and there are no anchors: sizeDelta 100×100 gives
        /// (-50,-50,100,100). Unity gives that only for a pivot of (0.5,0.5), and only there is
        /// sizeDelta the whole size, when the anchors meet.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Only 0 or 1 here, since a load finishes in one step; Unity reports values up to 0.9
        /// while a scene loads.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    /// <summary>A running coroutine: a stack of enumerators, so a yielded enumerator runs nested.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private float resumeAt;
        private int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (done || Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeAt;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Finish();
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other && other.done)
                {
                    continue;
                }
                waitingFor = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                return;
            }
        }

        internal void Finish()
        {
            if (done)
            {
                return;
            }
            done = true;
            Engine.coroutines.Remove(this);
            foreach (Coroutine waiter in Engine.coroutines.Where(c => c.waitingFor == this).ToArray())
            {
                waiter.Step();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The addresses OpenURL was asked to open, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();

        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>Player prefs, kept in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Each set writes the file at once here. Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString());

        /// <summary>
        /// Values are kept as untyped text, so GetInt reads a key set with SetString("5") as 5.
        /// Unity keeps each key's type and gives the default value in that case.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Forget()
        {
            values = null;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Resources
    {
        /// <summary>Gives what the start registered under the path; art that is missing is a blank placeholder.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.resources.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                Debug.LogWarning("Resources.Load: nothing at " + path);
                return null;
            }
            // Unity gives null for any path with nothing there. Here any type other than a game
            // object or component, such as a texture or audio clip, gets a new empty instance
            // named after the path. It is cached, so the next load of that path returns the same
            // object.
            Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
            placeholder.name = path;
            Engine.resources[path] = placeholder;
            return placeholder;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }

    /// <summary>
    /// The player loop that the start and the tests drive: scenes and prefabs registered in code, one call a frame.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
            internal float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int assetDepth;
        private static int deferDepth;
        private static bool inFrame;
        private static string pendingScene;
        private static AsyncOperation pendingOperation;
        internal static Scene activeScene;

        /// <summary>The exceptions the scripts threw; each was logged and the frame went on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Empties the world: a fresh start with its own persistent data folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            foreach (Object asset in resources.Values)
            {
                asset.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            resources.Clear();
            scenes.Clear();
            nextFrame.Clear();
            Errors.Clear();
            assetDepth = deferDepth = 0;
            inFrame = false;
            pendingScene = null;
            activeScene = default(Scene);
            SceneManager.Clear();
            AI.NavMesh.data.Clear();
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Application.persistentDataPath = persistentDataPath;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.openedUrls.Clear();
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Forget();
            DG.Tweening.DOTween.KillAll();
            ConsoliAds.Reset();
            SWS.WaypointManager.Paths.Clear();
            GameAnalyticsSDK.GameAnalytics.events.Clear();
            Firebase.Analytics.FirebaseAnalytics.events.Clear();
            IAPPlugin.requests.Clear();
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        /// <summary>Builds a prefab: an asset whose scripts wake only in the copies Instantiate makes.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                assetDepth--;
            }
        }

        /// <summary>The first live object of that name, active or not.</summary>
        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(go => !go.destroyed && go.name == name);
        }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0f; t < seconds; t += dt)
            {
                Frame(dt);
            }
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float dt = 1f / 60f)
        {
            for (float t = 0f; t < maxSeconds && !condition(); t += dt)
            {
                Frame(dt);
            }
            return condition();
        }

        /// <summary>One frame of dt seconds: start, updates, coroutines, invokes, tweens, late updates, camera images, GUI, destroys, scene load.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // There is no cap here: a frame of 1 second gives deltaTime 1. Unity limits deltaTime
            // to Time.maximumDeltaTime, a third of a second by default.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Action[] actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in actions)
            {
                Call(action);
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.isOn && !behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null, false);
                }
            }
            // FixedUpdate runs once per frame whatever dt is. Unity runs it at its fixed time
            // step, so one of its frames may have no fixed update or several.
            Pass("FixedUpdate");
            Pass("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.at <= Time.time && invokes.Contains(invocation))
                {
                    if (invocation.repeat < 0f)
                    {
                        invokes.Remove(invocation);
                    }
                    else
                    {
                        invocation.at += Math.Max(invocation.repeat, 0.0001f);
                    }
                    if (invocation.owner)
                    {
                        Send(invocation.owner, invocation.method, null, false);
                    }
                }
            }
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            Pass("LateUpdate");
            // Nothing is drawn, but each camera's image passes through the OnRenderImage of the scripts on its object.
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.isOn && behaviour.started && !behaviour.destroyed && behaviour.GetComponent<Camera>())
                {
                    MethodInfo render = behaviour.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Call(() => render?.Invoke(behaviour, new object[] { new RenderTexture(), new RenderTexture() }));
                }
            }
            Pass("OnGUI");
            inFrame = false;
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in queued)
                {
                    DestroyNow(obj);
                }
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
        }

        /// <summary>Sends OnApplicationQuit to every script, as when the player quits.</summary>
        public static void Quit()
        {
            Pass("OnApplicationQuit");
        }

        private static void Pass(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.isOn && behaviour.started && !behaviour.destroyed)
                {
                    Send(behaviour, message, null, false);
                }
            }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
            {
                e = t.InnerException;
            }
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>Calls a message method found by name, the most derived first, as Unity does.</summary>
        internal static bool Send(MonoBehaviour behaviour, string name, object value, bool withValue)
        {
            Type type = behaviour.GetType();
            int count = withValue && value != null ? 1 : 0;
            if (!methods.TryGetValue((type, name, count), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == count || (withValue && m.GetParameters().Length == 1 - count)));
                }
                methods[(type, name, count)] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
                object result = method.Invoke(behaviour, args);
                // Any message method that returns an IEnumerator is started here as a coroutine.
                // Unity allows that for Start and some event messages but reports an error for an
                // Awake or Update written as a coroutine.
                if (result is IEnumerator routine && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        /// <summary>Brings the scripts of an object and its children in line with their active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (deferDepth > 0 || go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                UpdateState(behaviour);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void UpdateState(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.gameObject;
            if (deferDepth > 0 || go.isAsset || behaviour.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null, false);
            }
            bool on = go.activeInHierarchy && behaviour.enabled && !behaviour.destroyed;
            if (on && !behaviour.isOn)
            {
                behaviour.isOn = true;
                Send(behaviour, "OnEnable", null, false);
            }
            else if (!on && behaviour.isOn)
            {
                behaviour.isOn = false;
                Send(behaviour, "OnDisable", null, false);
            }
            if (!go.activeInHierarchy)
            {
                behaviour.StopAllCoroutines();
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in go.components.ToArray())
                {
                    DestroyNow(component);
                }
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.isOn)
                    {
                        behaviour.isOn = false;
                        Send(behaviour, "OnDisable", null, false);
                    }
                    behaviour.StopAllCoroutines();
                    invokes.RemoveAll(i => i.owner == behaviour);
                    behaviours.Remove(behaviour);
                    if (behaviour.awoken)
                    {
                        Send(behaviour, "OnDestroy", null, false);
                    }
                }
                component.go.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static AsyncOperation LoadScene(string name)
        {
            pendingOperation = new AsyncOperation();
            AsyncOperation operation = pendingOperation;
            // Outside Frame the scene is built before LoadScene returns, so the operation comes
            // back already done. Unity never completes a load within the call: LoadScene finishes
            // in the next frame and LoadSceneAsync over later frames.
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                LoadNow(name);
            }
            return operation;
        }

        /// <summary>Replaces the scene: what DontDestroyOnLoad kept stays, the new scene's objects wake.</summary>
        private static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Report(new ArgumentException("Scene '" + name + "' is not registered"));
                return;
            }
            Scene previous = activeScene;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToArray())
            {
                DestroyNow(go);
            }
            activeScene = new Scene(name);
            deferDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report(e);
            }
            deferDepth--;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
            {
                Refresh(go);
            }
            pendingOperation.isDone = true;
            Debug.Log("Scene loaded: " + name);
            SceneManager.Loaded(previous, activeScene);
        }
    }

    /// <summary>Copies objects as Instantiate does: a hierarchy with its scripts, references inside it pointing at the copies.</summary>
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool wake = true)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (wake)
            {
                Engine.Refresh(copy);
            }
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            int depth = Engine.assetDepth;
            Engine.assetDepth = 0;
            GameObject copy = new GameObject(source.name);
            Engine.assetDepth = depth;
            copy.SetActiveQuietly(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Attach(component.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent?.children.Remove(childCopy.transform);
                childCopy.transform.SetParentQuietly(copy.transform);
            }
            return copy;
        }

        /// <summary>Unity copies a script's public and [SerializeField] fields; the engine's own types are copied whole.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || !(engineType || field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    object value = CopyValue(field.GetValue(source), map, engineType);
                    if (value != Skip)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
            if (source is Behaviour behaviour)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool engineType)
        {
            // Null stays null in the copy. Unity's serializer gives a null field of a
            // [Serializable] class type a new default instance, and a null array an empty one.
            if (value == null || value is string)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object copy) ? copy : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            // Delegates are copied with their targets moved onto the copies. Unity does not
            // serialize delegate fields, so its Instantiate copy keeps whatever value its own
            // initializer gave.
            if (value is Delegate handler)
            {
                return Delegate.Combine(handler.GetInvocationList()
                    .Select(d => d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d)
                    .ToArray());
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, engineType), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, engineType));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return engineType ? value : Skip;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        internal static void Loaded(Scene previous, Scene loaded)
        {
            foreach (UnityAction<Scene, Scene> handler in activeSceneChanged?.GetInvocationList() ?? new Delegate[0])
            {
                Engine.Call(() => handler(previous, loaded));
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                // Every load is reported as Single, since scenes here only replace one another;
                // Unity passes Additive for a scene loaded alongside the others.
                Engine.Call(() => handler(loaded, LoadSceneMode.Single));
            }
        }

        internal static void Clear()
        {
            sceneLoaded = null;
            activeSceneChanged = null;
        }
    }
}
