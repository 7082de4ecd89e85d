// Stands in for the engine: plain 2D physics with boxes only. Bodies move by MovePosition or by
// gravity and velocity, are pushed out of solid boxes, and send contact and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>A name gets the next free layer the first time it is asked for.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name with no layer; this stub instead adds the name and
            // returns its new index, so no lookup fails.
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;
        public bool isKinematic;
        internal Vector2? target;

        public void MovePosition(Vector2 position) { target = position; }

        /// <summary>
        /// Unity's default force mode divides by mass and applies in the physics step; this stub
        /// ignores mass and changes velocity at once by force times Time.deltaTime.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * Time.deltaTime; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 min { get { return (Vector2)transform.position - size / 2; } }
        internal Vector2 max { get { return (Vector2)transform.position + size / 2; } }
    }

    /// <summary>
    /// Unity's Collision2D carries the colliders and contact points; this one has no members.
    /// </summary>
    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> triggering = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                float enterX = Slab(origin.x, d.x, box.min.x, box.max.x, out float exitX);
                float enterY = Slab(origin.y, d.y, box.min.y, box.max.y, out float exitY);
                float enter = Math.Max(enterX, enterY);
                if (enter > Math.Min(exitX, exitY) || Math.Min(exitX, exitY) < 0 || enter > distance || Math.Max(enter, 0) >= nearest)
                {
                    continue;
                }
                nearest = Math.Max(enter, 0);
                // A ray that starts inside a box hits it at once, facing back along the ray.
                Vector2 normal = enter < 0 ? d * -1 : enterX > enterY ? new Vector2(-Math.Sign(d.x), 0) : new Vector2(0, -Math.Sign(d.y));
                best = new RaycastHit2D { collider = box, normal = normal };
            }
            return best;
        }

        /// <summary>Where the ray enters and leaves the slab min..max on one axis.</summary>
        static float Slab(float origin, float d, float min, float max, out float exit)
        {
            if (Math.Abs(d) < 1e-6f)
            {
                bool inside = origin >= min && origin <= max;
                exit = inside ? float.MaxValue : float.MinValue;
                return inside ? float.MinValue : float.MaxValue;
            }
            float t1 = (min - origin) / d, t2 = (max - origin) / d;
            exit = Math.Max(t1, t2);
            return Math.Min(t1, t2);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Boxes(layerMask).FindAll(box =>
            {
                Vector2 closest = new Vector2(Math.Clamp(point.x, box.min.x, box.max.x), Math.Clamp(point.y, box.min.y, box.max.y));
                return (closest - point).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        static List<BoxCollider2D> Boxes(int layerMask)
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject o in Engine.objects)
            {
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                if (box != null && box.enabled && o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                {
                    boxes.Add(box);
                }
            }
            return boxes;
        }

        static bool Near(BoxCollider2D a, BoxCollider2D b, float margin)
        {
            return a.min.x < b.max.x + margin && b.min.x < a.max.x + margin
                && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
        }

        internal static void Simulate()
        {
            List<BoxCollider2D> boxes = Boxes(~0);
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject o in Engine.objects)
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body != null && o.activeInHierarchy)
                {
                    bodies.Add(body);
                }
            }

            // Unity steps 2D physics by Time.fixedDeltaTime; here each Simulate call moves bodies
            // by Time.deltaTime.
            foreach (Rigidbody2D body in bodies)
            {
                Vector3 at = body.transform.position;
                if (body.target.HasValue)
                {
                    body.transform.position = new Vector3(body.target.Value.x, body.target.Value.y, at.z);
                    body.target = null;
                }
                else if (!body.isKinematic)
                {
                    body.velocity += new Vector2(0, -9.81f) * body.gravityScale * Time.deltaTime;
                    body.transform.position = at + (Vector3)(body.velocity * Time.deltaTime);
                }
            }

            foreach (Rigidbody2D body in bodies)
            {
                BoxCollider2D a = body.GetComponent<BoxCollider2D>();
                if (body.isKinematic || a == null || !boxes.Contains(a) || a.isTrigger)
                {
                    continue;
                }
                foreach (BoxCollider2D b in boxes)
                {
                    if (b.isTrigger || b.gameObject == a.gameObject || !Near(a, b, 0))
                    {
                        continue;
                    }
                    // Out along the shorter way; the velocity on that axis stops.
                    float left = a.max.x - b.min.x, right = b.max.x - a.min.x;
                    float down = a.max.y - b.min.y, up = b.max.y - a.min.y;
                    if (Math.Min(left, right) < Math.Min(down, up))
                    {
                        body.transform.position += new Vector3(left < right ? -left : right, 0);
                        body.velocity.x = 0;
                    }
                    else
                    {
                        body.transform.position += new Vector3(0, down < up ? -down : up);
                        body.velocity.y = 0;
                    }
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    if (!a.isTrigger && !b.isTrigger && Near(a, b, 0.01f)
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null))
                    {
                        // Only OnCollisionStay2D is sent here; Unity also sends OnCollisionEnter2D
                        // and OnCollisionExit2D, which this stub never does.
                        Engine.SendToObject(a.gameObject, "OnCollisionStay2D", new Collision2D());
                        Engine.SendToObject(b.gameObject, "OnCollisionStay2D", new Collision2D());
                    }
                    // Unity sends trigger messages only when one side has a Rigidbody2D; here any
                    // two boxes where one is a trigger are enough.
                    if ((a.isTrigger || b.isTrigger) && Near(a, b, 0))
                    {
                        overlapping.Add((a, b));
                        if (!triggering.Contains((a, b)))
                        {
                            Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                            Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                        }
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in triggering)
            {
                if (!overlapping.Contains((a, b)))
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            triggering = overlapping;
        }
    }
}
