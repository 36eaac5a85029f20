// Stand-in for the Unity engine's audio: AudioClip and AudioSource. Nothing is heard; each sound
// that would play writes a line "[sound] <clip name>".
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            Log(clip);
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled)
            {
                Log(clip);
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Log(clip);
        }

        static void Log(AudioClip clip)
        {
            if (clip != null)
            {
                Debug.Log("[sound] " + clip.name);
            }
        }
    }
}
