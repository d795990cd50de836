// Stands in for HOTween (Holoville.HOTween.Plugins.PlugVector3Path): moves a Vector3 member along
// a path through the given points, from the first to the last; Curved joins them with a
// Catmull-Rom curve (the only kind src/ asks for), each stretch between two points taking an equal share of the time.
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path : ABSTweenPlugin
    {
        private readonly Vector3[] points;

        public PlugVector3Path(Vector3[] p_path, PathType p_type)
        {
            points = p_path != null ? (Vector3[])p_path.Clone() : new Vector3[0];
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float progress, float offset, int increments)
        {
            if (points.Length == 0)
            {
                return;
            }
            Vector3 p = PointAt(progress);
            if (increments != 0)
            {
                Vector3 first = points[0];
                Vector3 last = points[points.Length - 1];
                p = new Vector3(p.x + (last.x - first.x) * increments,
                                p.y + (last.y - first.y) * increments,
                                p.z + (last.z - first.z) * increments);
            }
            member.Set(p);
        }

        private Vector3 PointAt(float t)
        {
            int segments = points.Length - 1;
            if (segments <= 0)
            {
                return points[0];
            }
            float scaled = t * segments;
            int i = (int)scaled;
            if (i < 0)
            {
                i = 0;
            }
            if (i > segments - 1)
            {
                i = segments - 1;
            }
            float u = scaled - i;
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p0 = i > 0 ? points[i - 1] : p1;
            Vector3 p3 = i + 2 < points.Length ? points[i + 2] : p2;
            return new Vector3(CatmullRom(p0.x, p1.x, p2.x, p3.x, u),
                               CatmullRom(p0.y, p1.y, p2.y, p3.y, u),
                               CatmullRom(p0.z, p1.z, p2.z, p3.z, u));
        }

        // The curve through p1 (u = 0) and p2 (u = 1), its tangents set by the neighbours p0 and p3.
        private static float CatmullRom(float p0, float p1, float p2, float p3, float u)
        {
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }
}
