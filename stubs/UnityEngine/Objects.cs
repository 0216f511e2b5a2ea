// Stand-in of the Unity engine's objects (not Unity itself): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, with the lifecycle that Host drives.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>The object's root survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.transform.root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<Component> Components => components;

        /// <summary>The parent is the stand-in's shortcut for transform.parent.</summary>
        public GameObject(string name = "GameObject", GameObject parent = null)
        {
            this.name = name;
            Host.Objects.Add(this);
            transform = AddComponent<Transform>();
            transform.parent = parent?.transform;
        }

        public void SetActive(bool value)
        {
            active = value;
            Host.Sync();
        }

        /// <summary>A MonoBehaviour wakes at once when its object is active, else when it first is.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.Behaviours.Add(behaviour);
                Host.Sync();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Calls the method, public or not, on every MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName)
        {
            // A method name that no behaviour has is skipped silently, whereas Unity's SendMessage
            // by default logs an error for a missing receiver.
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Host.Call(behaviour, methodName);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Host.Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started, destroyed;

        /// <summary>Awake when the object is first active, then OnEnable/OnDisable as it turns on and off.</summary>
        internal void Sync()
        {
            bool active = !destroyed && gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Host.Call(this, "Awake");
            }
            if ((active && enabled) != live)
            {
                live = !live;
                Host.Call(this, live ? "OnEnable" : "OnDisable");
            }
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invokes.Add(new Host.Invocation(this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Host.Invokes.RemoveAll(call => call.Target == this && call.Method == methodName);
        }

        /// <summary>Runs to the first yield at once; each `yield return null` waits one frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Starts even when the object is inactive and returns nothing, whereas Unity refuses a
            // coroutine on an inactive GameObject and returns a Coroutine.
            Host.Routine started = new Host.Routine(this, routine);
            Host.Routines.Add(started);
            Host.Step(started);
        }

        public void StopAllCoroutines()
        {
            Host.Routines.RemoveAll(routine => routine.Owner == this);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Transform root => parent == null ? this : parent.root;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Host.Sync();
            }
        }

        public Vector3 position
        {
            // Adds only the parents' offsets, whereas Unity also applies each parent's rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetAsFirstSibling()
        {
            parent?.children.Remove(this);
            parent?.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parent?.children.Remove(this);
            parent?.children.Add(this);
        }
    }
}
