// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the
// MonoBehaviour lifecycle, kept as a plain object tree that the stand-in player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a prefab object can be cloned here, and anything else throws; Unity copies any
            // object along with its children and components.
            return World.Instantiate(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return World.Instantiate(original, parent, position);
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // A component passed here is ignored, unlike Unity, which removes that component from
            // its object.
            if (go != null) World.QueueDestroy(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool destroyed;
        internal bool kept;
        internal bool fromPrefab;
        internal string prefabName;
        readonly Transform transformValue;


        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, while in Unity only UI objects have one and
            // others get a plain Transform.
            transformValue = new RectTransform();
            transformValue.go = this;
            components.Add(transformValue);
            if (inScene) World.roots.Add(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string can be set as the tag here, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformValue; t != null; t = t.parentTransform)
                    if (!t.go.activeSelfValue || t.go.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            // Newly active behaviours get Awake here, but no OnEnable or OnDisable is sent either
            // way, unlike Unity.
            if (activeInHierarchy) World.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)World.AddComponent(this, typeof(T), true);
        }

        /// <summary>
        /// On an object made from a prefab, a part that is missing is added, because the prefab
        /// would have held it.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            if (fromPrefab && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
                return (T)(object)World.AddComponent(this, typeof(T), true);
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = Descendants(this, false).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
            if (found == null && fromPrefab && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
                return (T)(object)World.AddComponent(this, typeof(T), true);
            return found;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Descendants(this, false).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        /// <summary>A name, or a path such as "View/BagView"; active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in World.roots.ToList())
                foreach (GameObject g in Descendants(root, false))
                {
                    if (g.name != parts[0]) continue;
                    Transform t = g.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                        t = t.children.FirstOrDefault(c => c.go.name == parts[i] && c.go.activeSelfValue);
                    if (t != null) return t.go;
                }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return World.roots.ToList().SelectMany(r => Descendants(r, false)).Where(g => g.tag == tag).ToArray();
        }

        internal static IEnumerable<GameObject> Descendants(GameObject root, bool includeInactive)
        {
            if (root.destroyed || (!includeInactive && !root.activeSelfValue)) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Descendants(child.go, includeInactive))
                    yield return g;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing this sends no OnEnable or OnDisable here, unlike Unity, which sends them when
        /// the object is active.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs to the first yield at once; the rest follows on the frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return World.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        /// <summary>No layout is computed, so the world position is the local one.</summary>
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else World.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else World.roots.Add(go);
            if (go.activeInHierarchy) World.AwakeTree(go);
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A path of child names, inactive ones included. On an object made from a prefab, the
        /// missing part of the path is added.
        /// </summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.go.name == part && !c.go.destroyed);
                if (next == null)
                {
                    if (!go.fromPrefab) return null;
                    GameObject made = new GameObject(part, false) { fromPrefab = true };
                    made.transform.SetParent(t);
                    next = made.transform;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
        /// <summary>
        /// The rect is built from sizeDelta alone at origin 0,0, while Unity computes it from the
        /// anchors, the pivot and the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
    }
}
