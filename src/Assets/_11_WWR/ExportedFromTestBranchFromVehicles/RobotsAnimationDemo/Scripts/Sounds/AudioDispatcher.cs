using System.Collections.Generic;
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds
{
    /// <summary>
    /// Plays one-shot sounds in the world, each from an audio source of its own; a source whose
    /// sound has ended is used again.
    /// </summary>
    public static class AudioDispatcher
    {
        private static readonly List<AudioSource> _sources = new List<AudioSource>();

        /// <summary>
        /// Plays the clip at the position, following the parent when one is given.
        /// </summary>
        public static AudioSource PlayClipAtPosition(AudioClip clip, Vector3 position, float volume = 1f, Transform parentTransform = null)
        {
            // Sources go with the scene, or with the parent they followed.
            _sources.RemoveAll(s => s == null);
            AudioSource source = _sources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = new GameObject("One shot audio").AddComponent<AudioSource>();
                _sources.Add(source);
            }

            source.transform.SetParent(parentTransform, false);
            source.transform.position = position;
            source.clip = clip;
            source.volume = volume;
            source.Play();
            return source;
        }
    }
}
