// Stand-in for Unity's textures: a texture keeps its size and no pixels; LoadImage reads the size from a PNG or JPEG
// header and refuses other bytes; render textures are only targets a camera names.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Takes the size of the PNG or JPEG image in data; false, and the texture unchanged, for other bytes.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }

        /// <summary>
        /// Nothing is rendered, so there are no pixels to read.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        private static bool ReadPngSize(byte[] data, out int w, out int h)
        {
            w = h = 0;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            for (var i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            w = BigEndian(data, 16, 4);
            h = BigEndian(data, 20, 4);
            return w > 0 && h > 0;
        }

        /// <summary>
        /// Walks the JPEG's segments to the frame header (SOF0 to SOF15 but DHT, JPG and DAC), which holds the size.
        /// </summary>
        private static bool ReadJpegSize(byte[] data, out int w, out int h)
        {
            w = h = 0;
            if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            var at = 2;
            while (at + 9 <= data.Length && data[at] == 0xFF)
            {
                var marker = data[at + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = BigEndian(data, at + 5, 2);
                    w = BigEndian(data, at + 7, 2);
                    return w > 0 && h > 0;
                }
                at += 2 + BigEndian(data, at + 2, 2);
            }
            return false;
        }

        private static int BigEndian(byte[] data, int at, int count)
        {
            var value = 0;
            for (var i = 0; i < count; i++)
            {
                value = (value << 8) | data[at + i];
            }
            return value;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The render texture that ReadPixels reads from.
        /// </summary>
        public static RenderTexture active { get; set; }
    }
}
