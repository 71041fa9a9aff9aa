// Stand-in for UnityEngine's WWW (Unity is not available here): reads local "file://" addresses at once, no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private readonly string path;

        /// <summary>"file://colormap.png" reads colormap.png from the current directory; other schemes fail with an error.</summary>
        public WWW(string url)
        {
            this.url = url;
            bytes = new byte[0];
            if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "Only file:// addresses can be read here: " + url;
                return;
            }
            path = Uri.UnescapeDataString(url.Substring("file://".Length));
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }

        public bool isDone
        {
            get { return true; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>A new Texture2D with the PNG's (or BMP's) size, named after the file; 8 x 8 when the bytes are neither.</summary>
        public Texture2D texture
        {
            get
            {
                int width = 8;
                int height = 8;
                byte[] b = bytes;
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
                {
                    width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                    height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                }
                else if (b.Length >= 26 && b[0] == (byte)'B' && b[1] == (byte)'M')
                {
                    width = BitConverter.ToInt32(b, 18);
                    height = Math.Abs(BitConverter.ToInt32(b, 22));
                }
                Texture2D result = new Texture2D(width, height);
                result.name = path != null ? Path.GetFileNameWithoutExtension(path) : "";
                return result;
            }
        }
    }
}
