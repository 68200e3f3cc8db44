// Stand-in for the Unity engine's audio (UnityEngine): AudioClip, AudioSource, AudioListener. Nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool ignoreListenerVolume;
        float vol = 1f;

        // Set by Play; nothing ends a clip, since no sound is played.
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return vol; }
            set { vol = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            isPlaying = clip != null;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
