// The Unity engine stand-in: objects, components and the scene graph.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, t => { t.position = position; t.rotation = rotation; });

        // Clones the original's object with its children into the scene, places it, then wakes it.
        private static T Instantiate<T>(T original, System.Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Clone();
            copy.name = source.name + "(Clone)";
            Host.AddRoot(copy);
            place?.Invoke(copy.transform);
            foreach (MonoBehaviour b in Host.Components<MonoBehaviour>(copy))
                Host.Call(b, "Awake");
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // A component passed to Destroy is ignored here, while Unity removes that component.
            if (obj is GameObject g)
                Host.doomed.Add(g);
        }

        public static T FindObjectOfType<T>() where T : class => Host.Components<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : class => Host.Components<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            // The copy is shallow: arrays are shared with the original, and references into the
            // cloned hierarchy still point at the original. Unity copies serialized arrays and
            // remaps such references to the clone.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield at once.
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool inScene;
        internal List<Component> components = new List<Component>();

        // A new GameObject stands in the scene, as a root.
        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
                Host.AddRoot(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : inScene);

        /// <summary>
        /// SetActive sends no OnEnable or OnDisable here, while Unity does.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        // Awake comes at once when the object is in the scene and active.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour && activeInHierarchy)
                Host.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null && child.gameObject.activeSelf)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        // A copy with its children and components, out of the scene.
        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name, false) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => c.CopyTo(copy)).ToList();
            foreach (Transform child in transform.children)
                child.gameObject.Clone().transform.parent = copy.transform;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        private Transform parent_;

        public Transform parent
        {
            get => parent_;
            set
            {
                if (parent_ != null)
                    parent_.children.Remove(this);
                else
                    Host.RemoveRoot(gameObject);
                parent_ = value;
                if (value != null)
                    value.children.Add(this);
                else
                    Host.AddRoot(gameObject);
            }
        }

        public Transform root => parent_ == null ? this : parent_.root;
        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + parent_.rotation * Vector3.Scale(parent_.lossyScale, localPosition);
            set
            {
                if (parent_ == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent_.rotation) * (value - parent_.position), scale = parent_.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parent_ == null ? localRotation : parent_.rotation * localRotation;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        internal override Component CopyTo(GameObject owner)
        {
            Transform copy = (Transform)base.CopyTo(owner);
            copy.children = new List<Transform>();
            copy.parent_ = null;
            return copy;
        }
    }
}
