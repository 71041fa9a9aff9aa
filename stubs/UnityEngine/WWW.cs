// Stand-in for UnityEngine's WWW (Unity is not available here): reads local "file://" addresses at once, no network.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly string path;
        private readonly byte[] bytes;

        /// <summary>Reads the file a "file://" URL names ("file:///tmp/a.png"); an unreadable file gives no bytes.</summary>
        public WWW(string url)
        {
            bytes = new byte[0];
            path = new Uri(url).LocalPath;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Always true: the file was read in the constructor.</summary>
        public bool isDone
        {
            get { return true; }
        }

        /// <summary>A new Texture2D with the PNG's size (Texture2D.LoadImage), named after the file; 8 x 8 when the bytes are not a PNG.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(8, 8);
                result.LoadImage(bytes);
                result.name = Path.GetFileNameWithoutExtension(path);
                return result;
            }
        }

        /// <summary>Nothing to release: the bytes are managed memory.</summary>
        public void Dispose()
        {
        }
    }
}
