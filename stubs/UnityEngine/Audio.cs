// Stand-in for the Unity engine's audio: AudioClip and AudioSource. Nothing is heard; each sound
// that would play writes a line "[sound] <clip name>".
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            if (!mute)
            {
                Log(clip);
            }
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (isActiveAndEnabled && !mute)
            {
                Log(clip);
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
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
