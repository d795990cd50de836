// Stands in for HOTween's default plug-ins: a member tweened straight to an end value of its own
// type (float, double, int, Vector2, Vector3, Color, Quaternion). Numbers and vectors move
// component by component; a Quaternion turns along the shortest arc.
using System;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class PlugValue : ABSTweenPlugin
    {
        private readonly object endValue;
        private object startValue;

        internal PlugValue(object endValue)
        {
            this.endValue = endValue;
        }

        internal override void Startup()
        {
            startValue = member.Get();
        }

        internal override void Apply(float progress, float offset, int increments)
        {
            member.Set(Evaluate(progress, offset, increments));
        }

        private object Evaluate(float p, float o, int k)
        {
            object s = startValue;
            object e = endValue;
            if (s is float)
            {
                return Lerp((float)s, Convert.ToSingle(e), p, o, k);
            }
            if (s is double)
            {
                double ds = (double)s;
                return ds + (Convert.ToDouble(e) - ds) * (p + k) + o;
            }
            if (s is int)
            {
                int i = (int)s;
                return (int)Math.Round(i + (Convert.ToDouble(e) - i) * (p + k) + o);
            }
            if (s is Vector3)
            {
                Vector3 a = (Vector3)s;
                Vector3 b = ToVector3(e);
                return new Vector3(Lerp(a.x, b.x, p, o, k), Lerp(a.y, b.y, p, o, k), Lerp(a.z, b.z, p, o, k));
            }
            if (s is Vector2)
            {
                Vector2 a = (Vector2)s;
                Vector2 b = e is Vector3 ? new Vector2(((Vector3)e).x, ((Vector3)e).y) : (Vector2)e;
                return new Vector2(Lerp(a.x, b.x, p, o, k), Lerp(a.y, b.y, p, o, k));
            }
            if (s is Color)
            {
                Color a = (Color)s;
                Color b = (Color)e;
                return new Color(Lerp(a.r, b.r, p, o, k), Lerp(a.g, b.g, p, o, k), Lerp(a.b, b.b, p, o, k), Lerp(a.a, b.a, p, o, k));
            }
            if (s is Quaternion)
            {
                return Turn((Quaternion)s, (Quaternion)e, p, k);
            }
            throw new NotSupportedException("HOTween: can't tween a member of type " + (s != null ? s.GetType().Name : "null"));
        }

        private static Vector3 ToVector3(object v)
        {
            if (v is Vector2)
            {
                Vector2 w = (Vector2)v;
                return new Vector3(w.x, w.y, 0f);
            }
            return (Vector3)v;
        }

        /// <summary>Spherical interpolation from a to b, after k whole turns from a to b.</summary>
        private static Quaternion Turn(Quaternion a, Quaternion b, float t, int k)
        {
            // The shortest arc: flip b when it points away from a.
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0.0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            Quaternion q;
            if (dot > 0.9995)
            {
                q = Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
            }
            else
            {
                double theta = Math.Acos(dot);
                double sin = Math.Sin(theta);
                float wa = (float)(Math.Sin((1.0 - t) * theta) / sin);
                float wb = (float)(Math.Sin(t * theta) / sin);
                q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            }
            if (k == 0)
            {
                return q;
            }
            // The whole turn from a to b is delta = b * inverse(a); k of them are one turn about the
            // same axis by k times its angle.
            Quaternion inverseA = new Quaternion(-a.x, -a.y, -a.z, a.w);
            Quaternion delta = b * inverseA;
            double half = Math.Acos(Math.Max(-1.0, Math.Min(1.0, delta.w)));
            double axisLength = Math.Sin(half);
            if (axisLength < 1e-6)
            {
                return q;
            }
            double newHalf = (half * k) % (2.0 * Math.PI);
            float scale = (float)(Math.Sin(newHalf) / axisLength);
            Quaternion deltaK = new Quaternion(delta.x * scale, delta.y * scale, delta.z * scale, (float)Math.Cos(newHalf));
            return deltaK * q;
        }

        private static Quaternion Normalize(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : Quaternion.identity;
        }
    }
}
