// Stand-in for UnityEngine.SocialPlatforms.Impl.LocalUser (Unity engine): there is no Game Center or other social
// platform here, so authentication always answers false, at once.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("[social] authenticate: no social platform here, answered false");
            authenticated = false;
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
