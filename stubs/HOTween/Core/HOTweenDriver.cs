// Stands in for HOTween's hidden updater: the MonoBehaviour whose Update advances every running
// tween by the engine's frame time.
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class HOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }
}
