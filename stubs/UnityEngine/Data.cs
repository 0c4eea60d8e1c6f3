// Stand-in for the Unity engine (UnityEngine): PlayerPrefs in a file, Resources from the output folder,
// textures, and WWW over real HTTP to this machine only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        }

        static Store store;
        static string loadedFrom;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store prefs
        {
            get
            {
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return store;
            }
        }

        public static string GetString(string key, string defaultValue = "") { string v; return prefs.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { int v; return prefs.ints.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetString(string key, string value) { DeleteKey(key); prefs.strings[key] = value; Save(); }
        public static void SetInt(string key, int value) { DeleteKey(key); prefs.ints[key] = value; Save(); }
        public static bool HasKey(string key) { return prefs.strings.ContainsKey(key) || prefs.ints.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            prefs.strings.Remove(key);
            prefs.ints.Remove(key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (found == null) return null;
            byte[] bytes = File.ReadAllBytes(found);
            Object asset;
            switch (Path.GetExtension(found).ToLowerInvariant())
            {
                // The file's bytes are not passed to the clip, so it holds no sound data read from
                // the file.
                case ".wav": asset = new AudioClip(); break;
                // Images fall here too and come back as TextAsset, so Load<Texture2D> gives null
                // where Unity would load the texture.
                default: asset = new TextAsset(bytes); break;
            }
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public enum TextureFormat { DXT1 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // Size from a PNG header; null when the bytes are not a PNG.
        internal static Texture2D fromImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return null;
            return new Texture2D(readInt(data, 16), readInt(data, 20));
        }

        internal void resize(Texture2D from)
        {
            width = from.width;
            height = from.height;
        }

        static int readInt(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        Task transfer;
        byte[] _bytes = new byte[0];
        string _error;

        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) uri = new Uri(Path.GetFullPath(url));
            if (uri.IsFile)
                transfer = Task.Run(() => _bytes = File.ReadAllBytes(uri.LocalPath)).ContinueWith(t => fail(t));
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && isThisMachine(uri.Host))
                transfer = Task.Run(() => request(uri, form)).ContinueWith(t => fail(t));
            else
                _error = "Cannot resolve destination host";
        }

        // These machines have no internet: only loopback addresses are reached, nothing is sent elsewhere.
        static bool isThisMachine(string host)
        {
            IPAddress address;
            return host == "localhost" || (IPAddress.TryParse(host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address));
        }

        async Task request(Uri uri, WWWForm form)
        {
            HttpResponseMessage response = form == null ? await http.GetAsync(uri)
                : await http.PostAsync(uri, new FormUrlEncodedContent(form.fields));
            _bytes = await response.Content.ReadAsByteArrayAsync();
            if ((int)response.StatusCode >= 400) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }

        void fail(Task t)
        {
            if (t.IsFaulted) _error = t.Exception.GetBaseException().Message;
        }

        public bool isDone { get { return transfer == null || transfer.IsCompleted; } }
        public string error { get { return isDone ? _error : null; } }
        public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Only PNG data gives a texture; JPG or any other data gives null here, where Unity
        /// returns a small question-mark image.
        /// </summary>
        public Texture2D texture { get { return Texture2D.fromImage(bytes); } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            Texture2D image = Texture2D.fromImage(bytes);
            // Throws where Unity would load a small question-mark image into the texture.
            if (image == null) throw new InvalidOperationException("not an image: " + url);
            // Only the width and height are copied; no pixel data is kept.
            tex.resize(image);
        }

        public void Dispose() { }
    }
}
