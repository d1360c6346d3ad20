// Stand-in for the Unity engine's 2D physics and visibility: Rigidbody2D moves by its velocity,
// box colliders overlap as axis-aligned boxes, renderers leaving the main camera's view get
// OnBecameInvisible. No rendering.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// There is no gravity or drag here: velocity changes only when scripts set it, unlike Unity,
    /// which pulls dynamic bodies down by gravity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 center = transform.position + offset;
                Vector3 half = size * 0.5f;
                return new Bounds { min = center - half, max = center + half };
            }
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        private static Collider2D[] Colliders()
        {
            return Engine.objects.Where(o => o.live).SelectMany(o => o.GetComponents<Collider2D>()).ToArray();
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D to both sides of each new body-trigger overlap.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.live).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic))
                body.transform.position += body.velocity * Time.deltaTime;

            // Only entries are sent here. Unlike Unity, there is no OnTriggerExit2D or
            // OnTriggerStay2D, and non-trigger colliders never block bodies or send collision
            // messages.
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Collider2D[] all = Colliders();
            foreach (Collider2D body in all.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (Collider2D trigger in all.Where(c => c.isTrigger && c.gameObject != body.gameObject))
                {
                    Bounds a = body.bounds, b = trigger.bounds;
                    if (!body.gameObject.live || !trigger.gameObject.live
                        || a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y)
                        continue;
                    now.Add((body, trigger));
                    if (_touching.Contains((body, trigger)))
                        continue;
                    trigger.gameObject.SendAll("OnTriggerEnter2D", body);
                    body.gameObject.SendAll("OnTriggerEnter2D", trigger);
                }
            _touching = now;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] hit = new Collider2D[1];
            return OverlapCircleNonAlloc(point, radius, hit, layerMask) > 0 ? hit[0] : null;
        }

        /// <summary>Fills results with the colliders on the mask's layers that the circle touches.</summary>
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            int count = 0;
            foreach (Collider2D c in Colliders())
            {
                if (count == results.Length || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Bounds b = c.bounds;
                float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x);
                float dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
                if (dx * dx + dy * dy <= radius * radius)
                    results[count++] = c;
            }
            return count;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private bool _seen;

        /// <summary>Sends OnBecameInvisible to objects that were in the main camera's view and left it.</summary>
        internal static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null)
                return;
            Vector3 c = cam.transform.position;
            float halfHeight = cam.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
            foreach (GameObject o in Engine.objects.ToArray())
                foreach (Renderer r in o.GetComponents<Renderer>())
                {
                    // Only the renderer's position point is tested here, unlike Unity, which uses
                    // the renderer's bounds.
                    Vector3 p = r.transform.position;
                    bool inView = o.live && p.x >= c.x - halfWidth && p.x <= c.x + halfWidth && p.y >= c.y - halfHeight && p.y <= c.y + halfHeight;
                    if (inView || !o.live)
                        r._seen = inView;
                    else if (r._seen)
                    {
                        r._seen = false;
                        o.SendAll("OnBecameInvisible");
                    }
                }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }
}
