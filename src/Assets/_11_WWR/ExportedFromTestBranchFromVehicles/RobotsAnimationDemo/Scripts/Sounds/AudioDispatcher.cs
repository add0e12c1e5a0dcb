using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds
{
    /// <summary>
    /// Plays one-shot sounds in the world.
    /// </summary>
    public static class AudioDispatcher
    {
        /// <summary>
        /// Plays the clip from a new audio source at the position, following the parent when one is
        /// given; the source is destroyed when the clip ends.
        /// </summary>
        public static AudioSource PlayClipAtPosition(AudioClip clip, Vector3 position, float volume = 1f, Transform parentTransform = null)
        {
            var soundObject = new GameObject("Sound " + clip.name);
            soundObject.transform.position = position;
            soundObject.transform.SetParent(parentTransform, true);

            var source = soundObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(soundObject, clip.length);
            return source;
        }
    }
}
