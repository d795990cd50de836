// Stands in for the game server: the debug endpoints (/Debug/*) of the client's debug screen,
// each doing what its name says: add a currency, give arena points, a player level, every hero,
// a random hero, a rank to every hero, every treasure, every XP item, clear every PvE stage, or
// start the account over as a new player.
using System.Collections.Generic;
using System.Linq;

public static class DebugEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<DebugAddCurrencyRequest>("/Debug/addCurrency", AddCurrency);
        table.Add<DebugGiveAPRequest>("/Debug/giveAP", GiveAP);
        table.Add<DefaultRequest>("/Debug/playerLevelUp", PlayerLevelUp);
        table.Add<DefaultRequest>("/Debug/giveAllHeroes", GiveAllHeroes);
        table.Add<DefaultRequest>("/Debug/giveRandomHero", GiveRandomHero);
        table.Add<DefaultRequest>("/Debug/rankUpAllHeroes", RankUpAllHeroes);
        table.Add<DefaultRequest>("/Debug/giveAllTreasures", GiveAllTreasures);
        table.Add<DefaultRequest>("/Debug/giveAllXpItems", GiveAllXpItems);
        table.Add<DefaultRequest>("/Debug/unlockProgress", UnlockProgress);
        table.Add<DefaultRequest>("/Debug/resetAccount", ResetAccount);
    }

    /// <summary>currencyId is the Currency's number (CurrencyTypes.cs).</summary>
    private static DefaultResponse AddCurrency(RequestContext c, DebugAddCurrencyRequest request)
    {
        if (!System.Enum.IsDefined(typeof(Currency), request.currencyId))
        {
            throw ServerError.Api("unknown currency " + request.currencyId);
        }
        Currency currency = (Currency)request.currencyId;
        c.player.Add(currency, request.amount);
        c.note = request.amount + " " + currency;
        return c.Answer();
    }

    private static DefaultResponse GiveAP(RequestContext c, DebugGiveAPRequest request)
    {
        c.player.profile.basicUserData.arenaPoints += request.ap;
        c.note = request.ap + " arena points";
        return c.Answer();
    }

    /// <summary>The next player level: the experience that level requires.</summary>
    private static DefaultResponse PlayerLevelUp(RequestContext c, DefaultRequest request)
    {
        BasicUserData basic = c.player.profile.basicUserData;
        PlayerLevelExpRequirementDM next = c.data.PlayerLevel(basic.level + 1);
        if (next == null)
        {
            throw ServerError.Api("level " + basic.level + " is the last player level");
        }
        basic.exp = System.Math.Max(basic.exp, next.expRequired);
        basic.level = next.level;
        c.note = "level " + basic.level;
        return c.Answer();
    }

    private static DefaultResponse GiveAllHeroes(RequestContext c, DefaultRequest request)
    {
        int given = 0;
        foreach (CharacterDM hero in c.data.model.heroesDM.Values)
        {
            if (!c.player.IsHired(hero.characterId))
            {
                c.player.GiveHero(hero.characterId);
                given++;
            }
        }
        c.note = given + " heroes";
        return c.Answer();
    }

    private static DefaultResponse GiveRandomHero(RequestContext c, DefaultRequest request)
    {
        List<string> missing = c.data.model.heroesDM.Keys
            .Where(id => !c.player.IsHired(id))
            .ToList();
        if (missing.Count == 0)
        {
            throw ServerError.Api("every hero is hired already");
        }
        string heroId = missing[c.player.random.Next(missing.Count)];
        c.player.GiveHero(heroId);
        c.note = heroId;
        return c.Answer();
    }

    private static DefaultResponse RankUpAllHeroes(RequestContext c, DefaultRequest request)
    {
        int maxRank = c.data.General.maxHeroRank;
        foreach (CharacterDefinition def in c.player.profile.ownedCharacters.Values)
        {
            if (def.rank > 0 && (maxRank <= 0 || def.rank < maxRank))
            {
                def.rank++;
            }
        }
        c.player.Touch(ProfilePart.Characters);
        return c.Answer();
    }

    /// <summary>ServerPlayer.DebugTreasureAmount of each treasure and hero card.</summary>
    private static DefaultResponse GiveAllTreasures(RequestContext c, DefaultRequest request)
    {
        var ids = new List<string>();
        if (c.data.model.treasuresDM != null) ids.AddRange(c.data.model.treasuresDM.Keys);
        if (c.data.model.heroTreasuresDM != null) ids.AddRange(c.data.model.heroTreasuresDM.Keys);
        foreach (string id in ids)
        {
            c.player.AddTreasure(id, ServerPlayer.DebugTreasureAmount);
        }
        c.note = ids.Count + " treasures";
        return c.Answer();
    }

    /// <summary>ServerPlayer.DebugXpItemAmount of each XP item.</summary>
    private static DefaultResponse GiveAllXpItems(RequestContext c, DefaultRequest request)
    {
        if (c.data.model.xPItemsDM != null)
        {
            foreach (string id in c.data.model.xPItemsDM.Keys)
            {
                c.player.AddXpItem(id, ServerPlayer.DebugXpItemAmount);
            }
        }
        c.player.Touch(ProfilePart.XpItems);
        return c.Answer();
    }

    /// <summary>Every PvE stage cleared, with its tries as a stage never played has them.</summary>
    private static DefaultResponse UnlockProgress(RequestContext c, DefaultRequest request)
    {
        foreach (PveStageDataDM stage in c.data.model.pveStageDataDM.Values)
        {
            if (!c.player.profile.progressCompleted.ContainsKey(stage.pveStageDataId))
            {
                var progress = new ProgressCompleted();
                progress.id = stage.pveStageDataId;
                progress.tries = stage.maxTries;
                c.player.profile.progressCompleted[stage.pveStageDataId] = progress;
            }
        }
        c.player.Touch(ProfilePart.Progress);
        c.note = c.player.profile.progressCompleted.Count + " stages cleared";
        return c.Answer();
    }

    private static DefaultResponse ResetAccount(RequestContext c, DefaultRequest request)
    {
        c.player.NewProfile(c.player.profile.basicUserData._id);
        c.note = "new player";
        return c.Answer();
    }
}
