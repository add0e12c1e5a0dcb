/*
 * Wraps a particle system so that Play calls less than 0.2 seconds apart are ignored, and reports
 * whether the effect actually started.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.AnimationEvents
{
    public class EffectPlayerWithCallingCd : IEffectPlayerWithCallingCd
    {
        private const float MIN_PAUSE_BETWEEN_TWO_PLAY_CALLS = 0.2f;

        private readonly ParticleSystem _effectForPlaying;

        private float _lastPlayTime;

        public EffectPlayerWithCallingCd(ParticleSystem effectForPlaying)
        {
            // Because the mark starts at the creation time, calls within the first 0.2 seconds
            // after construction are also refused.
            _lastPlayTime = Time.time;
            _effectForPlaying = effectForPlaying;
        }

        public bool PlayStepEffect()
        {
            // Example: last play at 1.00 s. A call at 1.15 s gives 0.15 < 0.2 and returns false,
            // while a call at 1.25 s plays and moves the mark to 1.25.
            if (Time.time - _lastPlayTime < MIN_PAUSE_BETWEEN_TWO_PLAY_CALLS)
            {
                return false;
            }

            _effectForPlaying.Play();
            _lastPlayTime = Time.time;
            return true;
        }
    }
}
