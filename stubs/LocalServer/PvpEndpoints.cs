// Stands in for the game server: the arena (/pvp/*). Begin spends the tickets a battle costs
// (StoreConfigDM.ticketRequirementPerStage) and the powers taken, and answers the opponent: a bot
// (named after a BotPlayerDM) that mirrors the player's own deck, tower, level and arena points,
// since the data holds no bot decks; the arena terrain; the PvP rewards that will drop (each by
// its chance). End: a win gives the rewards and arena points (GeneralConfigDM.baseApReward times
// apRewardFactor, at least minApReward) plus the win-streak bonus (ArenaPointsBonus percent of
// the streak so far); a loss takes baseApReward times apPenaltyFactor, ends the streak and gives a
// defeat's coins. Either end gives the deck's heroes experience.
using System;
using System.Collections.Generic;
using System.Linq;

public static class PvpEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<PvpBeginRequest>("/pvp/begin", Begin);
        table.Add<PvpEndRequest>("/pvp/end", End);
        table.Add<PvpUsePowerRequest>("/pvp/usePower", (c, r) => PveEndpoints.UsePower(c, r.powerId));
    }

    private static PvpBeginResponse Begin(RequestContext c, PvpBeginRequest request)
    {
        ServerPlayer player = c.player;
        var deck = new List<CharacterDefinition>();
        foreach (string id in request.deck ?? player.profile.deck)
        {
            if (string.IsNullOrEmpty(id))
            {
                continue;
            }
            deck.Add(CardEndpoints.Hero(player, id, true));
        }
        if (deck.Count == 0)
        {
            throw ServerError.Api("empty deck");
        }
        TowerDefinition tower = BattleRewards.SelectedTower(player, request.selectedTower);
        player.Spend(Currency.TICKET, c.data.StoreConfig.ticketRequirementPerStage, "arena battle");
        BattleRewards.TakePowers(player, request.selectedPowers);
        player.CountTasks(t => t.pvpPlayed++);
        List<string> loots = BattleRewards.RollPvp(player);

        List<string> bots = RankingEndpoints.BotNames(c.data);
        int bot = player.random.Next(bots.Count);
        BasicUserData basic = player.profile.basicUserData;
        var definition = new StageDefinition();
        definition.id = c.data.ArenaTerrainId;
        definition.loots = loots.ToArray();
        definition.opponentDeck = deck.Select(d => BattleRewards.Copy(d)).ToArray();
        definition.opponentTower = BattleRewards.Copy(tower);
        definition.opponentId = RankingEndpoints.FirstBotUserId - bot;
        definition.opponentName = bots[bot];
        definition.opponentLevel = basic.level;
        definition.opponentfFbPicURL = string.Empty;
        definition.arenaPoints = (int)basic.arenaPoints;
        definition.deckPower = BattleRewards.Power(deck);
        definition.opponentDeckPower = definition.deckPower;
        definition.isBot = true;

        BattleRewards.BeginPlaying(player, GameType.PLAYER_VS_CPU, definition.id, deck.Select(d => d.id).ToArray(), request.selectedPowers, tower, loots.ToArray());
        c.note = "against " + bots[bot] + ", " + loots.Count + " rewards to drop";
        var response = new PvpBeginResponse();
        response.payload = definition;
        response.userProfile = player.TakeChanges();
        return response;
    }

    private static PvpEndResponse End(RequestContext c, PvpEndRequest request)
    {
        ServerPlayer player = c.player;
        string[] loots;
        NowPlayingData playing = BattleRewards.EndPlaying(player, GameType.PLAYER_VS_CPU, out loots);
        GeneralConfigDM general = c.data.General;
        BasicUserData basic = player.profile.basicUserData;
        // The bot's arena points mirror the player's.
        int exp = BattleRewards.GiveHeroExp(player, playing.deck, basic.arenaPoints, request.didWin);
        float bonus = 0f;
        if (request.didWin)
        {
            float points = Math.Max(general.minApReward, (float)Math.Round(general.baseApReward * general.apRewardFactor));
            ArenaPointsBonus[] bonuses = c.data.model.arenaPointsBonuses;
            if (bonuses != null && bonuses.Length > 0)
            {
                bonus = (float)Math.Round(points * bonuses[Math.Min(basic.consecutiveWins, bonuses.Length - 1)].apBonusPercent / 100f);
            }
            basic.arenaPoints += points + bonus;
            basic.consecutiveWins++;
            int streak = basic.consecutiveWins;
            player.CountTasks(t =>
            {
                t.pvpWon++;
                t.maxWinStreak = Math.Max(t.maxWinStreak, streak);
            });
            BattleRewards.Give(player, loots);
            c.note = "won, +" + points + " arena points, +" + bonus + " streak bonus, " + loots.Length + " rewards";
        }
        else
        {
            float penalty = (float)Math.Round(general.baseApReward * general.apPenaltyFactor);
            basic.arenaPoints = Math.Max(0f, basic.arenaPoints - penalty);
            basic.consecutiveWins = 0;
            c.note = "lost, -" + penalty + " arena points, " + BattleRewards.DefeatCoins(player, 0, loots) + " coins";
        }
        c.note += ", " + exp + " hero xp";
        var response = new PvpEndResponse();
        response.payload = new PvpEndResponseObject();
        response.payload.ranking = RankingEndpoints.Ranking(player).ToArray();
        response.payload.bonusArenaPoints = bonus;
        response.userProfile = player.TakeChanges();
        return response;
    }
}
