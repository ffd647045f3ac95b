// Stand-in for the engine's WWW loader and Texture2D, written from the game's calls; it is not
// the engine's code. PNG encoding is handed to StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Reads the text at a file: URL.
    /// </summary>
    public class WWW
    {
        public WWW(string url)
        {
            text = File.ReadAllText(new Uri(url).LocalPath);
        }

        public string text { get; }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[y * width + x] = color;
        }

        public void Apply()
        {
        }

        /// <summary>
        /// An RGB PNG of the pixels; row 0 is the bottom row, as the engine counts them.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 3];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var pixel = _pixels[y * width + x];
                    var at = ((height - 1 - y) * width + x) * 3;
                    data[at] = Channel(pixel.r);
                    data[at + 1] = Channel(pixel.g);
                    data[at + 2] = Channel(pixel.b);
                }
            }
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }

        private static byte Channel(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// Holds the namespace that the file sample imports; the sample loads through WWW.
    /// </summary>
    internal static class Namespace
    {
    }
}
