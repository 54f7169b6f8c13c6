// Stand-in for Unity's Resources and WWW. A ScriptableObject is read from Resources/<path>.json
// beside the program; a prefab comes from a factory the host registers for a path or a prefix;
// any other texture, sprite or audio clip is a blank placeholder named after its path.
// WWW reads file:// paths; the web fails as offline (no network here), which it prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<string, Object>> factories = new Dictionary<string, Func<string, Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The host serves the prefabs (or other assets) under a path, or under a prefix ending in '/' or '*'.</summary>
        public static void AddAsset(string pathOrPrefix, Func<string, Object> factory) => factories[pathOrPrefix] = factory;

        internal static void Forget() => loaded.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
            Object result = Make(path, type);
            if (result != null) loaded[key] = result;
            return result;
        }

        static Object Make(string path, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object) && File.Exists(Json(path)))
                return File.Exists(Json(path)) ? (Object)JsonSerializer.Deserialize(File.ReadAllText(Json(path)), type == typeof(Object) ? typeof(ScriptableObject) : type, Options) : null;
            string match = factories.Keys.Where(k => k == path || (k.EndsWith("/") || k.EndsWith("*")) && path.StartsWith(k.TrimEnd('*'))).OrderByDescending(k => k.Length).FirstOrDefault();
            if (match != null)
            {
                Object asset = Engine.Asset(() => factories[match](path));
                if (asset != null && type.IsInstanceOfType(asset)) { asset.name = Path.GetFileName(path); return asset; }
            }
            if (type == typeof(GameObject)) return null;
            string name = Path.GetFileName(path);
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(AudioClip)) return AudioClip.Blank(name, 1);
            return Texture2D.Blank(name);
        }

        static string Json(string path) => Path.Combine(Folder, path + ".json");

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };

        // Fields that hold art take its path in the JSON and get the placeholder for it.
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new ArtConverter() } };

        class ArtConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) => (JsonConverter)Activator.CreateInstance(typeof(Art<>).MakeGenericType(t));
        }

        class Art<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) =>
                reader.TokenType == JsonTokenType.String ? (T)Load(reader.GetString(), t) : null;
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o) => writer.WriteStringValue(value?.name);
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public byte[] bytes { get; }
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);
        public string error { get; }
        // As in Unity, the request completes on a later frame than the one that made it.
        readonly int madeAt = Time.frameCount;
        public bool isDone => Time.frameCount > madeAt;
        public float progress => 1;
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (bytes != null) t.LoadImage(bytes); return t; } }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = url.Substring(7);
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            else
            {
                error = "Cannot resolve destination host";
                Engine.Print("Offline: " + url);
            }
        }

        public override bool keepWaiting => !isDone;
        public void LoadImageIntoTexture(Texture2D tex) { if (bytes != null) tex.LoadImage(bytes); }
        public void Dispose() { }
    }
}
