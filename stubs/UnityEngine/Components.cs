// Stand-in for Unity's plain engine components and values: renderers, 2D bodies (moved by their velocity each frame),
// the camera, the screen and audio (sources hold their clip and volume; nothing is heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents
        {
            get { return size * 0.5f; }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture == null ? "sprite" : texture.name };
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();

        public Rigidbody2D()
        {
            Bodies.Add(this);
        }

        public Vector2 velocity { get; set; }

        public bool freezeRotation { get; set; }

        public float gravityScale { get; set; }

        /// <summary>
        /// Moves each live body's transform by its velocity.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            Bodies.RemoveAll(b => b.IsDestroyed);
            foreach (var body in Bodies.ToArray())
            {
                if (body.gameObject.activeInHierarchy)
                {
                    var step = (Vector3)(body.velocity * deltaTime);
                    body.transform.position = body.transform.position + step;
                    body.transform.localPosition = body.transform.localPosition + step;
                }
            }
        }
    }

    public class Camera : Behaviour
    {
        private static Camera _main;

        /// <summary>
        /// The first camera made, or one made on first use.
        /// </summary>
        public static Camera main
        {
            get
            {
                if (_main == null)
                {
                    _main = new GameObject("Main Camera").AddComponent<Camera>();
                }
                return _main;
            }
        }

        public Camera()
        {
            if (_main == null)
            {
                _main = this;
            }
        }

        public float orthographicSize { get; set; } = 5f;

        public bool orthographic { get; set; } = true;

        public Color backgroundColor { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static float dpi { get; set; } = 400f;

        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }
}
