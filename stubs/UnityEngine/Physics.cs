// Stand-in for the engine, written from the scripts' calls: plain 2D physics with no gravity and no
// collision response, boxes for colliders, and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 force;

        /// <summary>
        /// Host: velocity shrinks by drag times the step's time.
        /// </summary>
        public float drag;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    /// <summary>
    /// An axis-aligned box of size centred on its object.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector2 gap = other.transform.position - transform.position;
            return Mathf.Abs(gap.x) < (size.x + other.size.x) / 2 && Mathf.Abs(gap.y) < (size.y + other.size.y) / 2;
        }
    }

    /// <summary>
    /// Enabled on the top object of a hierarchy, it pins that object in place.
    /// </summary>
    public class FixedJoint2D : Behaviour
    {
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask)
        {
            foreach (Collider2D collider in GameObject.Active<Collider2D>())
            {
                Vector2 centre = collider.transform.position;
                float dx = System.MathF.Max(Mathf.Abs(point.x - centre.x) - collider.size.x / 2, 0);
                float dy = System.MathF.Max(Mathf.Abs(point.y - centre.y) - collider.size.y / 2, 0);
                if (collider.enabled && (layerMask.value & 1 << collider.gameObject.layer) != 0 && dx * dx + dy * dy <= radius * radius)
                {
                    return collider;
                }
            }
            return null;
        }

        /// <summary>
        /// Forces become velocity, velocity moves the top object of each body's hierarchy, then boxes that
        /// began to overlap get OnTriggerEnter2D on both sides.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in GameObject.Active<Rigidbody2D>())
            {
                Transform top = body.transform;
                while (top.parent != null)
                {
                    top = top.parent;
                }
                FixedJoint2D joint = top.GetComponent<FixedJoint2D>();
                if (joint != null && joint.enabled)
                {
                    body.velocity = new Vector2(0, 0);
                }
                else
                {
                    body.velocity = (body.velocity + body.force * Time.deltaTime) * Mathf.Clamp(1 - body.drag * Time.deltaTime, 0, 1);
                    top.position = top.position + (Vector3)(body.velocity * Time.deltaTime);
                }
                body.force = new Vector2(0, 0);
            }

            List<Collider2D> colliders = GameObject.Active<Collider2D>().Where(collider => collider.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                        if (!touching.Contains((colliders[i], colliders[j])))
                        {
                            Trigger(colliders[i], colliders[j]);
                            Trigger(colliders[j], colliders[i]);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Trigger(Collider2D collider, Collider2D other)
        {
            foreach (MonoBehaviour script in collider.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (script.enabled)
                {
                    script.Send("OnTriggerEnter2D", other);
                }
            }
        }

        internal static void Clear()
        {
            touching.Clear();
        }
    }
}
