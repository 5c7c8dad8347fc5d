// Stand-in for the Unity engine's GameObject: components, activation and the hierarchy searches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;
        private Scene _scene;

        public Scene scene
        {
            get { return transform != null && transform.parent != null ? transform.root.gameObject.scene : _scene; }
            internal set { _scene = value; }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub. Unity throws when a tag that is not
        /// defined in the project's tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here. Unity only allows layers 0 to 31 and logs an error for a value
        /// outside that range.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components, true)
        {
        }

        internal GameObject(string name, Type[] components, bool activate)
        {
            this.name = name;
            scene = SceneManager.CreationScene;
            transform = (Transform)AttachSilently(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineLoop.Register(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform)) AttachSilently((Component)CreateComponent(type));
            }
            if (activate) EngineLoop.Activate(transform);
        }

        private static object CreateComponent(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        internal Component AttachSilently(Component component)
        {
            component.gameObjectField = this;
            components.Add(component);
            return component;
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            if (value)
            {
                _activeSelf = true;
                EngineLoop.Activate(transform);
            }
            else
            {
                bool wasActive = activeInHierarchy;
                _activeSelf = false;
                if (wasActive) EngineLoop.Deactivate(transform);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (var required in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (var r in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (r == typeof(RectTransform) && !(transform is RectTransform)) UseRectTransform();
                    else if (r != null && !typeof(Transform).IsAssignableFrom(r) && GetComponent(r) == null) AddComponent(r);
                }
            }
            var component = AttachSilently((Component)CreateComponent(componentType));
            EngineLoop.Added(component);
            return component;
        }

        /// <summary>A UI component on a plain object turns its Transform into a RectTransform, as in Unity.</summary>
        private void UseRectTransform()
        {
            var old = transform;
            var rect = new RectTransform();
            rect.gameObjectField = this;
            rect.CopyLocalFrom(old);
            components[components.IndexOf(old)] = rect;
            transform = rect;
            var parent = old.parent;
            int index = old.GetSiblingIndex();
            old.SetParentSilently(null);
            if (parent != null)
            {
                rect.SetParentSilently(parent);
                rect.SetSiblingIndex(index);
            }
            foreach (var child in old.children.ToArray()) child.SetParentSilently(rect);
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Depth first, the object itself first, as in Unity.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            result.AddRange(t.gameObject.GetComponents<T>());
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.GetComponents<T>());
            }
            return result.ToArray();
        }

        /// <summary>An active object by name, or by a path such as "Root/Child".</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in EngineLoop.GameObjects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    var path = name.TrimStart('/');
                    var root = path.Split('/')[0];
                    if (go.transform.parent == null && go.name == root)
                    {
                        var found = path == root ? go.transform : go.transform.Find(path.Substring(root.Length + 1));
                        if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                    }
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the named method on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToList())
            {
                if (c.destroyed) continue;
                var method = EngineLoop.FindMethod(c.GetType(), methodName, value);
                if (method == null) continue;
                received = true;
                var parameters = method.GetParameters();
                EngineLoop.Invoke(c, method, parameters.Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }
    }
}
