// Stand-in for UnityEngine's Resources (Unity is not available here): loads files under Resources.Root by path without extension, cached per file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads an asset by trying the path with each of six fixed extensions under Root, so files of
    /// any other type are never found. This differs from Unity, which loads any imported asset from
    /// every Resources folder in the project.
    /// </summary>
    public static class Resources
    {
        /// <summary>Extensions tried for a path, in this order.</summary>
        static readonly string[] Extensions = { ".prefab", ".png", ".wav", ".xml", ".txt", ".bytes" };

        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Stand-in: the folder that plays Unity's Resources folders (Resources beside the running program).</summary>
        public static string Root { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>The asset at path (no extension, forward slashes) of the given type, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string basePath = Path.Combine(Root, path.Trim('/').Replace('/', Path.DirectorySeparatorChar));
            foreach (string extension in Extensions)
            {
                string file = basePath + extension;
                if (!File.Exists(file))
                {
                    continue;
                }
                Object asset = LoadFile(file);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>Every loadable asset directly in the folder, sorted by file name.</summary>
        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object)).ToArray();
        }

        static List<Object> LoadAll(string path, Type type)
        {
            var found = new List<Object>();
            string folder = Path.Combine(Root, (path ?? "").Trim('/').Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(folder))
            {
                return found;
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Array.IndexOf(Extensions, Path.GetExtension(file).ToLowerInvariant()) < 0)
                {
                    continue;
                }
                Object asset = LoadFile(file);
                if (asset != null && type.IsInstanceOfType(asset))
                {
                    found.Add(asset);
                }
            }
            return found;
        }

        static Object LoadFile(string file)
        {
            string key = Path.GetFullPath(file);
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    asset = PrefabLoader.Load(file, name);
                    break;
                case ".png":
                    var texture = new Texture2D(0, 0);
                    texture.name = name;
                    asset = texture.LoadImage(File.ReadAllBytes(file)) ? texture : null;
                    break;
                case ".wav":
                    asset = AudioClip.FromWav(name, File.ReadAllBytes(file));
                    break;
                default:
                    asset = new TextAsset(name, File.ReadAllBytes(file));
                    break;
            }
            if (asset == null)
            {
                Debug.LogWarning("Resources: " + file + " could not be read");
            }
            cache[key] = asset;
            return asset;
        }
    }
}
