// Stand-in for the Unity engine's player loop, run headless. Not Unity API: the host (a test or
// the start program) drives it with Engine.Step/Run. Per frame, in Unity's order: pending Start
// calls, FixedUpdate and the 2D trigger messages at the fixed step, Update, Invoke timers,
// LateUpdate, then the destructions that fell due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame; FixedUpdate runs once a frame at this step.</summary>
        public const float FrameTime = 0.02f;
        public static string ArtPath => Path.Combine(AppContext.BaseDirectory, "Art");
        /// <summary>What Unity would log as an error: missing receivers and exceptions in scripts.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static int prefabDepth;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>GameObjects created inside this scope are prefab templates: no Awake, no frames.</summary>
        public static IDisposable Prefab() { prefabDepth++; return new Scope(); }
        sealed class Scope : IDisposable { public void Dispose() => prefabDepth--; }

        public static void Reset()
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); components.Clear(); doomed.Clear(); Errors.Clear();
            Physics2D.Clear(); Resources.Clear(); PlayerPrefs.DeleteAll(); Input.mousePosition = Vector3.zero;
            Time.time = 0; Time.deltaTime = FrameTime; prefabDepth = 0;
        }

        public static void Run(float seconds) => Step((int)Math.Round(seconds / FrameTime));

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.time += FrameTime;
            // Every frame advances time by exactly FrameTime, so deltaTime never varies and does
            // not follow real elapsed time as it does in Unity.
            Time.deltaTime = FrameTime;
            Starts();
            Each("FixedUpdate");
            Physics2D.Simulate();
            Starts();
            Each("Update");
            foreach (var b in Behaviours()) RunInvokes(b);
            Each("LateUpdate");
            foreach (var d in doomed.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();
        static bool Running(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Starts()
        {
            foreach (var b in Behaviours().Where(b => Running(b) && b.awoken && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours().Where(b => Running(b) && b.started)) Call(b, message);
        }

        static void RunInvokes(MonoBehaviour b)
        {
            for (int i = 0; i < b.invokes.Count && !b.destroyed; i++)
            {
                var (method, next, rate) = b.invokes[i];
                if (next > Time.time + 1e-4f) continue;
                if (rate > 0) b.invokes[i] = (method, next + rate, rate);
                else b.invokes.RemoveAt(i--);
                Call(b, method);
            }
        }

        internal static void Register(Component c, bool awake)
        {
            components.Add(c);
            if (c is Collider2D col) Physics2D.colliders.Add(col);
            if (awake && c is MonoBehaviour b) Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.Live || !go.activeInHierarchy) return;
            go.awoken = true;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (var child in go.transform.children.ToList()) AwakeHierarchy(child.gameObject);
        }

        static MethodInfo[] Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return methods[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a message on one behaviour; returns false when it has no such method.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            foreach (var m in Find(b.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && !(hasArg && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)))) continue;
                try { m.Invoke(b, ps.Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Log($"{b.GetType().Name}.{name}: {e.InnerException}"); }
                return true;
            }
            return false;
        }

        internal static void Log(string error)
        {
            Errors.Add(error);
            Console.Error.WriteLine(error);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                received |= !b.destroyed && Call(b, name, value, hasArg);
            if (!received) Log($"SendMessage {name} has no receiver!");
        }

        internal static void Message(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Call(b, name, arg, true);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            doomed.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // A Transform passed here is silently left alone, while Unity refuses to destroy a
            // Transform and logs an error telling the caller to destroy the GameObject instead.
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Collider2D col) Physics2D.Remove(col);
            if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        #region Instantiate
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                if (c.gameObject.Live) Register(c, false);
            AwakeHierarchy(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, awoken = false };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what Unity serializes: public fields and [SerializeField] ones.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    if (Convert(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
        }

        static bool Convert(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            switch (value)
            {
                // A null field stays null in the copy, while Unity's serializer gives a null field
                // of a [Serializable] class type a new default instance when it clones.
                case null: return true;
                case Object o: result = map.TryGetValue(o, out var mapped) ? mapped : o; return true;
                case string _: return true;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        if (Convert(a.GetValue(i), array.GetType().GetElementType(), map, out var e)) array.SetValue(e, i);
                    result = array; return true;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) if (Convert(item, null, map, out var e2)) copy.Add(e2);
                    result = copy; return true;
            }
            Type vt = value.GetType();
            if (vt.IsValueType) return true;
            if (!vt.IsSerializable || typeof(Delegate).IsAssignableFrom(vt)) return false;
            var clone = Activator.CreateInstance(vt);
            CopyFields(value, clone, map);
            result = clone; return true;
        }
        #endregion
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
