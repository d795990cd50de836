// Stand-in for UnityEngine.ISerializationCallbackReceiver (Unity engine): an object told around its
// serialization; the engine calls OnAfterDeserialize after building it from a Resources json asset.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
