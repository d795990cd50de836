// Stands in for the game server: the hero cards (/card/*). updateDeck keeps the deck sent (hired
// heroes only, at most GeneralConfigDM.deckSize); coinsLevelUp raises a hero to its next level for
// the coins the client shows (the next level's LevelDM cost for the hero's curve, for the part of
// the level still to earn); rankUp raises the rank of a hero at its level cap (up to
// GeneralConfigDM.maxHeroRank; the data names no rank-up cost), and each rank raises the cap;
// evolve spends the hero's cards (EvolveRequirementsDM): a locked hero
// (rank 0) is hired at the amount of its rarity, a hired one evolves to the next rarity at that
// rarity's amount.
using System;
using System.Collections.Generic;
using System.Linq;

public static class CardEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<CardUpdateDeckRequest>("/card/updateDeck", UpdateDeck);
        table.Add<CardRequest>("/card/coinsLevelUp", LevelUp);
        table.Add<CardRequest>("/card/rankUp", RankUp);
        table.Add<CardRequest>("/card/evolve", Evolve);
    }

    /// <summary>An owned hero by instance id (hired when asked); refuses the request otherwise.</summary>
    public static CharacterDefinition Hero(ServerPlayer player, string id, bool hired)
    {
        CharacterDefinition def;
        if (id == null || !player.profile.ownedCharacters.TryGetValue(id, out def))
        {
            throw ServerError.Api("hero " + id + " not owned");
        }
        if (hired && def.rank <= 0)
        {
            throw ServerError.Api("hero " + id + " is not hired");
        }
        return def;
    }

    private static CharacterDM Data(ServerPlayer player, CharacterDefinition def)
    {
        CharacterDM dm = player.data.Hero(def.characterId);
        if (dm == null)
        {
            throw ServerError.Api("hero " + def.characterId + " is not in the data");
        }
        return dm;
    }

    private static CardUpdateDeckResponse UpdateDeck(RequestContext c, CardUpdateDeckRequest request)
    {
        ServerPlayer player = c.player;
        var deck = new List<string>();
        foreach (string id in request.newDeck ?? new string[0])
        {
            if (string.IsNullOrEmpty(id))
            {
                continue;
            }
            Hero(player, id, true);
            if (deck.Contains(id))
            {
                throw ServerError.Api("hero " + id + " is twice in the deck");
            }
            deck.Add(id);
        }
        int deckSize = c.data.General.deckSize;
        if (deckSize > 0 && deck.Count > deckSize)
        {
            throw ServerError.Api("a deck holds " + deckSize + " heroes, " + deck.Count + " sent");
        }
        player.profile.deck = deck.ToArray();
        player.UpdateDeckPower();
        player.Touch(ProfilePart.Deck);
        c.note = string.Join(", ", deck);
        var response = new CardUpdateDeckResponse();
        response.userProfile = player.TakeChanges();
        return response;
    }

    private static DefaultResponse LevelUp(RequestContext c, CardRequest request)
    {
        ServerPlayer player = c.player;
        CharacterDefinition def = Hero(player, request.id, true);
        CharacterExpCurve curve = Data(player, def).characterExpCurve;
        List<LevelDM> levels = c.data.HeroLevels;
        List<int> caps = levels.Select(l => ServerGameData.LevelCap(l, curve)).ToList();
        int index = -1;
        for (int i = 0; i < caps.Count; i++)
        {
            if (caps[i] <= def.exp)
            {
                index = i;
            }
        }
        if (index < 0 || index + 1 >= caps.Count)
        {
            throw ServerError.Api("hero " + def.id + " is at the last level");
        }
        int newLevel = levels[index + 1].level;
        int cap = c.data.HeroLevelCap(player.profile.basicUserData.level, def.rank);
        if (newLevel > cap)
        {
            throw ServerError.Api("hero " + def.id + " is at the level cap " + cap);
        }
        int span = caps[index + 1] - caps[index];
        float done = span > 0 ? (float)(def.exp - caps[index]) / span : 0f;
        int cost = (int)Math.Ceiling(ServerGameData.LevelUpCost(levels[index + 1], curve) * (1f - done));
        player.Spend(Currency.COIN, cost, "level up " + def.id);
        def.exp = caps[index + 1];
        def.level = newLevel;
        player.CountTasks(t => t.heroesLeveled++);
        player.UpdateDeckPower();
        player.Touch(ProfilePart.Characters);
        c.note = def.id + " to level " + def.level + " for " + cost + " coins";
        return c.Answer();
    }

    private static DefaultResponse RankUp(RequestContext c, CardRequest request)
    {
        ServerPlayer player = c.player;
        CharacterDefinition def = Hero(player, request.id, true);
        int maxRank = c.data.General.maxHeroRank;
        if (maxRank > 0 && def.rank >= maxRank)
        {
            throw ServerError.Api("hero " + def.id + " is at the last rank");
        }
        int cap = c.data.HeroLevelCap(player.profile.basicUserData.level, def.rank);
        if (def.level < cap)
        {
            throw ServerError.Api("hero " + def.id + " is below its level cap " + cap);
        }
        def.rank++;
        player.CountTasks(t => t.heroesRanked++);
        player.Touch(ProfilePart.Characters);
        c.note = def.id + " to rank " + def.rank;
        return c.Answer();
    }

    private static DefaultResponse Evolve(RequestContext c, CardRequest request)
    {
        ServerPlayer player = c.player;
        CharacterDefinition def = Hero(player, request.id, false);
        CharacterDM dm = Data(player, def);
        CharacterRarity target = def.rank == 0 ? def.rarity : def.rarity + 1;
        if (def.rank > 0 && def.rarity >= CharacterRarity.LEGENDARY)
        {
            throw ServerError.Api("hero " + def.id + " is at the last rarity");
        }
        int need = c.data.EvolveRequirement(target);
        int owned = player.TreasureAmount(dm.character_treasureId);
        if (owned < need)
        {
            throw ServerError.Api("hero " + def.id + ": " + need + " cards needed, " + owned + " owned");
        }
        player.AddTreasure(dm.character_treasureId, -need);
        if (def.rank == 0)
        {
            def.rank = 1;
            player.NoteNewHero(def.id);
            player.CountTasks(t => t.heroesRecruited++);
            c.note = def.id + " hired for " + need + " cards";
        }
        else
        {
            def.rarity = target;
            player.CountTasks(t => t.heroesPromoted++);
            c.note = def.id + " evolved to " + target + " for " + need + " cards";
        }
        player.Touch(ProfilePart.Characters);
        return c.Answer();
    }
}
