// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        // A prefab root: it and what is below it are outside the scene, never active.
        internal bool _prefab;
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

        public Transform transform => _transform;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !_dying && (_transform.parent == null ? !_prefab : _transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            _activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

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

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => _components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            var found = includeInactive || activeInHierarchy ? GetComponent<T>() : default;
            return found != null || _transform.parent == null ? found : _transform.parent.gameObject.GetComponentInParent<T>(includeInactive);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(_components.FindAll(c => c is T).ConvertAll(c => (T)(object)c));
                foreach (Transform child in _transform)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        // Calls the method of that name, private or inherited, on every script here.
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

        // Tells the components here and below when they enter or leave the scene.
        internal void Refresh()
        {
            if (activeInHierarchy != _live)
            {
                _live = !_live;
                Array.ForEach(_components.ToArray(), _live ? EngineHost.Wake : EngineHost.Sleep);
            }
            foreach (Transform child in _transform)
            {
                child.gameObject.Refresh();
            }
        }
    }
}
