// Stands in for the game server: a request the server refuses. The server answers it with an
// Error struct (src/Error.cs) of that code, under the header Success: false.
using System;

public class ServerError : Exception
{
    public readonly ErrorCode code;
    public readonly string extraData;

    public ServerError(ErrorCode code, string message, string extraData = null) : base(message)
    {
        this.code = code;
        this.extraData = extraData;
    }

    /// <summary>A request that the player's profile or the game data does not allow.</summary>
    public static ServerError Api(string message)
    {
        return new ServerError(ErrorCode.API, message);
    }
}
