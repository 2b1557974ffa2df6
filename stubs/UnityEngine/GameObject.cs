// Stand-in for the Unity engine: game objects with their components, active state, tags, lookup
// by name and messages by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        /// <summary>
        /// Passing typeof(RectTransform) gives the object a RectTransform as its transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Objects.Add(this);
            foreach (var type in components.Where(type => !typeof(Transform).IsAssignableFrom(type)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public string tag { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole; Unity's GameObject.Find treats a name containing '/' as
            // a path through the hierarchy, which this stub does not.
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }

            var subtree = Subtree().ToList();
            var wasActive = subtree.Select(o => o.activeInHierarchy).ToList();
            _activeSelf = value;
            for (var i = 0; i < subtree.Count; i++)
            {
                if (wasActive[i] != subtree[i].activeInHierarchy)
                {
                    Engine.ActiveChanged(subtree[i]);
                }
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>This object's component or the first of its active children's, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            return Subtree().Where(o => o == this || o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components it requires first; Awake and OnEnable follow as in Unity.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Type) == null)
                {
                    AddComponent(require.Type);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Engine.Added(component);
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var o in child.gameObject.Subtree())
                {
                    yield return o;
                }
            }
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }
}
