// Stand-in for the Unity engine's AssetBundle, TextAsset and Resources: assets are plain files in a folder or zip.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] bytes_;

        public TextAsset() : this(new byte[0])
        {
        }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            bytes_ = bytes;
        }

        public byte[] bytes
        {
            get { return bytes_; }
        }

        public string text
        {
            get
            {
                int skip = bytes_.Length >= 3 && bytes_[0] == 0xEF && bytes_[1] == 0xBB && bytes_[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(bytes_, skip, bytes_.Length - skip);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }


    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }


    public sealed class AssetBundle : Object
    {
        // Entry path (with '/' separators) to a reader of its bytes.
        readonly Dictionary<string, Func<byte[]>> entries = new Dictionary<string, Func<byte[]>>();
        // The assembly that opened the bundle: a view's component types are looked up there first.
        System.Reflection.Assembly owner;

        AssetBundle()
        {
        }

        // A bundle is a folder or a zip file; anything else gives null, as an unreadable bundle does.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AssetBundle CreateFromFile(string path)
        {
            AssetBundle ab = Open(path);
            if (ab != null)
            {
                ab.owner = System.Reflection.Assembly.GetCallingAssembly();
            }
            return ab;
        }

        static AssetBundle Open(string path)
        {
            if (Directory.Exists(path))
            {
                AssetBundle ab = new AssetBundle { name = Path.GetFileName(path) };
                foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    string file = f;
                    ab.entries[Path.GetRelativePath(path, f).Replace('\\', '/')] = () => File.ReadAllBytes(file);
                }
                return ab;
            }
            if (File.Exists(path))
            {
                AssetBundle ab = FromZipBytes(File.ReadAllBytes(path));
                if (ab != null)
                {
                    ab.name = Path.GetFileName(path);
                }
                return ab;
            }
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            // The bundle is built at once from zip bytes; Unity reads its own bundle format, which
            // is not a zip, so such data gives a null assetBundle here.
            return new AssetBundleCreateRequest { assetBundle = FromZipBytes(binary) };
        }

        internal static AssetBundle FromZipBytes(byte[] data)
        {
            try
            {
                AssetBundle ab = new AssetBundle();
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.Name.Length == 0)
                        {
                            continue;
                        }
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = e.Open())
                        {
                            s.CopyTo(ms);
                        }
                        byte[] content = ms.ToArray();
                        ab.entries[e.FullName.Replace('\\', '/')] = () => content;
                    }
                }
                return ab;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The asset bundle can't be loaded: it is not a folder or a zip file.");
                return null;
            }
        }

        string FindEntry(string name)
        {
            foreach (string key in entries.Keys)
            {
                string noExt = Path.ChangeExtension(key, null);
                if (string.Equals(Path.GetFileName(noExt), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(noExt, name, StringComparison.OrdinalIgnoreCase))
                {
                    return key;
                }
            }
            return null;
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            string key = FindEntry(name);
            return Assets.Make(name, type, key, key == null ? null : entries[key], false, owner);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // unloadAllLoadedObjects is ignored, so assets already loaded stay usable, whereas
            // Unity with true destroys them as well.
            entries.Clear();
            destroyed = true;
        }
    }


    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Reads Application.dataPath/Resources/<path>.*; a missing prefab is a blank placeholder, a missing texture,
        // material, font or clip a blank object, a missing text null.
        public static Object Load(string path, Type type)
        {
            // Unity gives null when nothing is at the path; here a miss still yields a blank
            // object unless a TextAsset is asked for or no blank can be made for the type.
            string file = null;
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                {
                    file = f;
                    break;
                }
            }
            return Assets.Make(Path.GetFileName(path), type, file, file == null ? null : () => File.ReadAllBytes(file), true);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This frees nothing and returns a fresh operation, whereas Unity unloads assets that
            // nothing references.
            return new AsyncOperation();
        }
    }

    static class Assets
    {
        static bool IsImage(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
        }

        // The asset of the wanted type made from a file (null when there is none).
        internal static Object Make(string name, Type type, string file, Func<byte[]> read, bool blankWhenMissing, System.Reflection.Assembly owner = null)
        {
            type = type ?? typeof(Object);
            Object made;
            if (type == typeof(GameObject) && file != null && Path.GetExtension(file).ToLowerInvariant() == ".txt")
            {
                return View.Read(name, new TextAsset(read()).text, owner);
            }
            if (type == typeof(GameObject) || (file == null && type == typeof(Object) && blankWhenMissing))
            {
                GameObject prefab = new GameObject(name, false);
                prefab.placeholder = true;
                return prefab;
            }
            if (file == null)
            {
                if (!blankWhenMissing || type == typeof(TextAsset))
                {
                    return null;
                }
                made = Blank(type);
            }
            else if (typeof(Texture).IsAssignableFrom(type) || (type == typeof(Object) && IsImage(file)))
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(read());
                made = t;
            }
            else if (type == typeof(Object) || type == typeof(TextAsset))
            {
                made = new TextAsset(read());
            }
            else
            {
                made = Blank(type);
            }
            if (made != null)
            {
                made.name = name;
            }
            return made;
        }

        static Object Blank(Type type)
        {
            if (typeof(Texture).IsAssignableFrom(type))
            {
                // As large as the art whose pixels the code draws at a fixed size (the 64x64 QR logos).
                return new Texture2D(64, 64);
            }
            if (type == typeof(Material))
            {
                return new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.Create(string.Empty, 1, 1, 44100, false, false);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type)
                && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            return null;
        }
    }
}
