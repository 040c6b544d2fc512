// Stand-in for Unity's UnityEngine.Resources and TextAsset: loads from the game's Resources folder (copied beside the
// program): text files as TextAsset, blank files as AudioClip; a sprite with no file is a blank placeholder; prefabs
// are objects the host registers under their path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text)
        {
            _bytes = System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        /// <summary>
        /// The Resources folder; by default the one beside the program.
        /// </summary>
        public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Registers an object (a prefab) under a path, as if it lay in the Resources folder.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            Registered[Normalize(path)] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (Registered.TryGetValue(Normalize(path), out asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            var file = FindFile(path);
            if (file != null)
            {
                return FromFile(file, type);
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(RootPath, path);
            var found = new List<T>();
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var asset = FromFile(file, typeof(T)) as T;
                    if (asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            found.AddRange(Registered.Where(r => r.Key.StartsWith(Normalize(path) + "/", StringComparison.Ordinal)).Select(r => r.Value).OfType<T>());
            return found.ToArray();
        }

        private static Object FromFile(string file, Type type)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = name };
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            return null;
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(RootPath, path);
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            var name = Path.GetFileName(full);
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }
    }
}
