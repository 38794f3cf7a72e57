// Stand-in for the Unity engine's rendering, sound, web and JSON types (UnityEngine). Rendering and
// sound are plain records of what the scripts set, printed where a player would see or hear it; WWW
// is a real HTTP request (HttpClient, which honours the http_proxy setting) and JsonUtility a real
// parse into public fields.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A picture's size, read from its PNG header; null for other data.</summary>
        internal static Texture2D from_png(byte[] data, string name)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
            int read(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            return new Texture2D(read(16), read(20)) { name = name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public static class RenderSettings
    {
        public static bool fog = true;
        public static Material skybox;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth, endWidth, time;
    }

    public enum LightShadows { None, Hard }

    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public class ParticleEmitter : Behaviour
    {
        public bool emit;
        /// <summary>How many particles Emit has made.</summary>
        public int particleCount;

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) => particleCount++;

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) =>
            particleCount++;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>Every clip that PlayClipAtPoint played, with its volume.</summary>
        public static readonly List<(AudioClip clip, float volume)> Played = new List<(AudioClip, float)>();

        public void Play() => PlayerLoop.Log("play " + gameObject.name);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Played.Add((clip, volume));
            PlayerLoop.Log($"sound {clip?.name} {volume}");
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    /// <summary>A GET, or a form POST when a form is given. A coroutine that yields it resumes once
    /// the answer is in.</summary>
    public class WWW
    {
        readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
        readonly string url;
        byte[] body;
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            request = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
        }

        internal bool finish()
        {
            if (body != null || error != null) return true;
            try
            {
                var response = request.GetAwaiter().GetResult();
                body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                body = new byte[0];
            }
            return true;
        }

        public string text { get { finish(); return System.Text.Encoding.UTF8.GetString(body); } }

        public Texture2D texture { get { finish(); return Texture2D.from_png(body, url); } }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
