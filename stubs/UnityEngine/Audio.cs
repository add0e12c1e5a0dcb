// Part of the stand-in of the Unity engine (a host that is not rebuilt); it plays no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private float _played;

        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            _played = 0f;
        }

        // The clip ends after its length.
        internal override void FrameStepByEngine(float dt)
        {
            _played += dt;
            if (isPlaying && (clip == null || _played >= clip.length))
            {
                isPlaying = false;
            }
        }
    }
}
