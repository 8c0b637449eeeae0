// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioListener): silent; nothing ever plays.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return false; }
        }

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
