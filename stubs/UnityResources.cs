// Stand-in for UnityEngine.Resources: loads the Resources folder copied next to the assemblies, by path without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly Dictionary<(string, Type), Object> Cache = new Dictionary<(string, Type), Object>();
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
        private static readonly string[] SoundExtensions = { ".wav", ".ogg", ".mp3" };

        public static Object Load(string path) => Load<Object>(path);

        // The first file in the path's folder whose name without its last extension matches, loaded as T.
        public static T Load<T>(string path) where T : Object
        {
            string dir = ResolveDirectory(Path.GetDirectoryName(path));
            if (dir == null) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .Select(f => LoadFile(f, typeof(T)) as T).FirstOrDefault(a => a != null);
        }

        // Every asset in the folder and its subfolders.
        public static Object[] LoadAll(string path)
        {
            string dir = ResolveDirectory(path);
            if (dir == null) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(Object))).ToArray();
        }

        // Resource paths ignore case, as in Unity.
        private static string ResolveDirectory(string relative)
        {
            string dir = Root;
            foreach (string part in (relative ?? "").Split('/', '\\', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return Directory.Exists(dir) ? dir : null;
        }

        // Images load as Texture2D (or Sprite when asked), sounds as AudioClip, anything else as TextAsset.
        private static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type assetType = ImageExtensions.Contains(ext) ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
                : SoundExtensions.Contains(ext) ? typeof(AudioClip) : typeof(TextAsset);
            if (!type.IsAssignableFrom(assetType)) return null;
            if (Cache.TryGetValue((file, assetType), out Object cached)) return cached;

            Object asset;
            if (assetType == typeof(Sprite))
            {
                var texture = (Texture2D)LoadFile(file, typeof(Texture2D));
                asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else if (assetType == typeof(Texture2D))
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                asset = texture;
            }
            else
            {
                byte[] bytes = File.ReadAllBytes(file);
                asset = assetType == typeof(TextAsset) ? new TextAsset(bytes) : new AudioClip(bytes);
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return Cache[(file, assetType)] = asset;
        }
    }
}
