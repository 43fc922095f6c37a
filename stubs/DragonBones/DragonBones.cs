// Stand-in for DragonBones' Unity runtime (namespace DragonBones): UnityArmatureComponent with its
// `animation` (Play, FadeIn, timeScale) and frame-event listeners, fed by placeholder files in DragonBones'
// JSON layout, Art/DragonBones/<dragonBonesJSON>.json (first armature is used):
//   {"frameRate": 24, "armature": [{"name", "frameRate"?, "animation": [{"name", "duration": frames,
//    "playTimes"?: 0 = loop (default 1), "frame": [{"duration": frames, "events": [{"name"}]}]}]}]}
// Frame events fire when playback passes their frame; the component advances by Time.deltaTime × timeScale.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    /// <summary>
    /// Only SameLayerAndGroup is declared, with the value 3 it has in DragonBones, whose enum also
    /// holds other modes such as None and All.
    /// </summary>
    public enum AnimationFadeOutMode { SameLayerAndGroup = 3 }

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        /// <summary>
        /// Only the event name is carried here, while DragonBones' EventObject also reports the
        /// armature, bone and animation state that the event came from.
        /// </summary>
        public string name;
    }

    public class AnimationState
    {
        internal Clip Clip;
        internal int PlayTimes;
        internal float Time, Last = -1;
    }

    internal class Clip
    {
        public float Duration;
        public int PlayTimes;
        public List<(float Time, string Name)> Events = new();
    }

    internal class ArmatureData
    {
        public readonly Dictionary<string, Clip> Clips = new();
        public string First;
    }

    public class Animation
    {
        public float timeScale = 1;
        readonly ArmatureData data;
        AnimationState current;

        internal Animation(ArmatureData data) { this.data = data; }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (!data.Clips.TryGetValue(animationName ?? data.First, out var clip))
            {
                Engine.Log("DragonBones: non-existent animation " + animationName);
                return null;
            }
            return current = new AnimationState { Clip = clip, PlayTimes = playTimes < 0 ? clip.PlayTimes : playTimes };
        }

        // Fading is not drawn; the new animation replaces the playing one at once.
        public AnimationState FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0,
            string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup) => Play(animationName, playTimes);

        // Advances the playing animation and returns the names of the frame events it passed
        // (each play repeats them; playTimes 0 loops forever, n plays n times and stops).
        internal List<string> Advance(float delta)
        {
            var fired = new List<string>();
            if (current == null) return fired;
            var s = current;
            s.Time += delta * timeScale;
            float duration = s.Clip.Duration, last = s.Last + 1e-4f, now = s.Time + 1e-4f; // margin as in Spine.cs
            s.Last = s.Time;
            int plays = s.PlayTimes == 0 ? int.MaxValue : s.PlayTimes;
            if (duration <= 0) plays = 1;
            int first = last > 0 && duration > 0 ? (int)(last / duration) : 0;
            int end = duration > 0 ? (int)System.Math.Min(now / duration, plays - 1) : 0;
            for (int cycle = first; cycle <= end; cycle++)
                foreach (var (time, name) in s.Clip.Events)
                {
                    float t = cycle * duration + time;
                    if (t > last && t <= now) fired.Add(name);
                }
            return fired;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public string dragonBonesJSON;
        Animation anim;
        List<(string Type, ListenerDelegate<EventObject> Listener)> listeners = new();
        static readonly Dictionary<string, ArmatureData> cache = new();

        public Animation animation => anim ??= new Animation(Load(Path.Combine(Engine.ArtPath, "DragonBones", dragonBonesJSON + ".json")));

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener) => listeners.Add((type, listener));

        void Update()
        {
            if (anim == null) return;
            // Only frame events are dispatched here. Listeners added for DragonBones' other event
            // types, such as start, complete or loopComplete, are never called.
            foreach (var name in anim.Advance(Time.deltaTime))
                foreach (var (type, listener) in listeners.ToArray())
                    if (type == EventObject.FRAME_EVENT) listener(type, new EventObject { name = name });
        }

        static ArmatureData Load(string path)
        {
            if (!cache.TryGetValue(path, out var data))
            {
                data = new ArmatureData();
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                var root = doc.RootElement;
                var armature = root.GetProperty("armature")[0];
                float frameRate = Num(armature, "frameRate", Num(root, "frameRate", 24));
                foreach (var a in armature.GetProperty("animation").EnumerateArray())
                {
                    var clip = new Clip { Duration = Num(a, "duration", 1) / frameRate, PlayTimes = (int)Num(a, "playTimes", 1) };
                    float position = 0;
                    if (a.TryGetProperty("frame", out var frames))
                        foreach (var f in frames.EnumerateArray())
                        {
                            if (f.TryGetProperty("events", out var events))
                                foreach (var e in events.EnumerateArray()) clip.Events.Add((position / frameRate, e.GetProperty("name").GetString()));
                            position += Num(f, "duration", 1);
                        }
                    string name = a.GetProperty("name").GetString();
                    data.First ??= name;
                    data.Clips[name] = clip;
                }
                cache[path] = data;
            }
            return data;
        }

        static float Num(JsonElement e, string key, float otherwise) => e.TryGetProperty(key, out var v) ? v.GetSingle() : otherwise;
    }
}
