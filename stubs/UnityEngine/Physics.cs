// Stand-in for the Unity engine (Rigidbody, colliders, Physics.Linecast, NavMeshAgent): plain
// physics with axis-aligned bounds and straight-line navigation. Not Unity's physics or NavMesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing in this stub moves the body by its velocity or applies gravity, unlike Unity's
        /// physics step.
        /// </summary>
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;

        /// <summary>Changes the velocity per mode over one 0.02 s physics step; a kinematic body
        /// takes no force.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            // The step is fixed at 0.02 s and the velocity changes at once, where Unity uses
            // Time.fixedDeltaTime and applies the force in its next physics step; this enum has no
            // ForceMode.Acceleration.
            const float step = 0.02f;
            switch (mode)
            {
                case ForceMode.Force: velocity = velocity + force * step / mass; break;
                case ForceMode.Impulse: velocity = velocity + force / mass; break;
                default: velocity = velocity + force; break;
            }
        }

        /// <summary>The force is along the body's own axes.</summary>
        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * new Vector3(x, y, z), mode);
        }
    }

    public class CharacterJoint : Component
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal override bool IsEnabled
        {
            get { return enabled; }
        }

        internal virtual Vector3 Size
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 Center
        {
            get { return Vector3.zero; }
        }

        /// <summary>World-space box around the collider; the object's rotation is not applied.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position + Center, Size); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Center { get { return center; } }
        /// <summary>
        /// The capsule always stands along Y; Unity's CapsuleCollider also has a direction field
        /// that can lay it along X or Z.
        /// </summary>
        internal override Vector3 Size { get { return new Vector3(radius * 2f, height > radius * 2f ? height : radius * 2f, radius * 2f); } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size / 2f; } }
        public Vector3 max { get { return center + size / 2f; } }

        public bool Contains(Vector3 point)
        {
            Vector3 a = min, b = max;
            return point.x >= a.x && point.x <= b.x && point.y >= a.y && point.y <= b.y && point.z >= a.z && point.z <= b.z;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled, solid collider on an active object that the segment
        /// enters; triggers and a collider holding the start are not hit.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 d = end - start;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    // Triggers are always skipped, while Unity's default settings let queries hit
                    // triggers; there is no layer mask either.
                    if (!c.enabled || c.isTrigger || c.bounds.Contains(start))
                    {
                        continue;
                    }
                    float t;
                    if (Enters(start, d, c.bounds, out t) && t < best)
                    {
                        best = t;
                        hitInfo.collider = c;
                        hitInfo.point = start + d * t;
                        hitInfo.distance = d.magnitude * t;
                    }
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enters(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            float near = 0f, far = 1f;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2)
                {
                    float s = t1; t1 = t2; t2 = s;
                }
                near = t1 > near ? t1 : near;
                far = t2 < far ? t2 : far;
                if (near > far)
                {
                    return false;
                }
            }
            t = near;
            return true;
        }
    }

    /// <summary>Walks its object straight toward the destination at speed until within the
    /// stopping distance. Unity 5 keeps it in UnityEngine.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        bool hasDestination;
        Vector3 target;

        /// <summary>0 with no destination.</summary>
        public float remainingDistance
        {
            get { return hasDestination ? Vector3.Distance(transform.position, target) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            float left = remainingDistance - stoppingDistance;
            if (hasDestination && left > 0f)
            {
                Vector3 from = transform.position;
                transform.position = Vector3.MoveTowards(from, target, Mathf.Min(speed * Time.deltaTime, left));
                // The agent faces its target at once, where Unity turns it at its angular speed.
                transform.LookAt(new Vector3(target.x, from.y, target.z));
            }
        }
    }
}
