// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's event also carries the normal, velocity and collider hit, but only the intersection
    /// exists here.
    /// </summary>
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Only the constant mode exists here, while Unity's MinMaxCurve can also hold curves or a
        /// random range between two constants.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // The modules write through to their system, as the engine's do.
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve startLifetime { get { return _system._startLifetime; } set { _system._startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return _system._startSpeed; } set { _system._startSpeed = value; } }
            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public float radius { get { return _system._radius; } set { _system._radius = value; } }
        }

        private MinMaxCurve _startLifetime = 5f;
        private MinMaxCurve _startSpeed = 5f;
        private float _duration = 5f;
        private bool _loop = true;
        private float _radius = 1f;
        private float _time;
        private readonly List<KeyValuePair<GameObject, Vector3>> _hits = new List<KeyValuePair<GameObject, Vector3>>();

        public float emissionRate = 10f;
        public int maxParticles = 1000;

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public bool isPlaying { get; private set; }

        // Like the engine's, these act on the child systems too.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.isPlaying = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.isPlaying = false;
                system._time = 0f;
            }
        }

        public void Pause()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.isPlaying = false;
            }
        }

        // The hits on target of the last frame.
        public int GetCollisionEvents(GameObject target, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            foreach (KeyValuePair<GameObject, Vector3> hit in _hits)
            {
                if (hit.Key == target)
                {
                    collisionEvents.Add(new ParticleCollisionEvent { intersection = hit.Value });
                }
            }
            return collisionEvents.Count;
        }

        // Host side: a particle of this system hit target at intersection this frame.
        public void AddCollisionByHost(GameObject target, Vector3 intersection)
        {
            _hits.Add(new KeyValuePair<GameObject, Vector3>(target, intersection));
        }

        /// <summary>
        /// No particles are emitted or moved here, unlike Unity: lifetime, speed, shape radius,
        /// emission rate and the particle cap are only stored.
        /// </summary>
        internal override void FrameStepByEngine(float dt)
        {
            _hits.Clear();
            if (!isPlaying)
            {
                return;
            }
            _time += dt;
            if (!_loop && _time >= _duration)
            {
                isPlaying = false;
                _time = 0f;
            }
        }
    }
}
