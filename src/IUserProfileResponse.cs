/// <summary>
/// A server response that carries the player's profile as it stands after the request (field 1 of
/// every response message). The profile is partial: only the parts that the request changed are
/// set, and basicUserData always (UserProfile.Write needs it); the first answer of a session
/// (SessionLoginResponse) carries the whole profile. The client merges it with
/// UserProfileManager.UpdateUserProfile before the request's callback runs, so callers read the
/// updated profile; null means nothing to merge.
/// </summary>
public interface IUserProfileResponse
{
    UserProfile userProfile { get; }
}
