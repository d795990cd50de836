// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): a coroutine resumes on the next frame
// (one fixed step is run per frame).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
