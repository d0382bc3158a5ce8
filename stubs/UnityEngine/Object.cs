// Stand-in for the Unity engine (no Unity here): objects, game objects and components.
// Left out: scenes and prefabs on disk, tags, layers, the editor. Destroy takes effect at the end
// of the frame (or of the typed command), as in Unity; Instantiate copies public and
// [SerializeField] fields, as Unity's serializer does, and maps references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        internal bool destroyed;
        [NonSerialized]
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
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

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity writes the full type name here, as in "Cube (UnityEngine.GameObject)". This
            // stub writes only the short name, as in "Cube (GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        // A copy of a game object (or of a component's game object) with its children, at the root.
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            // This stub copies only game objects and components. For any other Object, such as a
            // Sprite, component is null and this line throws, while Unity's Instantiate copies any
            // Object.
            GameObject source = go ?? component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.Clone(source, map);
            clone.name = source.name + "(Clone)";
            if (clone.activeInHierarchy)
            {
                clone.Activate();
            }
            return go != null ? clone : map[component];
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene is ever loaded, so everything stays.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    if (go is T)
                    {
                        found.Add((T)(object)go);
                    }
                    found.AddRange(go.components.OfType<T>());
                }
            }
            return found.ToArray();
        }

        // Unity's immediate destruction: callbacks, then gone from the hierarchy and all lists.
        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Component component = obj as Component;
            // Here a Transform stands for its whole game object, so Destroy on a Transform removes
            // that object and its children. Unity instead refuses to destroy a Transform component
            // and logs an error.
            GameObject go = component is Transform ? component.gameObject : obj as GameObject;
            if (go == null)
            {
                if (component != null)
                {
                    component.gameObject.components.Remove(component);
                    DestroyComponent(component);
                }
                obj.destroyed = true;
                return;
            }
            if (go.activeInHierarchy)
            {
                go.Deactivate();
            }
            GameObject[] tree = go.Subtree().ToArray();
            foreach (GameObject g in tree)
            {
                g.dying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    DestroyComponent(c);
                }
            }
            go.transform.SetParentRaw(null);
            foreach (GameObject g in tree)
            {
                GameObject.all.Remove(g);
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
        }

        static void DestroyComponent(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.Call("OnDisable");
                }
                Engine.StopAll(mb);
                if (mb.awoken)
                {
                    mb.Call("OnDestroy");
                }
                MonoBehaviour.live.Remove(mb);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        // Built-in parts that GetComponent makes blank where no scene holds them.
        static readonly HashSet<Type> blankParts = new HashSet<Type>
        {
            typeof(Text), typeof(Image), typeof(Button), typeof(InputField), typeof(Toggle),
            typeof(Outline), typeof(Animator), typeof(AudioSource)
        };

        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool dying;
        readonly RectTransform rect;

        public GameObject(string name)
        {
            this.name = name;
            // Every game object in this stub gets a RectTransform, whereas Unity's new GameObject
            // gets a plain Transform.
            rect = new RectTransform();
            rect.gameObject = this;
            components.Add(rect);
            all.Add(this);
        }

        public Transform transform
        {
            get { return rect; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = rect;
                while (t != null)
                {
                    if (!t.gameObject.selfActive)
                    {
                        return false;
                    }
                    t = t.parent;
                }
                return !dying && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (value == selfActive || destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            if (before)
            {
                Deactivate();
            }
            selfActive = value;
            if (!before && activeInHierarchy)
            {
                Activate();
            }
        }

        // This object and its children in hierarchy order (parent first).
        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in rect.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Subtree())
                {
                    yield return go;
                }
            }
        }

        // Called when the subtree has just become active in the hierarchy: Awake and OnEnable.
        internal void Activate()
        {
            foreach (GameObject go in Subtree().ToArray())
            {
                if (!go.selfActive || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    mb.Enliven();
                }
                foreach (UI.Text text in go.components.OfType<UI.Text>())
                {
                    text.Revealed();
                }
            }
        }

        // Called while the subtree is still active, just before it goes: OnDisable, and coroutines
        // and invokes stop.
        internal void Deactivate()
        {
            foreach (GameObject go in Subtree().ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.enabled && mb.awoken)
                    {
                        mb.Call("OnDisable");
                    }
                    Engine.StopAll(mb);
                }
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // Unity's GetComponent returns null when no such component is attached. This stub
            // instead adds a missing Text, Image, Button, InputField, Toggle, Outline, Animator or
            // AudioSource on the spot and returns it.
            if (blankParts.Contains(type) && !destroyed)
            {
                return AddComponent(type);
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                MonoBehaviour.live.Add(mb);
                if (activeInHierarchy)
                {
                    mb.Enliven();
                }
            }
            return c;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in all)
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1])
                {
                    t = t.parent;
                    i--;
                }
                if (i == 0 && (!rooted || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        // After Instantiate has filled in this copy.
        internal virtual void Cloned()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && gameObject.activeInHierarchy)
                {
                    mb.Call(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    // Instantiate's copy: the hierarchy, then each component's serialized fields, with references
    // to objects inside the copied hierarchy pointed at their copies.
    static class Cloner
    {
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
                pair.Value.Cloned();
            }
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.selfActive = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            copy.transform.SetParentRaw(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                if (cc is MonoBehaviour)
                {
                    MonoBehaviour.live.Add((MonoBehaviour)cc);
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !f.IsNotSerialized && !f.IsInitOnly;
                    if (serialized && Copyable(f.FieldType))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map));
                    }
                }
            }
        }

        static bool Copyable(Type type)
        {
            if (type.IsArray)
            {
                return Copyable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Copyable(type.GetGenericArguments()[0]);
            }
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            // A null value stays null in the copy. Unity's serializer instead turns a null
            // serialized array, list or plain serializable class field into an empty or default
            // one.
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            object instance;
            try
            {
                instance = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                instance = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            }
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
