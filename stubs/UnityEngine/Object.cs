// A stand-in for the Unity engine: objects, components, scripts and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        /// <summary>
        /// Destroy here removes the object and its children from the object list at once; Unity
        /// waits until the end of the frame, and Unity also takes a component, which this cast
        /// turns into an InvalidCastException.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Remove();
        }

        /// Keeps a root object and its children through scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static GameObject Instantiate(GameObject original) => Instantiate(original, null);

        /// A copy of the object, its components (fields as they are) and its children, which then wakes.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Components are copied with MemberwiseClone, so a list or array field of the clone is
            // the original's own instance and references to the original's components or children
            // still point there; Unity's Instantiate gives the clone its own serialized lists and
            // points such references at the clone.
            GameObject copy = original.Copy(original.name + "(Clone)");
            copy.transform.SetParent(parent, false);
            copy.Wake();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        bool active = true;

        public string name;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that no object has gives null, or an empty array below, in this stub; Unity throws
        /// for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// This object's component, else the first of its active children's.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null && child.gameObject.activeInHierarchy)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type fieldType = field.FieldType;
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(component) == null)
                {
                    if (fieldType.IsArray)
                    {
                        field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                    }
                    else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        field.SetValue(component, Activator.CreateInstance(fieldType));
                    }
                }
            }
            Attach(component);
            if (activeInHierarchy && component is MonoBehaviour script)
            {
                script.Wake();
            }
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            List<(GameObject, bool)> before = Tree().Select(g => (g, g.activeInHierarchy)).ToList();
            active = value;
            foreach ((GameObject g, bool was) in before)
            {
                if (g.activeInHierarchy && !was)
                {
                    g.Scripts().ForEach(s => s.Wake());
                }
                else if (!g.activeInHierarchy && was)
                {
                    g.Scripts().Where(s => s.enabled).ToList().ForEach(s => s.Call("OnDisable"));
                }
            }
        }

        /// Calls the method on each script of the object, a disabled one too.
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is skipped silently here, where Unity's SendMessage
            // by default logs an error for a message with no receiver.
            foreach (MonoBehaviour script in Scripts())
            {
                script.Call(methodName, value == null ? new object[0] : new[] { value });
            }
        }

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        internal List<MonoBehaviour> Scripts() => components.OfType<MonoBehaviour>().ToList();

        /// Awake and OnEnable for the active objects of this tree.
        internal void Wake()
        {
            foreach (GameObject g in Tree().Where(g => g.activeInHierarchy).ToList())
            {
                g.Scripts().ForEach(s => s.Wake());
            }
        }

        internal void Remove()
        {
            foreach (GameObject g in Tree().ToList())
            {
                all.Remove(g);
                g.destroyed = true;
            }
        }

        internal GameObject Copy(string name)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                copy.Attach(component.Copy());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(child.gameObject.name).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value != isEnabled)
                {
                    isEnabled = value;
                    if (gameObject.activeInHierarchy && this is MonoBehaviour script && script.awoken)
                    {
                        script.Call(value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal bool live => enabled && gameObject.activeInHierarchy && !gameObject.destroyed;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        /// Awake once, then OnEnable when enabled.
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && !gameObject.destroyed)
            {
                Call("OnEnable");
            }
        }

        /// A message, found by name on the script; what it throws is printed and the frame goes on.
        internal void Call(string message, params object[] args)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, args.Zip(method.GetParameters(), (a, p) => a is IConvertible ? Convert.ChangeType(a, p.ParameterType) : a).ToArray());
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.Error.WriteLine(e.InnerException);
                    }
                    return;
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // Positions here follow only the parents' positions and rotations; Unity's also scale
            // by each parent's scale, which this stub does not keep.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        /// Turns in local space.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                SetPositionAndRotation(worldPosition, worldRotation);
            }
        }

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
