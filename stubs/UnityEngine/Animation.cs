// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public bool applyRootMotion;

        // Host side: every trigger set, in order, and the last state passed to Play.
        public List<string> FiredTriggers { get; } = new List<string>();
        public string PlayedState { get; private set; }

        public void SetInteger(string name, int value) { _ints[name] = value; }
        public int GetInteger(string name) { return _ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetTrigger(string name) { FiredTriggers.Add(name); }

        public void Play(string stateName) { PlayedState = stateName; }
    }
}
