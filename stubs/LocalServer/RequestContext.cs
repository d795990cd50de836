// Stands in for the game server: what a request's handler works with: the player, the game data,
// the platform user id that the request carried, and a note for the server's log line.
public class RequestContext
{
    public readonly ServerPlayer player;
    public readonly string lcdUserId;
    /// <summary>A short note on what the request did, for the log (e.g. "won, 3 rewards").</summary>
    public string note;

    public RequestContext(ServerPlayer player, string lcdUserId)
    {
        this.player = player;
        this.lcdUserId = lcdUserId;
    }

    public ServerGameData data
    {
        get { return player.data; }
    }

    public UserProfile profile
    {
        get { return player.profile; }
    }

    /// <summary>The plain answer: the profile's changes since the last answer.</summary>
    public DefaultResponse Answer()
    {
        var response = new DefaultResponse();
        response.userProfile = player.TakeChanges();
        return response;
    }
}
