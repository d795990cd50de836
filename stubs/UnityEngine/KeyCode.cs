// Stand-in for UnityEngine.KeyCode (Unity engine): keyboard keys (the device back button is Escape).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
