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

        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load<Object>(path);

        // The first file in the path's folder whose name without its last extension matches, loaded as T.
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                .Select(LoadFile).OfType<T>().FirstOrDefault();
        }

        // Every asset in the folder and its subfolders.
        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).ToArray();
        }

        // WAV files load as AudioClip, PNG and JPEG images as Sprite, anything else as TextAsset; each file once.
        private static Object LoadFile(string file)
        {
            if (Cache.TryGetValue(file, out Object cached)) return cached;
            byte[] bytes = File.ReadAllBytes(file);
            string ext = Path.GetExtension(file);
            Object asset = ext == ".wav" ? new AudioClip(bytes) : ext == ".png" || ext == ".jpg" ? LoadSprite(bytes) : new TextAsset(bytes);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return Cache[file] = asset;
        }

        private static Sprite LoadSprite(byte[] bytes)
        {
            var texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
