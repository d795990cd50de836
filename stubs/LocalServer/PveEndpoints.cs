// Stands in for the game server: the PvE stages (/pve/*), as the stage's PveStageDataDM names
// them. Begin spends the stage's cost and the powers taken, and answers the stage definition:
// the rewards that will drop (from the first-clear reward set until the stage is cleared, then
// the repeat set; each reward by its chance), the stage's monsters and the enemy tower. End gives
// the deck's heroes experience; a win clears the stage (progress, a try spent when the stage has
// tries, the rewards and coinsReward); a loss gives a defeat's coins. Nuke wins a cleared stage at
// once for its nuke cost and its play cost; refill tries gives the tries back for the reset cost.
using System;
using System.Collections.Generic;
using System.Linq;

public static class PveEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<PveBeginRequest>("/pve/begin", Begin);
        table.Add<PveEndRequest>("/pve/end", End);
        table.Add<PveNukeRequest>("/pve/nuke", Nuke);
        table.Add<PveRefillTriesRequest>("/pve/refillTries", RefillTries);
        table.Add<PveUsePowerRequest>("/pve/usePower", (c, r) => UsePower(c, r.powerId));
    }

    public static PveStageDataDM StageData(ServerGameData data, string stageId)
    {
        PveStageDataDM stage;
        if (stageId == null || data.model.pveStageDataDM == null || !data.model.pveStageDataDM.TryGetValue(stageId, out stage))
        {
            throw ServerError.Api("unknown stage " + stageId);
        }
        return stage;
    }

    private static ProgressCompleted Progress(ServerPlayer player, string stageId)
    {
        ProgressCompleted progress;
        return player.profile.progressCompleted.TryGetValue(stageId, out progress) ? progress : null;
    }

    private static void CheckTries(ServerPlayer player, PveStageDataDM stage)
    {
        ProgressCompleted progress = Progress(player, stage.pveStageDataId);
        if (stage.maxTries > 0 && progress != null && progress.tries <= 0)
        {
            throw ServerError.Api("stage " + stage.pveStageDataId + " has no tries left");
        }
    }

    /// <summary>The rewards that drop: the first-clear set until the stage is cleared, then the repeat set.</summary>
    private static List<string> RollRewards(ServerPlayer player, PveStageDataDM stage)
    {
        bool cleared = Progress(player, stage.pveStageDataId) != null;
        return BattleRewards.RollPve(player, cleared ? stage.subsequentClear_pveRewardSetId : stage.firstClear_pveRewardSetId);
    }

    private static PveBeginResponse Begin(RequestContext c, PveBeginRequest request)
    {
        ServerPlayer player = c.player;
        PveStageDataDM stage = StageData(c.data, request.stageId);
        CheckTries(player, stage);
        TowerDefinition tower = BattleRewards.SelectedTower(player, request.selectedTower);
        player.Spend(stage.currencyId, stage.currencyCost, "stage " + stage.pveStageDataId);
        BattleRewards.TakePowers(player, request.selectedPowers);
        player.CountTasks(t => ServerPlayer.CountKey(t.stagesPlayed, stage.pveStageDataId));
        List<string> loots = RollRewards(player, stage);
        BattleRewards.BeginPlaying(player, GameType.PLAYER_VS_WAVE, stage.pveStageDataId, player.profile.deck, request.selectedPowers, tower, loots.ToArray());

        List<WaveDefinition> waves = Waves(c.data, stage.pveStageDataId);
        var definition = new StageDefinition();
        definition.id = stage.pveStageDataId;
        definition.loots = loots.ToArray();
        definition.opponentDeck = Monsters(player, waves).ToArray();
        TowerDM enemyTower = c.data.PveEnemyTower;
        definition.opponentTower = enemyTower != null ? player.NewTower(enemyTower) : null;
        definition.opponentName = string.Empty;
        definition.opponentLevel = 1;
        definition.opponentfFbPicURL = string.Empty;
        definition.opponentDeckPower = BattleRewards.Power(definition.opponentDeck);
        definition.deckPower = player.profile.basicUserData.deckPower;
        definition.isBot = false;
        definition.waves = waves.ToArray();

        c.note = stage.pveStageDataId + ", " + loots.Count + " rewards to drop";
        var response = new PveBeginResponse();
        response.payload = definition;
        response.userProfile = player.TakeChanges();
        return response;
    }

    /// <summary>A stage won: its progress (a try spent), the last stage played, its rewards and coins.</summary>
    private static void Clear(ServerPlayer player, PveStageDataDM stage, IEnumerable<string> rewards)
    {
        ProgressCompleted progress = Progress(player, stage.pveStageDataId);
        if (progress == null)
        {
            progress = new ProgressCompleted();
            progress.id = stage.pveStageDataId;
            progress.tries = stage.maxTries;
            player.profile.progressCompleted[stage.pveStageDataId] = progress;
        }
        if (stage.maxTries > 0)
        {
            progress.tries = Math.Max(0, progress.tries - 1);
            if (progress.nextResteTs == 0)
            {
                progress.nextResteTs = player.Now + player.DayLength;
            }
        }
        player.Touch(ProfilePart.Progress);

        PveChapterDM chapter = player.data.ChapterOf(stage.pveStageDataId);
        var last = new LastStage();
        last.chapterId = chapter != null ? chapter.chapterId : string.Empty;
        last.stageId = stage.pveStageDataId;
        player.profile.lastStage = last;
        player.Touch(ProfilePart.LastStage);

        BattleRewards.Give(player, rewards);
        player.Add(Currency.COIN, stage.coinsReward);
        player.CountTasks(t => ServerPlayer.CountKey(t.stagesCompleted, stage.pveStageDataId));
    }

    private static PveEndResponse End(RequestContext c, PveEndRequest request)
    {
        ServerPlayer player = c.player;
        string[] loots;
        NowPlayingData playing = BattleRewards.EndPlaying(player, GameType.PLAYER_VS_WAVE, out loots);
        PveStageDataDM stage = StageData(c.data, playing.stageId);
        // A stage's monsters hold no arena points: its heroes get the least experience.
        int exp = BattleRewards.GiveHeroExp(player, playing.deck, 0f, request.didWin);
        if (request.didWin)
        {
            Clear(player, stage, loots);
            c.note = stage.pveStageDataId + " won, " + loots.Length + " rewards, " + stage.coinsReward + " coins";
        }
        else
        {
            c.note = stage.pveStageDataId + " lost, " + BattleRewards.DefeatCoins(player, stage.coinsReward, loots) + " coins";
        }
        c.note += ", " + exp + " hero xp";
        var response = new PveEndResponse();
        response.userProfile = player.TakeChanges();
        return response;
    }

    private static PveNukeResponse Nuke(RequestContext c, PveNukeRequest request)
    {
        ServerPlayer player = c.player;
        PveStageDataDM stage = StageData(c.data, request.stageId);
        if (Progress(player, stage.pveStageDataId) == null)
        {
            throw ServerError.Api("stage " + stage.pveStageDataId + " is not cleared");
        }
        CheckTries(player, stage);
        player.Spend(stage.nuke_currencyId, stage.nukeCost, "nuke " + stage.pveStageDataId);
        player.Spend(stage.currencyId, stage.currencyCost, "nuke " + stage.pveStageDataId);
        List<string> rewards = RollRewards(player, stage);
        player.CountTasks(t => ServerPlayer.CountKey(t.stagesPlayed, stage.pveStageDataId));
        Clear(player, stage, rewards);
        c.note = stage.pveStageDataId + " nuked, " + rewards.Count + " rewards";
        var response = new PveNukeResponse();
        response.payload = new PveNukeResponseObject();
        response.payload.pveRewardIds = rewards.ToArray();
        response.userProfile = player.TakeChanges();
        return response;
    }

    private static DefaultResponse RefillTries(RequestContext c, PveRefillTriesRequest request)
    {
        ServerPlayer player = c.player;
        PveStageDataDM stage = StageData(c.data, request.stageId);
        ProgressCompleted progress = Progress(player, stage.pveStageDataId);
        if (progress == null || stage.maxTries <= 0)
        {
            throw ServerError.Api("stage " + stage.pveStageDataId + " has no tries to refill");
        }
        if (stage.maxDailyResets > 0 && progress.trimesReset >= stage.maxDailyResets)
        {
            throw ServerError.Api("stage " + stage.pveStageDataId + " was refilled " + progress.trimesReset + " times today");
        }
        player.Spend(stage.reset_currencyId, stage.resetCost, "refill " + stage.pveStageDataId);
        progress.tries = stage.maxTries;
        progress.trimesReset++;
        player.Touch(ProfilePart.Progress);
        c.note = stage.pveStageDataId + " refilled";
        return c.Answer();
    }

    /// <summary>A power used in battle: it was paid for at the battle's begin.</summary>
    public static DefaultResponse UsePower(RequestContext c, string powerId)
    {
        c.note = powerId;
        return c.Answer();
    }

    /// <summary>The monsters of a stage's waves, each once, in the order they first come.</summary>
    private static List<CharacterDefinition> Monsters(ServerPlayer player, List<WaveDefinition> waves)
    {
        var result = new List<CharacterDefinition>();
        var seen = new HashSet<string>();
        foreach (EnemyFlowDefinition flow in waves.SelectMany(w => w.flows))
        {
            if (flow.monsterId == null || !seen.Add(flow.monsterId))
            {
                continue;
            }
            CharacterDM monster = player.data.Character(flow.monsterId);
            if (monster != null)
            {
                result.Add(player.NewCharacter(monster, 1));
            }
        }
        return result;
    }

    /// <summary>The stage's waves with their spawn times (wave offset plus flow time).</summary>
    private static List<WaveDefinition> Waves(ServerGameData data, string stageId)
    {
        var result = new List<WaveDefinition>();
        PveStageDM stage;
        if (data.model.pveStagesDM == null || !data.model.pveStagesDM.TryGetValue(stageId, out stage) || stage.waveIds == null)
        {
            return result;
        }
        foreach (string waveId in stage.waveIds)
        {
            WaveDM wave;
            if (data.model.wavesDM == null || !data.model.wavesDM.TryGetValue(waveId, out wave))
            {
                continue;
            }
            var definition = new WaveDefinition();
            definition.id = waveId;
            var flows = new List<EnemyFlowDefinition>();
            foreach (string flowId in wave.enemyFlowIds ?? new string[0])
            {
                EnemyFlowDM flow;
                if (data.model.enemyFlowsDM == null || !data.model.enemyFlowsDM.TryGetValue(flowId, out flow))
                {
                    continue;
                }
                var spawns = new List<EnemySpawnDefinition>();
                foreach (EnemyFlowTimeDM time in flow.enemyFlowTimes ?? new EnemyFlowTimeDM[0])
                {
                    spawns.Add(new EnemySpawnDefinition { time = wave.offset + time.t, doesDropBattEnergy = false });
                }
                flows.Add(new EnemyFlowDefinition { monsterId = flow.monsterId, enemySpawns = spawns.ToArray() });
            }
            definition.flows = flows.ToArray();
            result.Add(definition);
        }
        return result;
    }
}
