// Stand-in for UnityEngine.MeshRenderer (Unity engine): the renderer of a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
