// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _started;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);

        // The loop calls these on every live component: once per fixed step after FixedUpdate, and
        // once per frame after the coroutines.
        internal virtual void FixedStepByEngine(float dt)
        {
        }

        internal virtual void FrameStepByEngine(float dt)
        {
        }
    }

    public class Behaviour : Component
    {
    }

    // A script: the loop finds its messages by name, private or inherited.
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        // Runs the routine at once up to its first yield, then on with the loop.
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
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    // A running routine; it goes on after null the next frame, after WaitForSeconds that time
    // later, after another IEnumerator when that one has ended.
    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private int _nextFrame;
        private double _nextTime;

        internal Coroutine(IEnumerator routine)
        {
            _routines.Push(routine);
        }

        internal bool Done => _routines.Count == 0;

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
