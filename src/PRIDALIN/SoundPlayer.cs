/*
 * Plays one-shot sounds. 2D sounds go through one AudioSource on a kept object made on first use;
 * 3D sounds play at a world position through AudioSource.PlayClipAtPoint.
 */
using UnityEngine;

namespace PRIDALIN
{
    public static class SoundPlayer
    {
        static AudioSource source;

        static AudioSource Source
        {
            get
            {
                if (source == null)
                {
                    GameObject go = new GameObject("SoundPlayer");
                    Object.DontDestroyOnLoad(go);
                    source = go.AddComponent<AudioSource>();
                }
                return source;
            }
        }

        public static void Play2DSound(AudioClip clip, float volume = 1f)
        {
            if (clip != null)
                Source.PlayOneShot(clip, volume);
        }

        public static void Play3DSound(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null)
                AudioSource.PlayClipAtPoint(clip, position, volume);
        }
    }
}
