// Stand-in for UnityEngine.RuntimeAnimatorController (Unity engine): an animator's state machine asset.
// Its graph is art that is not here, so it is blank; see Animator for how states then play.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }
    }
}
