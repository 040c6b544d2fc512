// Stand-in for Unity's plain engine components and values: renderers, 2D bodies (moved by their velocity each frame),
// the camera (renders nothing; world points are screen points), the canvas, the screen (its size and mode as set)
// and audio (sources hold their clip and volume; nothing is heard).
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
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }

        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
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

        /// <summary>
        /// Moves each live body's transform by its velocity.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            // Only velocity moves a body here, with no gravity, drag or collisions as Unity's 2D
            // physics would apply.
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
                // Unity gives null when no enabled camera is tagged MainCamera, but this stub
                // makes one instead.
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

        public RenderTexture targetTexture { get; set; }

        public void Render()
        {
        }

        /// <summary>
        /// Returns the point unchanged, where Unity gives pixel coordinates on the screen.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static float dpi { get; set; } = 400f;

        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; }

        /// <summary>
        /// The display's resolution; the host may set another.
        /// </summary>
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1080, height = 1920, refreshRate = 60 };

        /// <summary>
        /// Takes effect at once and ignores the refresh rate, while Unity switches resolution only
        /// after the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }
}
