// Stand-in for the Unity engine, not Unity itself: objects, components and the messages Unity sends
// them, with only the members that the game's scripts call. EngineLoop.cs runs the frames.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return (bool)a == (bool)b && (!a || ReferenceEquals(a, b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // The scripts destroy whole GameObjects only.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                EngineLoop.Destroy(go);
            }
        }

        // There is only one scene, never unloaded, so every object already lasts.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineLoop.live)
            {
                if (c is T found && c.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            active = value;
            if (parentActive && !destroyed)
            {
                EngineLoop.Activate(this, value);
            }
        }

        // Adding a Transform replaces the one the object has, as a RectTransform does in Unity.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                    EngineLoop.live.Remove(transform);
                    t.parent = transform.parent;
                    transform.parent = null;
                }
                transform = t;
            }
            components.Add(component);
            EngineLoop.live.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                EngineLoop.Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// A blank placeholder image; only its name tells which one it is.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Position is kept as an offset from the parent's position; rotation and scale of a parent do
    /// not carry over to its children.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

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

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Read back between 0 and 360 degrees, as Unity does.
        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Vector3 forward
        {
            get
            {
                float pitch = euler.x * System.MathF.PI / 180, yaw = euler.y * System.MathF.PI / 180;
                return new Vector3(System.MathF.Sin(yaw) * System.MathF.Cos(pitch), -System.MathF.Sin(pitch), System.MathF.Cos(yaw) * System.MathF.Cos(pitch));
            }
        }

        static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }
    }

    public class RectTransform : Transform
    {
    }
}
