// Stands in for the game server: the login and the account check. /session/login starts a new
// session (its id goes out in the Session-* headers with the data model's version, hash and
// download URL) and answers the whole profile, making a new player's at the first login, with the
// arena's top ranking; a Facebook token links its Facebook user to the profile. Its log note names
// the platform user (Lcd-User-Id) and whether the login carried a Facebook token. /user/exists
// tells whether the server has a player yet.
using System;
using System.Globalization;

public static class SessionEndpoints
{
    public static void Register(EndpointTable table, GameServerStandIn server)
    {
        table.Add<SessionLoginRequest>("/session/login", (c, r) => Login(c, r, server), true);
        table.Add<UserExistsRequest>("/user/exists", Exists, true);
    }

    private static SessionLoginResponse Login(RequestContext c, SessionLoginRequest request, GameServerStandIn server)
    {
        ServerPlayer player = c.player;
        long userId;
        long.TryParse(c.lcdUserId, NumberStyles.Integer, CultureInfo.InvariantCulture, out userId);
        if (player.profile == null)
        {
            player.NewProfile(userId);
            c.note = "new player";
        }
        else
        {
            if (player.profile.basicUserData._id == 0 && userId != 0)
            {
                player.profile.basicUserData._id = userId;
            }
            c.note = "returning player";
        }
        c.note += " " + c.lcdUserId;
        if (!string.IsNullOrEmpty(request.facebookAccessToken))
        {
            LinkFacebook(player, request.facebookAccessToken);
            c.note += " with Facebook";
        }
        string session = server.NewSession();
        c.note += ", session " + session;
        player.Touch(ProfilePart.All);
        var response = new SessionLoginResponse();
        response.userProfile = player.TakeChanges();
        response.payload = RankingEndpoints.Ranking(player).ToArray();
        return response;
    }

    /// <summary>
    /// A login's Facebook token links its Facebook user to the profile (basicUserData.fbId and
    /// socialData). The Facebook stand-in's tokens name their user ("local-fb-USERID-N"), where a
    /// real server would ask Facebook whose token it is.
    /// </summary>
    private static void LinkFacebook(ServerPlayer player, string token)
    {
        string[] parts = token.Split('-');
        if (parts.Length == 4 && token.StartsWith("local-fb-", StringComparison.Ordinal))
        {
            player.profile.basicUserData.fbId = parts[2];
            player.profile.socialData = new SocialData { facebookId = parts[2], facebookAccessToken = token };
        }
    }

    private static UserExistsResponse Exists(RequestContext c, UserExistsRequest request)
    {
        var response = new UserExistsResponse();
        response.exists = c.player.profile != null;
        if (c.player.profile != null)
        {
            response.userProfile = c.player.TakeChanges();
        }
        return response;
    }
}
