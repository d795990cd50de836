// Stand-in for UnityEngine.SocialPlatforms.IAchievement (Unity engine): an achievement's progress.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
}
