// Stand-in for UnityEngine.Resources: assets are files in the Resources folder next to the running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] _textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // Loads path (no extension, '/'-separated) as T; a missing texture gives a blank 2x2 Texture2D named path.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            Object asset;
            if (!_loaded.TryGetValue(key, out asset))
            {
                asset = Read(path, typeof(T));
                _loaded[key] = asset;
            }
            return asset as T;
        }

        private static Object Read(string path, Type type)
        {
            string file = Find(path);
            string extension = file == null ? null : Path.GetExtension(file).ToLowerInvariant();
            bool wantsTexture = type == typeof(Texture) || type == typeof(Texture2D);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)) && _textExtensions.Contains(extension))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (file != null && extension == ".png" && (wantsTexture || type == typeof(Sprite)))
            {
                var texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                if (texture.LoadImage(File.ReadAllBytes(file)))
                {
                    if (type != typeof(Sprite)) return texture;
                    return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            // Unity's Resources.Load returns null for any missing asset, textures included.
            return wantsTexture ? new Texture2D(2, 2) { name = path } : null;
        }

        private static string Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string full = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
            string directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory)) return null;
            string baseName = Path.GetFileName(full);
            return Directory.GetFiles(directory).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == baseName);
        }
    }
}
