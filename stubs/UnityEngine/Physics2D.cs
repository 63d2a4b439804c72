// Stand-in for Unity's 2D physics: bodies keep their type and velocity and a simulated dynamic body moves by its
// velocity each fixed step. No contacts are detected and Raycast finds nothing; the box and circle casts, called with
// distance 0, answer the colliders that overlap them. Contacts are delivered by calling OnCollisionEnter2D /
// OnTriggerEnter2D with a Collision2D or Collider2D, as the engine would.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public Vector2 velocity;

        public void MovePosition(Vector2 target) { transform.position = new Vector3(target.x, target.y, transform.position.z); }
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
        public void AddRelativeForce(Vector2 force) { AddForce((Vector2)(transform.rotation * (Vector3)force)); }

        internal void Step(float dt)
        {
            if (simulated && bodyType != RigidbodyType2D.Static)
                transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>The world box: position plus offset, the collider's size times the object's scale.</summary>
        public Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), WorldSize(transform.lossyScale)); } }
        internal virtual Vector2 WorldSize(Vector3 s) { return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 WorldSize(Vector3 s) { return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)); }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>A circle keeps its shape: the larger of the two scales sizes it.</summary>
        internal override Vector2 WorldSize(Vector3 s) { return Vector2.one * (2f * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y))); }
    }
    public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    /// <summary>A contact as the engine hands it to OnCollisionEnter2D; built by whoever delivers the contact.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
        public Collision2D(Collider2D collider, Collider2D otherCollider, params ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            this.contacts = contacts;
        }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) { return Overlap(origin, Vector2.zero, radius, layerMask); }
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) { return Overlap(origin, size * 0.5f, 0f, layerMask); }

        /// <summary>The active colliders on the mask's layers whose bounds come within radius of the box around centre.</summary>
        private static RaycastHit2D[] Overlap(Vector2 centre, Vector2 half, float radius, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Engine.AllComponents<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float dx = Mathf.Max(0f, Mathf.Abs(b.center.x - centre.x) - b.size.x * 0.5f - half.x);
                float dy = Mathf.Max(0f, Mathf.Abs(b.center.y - centre.y) - b.size.y * 0.5f - half.y);
                if (dx * dx + dy * dy <= radius * radius) hits.Add(new RaycastHit2D { collider = c, point = centre });
            }
            return hits.ToArray();
        }
    }
}
