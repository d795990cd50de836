// Stand-in for UnityEngine.SocialPlatforms.ILocalUser (Unity engine): the signed-in player of the social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
