// Stand-in for Unity: its objects, components and their messages (OnEnable, OnDisable, Start, Update,
// FixedUpdate), as far as the game's scripts use them. Written from the scripts' calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        //A new copy of the original's object, with a copy of each of its components, under parent
        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            GameObject copy = new GameObject(original.gameObject.name + "(Clone)");
            copy.transform.parent = parent;
            foreach (Component component in original.gameObject.components)
            {
                if (!(component is Transform))
                {
                    // Children are not copied and the copy's transform starts fresh, unlike Unity,
                    // which copies the whole hierarchy and keeps the original's local position.
                    copy.Add((Component)component.MemberwiseClone());
                }
            }
            return copy.GetComponent<T>();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = new Transform();
            Add(transform);
        }

        //The first active object of that name
        public static GameObject Find(string name)
        {
            return all.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                component.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                // Only this object's own components are told, disabled ones included. Unity also
                // tells active children and skips disabled behaviours.
                foreach (Component component in components.ToArray())
                {
                    component.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        //Calls the script's method of that name, if it has one, as Unity sends its messages
        internal void Send(string message)
        {
            if (this is MonoBehaviour)
            {
                Method(message)?.Invoke(this, null);
            }
        }

        //The script's own method of that name without parameters, public or private
        internal MethodInfo Method(string name)
        {
            return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            Engine.Resume(new Engine.Coroutine { routine = (IEnumerator)Method(methodName).Invoke(this, null), owner = this, methodName = methodName });
        }

        //Stops the routines that this behaviour started by that name
        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }

        //Runs the routine up to its first yield, then Engine.Step resumes it
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Coroutine { routine = routine });
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public int childCount => children.Count;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
