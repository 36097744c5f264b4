// Stand-in for Unity's rendering, audio and camera types, kept plain: they record state and draw nothing.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width = 4, height = 4;
        /// <summary>A blank placeholder: every pixel clear.</summary>
        public Color[] GetPixels() { return new Color[width * height]; }
    }

    public class Material : Object
    {
        /// <summary>A placeholder material answers any texture name with a blank texture.</summary>
        public Texture GetTexture(string name) { return new Texture2D { name = name }; }
    }

    public class Renderer : Behaviour
    {
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override string Describe()
        {
            return "sprite=" + (sprite == null ? "null" : sprite.name) + (color.a < 1 ? " alpha=" + color.a.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : "");
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public override string Describe() { return "line " + string.Join(" -> ", positions.Select(p => p.ToString())); }
    }

    public class Animator : Behaviour
    {
        /// <summary>The last trigger set.</summary>
        public string trigger;
        public void SetTrigger(string name) { trigger = name; }
        public override string Describe() { return "trigger=" + trigger; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Color color;
            public float size;
        }

        public bool isPlaying;
        internal Particle[] particles = new Particle[0];
        public void Play() { isPlaying = true; }
        public void SetParticles(Particle[] list, int size) { particles = list.Take(size).ToArray(); }
        public override string Describe() { return (isPlaying ? "playing" : "stopped") + " particles=" + particles.Length; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        /// <summary>The active camera named "Main Camera".</summary>
        public static Camera main
        {
            // Picks the camera by the object name "Main Camera", unlike Unity, which looks for an
            // enabled camera tagged MainCamera.
            get { return Engine.AllObjects().Where(g => g.name == "Main Camera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            // Always uses orthographic math and ignores the camera's rotation, unlike Unity, which
            // projects by perspective when orthographic is false.
            return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;

        /// <summary>Playing prints the clip's name.</summary>
        public void Play()
        {
            isPlaying = true;
            if (clip != null) Debug.Print("sound: " + clip.name);
        }

        public void Stop() { isPlaying = false; }
        public override string Describe() { return (isPlaying ? "playing " : "") + "volume=" + volume; }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
