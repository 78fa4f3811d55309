// Stands in for Unity's UnityEngine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with the life cycle that Engine drives. Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone((GameObject)original);
            clone.transform.position = position;
            clone.transform.localRotation = rotation;
            clone.SetActive(((GameObject)original).activeSelf);
            return clone;
        }

        static GameObject Clone(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.SetActive(false);
            clone.tag = original.tag;
            clone.layer = original.layer;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, f.GetValue(c));
                    }
                }
                if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                clone.Bind(copy);
            }
            foreach (Transform child in original.transform)
            {
                GameObject childClone = Clone(child.gameObject);
                childClone.transform.parent = clone.transform;
                childClone.SetActive(child.gameObject.activeSelf);
            }
            return clone;
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                Engine.TurnOff(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Engine.Forget(go);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Bind(transform);
            Engine.objects.Add(this);
        }

        internal void Bind(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Bind(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T) return c as T;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>The components T on this object and its active descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            return GetComponents<T>().Concat(transform.children.Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null) Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null)
            {
                Debug.LogError("StopCoroutine: the routine is null");
                return;
            }
            routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal float resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == value) return;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                Engine.Refresh(gameObject);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
