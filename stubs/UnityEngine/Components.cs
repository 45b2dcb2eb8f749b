// Stand-in for the Unity engine's components: camera, sprites and textures, 2D colliders and
// raycast, animator, audio and the legacy ellipsoid particle emitter. There is no renderer: a
// render target stays blank, while Texture2D still encodes a real PNG of what it read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    // Orthographic: screen and world points from its position, orthographicSize and the screen.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main => Runtime.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            return new Vector3(local.x / w + 0.5f, local.y / h + 0.5f, local.z);
        }
        public void Render() { }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // World-space box around the sprite's corners.
        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = sprite.bounds;
                Vector3[] corners = {
                    transform.TransformPoint(new Vector3(b.min.x, b.min.y)), transform.TransformPoint(new Vector3(b.max.x, b.min.y)),
                    transform.TransformPoint(new Vector3(b.min.x, b.max.y)), transform.TransformPoint(new Vector3(b.max.x, b.max.y)) };
                Vector3 min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), transform.position.z);
                Vector3 max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), transform.position.z);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    // Blank placeholder art.
    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        Vector2 pivotNormalized;

        /// <summary>
        /// The texture is dropped here, so the sprite keeps only its rect, pivot and scale, while
        /// Unity's sprite keeps it as its texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { rect = rect, pivotNormalized = pivot, pixelsPerUnit = pixelsPerUnit };

        // In pixels from the rect's corner.
        public Vector2 pivot => new Vector2(pivotNormalized.x * rect.width, pivotNormalized.y * rect.height);
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
                return new Bounds(new Vector3((0.5f - pivotNormalized.x) * size.x, (0.5f - pivotNormalized.y) * size.y), size);
            }
        }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Object
    {
        readonly TextureFormat format;
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// mipChain is ignored and no mip levels exist, while Unity builds a full mip chain when it
        /// is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[width * height];
        }

        // Reads from RenderTexture.active, which nothing renders into, so it stays blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    // With no active target nothing is copied here, while Unity then reads from
                    // the screen.
                    if (from == null || sx >= from.width || sy >= from.height || dx >= width || dy >= height) continue;
                    pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
                }
        }
        public void Apply(bool updateMipmaps) { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    float[] v = { c.r, c.g, c.b, c.a };
                    for (int i = 0; i < channels; i++) raw.WriteByte((byte)Math.Round(Math.Clamp(v[i], 0, 1) * 255));
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true)) z.Write(raw.ToArray());
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, long v) { for (int i = 3; i >= 0; i--) s.WriteByte((byte)(v >> (8 * i))); }
        static void Chunk(Stream s, string type, byte[] body)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
            WriteInt(s, body.Length);
            s.Write(bytes);
            uint crc = 0xffffffff;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, ~crc);
        }
    }

    public class RenderTexture : Object
    {
        internal readonly Color[] pixels;
        public int width { get; }
        public int height { get; }
        public static RenderTexture active;

        /// <summary>
        /// depth is ignored here, while Unity gives the texture a depth buffer of that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.black, width * height).ToArray();
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal bool Holds(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return (point - (Vector2)transform.position).sqrMagnitude <= r * r;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>
    /// Raycast ignores direction here: only colliders that hold the origin count. Unity's Raycast
    /// also hits colliders further along the ray and orders hits by their distance along it.
    /// </summary>
    public static class Physics2D
    {
        // The active enabled circle that holds the point, the nearest centre first; no physics runs.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Runtime.Live().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<CircleCollider2D>())
                .Where(c => c.enabled && c.Holds(origin))
                .OrderBy(c => (origin - (Vector2)c.transform.position).sqrMagnitude).FirstOrDefault()
        };
    }

    // Keeps bool parameters and speed; no clip runs.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    // Records the clip it was asked to play; clips and their events do not run.
    public class Animation : Behaviour
    {
        string playing;
        /// <summary>
        /// Play always returns true here, even for a clip it does not have, and IsPlaying then
        /// stays true. Unity's Play returns false when there is no such clip, and its clips end.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
        public bool IsPlaying(string name) => playing == name;
    }

    public class AudioClip : Object { }

    public class Font : Object { }

    // Keeps its clip and mute flag; plays nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying turns true and never back here, while Unity's turns false again when a clip
        /// that does not loop reaches its end.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public struct Particle
    {
        public Vector3 position { get; set; }
        public Vector3 velocity { get; set; }
        public float energy { get; set; }
        public float startEnergy { get; set; }
        public float size { get; set; }
        public Color color { get; set; }
    }

    // Legacy emitter: emits while emit is set, moves and ages its particles in world space and
    // fades their alpha from 1 to 0 over their energy.
    public class EllipsoidParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50;
        public Vector3 localVelocity, rndVelocity;
        readonly List<Particle> list = new List<Particle>();
        float due;

        public int particleCount => list.Count;
        public Particle[] particles { get => list.ToArray(); set { list.Clear(); list.AddRange(value); } }
        public void ClearParticles() => list.Clear();

        internal void Tick(float dt)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Particle p = list[i];
                p.energy -= dt;
                if (p.energy <= 0) { list.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                Color c = p.color;
                c.a = p.energy / p.startEnergy;
                p.color = c;
                list[i] = p;
            }
            if (!emit) { due = 0; return; }
            due += Random.Range(minEmission, maxEmission) * dt;
            for (; due >= 1; due--)
            {
                float energy = Random.Range(minEnergy, maxEnergy);
                Vector3 rnd = new Vector3(Random.Range(-1f, 1f) * rndVelocity.x, Random.Range(-1f, 1f) * rndVelocity.y, Random.Range(-1f, 1f) * rndVelocity.z);
                // Particles start at the transform's position with maxSize here. Unity's emitter
                // spawns them inside its ellipsoid and picks each size between minSize and
                // maxSize.
                list.Add(new Particle
                {
                    position = transform.position, velocity = transform.rotation * localVelocity + rnd,
                    energy = energy, startEnergy = energy, size = maxSize, color = Color.white
                });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    // Clicks come from the host.
    public class Button : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
