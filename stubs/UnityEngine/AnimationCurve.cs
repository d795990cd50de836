// Stand-in for UnityEngine.AnimationCurve (Unity engine): keys with tangents, evaluated as cubic
// Hermite segments and clamped to the first and last key.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private struct Key
        {
            public float time;
            public float value;
            public float inTangent;
            public float outTangent;
        }

        private readonly List<Key> m_Keys = new List<Key>();

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            AnimationCurve curve = new AnimationCurve();
            // When timeStart equals timeEnd, Unity makes a one-key curve that stays at valueStart,
            // but this stub keeps two keys with slope 0, so Evaluate gives valueStart up to that
            // time and valueEnd after it.
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            curve.m_Keys.Add(new Key { time = timeStart, value = valueStart, inTangent = slope, outTangent = slope });
            curve.m_Keys.Add(new Key { time = timeEnd, value = valueEnd, inTangent = slope, outTangent = slope });
            return curve;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            for (int i = 0; i < n - 1; i++)
            {
                Key k0 = m_Keys[i];
                Key k1 = m_Keys[i + 1];
                if (time > k1.time) continue;
                float dt = k1.time - k0.time;
                if (dt <= 0f) return k1.value;
                float t = (time - k0.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                float h00 = 2f * t3 - 3f * t2 + 1f;
                float h10 = t3 - 2f * t2 + t;
                float h01 = -2f * t3 + 3f * t2;
                float h11 = t3 - t2;
                return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
            }
            return m_Keys[n - 1].value;
        }
    }
}
