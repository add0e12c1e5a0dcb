/*
 * Turns a particle effect off while something on the chosen layers lies within a set distance
 * along a direction from a check point, and back on once nothing does. Update adds up elapsed time
 * and, each time it reaches the check interval, calls CheckRoof, which casts one ray through
 * FindBarriers and starts or stops the effect only when its playing state disagrees with the
 * result. OnValidate fills in the particle system and check point from this object when they are
 * left empty, and OnDrawGizmos draws the same ray, red when blocked and green when clear.
 */
using UnityEngine;

namespace Assets._11_WWR.Effects.Scripts
{
    public class RoofForRainFinder : MonoBehaviour
    {
        [Header("Эффект, которым управлять")]
        [SerializeField]
        private ParticleSystem _rootParticleSystem;

        [Header("Точка, из которой производить проверки")]
        [SerializeField]
        private Transform _checkPoint;

        [Space(30)]
        [SerializeField]
        private LayerMask _barriersLayers;

        [Space(30)]
        [SerializeField]
        private bool _drawGizmo;

        [SerializeField]
        private Vector3 _findingDirection = Vector3.up;

        [SerializeField]
        private float _findingLenght =  50f;

        [Range(0.1f,1f)]
        [SerializeField]
        private float _checkInterval = 1f;

        /// <summary>
        /// Starts above the largest allowed interval of 1, so the first Update already runs a check
        /// instead of waiting a full interval.
        /// </summary>
        private float _timeWithoutCheck = 100f;

        private void Update()
        {
            if ((_timeWithoutCheck = _timeWithoutCheck + Time.deltaTime) >= _checkInterval)
            {
                _timeWithoutCheck = 0;
                CheckRoof();
            }
        }

        private void CheckRoof()
        {
            if (FindBarriers())
            {
                if (_rootParticleSystem.isPlaying)
                    EffectOff();
            }
            else
            {
                if (!_rootParticleSystem.isPlaying)
                    EffectOn();
            }
        }

        private void EffectOn()
        {
            _rootParticleSystem.Play();
        }

        private void EffectOff()
        {
            _rootParticleSystem.Stop();
        }

        private bool FindBarriers()
        {
            var ray = new Ray(_checkPoint.position, _findingDirection.normalized);
            return Physics.Raycast(ray, _findingLenght, _barriersLayers);
        }

        private void OnValidate()
        {
            if (!_rootParticleSystem)
                _rootParticleSystem = GetComponent<ParticleSystem>();

            if (!_checkPoint)
                _checkPoint = GetComponent<Transform>();
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = FindBarriers() ? Color.red : Color.green;
            Gizmos.DrawLine(_checkPoint.position, _checkPoint.position +  _findingDirection.normalized * _findingLenght);
        }
    }
}
