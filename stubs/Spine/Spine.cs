// Stand-in for the Spine C# runtime (namespace Spine): AnimationState with its tracks and events,
// TrackEntry, Event, Skeleton and Bone, fed by placeholder skeleton files in Spine's JSON export layout:
//   {"bones": [{"name", "parent", "x", "y", "rotation"}], "events": {name: {"string"}},
//    "animations": {name: {"events": [{"time", "name", "string"}], other timelines: only their "time" keys count}}}
// An animation lasts until its latest key. Bone poses are the setup pose (animations do not move bones).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Spine
{
    public class Event
    {
        public Event(float time, string stringValue) { Time = time; String = stringValue; }
        public float Time { get; }
        public string String { get; set; }
    }

    public class TrackEntry
    {
        internal SkeletonData.Animation Animation;
        internal bool Loop;
        internal float TrackTime, TrackLast = -1;
        public float MixDuration { get; set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        public event TrackEntryEventDelegate Event;
        public float TimeScale { get; set; } = 1;
        readonly Func<SkeletonData> data;
        readonly Dictionary<int, TrackEntry> tracks = new();

        internal AnimationState(Func<SkeletonData> data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!data().Animations.TryGetValue(animationName, out var animation))
                throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
        }

        // Advances every track by delta × TimeScale, then fires the event keys that playback passed
        // (time in (last, now]; looping animations repeat them every loop, the others stop at their end).
        internal void Update(float delta)
        {
            var fired = new List<(TrackEntry, Event)>();
            foreach (var entry in tracks.Values)
            {
                entry.TrackTime += delta * TimeScale;
                // The small margin keeps summed frame times (0.02 is inexact as a float) from firing a frame late.
                float last = entry.TrackLast + 1e-4f, now = entry.TrackTime + 1e-4f, duration = entry.Animation.Duration;
                entry.TrackLast = entry.TrackTime;
                bool loop = entry.Loop && duration > 0;
                int first = loop && last > 0 ? (int)(last / duration) : 0, end = loop ? (int)(now / duration) : 0;
                for (int cycle = first; cycle <= end; cycle++)
                    foreach (var e in entry.Animation.Events)
                    {
                        float t = cycle * duration + e.Time;
                        if (t > last && t <= now) fired.Add((entry, e));
                    }
            }
            foreach (var (entry, e) in fired) Event?.Invoke(entry, e);
        }
    }

    public class Bone
    {
        internal Bone Parent;
        internal float Rotation;
        public float X { get; set; }
        public float Y { get; set; }
        // Skeleton space: the bone chain's offsets summed (rotation does not turn the offsets).
        public float WorldX => X + (Parent?.WorldX ?? 0);
        public float WorldY => Y + (Parent?.WorldY ?? 0);
        public float WorldRotationX => Rotation + (Parent?.WorldRotationX ?? 0);
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new();

        internal Skeleton(SkeletonData data)
        {
            foreach (var b in data.Bones)
                bones[b.Name] = new Bone { Parent = b.Parent == null ? null : bones[b.Parent], X = b.X, Y = b.Y, Rotation = b.Rotation };
        }

        public Bone FindBone(string boneName) => bones.TryGetValue(boneName, out var bone) ? bone : null;
    }

    internal class SkeletonData
    {
        internal class Animation { public float Duration; public List<Event> Events = new(); }
        internal record BoneData(string Name, string Parent, float X, float Y, float Rotation);

        public readonly List<BoneData> Bones = new();
        public readonly Dictionary<string, Animation> Animations = new();
        static readonly Dictionary<string, SkeletonData> cache = new();

        public static SkeletonData Load(string path)
        {
            if (cache.TryGetValue(path, out var cached)) return cached;
            var data = new SkeletonData();
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            var root = doc.RootElement;
            if (root.TryGetProperty("bones", out var bones))
                foreach (var b in bones.EnumerateArray())
                    data.Bones.Add(new BoneData(b.GetProperty("name").GetString(), Str(b, "parent"), Num(b, "x"), Num(b, "y"), Num(b, "rotation")));
            root.TryGetProperty("events", out var events);
            if (root.TryGetProperty("animations", out var animations))
                foreach (var a in animations.EnumerateObject())
                {
                    var animation = data.Animations[a.Name] = new Animation { Duration = LatestTime(a.Value) };
                    if (a.Value.TryGetProperty("events", out var keys))
                        foreach (var k in keys.EnumerateArray())
                        {
                            string name = k.GetProperty("name").GetString();
                            string value = Str(k, "string");
                            if (value == null && events.ValueKind == JsonValueKind.Object && events.TryGetProperty(name, out var ev)) value = Str(ev, "string");
                            animation.Events.Add(new Event(Num(k, "time"), value ?? name));
                        }
                }
            return cache[path] = data;
        }

        static string Str(JsonElement e, string key) => e.TryGetProperty(key, out var v) ? v.GetString() : null;
        static float Num(JsonElement e, string key) => e.TryGetProperty(key, out var v) ? v.GetSingle() : 0;

        // The latest "time" of any key in any timeline of the animation.
        static float LatestTime(JsonElement e)
        {
            float max = 0;
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var p in e.EnumerateObject())
                    max = Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : LatestTime(p.Value));
            else if (e.ValueKind == JsonValueKind.Array)
                foreach (var item in e.EnumerateArray()) max = Math.Max(max, LatestTime(item));
            return max;
        }
    }
}
