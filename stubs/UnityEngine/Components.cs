// Stand-in for the Unity engine's rendering, camera, audio, animation, particle and video
// components: plain state holders that remember what the scripts set and played; nothing is drawn
// or heard. ImageConversion.EncodeToJPG hands on to the StbImageWriteSharp package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        [NonSerialized] internal Camera drawnBy;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    /// <summary>Pixels kept bottom row first, as Unity does.</summary>
    public class Texture2D : Texture
    {
        [NonSerialized] internal Color32[] pixels;
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Nothing is drawn, so the screen (or active render texture) holds its camera's background colour.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var cam = RenderTexture.active != null ? RenderTexture.active.drawnBy : Camera.main;
            Color32 c = cam != null ? cam.backgroundColor : Color.black;
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = c;
        }
        public void Apply() { }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75)
        {
            var rgb = new byte[tex.width * tex.height * 3];
            for (int y = 0; y < tex.height; y++)
                for (int x = 0; x < tex.width; x++)
                {
                    // The file's first row is the texture's top row.
                    var p = tex.pixels[(tex.height - 1 - y) * tex.width + x];
                    int i = (y * tex.width + x) * 3;
                    rgb[i] = p.r; rgb[i + 1] = p.g; rgb[i + 2] = p.b;
                }
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(rgb, tex.width, tex.height, ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) => new Sprite { texture = texture };
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingLayerID;
        [NonSerialized] bool ownMaterial;
        /// <summary>An unknown name leaves the renderer on the Default layer.</summary>
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = Math.Max(0, SortingLayer.NameToID(value)); }
        /// <summary>Reading gives this renderer its own copy of the shared material, made on first read; setting shares the given one.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Orthographic, looking along +z without rotation; the view is orthographicSize high on each side of the centre.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public RenderTexture targetTexture;
        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public float aspect => (float)Screen.width / Screen.height;
        public void Render() { if (targetTexture != null) targetTexture.drawnBy = this; }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Remembers what it played; a clip that doesn't loop ends after its length in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        /// <summary>Every clip played, by Play or PlayOneShot, oldest first (the host's record).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
        /// <summary>Without a clip nothing plays.</summary>
        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Time.realtimeSinceStartup;
            played.Add(clip);
        }
        public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) played.Add(oneShot); }
        public void Stop() => playing = false;
    }

    /// <summary>Keeps the last state played and every parameter set.</summary>
    public class Animator : Behaviour
    {
        public float playbackTime;
        /// <summary>The state last started by Play (the host's record).</summary>
        [NonSerialized] public string currentState;
        /// <summary>Parameter values by name; a trigger is true once set (the host's record).</summary>
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Play(string stateName) => currentState = stateName;
        public void SetTrigger(string name) => values[name] = true;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing, emitting = true;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A view on its particle system, as in Unity: setting enabled on a copy changes the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem s) { system = s; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>Plays from when it is enabled (playOnAwake) until it is stopped; the host stops it when the video would end.</summary>
    public class VideoPlayer : MonoBehaviour
    {
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        void OnEnable() { if (playOnAwake) Play(); }
    }
}
