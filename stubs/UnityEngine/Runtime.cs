// Stand-in for the Unity player loop: lifecycle messages by reflection, frames, coroutines,
// Instantiate/Destroy and scene loads. Host is the small class through which a test or the start
// plays the player's part (frames, input, screen, assets); its members are not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static bool quit, achievementsShown;
        public static string openedUrl;
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        // Runs one frame: pending Starts, Update, coroutines, particles, end of frame, destroys.
        public static void Frame(float seconds = 1 / 60f) => Runtime.Frame(seconds);
        public static void Frames(int count, float seconds = 1 / 60f)
        {
            for (int i = 0; i < count; i++) Runtime.Frame(seconds);
        }

        // Input of the next frame.
        public static void KeyDown(KeyCode key) => Input.next.keysDown.Add(key);
        public static void KeyUp(KeyCode key) => Input.next.keysUp.Add(key);
        public static void MouseDown(int button, Vector3 position) { Input.next.mouseDown.Add(button); Input.mousePosition = position; }
        public static void MouseUp(int button, Vector3 position) { Input.next.mouseUp.Add(button); Input.mousePosition = position; }
        public static void Touches(params Touch[] touches) => Input.next.touches = touches;

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetSystemLanguage(SystemLanguage language) => Application.language = language;
        public static void SetDataPath(string path) { Application.dataPath = path; PlayerPrefs.Unload(); }

        // A registered GameObject leaves the scene, as a prefab asset is not in it.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Runtime.ChangeHierarchy(go.transform, () => go.isAsset = true);
            Resources.assets[path] = asset;
        }

        // Forgets every object, asset, coroutine, input, record, screen size and language: a fresh player.
        public static void Reset()
        {
            Runtime.Reset();
            Resources.assets.Clear();
            Input.next = new Input.State();
            Input.current = new Input.State();
            Time.Reset();
            SetScreen(1280, 720);
            Application.language = SystemLanguage.English;
            Social.signedIn = false;
            quit = achievementsShown = false;
            openedUrl = null;
            scores.Clear();
            achievements.Clear();
        }
    }

    static class Runtime
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string pendingScene;
        static int frameCount;
        static bool endPhase;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); routines.Clear(); destroyQueue.Clear(); loads.Clear();
            pendingScene = null;
            SceneManager.active = "";
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static GameObject[] Live() => objects.Where(o => !o.destroyed).ToArray();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            return methods[(type, name, args)] = found;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            // An exception from a message is rethrown here and escapes Frame, so the rest of that
            // frame never runs; Unity logs an exception thrown by a script message and goes on
            // with the loop.
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (hasValue && FindMethod(mb.GetType(), name, 1) != null) Call(mb, name, value);
                else Call(mb, name);
            }
        }

        // Awake on the first activation, then OnEnable.
        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void Created(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Enable(mb);
        }

        static List<Transform> Subtree(Transform root)
        {
            var list = new List<Transform> { root };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].children);
            return list;
        }

        // Runs a change and sends OnEnable/OnDisable where activeInHierarchy changed with it.
        internal static void ChangeHierarchy(Transform root, Action change)
        {
            List<Transform> tree = Subtree(root);
            bool[] before = tree.Select(t => t.gameObject.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i].gameObject;
                if (go.activeInHierarchy == before[i]) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (go.activeInHierarchy != !before[i]) break;
                    if (before[i])
                    {
                        StopCoroutines(mb, null);
                        if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                    }
                    else Enable(mb);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, methodName = name };
            if (routine == null || !owner.gameObject.activeInHierarchy)
            {
                // An inactive object gets only a warning and a Coroutine already marked done in
                // this stub; Unity reports this case as an error.
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in routines.ToArray())
                if (co.owner == (object)owner && (name == null || co.methodName == name)) { co.done = true; routines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; routines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.frame = frameCount;
                co.endFrame = endPhase || !inFrame ? frameCount + 1 : frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= co.resumeAt && frameCount > co.frame;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return frameCount > co.frame;
            }
        }

        static bool inFrame;

        internal static void Frame(float seconds)
        {
            inFrame = true;
            frameCount++;
            LoadPendingScene();
            Time.Advance(seconds);
            Input.current = Input.next;
            Input.next = new Input.State();

            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = any = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
            // Update is the only per-frame message sent; Unity also sends FixedUpdate and
            // LateUpdate, which this stub never calls.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");

            foreach (AsyncOperation op in loads.ToArray()) op.Advance();
            foreach (Coroutine co in routines.ToArray())
                if (!co.done && Ready(co)) Step(co);

            foreach (GameObject go in Live())
                if (go.activeInHierarchy)
                    foreach (EllipsoidParticleEmitter em in go.components.OfType<EllipsoidParticleEmitter>().ToArray())
                        em.Tick(Time.deltaTime);

            endPhase = true;
            foreach (Coroutine co in routines.ToArray())
                if (!co.done && co.waitFor is WaitForEndOfFrame && co.endFrame <= frameCount) Step(co);
            endPhase = false;

            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            LoadPendingScene();
            inFrame = false;
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in Live())
                if (go.transform.parent == null && !go.kept && !go.isAsset) DestroyNow(go);
            SceneManager.active = name;
            foreach (AsyncOperation op in loads.ToArray())
                if (op.scene == name) { op.Finish(); loads.Remove(op); }
            SceneManager.RaiseLoaded(name);
        }

        internal static void QueueDestroy(Object o) => destroyQueue.Add(o);

        static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            // Destroying a Transform falls through to here and destroys its whole GameObject in
            // this stub; Unity refuses to destroy a Transform component, logs an error and
            // destroys nothing.
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go == null) { o.destroyed = true; return; }
            List<Transform> tree = Subtree(go.transform);
            ChangeHierarchy(go.transform, () => go.destroyed = true);
            foreach (Transform t in tree)
            {
                foreach (Component comp in t.gameObject.components)
                {
                    if (comp is MonoBehaviour mb && mb.awoken) { Call(mb, "OnDestroy"); behaviours.Remove(mb); }
                    comp.destroyed = true;
                }
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.Detach();
        }

        internal static void Keep(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go.transform.parent == null) go.kept = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        // A new tree with fresh components; serialized fields copied, references inside the tree
        // pointed at their copies, lists and arrays copied into new ones.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity copies other Objects such as ScriptableObjects; this stub hands back the
            // original instance itself.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clones = new List<GameObject>();
            GameObject root = Build(source, map, clones);
            foreach (var pair in map.ToArray()) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            ChangeHierarchy(root.transform, () => clones.ForEach(g => g.isAsset = false));
            return map[original];
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map, List<GameObject> clones)
        {
            var go = new GameObject(source.name) { isAsset = true };
            clones.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (Transform child in source.transform.children)
                Build(child.gameObject, map, clones).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference value, such as an instance of a [Serializable] class, is shared
            // between original and copy here; Unity serializes such fields into new instances on
            // Instantiate.
            return value;
        }
    }
}
