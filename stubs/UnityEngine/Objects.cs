// Stands in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object equals null and is false in a condition, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

        public override bool Equals(object other) => other is Object ? ReferenceEquals(this, other) : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Component c && !(c is Transform) && c)
                c.gameObject.RemoveComponent(c);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            bool wasLoading = Host.loading;
            Host.loading = true;
            GameObject copy = ((GameObject)original).Clone(null);
            Host.loading = wasLoading;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!wasLoading)
                Host.Wake(copy.Tree());
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects.ToList())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T self)
                    return self;
                T found = go.components.OfType<T>().FirstOrDefault();
                if (found)
                    return found;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = (obj as GameObject ?? ((Component)obj).gameObject).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        readonly bool template;
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!template)
                Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && !template && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Host.ActiveChanged(this, !was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponentsInChildren<T>() => Tree().Where(go => go == this || go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(need.type) == null)
                    AddComponent(need.type);
            }
            Component c = AddRaw(type);
            if (activeInHierarchy && c is MonoBehaviour mb)
                mb.Wake();
            return c;
        }

        Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb && activeInHierarchy)
                mb.Sleep();
            c.destroyed = true;
            components.Remove(c);
        }

        // This object and every object below it, parents first.
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.Tree()));

        internal void DestroyTree()
        {
            if (destroyed)
                return;
            if (activeInHierarchy)
                Host.ActiveChanged(this, false);
            foreach (GameObject go in Tree().ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
                Host.objects.Remove(go);
            }
            transform.parent = null;
        }

        // Copies this object, its components' public fields, tag, layer and children.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                Component made = copy.AddRaw(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(made, f.GetValue(c));
                if (c is Behaviour b)
                    ((Behaviour)made).enabled = b.enabled;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
                {
                    if (value)
                        mb.Wake();
                    else
                        mb.Sleep();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableSent, started;

        internal void Wake()
        {
            if (Host.loading)
                return;
            if (!awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            if (enabled && !enableSent && gameObject.activeInHierarchy)
            {
                enableSent = true;
                Host.Send(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!enableSent)
                return;
            enableSent = false;
            Host.Send(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Send(this, methodName));
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                bool was = gameObject.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                if (was != gameObject.activeInHierarchy && !gameObject.destroyed)
                    Host.ActiveChanged(gameObject, !was);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public int childCount => children.Count;

        public int GetChildCount() => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }
}
