// Stand-in for Unity's 2D physics as src uses it: box colliders (size and offset, scaled and
// turned by their transform), the trigger messages between overlapping colliders at each fixed
// step (at least one of the pair a trigger, as in Unity), and the overlap queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal virtual Vector2[] Corners() => new Vector2[0];
        internal bool Active => !destroyed && enabled && gameObject.activeInHierarchy && gameObject.Live;

        /// <summary>Turned off, it ends its contacts at once, so turned on again it meets them anew (OnTriggerEnter2D).</summary>
        public new bool enabled
        {
            get => base.enabled;
            set { if (base.enabled && !value) Physics2D.EndContacts(this); base.enabled = value; }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2[] Corners()
        {
            float hx = size.x / 2, hy = size.y / 2;
            return new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) }
                .Select(c => (Vector2)transform.TransformPoint(new Vector3(offset.x + c.x, offset.y + c.y, 0))).ToArray();
        }
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() { colliders.Clear(); touching.Clear(); }

        /// <summary>A collider that goes away or is turned off ends its contacts; the other side hears OnTriggerExit2D.</summary>
        internal static void Remove(Collider2D c)
        {
            colliders.Remove(c);
            EndContacts(c);
        }

        internal static void EndContacts(Collider2D c)
        {
            foreach (var pair in touching.Where(p => p.Item1 == (object)c || p.Item2 == (object)c).ToList())
            {
                touching.Remove(pair);
                Collider2D other = pair.Item1 == (object)c ? pair.Item2 : pair.Item1;
                if (other.Active) Engine.Message(other.gameObject, "OnTriggerExit2D", c);
            }
        }

        internal static void Simulate()
        {
            var live = colliders.Where(c => c.Active).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var shapes = live.ToDictionary(c => c, c => c.Corners());
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // No Rigidbody2D is needed here: any two active colliders on different objects
                    // meet if one is a trigger, while Unity sends trigger messages only when at
                    // least one side has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(shapes[a], shapes[b])) now.Add((a, b));
                }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                touching.Remove(pair);
                Send(pair, "OnTriggerExit2D");
            }
            foreach (var pair in now.ToList())
                if (pair.Item1.Active && pair.Item2.Active)
                    Send(pair, touching.Add(pair) ? "OnTriggerEnter2D" : "OnTriggerStay2D");
        }

        static void Send((Collider2D a, Collider2D b) p, string message)
        {
            if (p.a.Active) Engine.Message(p.a.gameObject, message, p.b);
            if (p.b.Active) Engine.Message(p.b.gameObject, message, p.a);
        }

        /// <summary>Separating-axis test of two convex outlines.</summary>
        static bool Overlap(Vector2[] a, Vector2[] b)
        {
            if (a.Length == 0 || b.Length == 0) return false;
            foreach (var shape in new[] { a, b })
                for (int i = 0; i < shape.Length; i++)
                {
                    Vector2 e = shape[(i + 1) % shape.Length] - shape[i];
                    var axis = new Vector2(-e.y, e.x);
                    float aMin = a.Min(p => p.x * axis.x + p.y * axis.y), aMax = a.Max(p => p.x * axis.x + p.y * axis.y);
                    float bMin = b.Min(p => p.x * axis.x + p.y * axis.y), bMax = b.Max(p => p.x * axis.x + p.y * axis.y);
                    if (aMax < bMin || bMax < aMin) return false;
                }
            return true;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            Quaternion r = Quaternion.Euler(0, 0, angle);
            var box = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) }
                .Select(c => point + (Vector2)(r * new Vector3(c.x * size.x / 2, c.y * size.y / 2, 0))).ToArray();
            return colliders.Where(c => c.Active && Overlap(box, c.Corners())).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) => OverlapBoxAll(point, new Vector2(0.001f, 0.001f), 0);
    }
}
