// Stand-in for the Unity engine, written for this project: objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    // Base of what the engine owns. As in Unity, a destroyed object compares equal to null.
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        // Keeps the object's whole hierarchy (from its root) across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObjectOf(target);
            if ((object)go != null)
            {
                go.Root.keepOnLoad = true;
            }
        }

        // Clones the whole hierarchy of a GameObject (or of a Component's GameObject) as a new scene
        // root. Fields pointing inside the original point to the clone's counterparts; value-type
        // arrays are copied; UnityEvent listeners on objects inside are re-bound, closures dropped.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = GameObjectOf(original);
            if ((object)source == null)
            {
                throw new ArgumentException("Instantiate takes a GameObject or a Component");
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            CopyHierarchy(source, null, map, made);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            foreach (Component c in made)
            {
                Engine.Awaken(c);
            }
            return (T)map[original];
        }

        private static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? (obj as Component)?.gameObject;
        }

        private static void CopyHierarchy(GameObject from, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            // The clone keeps the original's name, unlike Unity, which appends "(Clone)" to the
            // name of the new root.
            var to = new GameObject(from.name);
            to.tag = from.tag;
            to.SetActive(from.activeSelf);
            to.transform.eulerAngles = from.transform.eulerAngles;
            if ((object)parent != null)
            {
                to.transform.SetParent(parent);
            }
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components)
            {
                if (!(c is Transform))
                {
                    Component copy = to.Attach(c.GetType());
                    map[c] = copy;
                    made.Add(copy);
                }
            }
            foreach (Transform child in from.transform.children)
            {
                CopyHierarchy(child.gameObject, to.transform, map, made);
            }
        }

        // Copies the fields a script declares (not the engine's own bookkeeping), plus enabled.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(all))
                {
                    // Every declared field is copied, private and non-serialized ones included,
                    // unlike Unity, which copies only serialized fields; a reference to an object
                    // outside the copied hierarchy is shared, not cloned.
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour)
            {
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object counterpart;
            if (value is Object && map.TryGetValue((Object)value, out counterpart))
            {
                return counterpart;
            }
            if (value is UnityEvent)
            {
                return ((UnityEvent)value).CopyFor(map);
            }
            if (value is Array && value.GetType().GetElementType().IsValueType)
            {
                return ((Array)value).Clone();
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool keepOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag, unlike Unity, which throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;

        // Active itself and all its parents, in the scene (prefab assets are never active).
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelf)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return (object)parent == null ? !isPrefab : parent.gameObject.activeInHierarchy;
            }
        }

        internal GameObject Root
        {
            get
            {
                Transform t = transform;
                while ((object)t.parent != null)
                {
                    t = t.parent;
                }
                return t.gameObject;
            }
        }

        internal bool IsAsset { get { return Root.isPrefab; } }

        public void SetActive(bool value)
        {
            // Only the flag changes; no OnEnable or OnDisable is called, unlike Unity.
            activeSelf = value;
        }

        // The first active object with this name, in creation order.
        public static GameObject Find(string name)
        {
            foreach (GameObject o in Engine.objects)
            {
                if (o.name == name && o.activeInHierarchy)
                {
                    return o;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            Engine.Awaken(c);
            return c;
        }

        // Adds a component without running its Awake.
        internal Component Attach(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                throw new ArgumentException("Cannot add a component of type " + type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    // Scripts. Awake, Start, Update and OnGUI (public or not) are called by the engine's loop.
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine to its first yield at once; the engine's loop advances it after that.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        // What Rotate has added up, in degrees.
        public Vector3 eulerAngles { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        // Moves this transform to the end of the parent's children; null makes it a root.
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            // worldPositionStays is ignored, since this stub keeps no positions, unlike Unity,
            // which uses it to keep the world position.
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if ((object)parent != null)
            {
                parent.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsFirstSibling()
        {
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(0, this);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            // The angles are summed without wrapping, unlike Unity, which reads eulerAngles back
            // in the range 0 to 360.
            Vector3 e = eulerAngles;
            eulerAngles = new Vector3(e.x + eulers.x, e.y + eulers.y, e.z + eulers.z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
