// Stand-in for the engine's Resources: assets read from the Resources folder beside the program
// (.wav/.mp3 as AudioClip, .png as Texture2D, sorted by name) and prefabs the host registers by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path)
        {
            Object registered = Engine.Resource(path);
            if (registered != null)
                return registered;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
                return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : LoadFile(file);
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
                return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(LoadFile).Where(o => o != null).ToArray();
        }

        static Object LoadFile(string file)
        {
            if (cache.TryGetValue(file, out Object cached) && cached)
                return cached;
            Object asset = null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".wav" || ext == ".mp3")
                asset = AudioClip.LoadFile(file);
            else if (ext == ".png")
            {
                byte[] png = File.ReadAllBytes(file);
                // Only the PNG header's width and height are read here, and a file too short for
                // them gives 1; no pixels are loaded, unlike Unity, which imports the whole image.
                asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (asset != null)
                cache[file] = asset;
            return asset;
        }

        static int BigEndian(byte[] b, int at) => b.Length < at + 4 ? 1 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

        /// <summary>
        /// Does nothing in this stub, whereas Unity's version frees unreferenced assets and returns
        /// an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
