// Stand-in for Unity (not Unity's code): physics 2D, audio, animation, sprites and UI, as src/ uses them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }

    // Moved by the physics step; a Dynamic body falls under gravity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // A silent clip: only a name and a length.
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays in unscaled time until the clip's length has passed, or for ever with loop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing, paused, looping;
        double end, left;

        // A clip that has ended stays ended when loop is set afterwards.
        public bool loop
        {
            get => looping;
            set
            {
                if (!paused) playing = isPlaying;
                looping = value;
            }
        }

        public bool isPlaying => playing && !paused && (looping || Engine.unscaled < end - 1e-6);

        public void Play()
        {
            playing = true;
            paused = false;
            end = Engine.unscaled + clip.length;
        }

        public void Stop() => playing = false;

        public void Pause()
        {
            if (!paused) left = end - Engine.unscaled;
            paused = true;
        }

        public void UnPause()
        {
            if (paused) end = Engine.unscaled + left;
            paused = false;
        }
    }

    public class Animator : Behaviour
    {
        // The clip's animation events: seconds after the object comes alive, and the method they call.
        public List<(float time, string method)> events = new List<(float, string)>();
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        // A new dictionary each time, so a copy never shares its prefab's.
        public void SetBool(string name, bool value) => parameters = new Dictionary<string, bool>(parameters) { [name] = value };

        internal IEnumerator Events()
        {
            float t = 0;
            foreach (var e in events.OrderBy(e => e.time))
            {
                yield return new WaitForSeconds(e.time - t);
                t = e.time;
                gameObject.SendMessage(e.method);
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
