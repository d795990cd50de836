// Stand-in for UnityEngine.AssetBundleCreateRequest (Unity engine): the result of AssetBundle.LoadFromMemoryAsync.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle bundle;

        internal AssetBundleCreateRequest()
        {
        }

        /// <summary>The bundle once done (null if it could not load).</summary>
        public AssetBundle assetBundle
        {
            get { return isDone ? bundle : null; }
        }
    }
}
