// Stand-in for the rest of UnityEngine that src touches: Time, PlayerPrefs (in memory), Resources
// (placeholder assets under Art/Resources, plus prefabs the host registers), Input, Camera,
// renderers, sprites, audio and the inspector's [Header].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float time { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void DeleteAll() => values.Clear();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static void Clear() => registered.Clear();

        /// <summary>Stand-in only: the host registers a prefab it built under a Resources path.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out var o)) return o;
            string dir = Path.Combine(Engine.ArtPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Asset(file);
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Engine.ArtPath, "Resources", path);
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(Asset) : new Object[0];
            return files.Where(a => a != null).Concat(registered.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value)).ToArray();
        }

        static Object Asset(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": return new Sprite { name = name };
                case ".wav": return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
                default: return null;
            }
        }

        /// <summary>Length in seconds of a plain PCM WAV file: data bytes over bytes per second.</summary>
        static float WavLength(byte[] b) =>
            b.Length < 44 ? 0 : (float)BitConverter.ToInt32(b, 40) / Math.Max(1, BitConverter.ToInt32(b, 28));
    }

    public static class Input
    {
        /// <summary>Settable here: the host plays the mouse.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here, while Unity's Screen.width and height are read-only and
        /// give the real window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main =>
            Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        /// <summary>Orthographic camera: screen pixels to world units around the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2 - 1) * orthographicSize, p.z + position.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying when a clip is set, and nothing here clears it again; in Unity
        /// isPlaying turns false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text;
        public virtual string text { get => m_Text; set => m_Text = value; }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Light2D : MonoBehaviour
    {
        public float intensity = 1;
    }
}

// Namespaces that src names only in `using` directives; a namespace needs a type to exist.
namespace UnityEngine.SceneManagement { internal static class Empty { } }
namespace DG.Tweening { internal static class Empty { } }
namespace TMPro { internal static class Empty { } }
namespace SC { internal static class Empty { } }
namespace EasyConditions { internal static class Empty { } }
