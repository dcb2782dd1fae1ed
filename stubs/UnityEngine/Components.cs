// Stand-in for Unity's audio, particle, physics-body, text and GUI components (UnityEngine): they hold their values; audio prints what it plays.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        // Host-side: a clip with a name and a length in seconds (the player's placeholder sounds).
        public static AudioClip Create(string name, float seconds) => new AudioClip { name = name, length = seconds };
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        bool playing; double started;
        public bool isPlaying => playing && clip != null && Time.t < started + clip.length;
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playing = true; started = Time.t;
            if (clip != null && AudioListener.volume > 0) Console.WriteLine("[audio] play " + clip.name);
        }
        public void Play(ulong delay) => Play();
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && AudioListener.volume > 0) Console.WriteLine("[audio] play " + clip.name);
        }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            var s = g.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume;
            s.Play();
            Object.Destroy(g, clip != null ? clip.length : 0f);
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    public sealed class Rigidbody : Component
    {
        public float mass = 1f;
        public bool freezeRotation;
    }

    public sealed class SpringJoint : Component { public Rigidbody connectedBody; public float spring = 2f, damper = 0.2f, minDistance, maxDistance; }

    public sealed class PhysicMaterial : Object { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class GUIText : Behaviour { public string text = ""; }

    public static class GUI
    {
        // A button counts as clicked in the frame the pointer is released inside it after it was pressed inside it (GUI coordinates: top-left origin).
        public static bool Button(Rect position, string text) => Engine.mUp && Inside(position, Engine.pointer) && Inside(position, Engine.pressAt);
        static bool Inside(Rect position, Vector2 pointer) => position.Contains(new Vector2(pointer.x, Screen.height - pointer.y));
        // The plain renderer draws nothing.
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
