// Stand-in for Unity's Resources folder and assets: views (<Resources>/<path>.prefab, read by Views), text
// tables (<path>.csv or .txt), and blank placeholders for art ("Prefabs/Images/...": a SpriteRenderer with a
// blank sprite) and sound ("Audio/...": a 1 s AudioClip). <Resources> is the folder beside the running program.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            // Image and audio paths give a placeholder whether or not any file exists, unlike
            // Unity, which returns null when nothing is stored at the path.
            if (path.StartsWith("Prefabs/Images/"))
            {
                var asset = new GameObject(last, false, false);
                asset.builder = () =>
                {
                    var go = new GameObject(last, false, true);
                    go.AddComponent<SpriteRenderer>().sprite = new Sprite(last);
                    return go;
                };
                return asset;
            }
            if (path.StartsWith("Prefabs/") && File.Exists(Path.Combine(Folder, path + ".prefab")))
            {
                var asset = new GameObject(last, false, false);
                asset.builder = () => Views.Build(path);
                return asset;
            }
            if (path.StartsWith("Audio/")) return new AudioClip { name = last };
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Any type other than TextAsset is ignored and the path is loaded as by Load(path),
            // unlike Unity, which returns only an asset of the requested type.
            if (systemTypeInstance != typeof(TextAsset)) return Load(path);
            foreach (var ext in new[] { ".csv", ".txt" })
            {
                var file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
            texture = new Texture2D(100, 100);
        }

        public Texture2D texture { get; }
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Blank pixels (nothing is drawn here); EncodeToPNG writes a real PNG of them.</summary>
    public class Texture2D : Texture
    {
        readonly int width, height, channels;
        readonly byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            channels = textureFormat == TextureFormat.RGB24 ? 3 : 4;
            pixels = new byte[width * height * channels];
        }

        /// <summary>Reads the screen, which is blank: the pixels stay black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        /// <summary>
        /// Does nothing here; in Unity it uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * channels, width * channels);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = (byte)(channels == 3 ? 2 : 6);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 12];
            WriteBigEndian(buf, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            data.CopyTo(buf, 8);
            WriteBigEndian(buf, 8 + data.Length, Crc(buf, 4, data.Length + 4));
            s.Write(buf, 0, buf.Length);
        }

        static uint Crc(byte[] b, int start, int count)
        {
            uint c = 0xffffffff;
            for (int i = start; i < start + count; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        static void WriteBigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    /// <summary>Plays a clip for its length (or on, when looping); there is no sound device.</summary>
    public class AudioSource : Behaviour
    {
        float startedAt = -1;
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { return clip != null && startedAt >= 0 && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { startedAt = Time.time; }
    }

    public class AudioReverbFilter : Behaviour { }
}
