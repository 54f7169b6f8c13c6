// Stand-in for Unity's textures and sprites: Texture2D holds real pixels (PNG and JPG through
// StbImageSharp, PNG out through StbImageWriteSharp); screen captures are blank.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal Color[] pixels = new Color[0];
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }

        internal void CopyFrom(Texture source)
        {
            width = source.width;
            height = source.height;
            pixels = (Color[])source.pixels.Clone();
        }

        internal void Allocate(int w, int h, Color fill)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = fill;
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format;
            Allocate(width, height, Color.clear);
        }

        /// <summary>The blank placeholder for art that is not here.</summary>
        public static Texture2D Blank(string name) { var t = new Texture2D(4, 4) { name = name }; t.Allocate(4, 4, Color.white); return t; }

        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge here, whatever wrapMode
        /// holds; Unity clamps or repeats by the wrap mode.
        /// </summary>
        int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
        public Color GetPixel(int x, int y) => pixels.Length == 0 ? Color.clear : pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            var result = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) result[j * w + i] = GetPixel(x + i, y + j);
            return result;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(int x, int y, int w, int h, Color[] colors)
        {
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
        }
        public Color32[] GetPixels32() => Array.ConvertAll(pixels, c => (Color32)c);
        public void SetPixels32(Color32[] colors) => SetPixels(Array.ConvertAll(colors, c => (Color)c));
        /// <summary>
        /// Apply does nothing in this stub, since pixels are kept only in the array; Unity uploads
        /// the changes to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        /// <summary>
        /// Compress leaves format and pixels unchanged here, unlike Unity, which converts the
        /// texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }
        /// <summary>
        /// Resize clears every pixel to transparent here; Unity leaves the contents undefined.
        /// </summary>
        public bool Resize(int w, int h) { Allocate(w, h, Color.clear); return true; }

        // Reads from the active render texture into this one.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    Color c = rt != null && sx < rt.width && sy < rt.height ? rt.pixels[sy * rt.width + sx] : Color.black;
                    SetPixel(destX + i, destY + j, c);
                }
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                Allocate(img.Width, img.Height, Color.clear);
                // Image rows run top down; texture rows run bottom up.
                for (int y = 0; y < img.Height; y++)
                    for (int x = 0; x < img.Width; x++)
                    {
                        int o = ((img.Height - 1 - y) * img.Width + x) * 4;
                        pixels[y * img.Width + x] = new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]);
                    }
                return true;
            }
            catch (Exception) { return false; }
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    int o = ((height - 1 - y) * width + x) * 4;
                    data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a;
                }
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { Allocate(width, height, Color.clear); }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
    }

    public static class Graphics
    {
        public static void CopyTexture(Texture src, Texture dst) => dst.CopyFrom(src);
        /// <summary>
        /// Blit copies the source's size and pixels into dst as they are, resizing dst, with no
        /// scaling or material; Unity draws the source stretched over the destination.
        /// </summary>
        public static void Blit(Texture src, RenderTexture dst) => CopyTexture(src, dst);
    }

    public static class ScreenCapture
    {
        // Nothing is drawn here: the capture is a blank picture of the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            var shot = new Texture2D(Screen.width, Screen.height);
            File.WriteAllBytes(Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename), shot.EncodeToPNG());
            Engine.Print("Screenshot saved: " + filename);
        }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Bounds bounds => new Bounds(new Vector3(rect.width / 2 - pivot.x, rect.height / 2 - pivot.y) / pixelsPerUnit, new Vector3(rect.width, rect.height) / pixelsPerUnit);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name };

        /// <summary>The blank placeholder for art that is not here.</summary>
        public static Sprite Blank(string name)
        {
            Sprite s = Create(Texture2D.Blank(name), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
