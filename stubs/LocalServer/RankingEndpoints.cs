// Stands in for the game server: the arena ranking. A plain ranking of the player (score: arena
// points) among a few fixed bot players: the data's BotPlayerDM entries (which hold only an id,
// used as the name), with the fixed scores and levels below. /ranking/getTop10Ranking,
// getFullRanking and getMyRanking answer that list; getFbFriendsRank the player alone (no friends
// here); getUserRank the entry of one user id.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static class RankingEndpoints
{
    /// <summary>Bot names when the data has no BotPlayerDM.</summary>
    private static readonly string[] DefaultBotNames = { "Bot Alpha", "Bot Beta", "Bot Gamma" };
    /// <summary>Scores (arena points) of the bots, in order; levels beside them.</summary>
    private static readonly int[] BotScores = { 1200, 800, 500, 300, 150 };
    private static readonly int[] BotLevels = { 8, 6, 4, 3, 2 };
    public const int MaxBots = 5;
    /// <summary>Bot user ids count down from here, so they never meet a platform id.</summary>
    public const long FirstBotUserId = -1;

    public static void Register(EndpointTable table)
    {
        table.Add<RankingGetUserRankRequest>("/ranking/getUserRank", UserRank);
        table.Add<DefaultRequest>("/ranking/getFullRanking", (c, r) => List(c, Ranking(c.player)));
        table.Add<DefaultRequest>("/ranking/getMyRanking", (c, r) => List(c, Ranking(c.player)));
        table.Add<DefaultRequest>("/ranking/getTop10Ranking", (c, r) => List(c, Ranking(c.player).Take(10).ToList()));
        table.Add<RankingGetFbFriendsRankRequest>("/ranking/getFbFriendsRank",
            (c, r) => List(c, Ranking(c.player).Where(i => i.userId == PlayerUserId(c.player)).ToList()));
    }

    /// <summary>The bots' names: the data's bot ids, else fixed names.</summary>
    public static List<string> BotNames(ServerGameData data)
    {
        List<string> names = data.model.botPlayersDM != null ? data.model.botPlayersDM.Keys.Take(MaxBots).ToList() : new List<string>();
        if (names.Count == 0)
        {
            names.AddRange(DefaultBotNames);
        }
        return names;
    }

    public static string PlayerUserId(ServerPlayer player)
    {
        return player.profile.basicUserData._id.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The whole ranking, best first, positions from 1; ties keep the player first.</summary>
    public static List<RankingItem> Ranking(ServerPlayer player)
    {
        BasicUserData basic = player.profile.basicUserData;
        var items = new List<RankingItem>();
        items.Add(new RankingItem
        {
            userId = PlayerUserId(player),
            userName = basic.name ?? string.Empty,
            userLevel = basic.level,
            score = (int)basic.arenaPoints,
        });
        List<string> bots = BotNames(player.data);
        for (int i = 0; i < bots.Count; i++)
        {
            items.Add(new RankingItem
            {
                userId = (FirstBotUserId - i).ToString(CultureInfo.InvariantCulture),
                userName = bots[i],
                userLevel = BotLevels[i % BotLevels.Length],
                score = BotScores[i % BotScores.Length],
            });
        }
        List<RankingItem> sorted = items.OrderByDescending(item => item.score).ToList();
        for (int i = 0; i < sorted.Count; i++)
        {
            sorted[i].userPosition = i + 1;
            if (sorted[i].userId == PlayerUserId(player))
            {
                basic.currentRank = i + 1;
            }
        }
        return sorted;
    }

    private static RankingResponse List(RequestContext c, List<RankingItem> items)
    {
        var response = new RankingResponse();
        response.payload = items.ToArray();
        response.userProfile = c.player.TakeChanges();
        c.note = items.Count + " entries";
        return response;
    }

    private static RankingGetUserRankResponse UserRank(RequestContext c, RankingGetUserRankRequest request)
    {
        string userId = request.userId.ToString(CultureInfo.InvariantCulture);
        RankingItem item = Ranking(c.player).FirstOrDefault(i => i.userId == userId);
        if (item == null)
        {
            throw ServerError.Api("no ranked user " + userId);
        }
        var response = new RankingGetUserRankResponse();
        response.payload = item;
        response.userProfile = c.player.TakeChanges();
        return response;
    }
}
