// Stand-in for Unity's textures, camera, sprites and renderers: a renderer that draws nothing (not the engine's code).
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        // Pixels bottom row first, as Unity's; null while a render texture holds nothing but its clear colour.
        internal virtual Color[] StandInPixels(bool create) { return null; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] m_Pixels;
        public TextureFormat format { get; private set; }

        /// <summary>
        /// mipChain is ignored and only one level is kept, so any other level in GetPixels or
        /// SetPixels throws, where Unity with a mip chain gives that level.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D size must be positive");
            m_Width = width; m_Height = height; format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        internal override Color[] StandInPixels(bool create) { return m_Pixels; }

        Color Store(Color c)
        {
            if (format == TextureFormat.RGB24) c.a = 1;
            return c;
        }

        static void CheckMip(int miplevel)
        {
            if (miplevel != 0) throw new ArgumentException("the stand-in keeps mip level 0 only");
        }

        public Color[] GetPixels(int miplevel = 0) { CheckMip(miplevel); return (Color[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            CheckMip(miplevel);
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
            for (int i = 0; i < colors.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = Store(color);
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        // Copies from RenderTexture.active (or the screen, which is always black) into this texture.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            Color[] src = rt != null ? rt.StandInPixels(false) : null;
            int sx = (int)source.x, sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = sx + i, y = sy + j;
                    if (x < 0 || y < 0 || x >= sw || y >= sh) continue;
                    SetPixel(destX + i, destY + j, src != null ? src[y * sw + x] : RenderTexture.ClearColor);
                }
        }

        /// <summary>
        /// This is empty because SetPixel and SetPixels already change what reads and EncodeToPNG
        /// see, while Unity needs Apply before changes reach the GPU copy used for rendering.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            var png = PngBuilder.Create(m_Width, m_Height, alpha);
            for (int y = 0; y < m_Height; y++)
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = m_Pixels[y * m_Width + x];
                    png.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), alpha ? B(c.a) : (byte)255, false), x, m_Height - 1 - y);
                }
            using (var ms = new MemoryStream())
            {
                png.Save(ms);
                return ms.ToArray();
            }
        }

        static byte B(float v) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255); }
    }

    public class RenderTexture : Texture
    {
        internal static readonly Color ClearColor = new Color(0, 0, 0, 1);
        Color[] m_Pixels;
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        /// <summary>
        /// The format is ignored: pixels stay plain Color values whatever format Unity would use.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("RenderTexture size must be positive");
            m_Width = width; m_Height = height; this.depth = depth;
        }

        internal override Color[] StandInPixels(bool create)
        {
            if (m_Pixels == null && create)
            {
                m_Pixels = new Color[m_Width * m_Height];
                Array.Fill(m_Pixels, ClearColor);
            }
            return m_Pixels;
        }

        internal void StandInClear() { m_Pixels = null; }
        public void Release() { m_Pixels = null; }
    }

    public static class Graphics
    {
        // Copies (nearest-neighbour scaled) the source's pixels; a source that holds nothing leaves dest cleared.
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null) return;
            Color[] s = source.StandInPixels(false);
            if (s == null) { dest.StandInClear(); return; }
            Color[] d = dest.StandInPixels(true);
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    d[y * dest.width + x] = s[(y * source.height / dest.height) * source.width + x * source.width / dest.width];
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private RenderTexture m_TargetTexture;
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        // Draws nothing: the target is only cleared to opaque black.
        public void Render()
        {
            if (m_TargetTexture != null) m_TargetTexture.StandInClear();
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
    }

    public class Renderer : Component
    {
        [SerializeField] private string m_SortingLayerName = "Default";
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? "Default"; } }
    }

    public class TrailRenderer : Renderer
    {
        [SerializeField] private float m_Time = 5, m_StartWidth = 1, m_EndWidth = 1;
        [SerializeField] private bool m_Autodestruct;
        [SerializeField] private Gradient m_ColorGradient = new Gradient();
        public float time { get { return m_Time; } set { m_Time = value; } }
        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
        public Gradient colorGradient { get { return m_ColorGradient; } set { m_ColorGradient = value; } }

        // As Unity: with autodestruct the GameObject is destroyed once it has stood still for `time` seconds.
        public bool autodestruct
        {
            get { return m_Autodestruct; }
            set
            {
                m_Autodestruct = value;
                if (value && GetComponent<AutoDestruct>() == null) gameObject.AddComponent<AutoDestruct>();
            }
        }

        /// <summary>
        /// This is empty because a trail that draws nothing has no points, unlike Unity, which
        /// removes them.
        /// </summary>
        public void Clear() { }

        class AutoDestruct : MonoBehaviour
        {
            Vector3 m_Last;
            float m_Moved;

            void Start() { m_Last = transform.position; m_Moved = Time.time; }

            void Update()
            {
                var trail = GetComponent<TrailRenderer>();
                if (trail == null || !trail.autodestruct) { m_Moved = Time.time; return; }
                if (transform.position != m_Last) { m_Last = transform.position; m_Moved = Time.time; }
                else if (Time.time - m_Moved >= trail.time) Destroy(gameObject);
            }
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = new GradientColorKey[0];
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = new GradientAlphaKey[0];
        public GradientColorKey[] colorKeys { get { return m_ColorKeys; } set { m_ColorKeys = value; } }
        public GradientAlphaKey[] alphaKeys { get { return m_AlphaKeys; } set { m_AlphaKeys = value; } }
    }

    public struct GradientColorKey
    {
        /// <summary>
        /// Both key constructors ignore their arguments, unlike Unity, which stores colour or alpha
        /// and time in the key.
        /// </summary>
        public GradientColorKey(Color col, float time) { }
    }

    public struct GradientAlphaKey
    {
        public GradientAlphaKey(float alpha, float time) { }
    }
}
