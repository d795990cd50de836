// Stand-in for UnityEngine.Renderer (Unity engine): something drawn, with its materials and sorting order;
// nothing is drawn here.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>The first material; setting it makes it the only one when there were none.</summary>
        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set
            {
                if (m_SharedMaterials.Length == 0)
                {
                    m_SharedMaterials = new Material[] { value };
                }
                else
                {
                    m_SharedMaterials[0] = value;
                }
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
    }
}
