// Stand-in for the Unity engine: WWW downloads over HTTP (when made, so a coroutine that yields it
// waits one frame), AssetBundle reads a zip archive. Host names listed in the environment variable
// WWW_HOSTS ("name=address,...") are sent to that address instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        private readonly byte[] bytes = new byte[0];

        public string error { get; private set; }
        public string data { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return new AssetBundle(bytes); } }

        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = http.GetAsync(MapHost(url)).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        private WWW(byte[] bytes) { this.bytes = bytes; }

        /// <summary>Keeps one bundle a URL and version.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = version + " " + url;
            if (cache.TryGetValue(key, out byte[] cached)) return new WWW(cached);
            WWW www = new WWW(url);
            if (www.error == null) cache[key] = www.bytes;
            return www;
        }

        public void Dispose() { }

        private static string MapHost(string url)
        {
            UriBuilder uri = new UriBuilder(url);
            foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                if (parts[0] == uri.Host) uri.Host = parts[1];
            }
            return uri.Uri.ToString();
        }
    }

    public class AssetBundle : Object
    {
        private ZipArchive archive;

        internal AssetBundle(byte[] bytes) { archive = new ZipArchive(new MemoryStream(bytes)); }

        /// <summary>The entry of that name, with any extension: as its text, or as a Sprite of that name.</summary>
        public Object Load(string name, Type type)
        {
            ZipArchiveEntry entry = archive.Entries.FirstOrDefault(e => Path.GetFileNameWithoutExtension(e.Name) == name);
            if (entry == null) return null;
            if (type == typeof(TextAsset))
                using (StreamReader reader = new StreamReader(entry.Open()))
                    return new TextAsset(reader.ReadToEnd()) { name = name };
            return type == typeof(Sprite) ? new Sprite { name = name } : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            archive.Dispose();
        }
    }
}
