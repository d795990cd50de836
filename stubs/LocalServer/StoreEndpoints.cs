// Stands in for the game server: the store (/store/*), with the prices and contents of the data.
// buyOffer buys an offer's current step (the one its store card shows, see NextStep):
// free when the offer's free spin is due (freeSpinResetTime hours since the last free pull), else
// at the step's reset price, or for an offer without free spins at the step's price; it gives the
// step's gacha contents: all of them for a NORMAL step, and for a BOX step `spins` contents not
// yet drawn from the box (so a box empties after contents/spins pulls, as the client counts it).
// The gacha box pulls draw one reward from the old gacha box tables (the free one records it in
// the profile's free box); the arena store sells ArenaStoreItemDM items for their cost and
// restocks them for the reset cost (a day later for free); the coin, ticket and heart stores sell
// their packs for gems. Gem prices are charged to the platform's wallet (ServerPlayer.Spend).
using System;
using System.Collections.Generic;
using System.Linq;

public static class StoreEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<StoreBuyOfferRequest>("/store/buyOffer", BuyOffer);
        table.Add<DefaultRequest>("/store/freeGachaBoxPull", FreeGachaBoxPull);
        table.Add<DefaultRequest>("/store/premiumGachaBoxPull", PremiumGachaBoxPull);
        table.Add<StoreArenaStoreItemBuyRequest>("/store/arenaStoreItemBuy", (c, r) => ArenaItem(c, r.storeItemId, false));
        table.Add<StoreArenaStoreItemBuyRequest>("/store/arenaStoreItemReset", (c, r) => ArenaItem(c, r.storeItemId, true));
        table.Add<StoreCoinStoreItemBuyRequest>("/store/coinStoreItemBuy", (c, r) => Pack(c, r.storeItemId, Currency.COIN));
        table.Add<StoreTicketStoreItemBuyRequest>("/store/ticketStoreItemBuy", (c, r) => Pack(c, r.storeItemId, Currency.TICKET));
        table.Add<StoreHeartStoreItemBuyRequest>("/store/heartStoreItemBuy", (c, r) => Pack(c, r.storeItemId, Currency.HEART));
    }

    // ---- Store offers ----

    private static StoreBuyOfferResponse BuyOffer(RequestContext c, StoreBuyOfferRequest request)
    {
        ServerPlayer player = c.player;
        ClientDataModel model = c.data.model;
        StoreOfferDM offer;
        if (request.sku == null || model.storeOffersDM == null || !model.storeOffersDM.TryGetValue(request.sku, out offer))
        {
            throw ServerError.Api("unknown store offer " + request.sku);
        }

        StoreOffer info;
        if (!player.profile.storeOffersInfo.TryGetValue(offer.sku, out info))
        {
            info = new StoreOffer();
            player.profile.storeOffersInfo[offer.sku] = info;
        }

        string sequenceId;
        SequenceStep sequenceStep;
        if (!NextStep(model, info, offer, out sequenceId, out sequenceStep))
        {
            throw ServerError.Api("store offer " + offer.sku + " has nothing left to buy");
        }
        StepContentDM step;
        if (model.stepContentsDM == null || !model.stepContentsDM.TryGetValue(sequenceStep.stepId, out step))
        {
            throw ServerError.Api("unknown step " + sequenceStep.stepId);
        }

        string price;
        if (offer.freeSpinResetTime != 0)
        {
            long period = offer.freeSpinResetTime * TimeUtility.OneHourInMilliseconds;
            if (info.lastFreePullTs <= player.Now - period)
            {
                info.lastFreePullTs = player.Now;
                price = "free spin";
            }
            else if (step.resetCurrencyId != null)
            {
                player.Spend(step.resetCurrencyId, step.resetCost, "offer " + offer.sku);
                price = step.resetCost + " " + step.resetCurrencyId;
            }
            else
            {
                throw ServerError.Api("offer " + offer.sku + ": the free spin is not due yet");
            }
        }
        else
        {
            player.Spend(step.currency, step.amount, "offer " + offer.sku);
            price = step.amount + " " + step.currency;
        }

        StoreSequence sequence;
        if (!info.sequences.TryGetValue(sequenceId, out sequence))
        {
            sequence = new StoreSequence();
            info.sequences[sequenceId] = sequence;
        }
        StoreStep bought;
        if (!sequence.steps.TryGetValue(step.id, out bought))
        {
            bought = new StoreStep();
            sequence.steps[step.id] = bought;
        }
        bought.timesPurchased++;
        sequence.lastPurchasedStep = step.id;
        player.Touch(ProfilePart.StoreOffers);

        string[] contents = step.gachaContentIds ?? new string[0];
        List<string> given;
        if (step.gachaType == GachaType.BOX)
        {
            int perPull = Math.Max(1, Math.Min(step.spins, contents.Length));
            given = player.DrawFromBox(offer.sku + "/" + step.id, contents, perPull);
        }
        else
        {
            given = contents.ToList();
        }
        foreach (string contentId in given)
        {
            player.GrantContent(contentId);
        }
        player.CountTasks(t => ServerPlayer.CountKey(t.offersBought, offer.sku));

        c.note = offer.sku + " " + step.id + " for " + price + ": " + string.Join(", ", given);
        var response = new StoreBuyOfferResponse();
        response.payload = given.ToArray();
        response.userProfile = player.TakeChanges();
        return response;
    }

    /// <summary>
    /// The step to buy: the step the store card shows (StoreCardController.ConfigureCurrentSteps,
    /// StoreCardsManager), the first one over the offer's sequences. With nothing bought yet, the
    /// first step of the first sequence. Else, over the sequences with purchases (the others are
    /// skipped): the last bought step again while its BOX has pulls left (contents / spins pulls,
    /// counted over all its purchases), or the next step after it, wrapping round once, that is
    /// unlimited or has repetitions left.
    /// </summary>
    private static bool NextStep(ClientDataModel model, StoreOffer info, StoreOfferDM offer, out string sequenceId, out SequenceStep step)
    {
        sequenceId = null;
        step = null;
        bool boughtBefore = info.sequences.Count > 0;
        foreach (string id in offer.sequenceIds ?? new string[0])
        {
            SequenceContentDM sequence;
            if (model.sequenceContentsDM == null || !model.sequenceContentsDM.TryGetValue(id, out sequence) || sequence.steps == null || sequence.steps.Length == 0)
            {
                continue;
            }
            StoreSequence bought;
            if (!boughtBefore)
            {
                step = sequence.steps[0];
            }
            else if (info.sequences.TryGetValue(id, out bought) && !string.IsNullOrEmpty(bought.lastPurchasedStep))
            {
                int last = Math.Max(0, Array.FindIndex(sequence.steps, x => x.stepId == bought.lastPurchasedStep));
                step = BoxHasPullsLeft(model, bought) ? sequence.steps[last] : NextAvailable(sequence.steps, last, bought);
            }
            if (step != null)
            {
                sequenceId = id;
                return true;
            }
        }
        return false;
    }

    private static bool BoxHasPullsLeft(ClientDataModel model, StoreSequence bought)
    {
        StepContentDM last;
        StoreStep lastBought;
        if (model.stepContentsDM == null || !model.stepContentsDM.TryGetValue(bought.lastPurchasedStep, out last) || last.gachaType != GachaType.BOX
            || !bought.steps.TryGetValue(bought.lastPurchasedStep, out lastBought))
        {
            return false;
        }
        int pulls = (last.gachaContentIds ?? new string[0]).Length / Math.Max(1, last.spins);
        return pulls - lastBought.timesPurchased > 0;
    }

    private static SequenceStep NextAvailable(SequenceStep[] steps, int last, StoreSequence bought)
    {
        for (int n = 1; n <= steps.Length; n++)
        {
            SequenceStep candidate = steps[(last + n) % steps.Length];
            StoreStep boughtStep;
            int times = bought.steps.TryGetValue(candidate.stepId, out boughtStep) ? boughtStep.timesPurchased : 0;
            if (candidate.IsInfinite || times < candidate.stepRepetitions)
            {
                return candidate;
            }
        }
        return null;
    }

    // ---- The old gacha boxes ----

    /// <summary>
    /// A pull from the free gacha box (gachaRewardsDM): the profile's box holds each content once;
    /// a pull earns one not earned yet (seeded pick), and a fully earned box starts over.
    /// </summary>
    private static StoreFreeGachaBoxPullResponse FreeGachaBoxPull(RequestContext c, DefaultRequest request)
    {
        ServerPlayer player = c.player;
        Dictionary<string, GachaBoxContentDM> table = c.data.model.gachaRewardsDM;
        if (table == null || table.Count == 0)
        {
            throw ServerError.Api("the data has no free gacha box");
        }
        Dictionary<string, FreeGachaBoxContent> box = player.profile.currentGachaBox;
        if (box.Count == 0 || box.Values.All(x => x.earned))
        {
            box.Clear();
            foreach (string id in table.Keys)
            {
                box[id] = new FreeGachaBoxContent { rewardId = id, amount = 1, earned = false, earnedTs = 0 };
            }
        }
        List<string> left = box.Where(x => !x.Value.earned).Select(x => x.Key).ToList();
        string key = left[player.random.Next(left.Count)];
        FreeGachaBoxContent content = box[key];
        content.earned = true;
        content.earnedTs = player.Now;
        player.Touch(ProfilePart.GachaBox);
        player.GrantContent(content.rewardId);
        c.note = content.rewardId;
        var response = new StoreFreeGachaBoxPullResponse();
        response.payload = new[] { content.rewardId };
        response.userProfile = player.TakeChanges();
        return response;
    }

    /// <summary>
    /// A pull from the premium gacha box (premiumGachaRewardsDM, seeded pick), priced at the first
    /// gacha box of the premium store (GachaBoxDM.amount, gems).
    /// </summary>
    private static StorePremiumGachaBoxPullResponse PremiumGachaBoxPull(RequestContext c, DefaultRequest request)
    {
        ServerPlayer player = c.player;
        ClientDataModel model = c.data.model;
        Dictionary<string, GachaBoxContentDM> table = model.premiumGachaRewardsDM;
        if (table == null || table.Count == 0)
        {
            throw ServerError.Api("the data has no premium gacha box");
        }
        NormalStoreDM store;
        GachaBoxDM box;
        string storeId = c.data.StoreConfig.premium_normalStoreId;
        if (storeId != null && model.normalStoreDM != null && model.normalStoreDM.TryGetValue(storeId, out store)
            && store.gachaBoxIds != null && store.gachaBoxIds.Length > 0
            && model.gachaBoxesDM != null && model.gachaBoxesDM.TryGetValue(store.gachaBoxIds[0], out box))
        {
            player.Spend(Currency.GEM, box.amount, "premium gacha box " + box.id);
        }
        List<string> ids = table.Keys.ToList();
        string id = ids[player.random.Next(ids.Count)];
        player.GrantContent(id);
        c.note = id;
        var response = new StorePremiumGachaBoxPullResponse();
        response.payload = new[] { id };
        response.userProfile = player.TakeChanges();
        return response;
    }

    // ---- The arena (token) store ----

    private static DefaultResponse ArenaItem(RequestContext c, string itemId, bool restock)
    {
        ServerPlayer player = c.player;
        ArenaStoreItemDM item;
        if (itemId == null || c.data.model.arenaStoreItemsDM == null || !c.data.model.arenaStoreItemsDM.TryGetValue(itemId, out item))
        {
            throw ServerError.Api("unknown arena store item " + itemId);
        }
        ArenaStoreInfo info;
        if (!player.profile.arenaStoreInfo.TryGetValue(itemId, out info))
        {
            info = new ArenaStoreInfo();
            player.profile.arenaStoreInfo[itemId] = info;
        }
        if (info.nextResetTs != 0 && player.Now >= info.nextResetTs)
        {
            info.timesBought = 0;
            info.timesReset = 0;
            info.nextResetTs = 0;
        }
        if (restock)
        {
            if (info.timesReset >= item.maxDailyResets)
            {
                throw ServerError.Api("arena store item " + itemId + " was restocked " + info.timesReset + " times today");
            }
            if (item.maxUserResets > 0 && info.totalTimesReset >= item.maxUserResets)
            {
                throw ServerError.Api("arena store item " + itemId + " can't be restocked again");
            }
            player.Spend(item.resetCurrencyId, item.resetCost, "restock " + itemId);
            info.timesBought = 0;
            info.timesReset++;
            info.totalTimesReset++;
            c.note = itemId + " restocked";
        }
        else
        {
            if (info.timesBought >= item.amountPerReset)
            {
                throw ServerError.Api("arena store item " + itemId + " is sold out");
            }
            player.Spend(item.currencyId, item.cost, "arena store item " + itemId);
            player.Grant(item.lootId, item.amount);
            info.timesBought++;
            player.CountTasks(t => t.tokenOfferBought++);
            c.note = itemId + " bought";
        }
        if (info.nextResetTs == 0)
        {
            info.nextResetTs = player.Now + player.DayLength;
        }
        player.Touch(ProfilePart.ArenaStore);
        return c.Answer();
    }

    // ---- Coin, ticket and heart packs ----

    private static DefaultResponse Pack(RequestContext c, string sku, Currency currency)
    {
        ServerPlayer player = c.player;
        ClientDataModel model = c.data.model;
        int amount = -1;
        int gemCost = 0;
        switch (currency)
        {
            case Currency.COIN:
                CoinStoreOfferDM coins = (model.coinStoreOffersDM ?? new CoinStoreOfferDM[0]).FirstOrDefault(o => o.sku == sku);
                if (coins != null) { amount = coins.coinAmount; gemCost = coins.gemCost; }
                break;
            case Currency.TICKET:
                TicketStoreOfferDM tickets = (model.ticketStoreOffersDM ?? new TicketStoreOfferDM[0]).FirstOrDefault(o => o.sku == sku);
                if (tickets != null) { amount = tickets.ticketAmount; gemCost = tickets.gemCost; }
                break;
            case Currency.HEART:
                HeartStoreOfferDM hearts = (model.heartStoreOffersDM ?? new HeartStoreOfferDM[0]).FirstOrDefault(o => o.sku == sku);
                if (hearts != null) { amount = hearts.heartAmount; gemCost = hearts.gemCost; }
                break;
        }
        if (amount < 0)
        {
            throw ServerError.Api("unknown " + currency + " pack " + sku);
        }
        player.Spend(Currency.GEM, gemCost, currency + " pack " + sku);
        player.Add(currency, amount);
        c.note = sku + ": +" + amount + " " + currency;
        return c.Answer();
    }
}
