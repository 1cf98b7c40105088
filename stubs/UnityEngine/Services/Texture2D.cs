// Stand-in for UnityEngine.Texture2D: real pixels (rows from the bottom, as Unity) with PNG encode and load.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        private void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != _pixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture size");
            Array.Copy(colors, _pixels, colors.Length);
        }

        /// <summary>
        /// Does nothing here, while Unity uploads the pixels to the GPU; this stub only keeps them
        /// in memory.
        /// </summary>
        public void Apply()
        {
        }

        // Copies from RenderTexture.active; nothing renders there, so the region reads as blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = Math.Min((int)source.width, width - destX);
            int h = Math.Min((int)source.height, height - destY);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++) _pixels[(destY + y) * width + destX + x] = new Color(0f, 0f, 0f, 0f);
            }
        }

        public byte[] EncodeToPNG()
        {
            var rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = _pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    rgba[i] = ToByte(c.r);
                    rgba[i + 1] = ToByte(c.g);
                    rgba[i + 2] = ToByte(c.b);
                    rgba[i + 3] = ToByte(c.a);
                }
            }
            return Png.Encode(width, height, rgba);
        }

        // Replaces size and pixels with the PNG's; false (texture unchanged) when the data is not a readable PNG.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is read here, while Unity's LoadImage also accepts JPG.
            int w, h;
            byte[] rgba = Png.Decode(data, out w, out h);
            if (rgba == null) return false;
            Resize(w, h);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 4;
                    _pixels[(h - 1 - y) * w + x] = new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
                }
            }
            return true;
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }
    }
}
