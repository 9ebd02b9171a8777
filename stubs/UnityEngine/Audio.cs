// Stand-ins for Unity's audio (device): nothing is heard; each sound started is printed with its
// volume, and sources keep their clip, volume, loop and playing state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float dopplerLevel = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : "") + " volume " + volume.ToString("0.##"));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log("Sound: " + clip.name + " volume " + (volume * volumeScale).ToString("0.##"));
        }
    }
}
