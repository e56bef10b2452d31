// Stand-in for the Unity engine: objects, components and the transform tree. It runs the game's
// scripts on this machine and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object overloads == and the bool conversion so that a destroyed object compares
    /// equal to null. This class has neither, so a reference to an object marked destroyed stays
    /// non-null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original);
            copy.transform.SetParent(parent, false);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (root.parent != null) root = root.parent;
            Engine.kept.Add(root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();

        // A deep copy whose references into the copied tree point at the copies.
        private static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Object made in map.Values)
                for (Type type = made.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(made);
                        if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                            field.SetValue(made, mapped);
                        else if (value is Object[] array)
                        {
                            var copied = (Object[])array.Clone();
                            for (int i = 0; i < copied.Length; i++)
                                if (copied[i] != null && map.TryGetValue(copied[i], out mapped)) copied[i] = mapped;
                            field.SetValue(made, copied);
                        }
                        else if (value is UnityEvent)
                            field.SetValue(made, new UnityEvent());
                    }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            copy.components = new List<Component>();
            foreach (Component component in source.components)
            {
                var made = (Component)component.MemberwiseClone();
                made.gameObject = copy;
                copy.components.Add(made);
                map[component] = made;
            }
            copy.transform = (Transform)map[source.transform];
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CopyTree(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
            Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string nTag) => tag == nTag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // As the scene loader does, a serialized field of a serializable class is never null.
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(component) == null && !field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        Type ft = field.FieldType;
                        if (ft.IsArray)
                            field.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                            field.SetValue(component, Activator.CreateInstance(ft));
                    }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public bool CompareTag(string nTag) => gameObject.tag == nTag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform nParent, bool worldPositionStays)
        {
            Vector3 place = position;
            Quaternion turn = rotation;
            if (parentTransform == null) Engine.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = nParent;
            if (nParent == null) Engine.roots.Add(gameObject);
            else nParent.children.Add(this);
            // Only position and rotation are restored. Unity also changes localScale so that the
            // world scale stays the same.
            if (worldPositionStays)
            {
                position = place;
                rotation = turn;
            }
        }

        public Vector3 position
        {
            // Neither the getter nor the setter applies the parent's localScale, while Unity
            // scales the local position by it, so world positions under a scaled parent differ
            // from Unity's.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    // Assets: placeholders that only carry their name.
    public class Material : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
