// Stand-in for UnityEngine.TextAsset (Unity engine): a text file asset. Missing art gives a blank one
// whose text is empty.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text = "";
    }
}
