// A plain stand-in for the Unity engine: only what the game's forms and the example host call.
// Nothing is rendered; objects, components and the object tree are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the whole object tree of the original under the parent, as Unity does: new
        /// components get the serialized fields, and references into the tree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copies = new Dictionary<object, object>();
            GameObject copy = Copy(source, copies);
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component))
            {
                foreach (FieldInfo field in Serialized(pair.Key.GetType()))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array values = (Array)array.Clone();
                        for (int i = 0; i < values.Length; i++)
                        {
                            values.SetValue(Map(values.GetValue(i), copies), i);
                        }
                        field.SetValue(pair.Value, values);
                    }
                    else if (value == null || value is Object || value is string || field.FieldType.IsValueType)
                    {
                        field.SetValue(pair.Value, Map(value, copies));
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
            {
                // Unlike Unity, Awake runs on every copied MonoBehaviour, including inactive ones,
                // and no OnEnable or Start follows.
                behaviour.CallAwake();
            }
            return (T)Map(original, copies);
        }

        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        private static object Map(object value, Dictionary<object, object> copies)
        {
            return value != null && copies.TryGetValue(value, out object copy) ? copy : value;
        }

        private static GameObject Copy(GameObject source, Dictionary<object, object> copies)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.Components.Skip(1))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                Copy(source.transform.GetChild(i).gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new GameObject in Unity has a plain
            // Transform.
            transform = (RectTransform)Attach(new RectTransform());
        }

        public RectTransform transform { get; }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach(Activator.CreateInstance<T>());
            (component as MonoBehaviour)?.CallAwake();
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The components of this object and of its children, depth first in sibling order.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeSelf)
            {
                found.AddRange(Components.OfType<T>());
                for (int i = 0; i < transform.childCount; i++)
                {
                    found.AddRange(transform.GetChild(i).gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return found.ToArray();
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal void CallAwake()
        {
            GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            parent?._children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            parent._children.Remove(this);
            parent._children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            SetParent(parent);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class PlayerPrefs
    {
        public static void Save()
        {
            // This only logs; unlike Unity, nothing is written to storage.
            Debug.Log("PlayerPrefs saved");
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // This raises quitting and returns; unlike Unity's player, the process keeps running
            // and the caller goes on.
            quitting?.Invoke();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void Invoke()
        {
            _calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> _calls;

        public void AddListener(UnityAction<T0> call)
        {
            _calls += call;
        }

        public void RemoveAllListeners()
        {
            _calls = null;
        }

        public void Invoke(T0 arg0)
        {
            _calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        public ToggleGroup group;
        [SerializeField] private bool _isOn;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        /// <summary>
        /// A new value turns the other toggles of the group off first, then raises onValueChanged.
        /// </summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                if (value && group != null)
                {
                    foreach (Toggle other in group.gameObject.GetComponentsInChildren<Toggle>(true))
                    {
                        if (other.group == group && other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}
