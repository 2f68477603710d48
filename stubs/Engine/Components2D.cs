// Stand-in for UnityEngine's SpriteRenderer, AudioSource, Rigidbody2D, Collider2D (a circle),
// Collision2D and UnityEngine.UI.Image: plain data that EngineHost.Step moves along.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // No sound device: time runs while playing; a clip that does not loop stops at its end.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, time;
        public bool loop, playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        internal void Advance(float dt)
        {
            if (!isPlaying)
                return;
            time += dt;
            if (clip != null && time < clip.length)
                return;
            if (loop && clip?.length > 0)
                time %= clip.length;
            else
                Stop();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, drag;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other, Vector2 point)
        {
            collider = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }
}
