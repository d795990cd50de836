// Stands in for the game server: the battle parts that PvE and PvP share: the stage rewards that
// drop (each reward of a set by its chance, seeded), giving them, the powers taken into a battle,
// the battle now playing, the heroes' experience and a defeat's coins at its end, and the stage
// definition's decks and towers.
using System;
using System.Collections.Generic;
using System.Linq;
using Thrift.Protocol;

public static class BattleRewards
{
    /// <summary>The rewards of a PvE reward set that drop this time (each by its chance).</summary>
    public static List<string> RollPve(ServerPlayer player, string rewardSetId)
    {
        var result = new List<string>();
        PveRewardSetDM set;
        if (rewardSetId == null || player.data.model.pveRewardSetsDM == null
            || !player.data.model.pveRewardSetsDM.TryGetValue(rewardSetId, out set) || set.PveRewardIds == null)
        {
            return result;
        }
        foreach (string rewardId in set.PveRewardIds)
        {
            PveRewardDM reward;
            if (player.data.model.pveRewardsDM != null && player.data.model.pveRewardsDM.TryGetValue(rewardId, out reward)
                && player.Drops(reward.chance))
            {
                result.Add(rewardId);
            }
        }
        return result;
    }

    /// <summary>The PvP rewards (pvpRewardsDM) that drop this time (each by its chance).</summary>
    public static List<string> RollPvp(ServerPlayer player)
    {
        var result = new List<string>();
        if (player.data.model.pvpRewardsDM == null)
        {
            return result;
        }
        foreach (PvpRewardDM reward in player.data.model.pvpRewardsDM.Values)
        {
            if (player.Drops(reward.chance))
            {
                result.Add(reward.id);
            }
        }
        return result;
    }

    /// <summary>Gives stage rewards by id (PvE or PvP rewards: their loot and amount).</summary>
    public static void Give(ServerPlayer player, IEnumerable<string> rewardIds)
    {
        if (rewardIds == null)
        {
            return;
        }
        foreach (string rewardId in rewardIds)
        {
            PveRewardDM pve;
            PvpRewardDM pvp;
            if (player.data.model.pveRewardsDM != null && player.data.model.pveRewardsDM.TryGetValue(rewardId, out pve))
            {
                player.Grant(pve.lootId, pve.amount);
            }
            else if (player.data.model.pvpRewardsDM != null && player.data.model.pvpRewardsDM.TryGetValue(rewardId, out pvp))
            {
                player.Grant(pvp.lootId, pvp.amount);
            }
            else
            {
                player.Log("unknown stage reward " + rewardId + " not given");
            }
        }
    }

    /// <summary>
    /// The powers taken into a battle: an owned power is used up, any other is paid its coin
    /// cost (PowerDM.coinCost).
    /// </summary>
    public static void TakePowers(ServerPlayer player, string[] powerIds)
    {
        if (powerIds == null)
        {
            return;
        }
        foreach (string powerId in powerIds)
        {
            PowerDM power;
            if (powerId == null || player.data.model.powersDM == null || !player.data.model.powersDM.TryGetValue(powerId, out power))
            {
                throw ServerError.Api("unknown power " + powerId);
            }
            int owned;
            player.profile.powers.TryGetValue(power.power, out owned);
            if (owned > 0)
            {
                player.profile.powers[power.power] = owned - 1;
                player.Touch(ProfilePart.Powers);
            }
            else
            {
                player.Spend(Currency.COIN, power.coinCost, "power " + powerId);
            }
        }
    }

    /// <summary>
    /// The tower the player takes into battle: the one named, else the current one; it becomes
    /// the current tower, which the battle reads.
    /// </summary>
    public static TowerDefinition SelectedTower(ServerPlayer player, string towerInstanceId)
    {
        TowerDefinition tower = TowerEndpoints.Tower(player, string.IsNullOrEmpty(towerInstanceId) ? player.profile.currentTowerId : towerInstanceId);
        player.profile.currentTowerId = tower.id;
        player.Touch(ProfilePart.CurrentTower);
        return tower;
    }

    /// <summary>A battle begins: what it plays with (its own copy of the deck) and the rewards that will drop.</summary>
    public static void BeginPlaying(ServerPlayer player, GameType type, string stageId, string[] deck, string[] powers, TowerDefinition tower, string[] loots)
    {
        var playing = new NowPlayingData();
        playing.gameType = type;
        playing.stageId = stageId;
        playing.deck = (string[])deck.Clone();
        playing.selectedPowers = powers ?? new string[0];
        playing.selectedTower = tower.id;
        playing.beginTs = player.Now;
        player.profile.nowPlaying = playing;
        player.battleLoots = loots;
        player.Touch(ProfilePart.NowPlaying);
    }

    /// <summary>
    /// The battle begun of that type, and the rewards that dropped in it (taken from the player);
    /// refuses an end without a begin.
    /// </summary>
    public static NowPlayingData EndPlaying(ServerPlayer player, GameType type, out string[] loots)
    {
        NowPlayingData playing = player.profile.nowPlaying;
        if (playing == null || playing.gameType != type)
        {
            throw ServerError.Api("no " + type + " battle begun");
        }
        player.profile.nowPlaying = null;
        loots = player.battleLoots ?? new string[0];
        player.battleLoots = null;
        return playing;
    }

    /// <summary>
    /// A battle's end gives each hero of its deck experience (GeneralConfigDM): minHeroExpReward,
    /// rising to maxHeroExpReward as the rival's arena points reach heroExpReferenceRivalAp, times
    /// heroExpDefeatFactor for a defeat. A hero's level follows its experience on its curve up to
    /// its level cap, where the experience stops.
    /// </summary>
    public static int GiveHeroExp(ServerPlayer player, string[] deck, float rivalAp, bool won)
    {
        GeneralConfigDM general = player.data.General;
        float share = general.heroExpReferenceRivalAp > 0 ? Math.Min(1f, rivalAp / general.heroExpReferenceRivalAp) : 0f;
        float exp = general.minHeroExpReward + (general.maxHeroExpReward - general.minHeroExpReward) * share;
        int amount = (int)Math.Round(won ? exp : exp * general.heroExpDefeatFactor);
        List<LevelDM> levels = player.data.HeroLevels;
        foreach (string id in deck)
        {
            CharacterDefinition def;
            CharacterDM dm = player.profile.ownedCharacters.TryGetValue(id, out def) ? player.data.Hero(def.characterId) : null;
            if (dm == null || levels.Count == 0)
            {
                continue;
            }
            int cap = Math.Max(1, player.data.HeroLevelCap(player.profile.basicUserData.level, def.rank));
            def.exp = Math.Min(def.exp + amount, ServerGameData.LevelCap(levels[cap - 1], dm.characterExpCurve));
            def.level = levels.Take(cap).Count(l => ServerGameData.LevelCap(l, dm.characterExpCurve) <= def.exp);
        }
        player.Touch(ProfilePart.Characters);
        return amount;
    }

    /// <summary>
    /// A defeat's coins: the coins a win would give (a stage's own coins and the coin rewards that
    /// dropped, those of GeneralConfigDM.coin_lootId) times coinDefeatFactor.
    /// </summary>
    public static int DefeatCoins(ServerPlayer player, int stageCoins, IEnumerable<string> rewardIds)
    {
        GeneralConfigDM general = player.data.General;
        int coins = stageCoins;
        foreach (string rewardId in rewardIds)
        {
            PveRewardDM pve;
            PvpRewardDM pvp;
            if (player.data.model.pveRewardsDM != null && player.data.model.pveRewardsDM.TryGetValue(rewardId, out pve) && pve.lootId == general.coin_lootId)
            {
                coins += pve.amount;
            }
            else if (player.data.model.pvpRewardsDM != null && player.data.model.pvpRewardsDM.TryGetValue(rewardId, out pvp) && pvp.lootId == general.coin_lootId)
            {
                coins += pvp.amount;
            }
        }
        int amount = (int)Math.Round(coins * general.coinDefeatFactor);
        player.Add(Currency.COIN, amount);
        return amount;
    }

    public static float Power(IEnumerable<CharacterDefinition> deck)
    {
        return deck.Sum(d => d.power);
    }

    /// <summary>A copy of a message (its own object for the answer, e.g. a tower or a hero).</summary>
    public static T Copy<T>(T message) where T : TBase, new()
    {
        return ThriftUtility.DeserializeBinary<T>(ThriftUtility.SerializeBinary(message));
    }
}
