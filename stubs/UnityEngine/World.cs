// Stand-in for the Unity engine's player loop: object registry, Awake/Start/Update,
// coroutines on simulated frame time, Destroy at the end of the frame, scene loading and
// prefab instantiation. Plain code, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class World
    {
        /// <summary>Fixed frame step: 20 ms of simulated time, never a real sleep.</summary>
        internal const double FrameSeconds = 0.02;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabSetups = new Dictionary<string, Action<GameObject>>();
        internal static readonly List<Exception> errors = new List<Exception>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static double time;
        internal static string activeScene = string.Empty;
        static string pendingScene;
        internal static event Action<float> frame;

        internal static void Reset()
        {
            foreach (GameObject g in roots.ToList()) MarkDestroyed(g);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            errors.Clear();
            time = 0;
            pendingScene = null;
            activeScene = string.Empty;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        // ---- components and lifecycle

        internal static Component AddComponent(GameObject go, Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
                // Unity's AddComponent leaves such fields null, but here they are filled even when
                // the game's own code adds the component.
                FillFields(mb);
                if (awake && go.activeInHierarchy) AwakeTree(go);
            }
            return c;
        }

        /// <summary>
        /// What a prefab or scene would have filled: each public Component or GameObject field
        /// still null gets a new child object named after the field, carrying that component.
        /// </summary>
        static void FillFields(MonoBehaviour mb)
        {
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                bool isObject = f.FieldType == typeof(GameObject);
                if (!isObject && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                if (f.GetValue(mb) != null || f.FieldType.IsAbstract) continue;
                GameObject child = new GameObject(f.Name, false) { fromPrefab = mb.go.fromPrefab };
                child.transform.parentTransform = mb.transform;
                mb.transform.children.Add(child.transform);
                object value;
                if (isObject) value = child;
                else if (typeof(Transform).IsAssignableFrom(f.FieldType)) value = child.transform;
                else value = AddComponent(child, f.FieldType, false);
                f.SetValue(mb, value);
            }
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject g in GameObject.Descendants(root, false).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
        }

        static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            Dictionary<string, MethodInfo> table;
            if (!messages.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo>();
                // Only these three messages are ever sent here, while Unity also sends OnEnable,
                // OnDisable, OnDestroy, LateUpdate and others.
                foreach (string m in new[] { "Awake", "Start", "Update" })
                    for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    {
                        MethodInfo mi = t.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (mi != null) { table[m] = mi; break; }
                    }
                messages[type] = table;
            }
            MethodInfo method;
            if (!table.TryGetValue(message, out method)) return;
            try
            {
                object result = method.Invoke(mb, null);
                // A returned IEnumerator is run as a coroutine for any of the three messages,
                // while in Unity, of these three, only Start can be a coroutine.
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Report(e); }
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.go.destroyed && mb.enabled && mb.go.activeInHierarchy;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        static bool Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) return false;
            }
            catch (Exception e) { Report(e); return false; }
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, including a nested IEnumerator or a Coroutine,
            // resumes on the next frame here, while Unity waits for the nested routine to finish
            // first.
            co.resumeAt = wait != null ? time + wait.seconds - 1e-9 : time + FrameSeconds / 2;
            return true;
        }

        // ---- frames

        internal static bool Settled
        {
            get { return pendingScene == null && destroyQueue.Count == 0 && !behaviours.Any(b => !b.started && Live(b)); }
        }

        internal static void RunFrame()
        {
            time += FrameSeconds;
            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour mb in behaviours.ToList())
                    if (!mb.started && mb.awoken && Live(mb))
                    {
                        mb.started = true;
                        startedAny = true;
                        Send(mb, "Start");
                    }
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && Live(mb)) Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.go.destroyed || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (time >= co.resumeAt && !Step(co)) coroutines.Remove(co);
            }
            if (frame != null) Guard(() => frame((float)FrameSeconds));
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                GameObject g = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (g.destroyed) continue;
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                else roots.Remove(g);
                MarkDestroyed(g);
            }
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                foreach (GameObject g in roots.Where(r => !r.kept).ToList())
                {
                    roots.Remove(g);
                    MarkDestroyed(g);
                }
                activeScene = sceneName;
                Action build;
                if (!scenes.TryGetValue(sceneName, out build))
                    Report(new InvalidOperationException("Scene '" + sceneName + "' is not in the scene table"));
                else Guard(build);
            }
        }

        internal static void QueueDestroy(GameObject g)
        {
            if (!g.destroyed && !destroyQueue.Contains(g)) destroyQueue.Add(g);
        }

        static void MarkDestroyed(GameObject root)
        {
            foreach (GameObject g in GameObject.Descendants(root, true).ToList())
            {
                g.destroyed = true;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) behaviours.Remove(mb);
            }
            coroutines.RemoveAll(co => co.owner.go.destroyed);
        }

        internal static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        // ---- prefabs

        internal static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(path, out prefab))
            {
                prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
                prefab.prefabName = prefab.name;
                prefabs[path] = prefab;
            }
            return prefab;
        }

        /// <summary>
        /// A blank prefab "X" becomes "X(Clone)" carrying the component XPC when the game has a
        /// class of that name, then the setup that the start registered for X.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject template = original as GameObject ?? (original as Transform)?.gameObject;
            if (template == null || template.prefabName == null)
                throw new NotSupportedException("The stand-in instantiates prefabs from Resources.Load only");
            GameObject clone = new GameObject(template.prefabName + "(Clone)", parent == null) { fromPrefab = true };
            if (parent != null)
            {
                clone.transform.parentTransform = parent;
                parent.children.Add(clone.transform);
            }
            if (position.HasValue) clone.transform.position = position.Value;
            Type controller = ControllerType(template.prefabName + "PC");
            if (controller != null) AddComponent(clone, controller, false);
            Action<GameObject> setup;
            if (prefabSetups.TryGetValue(template.prefabName, out setup)) setup(clone);
            if (clone.activeInHierarchy) AwakeTree(clone);
            return original is GameObject ? (T)(object)clone : (T)(object)clone.transform;
        }

        static readonly Dictionary<string, Type> controllerTypes = new Dictionary<string, Type>();

        static Type ControllerType(string typeName)
        {
            Type found;
            if (controllerTypes.TryGetValue(typeName, out found)) return found;
            found = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName, false))
                .FirstOrDefault(t => t != null && typeof(MonoBehaviour).IsAssignableFrom(t));
            controllerTypes[typeName] = found;
            return found;
        }
    }
}
