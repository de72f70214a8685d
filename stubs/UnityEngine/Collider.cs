// Stand-in for the Unity engine: colliders, kept as plain values (NGUI's taps are delivered by the example, not by physics), and RaycastHit, what a hit reports.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // 世界空间的包围盒
        public virtual Bounds bounds
        {
            // Zero-size box at the position; Unity gives the shape's actual world bounds.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // 转过的盒子取其轴对齐的外包盒
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(s.x, 0f, 0f);
                Vector3 ay = r * new Vector3(0f, s.y, 0f);
                Vector3 az = r * new Vector3(0f, 0f, s.z);
                Vector3 extent = new Vector3(Abs(ax.x) + Abs(ay.x) + Abs(az.x), Abs(ax.y) + Abs(ay.y) + Abs(az.y), Abs(ax.z) + Abs(ay.z) + Abs(az.z));
                return new Bounds(transform.TransformPoint(center), extent);
            }
        }

        private static float Abs(float f)
        {
            return f < 0f ? -f : f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }
}
