// Stand-in for Unity's physics and camera: axis-aligned box colliders, a plain fall-and-rest and
// carry-along step with no solver, trigger and collision messages on new overlaps, ray and sphere
// queries, and a perspective camera on a 1080x1920 screen.
using System;
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform
        {
            // Always the collider's transform here, unlike Unity, which gives the attached
            // Rigidbody's transform when there is one. With no hit this throws, where Unity
            // returns null.
            get { return collider.transform; }
        }
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject
        {
            // Always the collider's own object here, unlike Unity, which gives the GameObject of
            // the collider's Rigidbody when it has one.
            get { return collider.gameObject; }
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        internal bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live
        {
            get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; }
        }

        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            // The box stays axis-aligned: the transform's rotation moves the center but never
            // turns the extents, unlike Unity, whose box collider rotates with its transform.
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - s;
            max = c + s;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal Collider m_Floor;

        /// <summary>
        /// Moves the body and carries along the non-kinematic bodies its solid colliders then
        /// overlap.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            Vector3 delta = position - transform.position;
            // The position changes at once, and touching bodies are shifted by the same delta,
            // unlike Unity, which applies the move during the next physics step.
            transform.position = position;
            Dictionary<Rigidbody, List<Collider>> solid = Physics.SolidByBody(Physics.LiveColliders());
            List<Collider> mine;
            if (!solid.TryGetValue(this, out mine))
            {
                return;
            }
            foreach (KeyValuePair<Rigidbody, List<Collider>> other in solid)
            {
                if (other.Key != this && !other.Key.isKinematic && Physics.Touches(mine, other.Value))
                {
                    other.Key.transform.position += delta;
                }
            }
        }
    }

    public static class Physics
    {
        public const float Gravity = 9.81f;

        static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider col in Engine.Colliders)
            {
                if (col.Live)
                {
                    list.Add(col);
                }
            }
            return list;
        }

        internal static Dictionary<Rigidbody, List<Collider>> SolidByBody(List<Collider> live)
        {
            Dictionary<Rigidbody, List<Collider>> bodies = new Dictionary<Rigidbody, List<Collider>>();
            foreach (Collider col in live)
            {
                Rigidbody body = col.attachedRigidbody;
                if (body == null || col.isTrigger)
                {
                    continue;
                }
                if (!bodies.ContainsKey(body))
                {
                    bodies[body] = new List<Collider>();
                }
                bodies[body].Add(col);
            }
            return bodies;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.GetBounds(out amin, out amax);
            b.GetBounds(out bmin, out bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        internal static bool Touches(List<Collider> a, List<Collider> b)
        {
            foreach (Collider x in a)
            {
                foreach (Collider y in b)
                {
                    if (Overlap(x, y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Falling bodies come to rest on the highest solid collider under them; then pairs that
        /// begin to overlap get their messages.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider> live = LiveColliders();
            int n = live.Count;
            Rigidbody[] owner = new Rigidbody[n];
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                owner[i] = live[i].attachedRigidbody;
                live[i].GetBounds(out min[i], out max[i]);
            }
            Dictionary<Collider, int> index = new Dictionary<Collider, int>();
            for (int i = 0; i < n; i++)
            {
                index[live[i]] = i;
            }
            foreach (KeyValuePair<Rigidbody, List<Collider>> pair in SolidByBody(live))
            {
                Rigidbody body = pair.Key;
                if (body.isKinematic)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity.y -= Gravity * dt;
                }
                Vector3 move = body.velocity * dt;
                List<int> mine = pair.Value.ConvertAll(c => index[c]);
                float bottom = float.MaxValue, floor = float.MinValue;
                foreach (int k in mine)
                {
                    bottom = Math.Min(bottom, min[k].y);
                }
                int last = 0;
                bool resting = body.m_Floor != null && index.TryGetValue(body.m_Floor, out last) && Under(mine, last, bottom, min, max);
                for (int j = resting ? last : 0; j < (resting ? last + 1 : n) && move.y < 0; j++)
                {
                    if (!live[j].isTrigger && owner[j] != body && max[j].y > floor && Under(mine, j, bottom, min, max))
                    {
                        floor = max[j].y;
                        body.m_Floor = live[j];
                    }
                }
                if (move.y < 0 && bottom + move.y <= floor)
                {
                    move.y = floor - bottom;
                    body.velocity.y = 0;
                }
                body.transform.position += move;
            }

            for (int i = 0; i < n; i++)
            {
                live[i].GetBounds(out min[i], out max[i]);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            int[] order = new int[n];
            for (int i = 0; i < n; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, (a, b) => min[a].z.CompareTo(min[b].z));
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < n && min[order[oj]].z <= max[i].z; oj++)
                {
                    int j = order[oj];
                    if ((owner[i] == null && owner[j] == null) || owner[i] == owner[j]
                        || min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y)
                    {
                        continue;
                    }
                    now.Add((live[i], live[j]));
                    if (!s_Touching.Contains((live[i], live[j])) && !s_Touching.Contains((live[j], live[i])))
                    {
                        Contact(live[i], live[j]);
                    }
                }
            }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
        }

        static bool Under(List<int> mine, int j, float bottom, Vector3[] min, Vector3[] max)
        {
            foreach (int k in mine)
            {
                if (max[j].y <= bottom + 0.001f && min[k].x < max[j].x && min[j].x < max[k].x && min[k].z < max[j].z && min[j].z < max[k].z)
                {
                    return true;
                }
            }
            return false;
        }

        static void Contact(Collider a, Collider b)
        {
            // Collision messages go out for any solid pair that has a Rigidbody, kinematic ones
            // included. Unity sends no OnCollisionEnter when a kinematic body meets another
            // kinematic or static collider. No Stay or Exit messages are ever sent here.
            if (a.isTrigger || b.isTrigger)
            {
                Notify(a.gameObject, "OnTriggerEnter", b);
                Notify(b.gameObject, "OnTriggerEnter", a);
            }
            else
            {
                Notify(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                Notify(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
            }
        }

        static void Notify(GameObject go, string message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                // Disabled MonoBehaviours get no message here, unlike Unity, which also sends
                // collision and trigger messages to disabled ones.
                if (mb != null && mb.m_Enabled && mb.gameObject.activeInHierarchy)
                {
                    Engine.Send(mb, message, arg);
                }
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // All layers are searched, unlike Unity, whose default mask leaves out the Ignore
            // Raycast layer.
            return Raycast(ray, out hitInfo, maxDistance, ~0);
        }

        /// <summary>
        /// The nearest enabled collider on the mask that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                col.GetBounds(out min, out max);
                float t;
                if (RayBox(ray, min, max, out t) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = col };
                }
            }
            return hitInfo.collider != null;
        }

        static bool RayBox(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            // A ray that starts inside a box hits it at distance 0, unlike Unity, which does not
            // detect colliders that contain the ray's origin.
            t = near;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                col.GetBounds(out min, out max);
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(nearest, position) <= radius)
                {
                    hits.Add(col);
                }
            }
            return hits.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed screen size, unlike Unity, where screen points follow the camera's actual pixel
        /// size.
        /// </summary>
        public const float ScreenWidth = 1080;
        public const float ScreenHeight = 1920;

        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Components)
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.enabled && !cam.m_Destroyed && cam.gameObject.activeInHierarchy && cam.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        float TanHalf
        {
            get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
        }

        Vector3 ViewDirection(Vector3 screen)
        {
            float aspect = ScreenWidth / ScreenHeight;
            return new Vector3((screen.x / ScreenWidth * 2 - 1) * TanHalf * aspect, (screen.y / ScreenHeight * 2 - 1) * TanHalf, 1);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * ViewDirection(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (ViewDirection(position) * position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = ScreenWidth / ScreenHeight;
            float x = (local.x / (local.z * TanHalf * aspect) + 1) / 2 * ScreenWidth;
            float y = (local.y / (local.z * TanHalf) + 1) / 2 * ScreenHeight;
            return new Vector3(x, y, local.z);
        }
    }
}
