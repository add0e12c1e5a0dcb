// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _started;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } }

        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return _gameObject.GetComponentInParent<T>(includeInactive); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Called by the loop on every live component once per fixed step, after FixedUpdate.</summary>
        internal virtual void FixedStepByEngine(float dt)
        {
        }

        /// <summary>Called by the loop on every live component once per frame, after the coroutines.</summary>
        internal virtual void FrameStepByEngine(float dt)
        {
        }
    }

    /// <summary>
    /// A component that can be switched off; it gets OnEnable and OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (_awoken && gameObject._live && this is MonoBehaviour)
                    {
                        EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    /// <summary>
    /// A script; the loop finds its messages by name, private or inherited.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield, then on with the loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            _coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void RunCoroutines()
        {
            foreach (var coroutine in _coroutines.ToArray())
            {
                coroutine.Resume();
            }
            _coroutines.RemoveAll(c => c.Done);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            EngineHost.Call(instance, "Awake");
            EngineHost.Call(instance, "OnEnable");
            return instance;
        }
    }

    /// <summary>
    /// A running routine; what it yields says when it goes on: null the next frame, WaitForSeconds
    /// after that time, another IEnumerator when that one has run to its end.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private int _nextFrame;
        private double _nextTime;

        internal Coroutine(IEnumerator routine)
        {
            _routines.Push(routine);
        }

        internal bool Done { get { return _routines.Count == 0; } }

        internal void Resume()
        {
            if (Time.frameCount >= _nextFrame && Time._time >= _nextTime - 1e-5)
            {
                Step();
            }
        }

        internal void Step()
        {
            while (_routines.Count > 0)
            {
                var routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                }
                else if (routine.Current is IEnumerator nested)
                {
                    _routines.Push(nested);
                }
                else
                {
                    _nextFrame = Time.frameCount + 1;
                    _nextTime = routine.Current is WaitForSeconds wait ? Time._time + wait._seconds : 0;
                    return;
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }
}
