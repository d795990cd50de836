// Stand-in for UnityEngine.Material (Unity engine): a shader and the float properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the material: its shader, properties and name.</summary>
        public Material(Material source)
        {
            if (source != null)
            {
                shader = source.shader;
                m_Floats = new Dictionary<string, float>(source.m_Floats);
                name = source.name;
            }
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
