// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a transform, components and child objects.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        // A prefab root: it and what is under it are outside the scene, never active, and get no messages.
        internal bool _prefab;
        // Set while it is destroyed, so its components get OnDisable.
        internal bool _dying;
        // Active in the scene, as its components were last told.
        internal bool _live;
        private readonly Transform _transform = new Transform();

        public GameObject(string name) : this(name, false)
        {
            Refresh();
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            _prefab = prefab;
            _transform._gameObject = this;
            _components.Add(_transform);
            EngineHost._objects.Add(this);
        }

        public Transform transform { get { return _transform; } }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_dying && (_transform.parent == null ? !_prefab : _transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            _activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            if (_live)
            {
                EngineHost.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return _components.Find(type.IsInstanceOfType); }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                var found = includeInactive || t.gameObject.activeInHierarchy ? t.GetComponent(typeof(T)) : null;
                if (found != null)
                {
                    return (T)(object)found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var component in _components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in _transform)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>Calls the method of that name, private or inherited, on every script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var component in _components.ToArray())
            {
                received |= component is MonoBehaviour && EngineHost.Call(component, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Tells the components of this object and those below when they enter or leave the scene.</summary>
        internal void Refresh()
        {
            bool live = activeInHierarchy;
            if (live != _live)
            {
                _live = live;
                foreach (var component in _components.ToArray())
                {
                    if (live)
                    {
                        EngineHost.Wake(component);
                    }
                    else
                    {
                        EngineHost.Sleep(component);
                    }
                }
            }
            foreach (Transform child in _transform)
            {
                child.gameObject.Refresh();
            }
        }
    }
}
