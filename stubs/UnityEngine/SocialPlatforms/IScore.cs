// Stand-in for UnityEngine.SocialPlatforms.IScore (Unity engine): a leaderboard entry; src/ only passes it on.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
    }
}
