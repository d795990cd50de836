// Stands in for the game server: the one player it keeps in memory for its life (a UserProfile,
// src/UserProfile.cs), and what every request does to it: spending and giving currencies, giving
// loots as the game data names them, the timers that refill hearts and tickets, reset tasks and
// stage tries and end the arena week, and the answer's profile (basicUserData and the parts that
// changed).
// A new player's deck and amounts come from the data's DefaultDeckConfig, the characters' battle
// stats from their CharacterDM. Where the data names no value, the constants below give small
// plain ones. Gems are not in the profile: they live in the platform's wallet (stubs/LCD), which
// the player's gem prices and rewards move through LCDBankServer, by the request's platform user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LCD.Bank;

public class ServerPlayer
{
    // ---- Values that the game data does not name ----

    /// <summary>Amount of each treasure that Debug/giveAllTreasures gives.</summary>
    public const int DebugTreasureAmount = 100;
    /// <summary>Amount of each XP item that Debug/giveAllXpItems gives.</summary>
    public const int DebugXpItemAmount = 10;
    /// <summary>Seed of the server's random picks (gacha, reward chances), so runs repeat.</summary>
    public const int RandomSeed = 20260105;

    // ---- State ----

    public readonly ServerGameData data;
    public readonly Random random = new Random(RandomSeed);
    public UserProfile profile;
    private ProfilePart changed;
    private readonly Action<string> log;
    /// <summary>The stage rewards that drop in the battle now playing (rolled at its begin).</summary>
    public string[] battleLoots;
    /// <summary>Gacha contents already drawn from a box step, by "offer/step".</summary>
    private readonly Dictionary<string, List<string>> boxDraws = new Dictionary<string, List<string>>();
    /// <summary>The arena week the player's arena points belong to.</summary>
    private string arenaWeekId;
    /// <summary>The platform user of the request in hand (its Lcd-User-Id): whose gem wallet it moves.</summary>
    private string walletUser;
    /// <summary>Gems that the request in hand has moved in the wallet (+ credited, - charged).</summary>
    private int walletMoved;

    public ServerPlayer(ServerGameData data, Action<string> log)
    {
        this.data = data;
        this.log = log ?? delegate { };
    }

    /// <summary>The server's clock: the engine clock (TimeUtility.DeviceTs), so runs repeat.</summary>
    public long Now
    {
        get { return TimeUtility.DeviceTs; }
    }

    public long DayLength
    {
        get
        {
            int minutes = data.General.dayLengthInMinutes > 0 ? data.General.dayLengthInMinutes : 24 * 60;
            return minutes * 60L * 1000L;
        }
    }

    public void Log(string line)
    {
        log(line);
    }

    // ---- The answer's profile ----

    public void Touch(ProfilePart parts)
    {
        changed |= parts;
    }

    /// <summary>
    /// The profile to answer with: basicUserData and the parts changed since the last answer.
    /// </summary>
    public UserProfile TakeChanges()
    {
        var p = new UserProfile(profile.basicUserData);
        ProfilePart c = changed;
        changed = ProfilePart.None;
        if ((c & ProfilePart.Progress) != 0) p.progressCompleted = profile.progressCompleted;
        if ((c & ProfilePart.Deck) != 0) p.deck = profile.deck;
        if ((c & ProfilePart.CurrentTower) != 0) p.currentTowerId = profile.currentTowerId;
        if ((c & ProfilePart.NowPlaying) != 0 && profile.nowPlaying != null) p.nowPlaying = profile.nowPlaying;
        if ((c & ProfilePart.Characters) != 0) p.ownedCharacters = profile.ownedCharacters;
        if ((c & ProfilePart.Towers) != 0) p.ownedTowers = profile.ownedTowers;
        if ((c & ProfilePart.Treasures) != 0) p.treasures = profile.treasures;
        if ((c & ProfilePart.Currencies) != 0) p.currencies = profile.currencies;
        if ((c & ProfilePart.GachaBox) != 0) p.currentGachaBox = profile.currentGachaBox;
        if ((c & ProfilePart.ArenaStore) != 0) p.arenaStoreInfo = profile.arenaStoreInfo;
        if ((c & ProfilePart.Tutorial) != 0) p.tutorialEvents = profile.tutorialEvents;
        if ((c & ProfilePart.Notifications) != 0) p.notifications = profile.notifications;
        if ((c & ProfilePart.Powers) != 0) p.powers = profile.powers;
        if ((c & ProfilePart.LastStage) != 0 && profile.lastStage != null) p.lastStage = profile.lastStage;
        if ((c & ProfilePart.DailyBonus) != 0 && profile.dailyBonusInfo != null) p.dailyBonusInfo = profile.dailyBonusInfo;
        if ((c & ProfilePart.DailyTasks) != 0) p.dailyPlayerTasks = profile.dailyPlayerTasks;
        if ((c & ProfilePart.WeeklyTasks) != 0) p.weeklyPlayerTasks = profile.weeklyPlayerTasks;
        if ((c & ProfilePart.GlobalTasks) != 0) p.globalPlayerTasks = profile.globalPlayerTasks;
        if ((c & ProfilePart.StoreOffers) != 0) p.storeOffersInfo = profile.storeOffersInfo;
        if ((c & ProfilePart.XpItems) != 0) p.xpItems = profile.xpItems;
        return p;
    }

    /// <summary>The profile's bytes, to put back when a request is refused half way.</summary>
    public byte[] Snapshot()
    {
        return profile == null ? null : ThriftUtility.SerializeBinary(profile);
    }

    public void Restore(byte[] snapshot)
    {
        profile = snapshot == null ? null : ThriftUtility.DeserializeBinary<UserProfile>(snapshot);
        changed = ProfilePart.None;
    }

    /// <summary>A request begins: its gem prices and rewards move lcdUserId's platform wallet.</summary>
    public void BeginRequest(string lcdUserId)
    {
        walletUser = lcdUserId;
        walletMoved = 0;
    }

    /// <summary>A refused request gives back the gems it charged and takes back those it credited.</summary>
    public void UndoWallet()
    {
        int moved = walletMoved;
        walletMoved = 0;
        if (moved != 0)
        {
            bool undone = moved > 0 ? LCDBankServer.TryDebit(walletUser, moved) : LCDBankServer.Credit(walletUser, -moved);
            Log("gems " + Signed(-moved) + " back to the platform wallet of user " + walletUser + (undone ? string.Empty : ": not done"));
        }
    }

    // ---- A new player ----

    /// <summary>
    /// A new player's profile: level 1, the starting deck, coins, tokens and nukes of the data's
    /// DefaultDeckConfig, the initial tower, and full hearts and tickets. The heroes outside the
    /// deck are listed locked (rank 0) so the collection shows their cards.
    /// </summary>
    public void NewProfile(long userId)
    {
        GeneralConfigDM general = data.General;
        DefaultDeckConfig start = data.DefaultDeck;
        StoreConfigDM store = data.StoreConfig;
        long now = Now;

        var basic = new BasicUserData();
        basic._id = userId;
        basic.name = DefaultName();
        basic.level = 1;
        basic.exp = 0;
        basic.registrationTs = now;
        basic.lastFreeHeartTs = now;
        basic.lastFreeTicketTs = now;
        basic.nextDailyTaskResetTs = NextDailyReset(now);
        basic.nextWeeklyTaskResetTs = NextWeeklyReset(now);

        var p = new UserProfile(basic);
        p.progressCompleted = new Dictionary<string, ProgressCompleted>();
        p.ownedCharacters = new Dictionary<string, CharacterDefinition>();
        string[] deckIds = start.deckCharacterIds ?? new string[0];
        if (data.model.heroesDM != null)
        {
            List<CharacterDM> heroes = data.model.heroesDM.Values.OrderBy(hero => hero.characterRarity).ToList();
            foreach (CharacterDM hero in heroes)
            {
                CharacterDefinition def = NewCharacter(hero, deckIds.Contains(hero.characterId) ? 1 : 0);
                p.ownedCharacters[def.id] = def;
            }
        }
        p.deck = deckIds.Where(id => p.ownedCharacters.ContainsKey(id)).ToArray();

        p.ownedTowers = new Dictionary<string, TowerDefinition>();
        TowerDM initialTower = data.Tower(general.initial_towerId);
        if (initialTower == null && data.model.heroTowersDM != null && data.model.heroTowersDM.Count > 0)
        {
            initialTower = data.model.heroTowersDM.Values.First();
        }
        if (initialTower != null)
        {
            TowerDefinition tower = NewTower(initialTower);
            p.ownedTowers[tower.id] = tower;
            p.currentTowerId = tower.id;
        }
        else
        {
            p.currentTowerId = string.Empty;
        }

        p.treasures = new Dictionary<string, Treasure>();
        p.currencies = new Dictionary<int, UserCurrency>();
        SetAmount(p, Currency.COIN, start.coins);
        SetAmount(p, Currency.TOKEN, start.tokens);
        SetAmount(p, Currency.NUKE, start.nukes);
        SetAmount(p, Currency.HEART, store.heartCapAmount);
        SetAmount(p, Currency.TICKET, store.ticketCapAmount);
        p.currentGachaBox = new Dictionary<string, FreeGachaBoxContent>();
        p.arenaStoreInfo = new Dictionary<string, ArenaStoreInfo>();
        p.tutorialEvents = new Dictionary<string, TutorialEvent>();
        p.notifications = new Notifications();
        // The promo banners that the data holds active wait in the new player's mailbox until seen.
        p.notifications.promoNotifications = (data.model.promoNotificationsDM ?? new Dictionary<string, PromoNotificationDM>())
            .Values.Where(b => b.isActive).Select(b => b.promoNotificationId).ToArray();
        // No stage played yet: an empty last stage (the client reads its stageId unchecked).
        p.lastStage = new LastStage();
        p.powers = new Dictionary<Power, int>();
        p.dailyPlayerTasks = new PlayerTasks();
        p.weeklyPlayerTasks = new PlayerTasks();
        p.globalPlayerTasks = new PlayerTasks();
        p.storeOffersInfo = new Dictionary<string, StoreOffer>();
        p.xpItems = new Dictionary<string, int>();
        profile = p;
        arenaWeekId = data.ArenaWeek(now);
        boxDraws.Clear();
        battleLoots = null;
        UpdateDeckPower();
        Touch(ProfilePart.All);
    }

    /// <summary>
    /// A new player's name: GeneralConfigDM.defaultUsername, a localization key, in English
    /// when the main localization table holds it.
    /// </summary>
    private string DefaultName()
    {
        string key = data.General.defaultUsername ?? string.Empty;
        LocalizationDM text;
        if (data.model.localizationsDM != null && data.model.localizationsDM.TryGetValue(key, out text) && !string.IsNullOrEmpty(text.en))
        {
            return text.en;
        }
        return key;
    }

    private static void SetAmount(UserProfile p, Currency currency, int amount)
    {
        p.currencies[(int)currency] = new UserCurrency { currencyId = (int)currency, amount = amount };
    }

    /// <summary>
    /// A hero or monster as the battle reads it: its data and its battle stats (CharacterDM.hp ..
    /// batteryCost). The data has no growth table (HeroGrowthDM holds ids only), so stats stay
    /// the same at every level and rank.
    /// </summary>
    public CharacterDefinition NewCharacter(CharacterDM dm, int rank)
    {
        var def = new CharacterDefinition();
        def.id = dm.characterId;
        def.characterId = dm.characterId;
        def.level = 1;
        def.exp = 0;
        def.rank = rank;
        def.rarity = dm.characterRarity;
        def.hp = dm.hp;
        def.atk = dm.atk;
        def.atkSpeed = dm.atkSpeed;
        def.moveSpeed = dm.moveSpeed;
        def.knockBack = dm.knockbackDamage;
        def.cooldown = dm.cooldown;
        def.batteryCost = dm.batteryCost;
        def.dps = def.atkSpeed > 0f ? def.atk / def.atkSpeed : def.atk;
        // Power: hp and dps weighed by the config's hero power factors (hp counted in tens).
        def.power = def.hp / 10f * data.General.heroPowerHpFactor + def.dps * data.General.heroPowerDpsFactor;
        def.dropEnergy = false;
        return def;
    }

    /// <summary>A tower as its data gives it: hp and power, the starting energy cap.</summary>
    public TowerDefinition NewTower(TowerDM dm)
    {
        var tower = new TowerDefinition();
        tower.id = dm.towerId;
        tower.towerId = dm.towerId;
        tower.hp = dm.hp;
        tower.xp = 0;
        tower.upgradeLevel = 0;
        tower.pow = dm.power;
        ResourceCapDM cap = data.InitialResourceCap;
        tower.energyCap = cap != null ? cap.cap : 0;
        tower.energyRefillRatio = cap != null ? cap.resourceRefillRatio : 1f;
        return tower;
    }

    public void UpdateDeckPower()
    {
        float power = 0f;
        foreach (string id in profile.deck)
        {
            CharacterDefinition def;
            if (id != null && profile.ownedCharacters.TryGetValue(id, out def))
            {
                power += def.power;
            }
        }
        profile.basicUserData.deckPower = power;
    }

    // ---- Currencies ----

    public int Amount(Currency currency)
    {
        if (currency == Currency.GEM)
        {
            return LCDBankServer.Balance(walletUser);
        }
        UserCurrency c;
        return profile.currencies.TryGetValue((int)currency, out c) ? c.amount : 0;
    }

    public void Add(Currency currency, int amount)
    {
        if (amount == 0)
        {
            return;
        }
        if (currency == Currency.GEM)
        {
            MoveGems(amount, "gems given");
            return;
        }
        UserCurrency c;
        if (!profile.currencies.TryGetValue((int)currency, out c))
        {
            c = new UserCurrency { currencyId = (int)currency, amount = 0 };
            profile.currencies[(int)currency] = c;
        }
        c.amount += amount;
        Touch(ProfilePart.Currencies);
    }

    /// <summary>
    /// Spends a price: gems from the platform wallet, the rest from the profile. A currency short
    /// of the price refuses the request. Spending hearts or tickets below their cap starts their
    /// refill timer.
    /// </summary>
    public void Spend(Currency? currency, int amount, string what)
    {
        if (currency == null || amount <= 0)
        {
            return;
        }
        Currency c = currency.Value;
        if (c == Currency.GEM)
        {
            MoveGems(-amount, what);
            return;
        }
        int before = Amount(c);
        if (before < amount)
        {
            throw ServerError.Api(what + ": " + amount + " " + c + " needed, " + before + " owned");
        }
        Add(c, -amount);
        StoreConfigDM store = data.StoreConfig;
        if (c == Currency.HEART && before >= store.heartCapAmount && before - amount < store.heartCapAmount)
        {
            profile.basicUserData.lastFreeHeartTs = Now;
        }
        if (c == Currency.TICKET && before >= store.ticketCapAmount && before - amount < store.ticketCapAmount)
        {
            profile.basicUserData.lastFreeTicketTs = Now;
        }
    }

    /// <summary>Spends a price named by a currency id of the data (e.g. "HEART").</summary>
    public void Spend(string currencyId, int amount, string what)
    {
        if (amount <= 0)
        {
            return;
        }
        Currency? currency = data.CurrencyOf(currencyId);
        if (currency == null)
        {
            throw ServerError.Api(what + ": unknown currency " + currencyId);
        }
        Spend(currency, amount, what);
    }

    /// <summary>
    /// Credits (amount above 0) or charges gems in the request's user's platform wallet; a charge
    /// short of the balance, or a user with no wallet, refuses the request.
    /// </summary>
    private void MoveGems(int amount, string what)
    {
        int before = LCDBankServer.Balance(walletUser);
        bool moved = amount > 0 ? LCDBankServer.Credit(walletUser, amount) : LCDBankServer.TryDebit(walletUser, -amount);
        if (!moved)
        {
            if (!LCDBankServer.HasWallet(walletUser))
            {
                throw ServerError.Api(what + ": platform user '" + walletUser + "' has no gem wallet");
            }
            throw ServerError.Api(what + ": " + (-amount) + " " + Currency.GEM + " needed, " + before + " owned");
        }
        walletMoved += amount;
        Log(what + ": " + Signed(amount) + " GEM, platform wallet of user " + walletUser + " now " + LCDBankServer.Balance(walletUser));
    }

    private static string Signed(int amount)
    {
        return (amount >= 0 ? "+" : string.Empty) + amount.ToString(CultureInfo.InvariantCulture);
    }

    // ---- Loots ----

    /// <summary>
    /// Gives a loot of the data (a lootsDM key) as its type names: a currency, a power, a
    /// treasure (hero cards too), a tower, a whole hero, player experience or an XP item.
    /// </summary>
    public void Grant(string lootId, int amount)
    {
        LootDM loot = data.Loot(lootId);
        if (loot == null)
        {
            Log("unknown loot " + lootId + " not given");
            return;
        }
        switch (loot.lootType)
        {
            case LootType.CURRENCY:
                {
                    Currency? currency = data.CurrencyOf(loot.lootId);
                    if (currency == null)
                    {
                        Log("loot " + lootId + ": unknown currency " + loot.lootId);
                        return;
                    }
                    Add(currency.Value, amount);
                    break;
                }
            case LootType.POWER:
                {
                    PowerDM power;
                    if (data.model.powersDM == null || !data.model.powersDM.TryGetValue(loot.lootId, out power))
                    {
                        Log("loot " + lootId + ": unknown power " + loot.lootId);
                        return;
                    }
                    int owned;
                    profile.powers.TryGetValue(power.power, out owned);
                    profile.powers[power.power] = owned + amount;
                    Touch(ProfilePart.Powers);
                    break;
                }
            case LootType.TREASURE:
                AddTreasure(loot.lootId, amount);
                break;
            case LootType.TOWER:
                {
                    TowerDM tower = data.Tower(loot.lootId);
                    if (tower == null)
                    {
                        Log("loot " + lootId + ": unknown tower " + loot.lootId);
                        return;
                    }
                    if (!profile.ownedTowers.ContainsKey(tower.towerId))
                    {
                        TowerDefinition def = NewTower(tower);
                        profile.ownedTowers[def.id] = def;
                        Touch(ProfilePart.Towers);
                    }
                    break;
                }
            case LootType.HERO:
                {
                    LootHeroesDM lootHero;
                    if (data.model.lootHeroesDM == null || !data.model.lootHeroesDM.TryGetValue(loot.lootId, out lootHero))
                    {
                        Log("loot " + lootId + ": unknown hero loot " + loot.lootId);
                        return;
                    }
                    for (int i = 0; i < Math.Max(1, amount); i++)
                    {
                        GiveHero(lootHero.characterId);
                    }
                    break;
                }
            case LootType.PLAYERXP:
                AddPlayerExp(amount);
                break;
            case LootType.XPITEM:
                AddXpItem(loot.lootId, amount);
                break;
        }
    }

    public void AddTreasure(string treasureId, int amount)
    {
        Treasure treasure;
        if (!profile.treasures.TryGetValue(treasureId, out treasure))
        {
            treasure = new Treasure { treasureId = treasureId, amount = 0 };
            profile.treasures[treasureId] = treasure;
        }
        treasure.amount += amount;
        if (treasure.amount <= 0)
        {
            profile.treasures.Remove(treasureId);
        }
        Touch(ProfilePart.Treasures);
    }

    /// <summary>Adds (or with a negative amount takes) XP items; an item at none leaves the list.</summary>
    public void AddXpItem(string xpItemId, int amount)
    {
        int owned;
        profile.xpItems.TryGetValue(xpItemId, out owned);
        owned += amount;
        if (owned <= 0)
        {
            profile.xpItems.Remove(xpItemId);
        }
        else
        {
            profile.xpItems[xpItemId] = owned;
        }
        Touch(ProfilePart.XpItems);
    }

    public int TreasureAmount(string treasureId)
    {
        Treasure treasure;
        return treasureId != null && profile.treasures.TryGetValue(treasureId, out treasure) ? treasure.amount : 0;
    }

    /// <summary>
    /// A whole hero: a hero not hired yet (absent or locked, rank 0) is hired at rank 1 and
    /// noted as new; one already hired turns into its cards (HeroPowerRarityDM of its rarity).
    /// </summary>
    public void GiveHero(string characterId)
    {
        CharacterDM hero = data.Hero(characterId);
        if (hero == null)
        {
            Log("unknown hero " + characterId + " not given");
            return;
        }
        CharacterDefinition def = OwnedHero(characterId);
        if (def != null && def.rank > 0)
        {
            AddTreasure(hero.character_treasureId, data.DuplicateHeroCards(hero.characterRarity));
            return;
        }
        if (def == null)
        {
            def = NewCharacter(hero, 1);
            profile.ownedCharacters[def.id] = def;
        }
        def.rank = 1;
        NoteNewHero(def.id);
        CountTasks(t => t.heroesRecruited++);
        Touch(ProfilePart.Characters);
    }

    public CharacterDefinition OwnedHero(string characterId)
    {
        foreach (CharacterDefinition def in profile.ownedCharacters.Values)
        {
            if (def.characterId == characterId)
            {
                return def;
            }
        }
        return null;
    }

    /// <summary>Whether the player has hired that hero (owned at rank 1 or more).</summary>
    public bool IsHired(string characterId)
    {
        CharacterDefinition def = OwnedHero(characterId);
        return def != null && def.rank > 0;
    }

    public void NoteNewHero(string heroInstanceId)
    {
        Notifications n = profile.notifications;
        if (!n.heroNotification.Contains(heroInstanceId))
        {
            n.heroNotification = n.heroNotification.Concat(new[] { heroInstanceId }).ToArray();
            Touch(ProfilePart.Notifications);
        }
    }

    /// <summary>
    /// Player experience; the level follows the data's experience totals, and each level reached
    /// gives its rewards (PlayerLevelExpRequirementDM.playerLevelRewards: each loot once).
    /// </summary>
    public void AddPlayerExp(int amount)
    {
        BasicUserData basic = profile.basicUserData;
        basic.exp += amount;
        int level = data.PlayerLevelForExp(basic.exp);
        while (level > basic.level)
        {
            basic.level++;
            PlayerLevelExpRequirementDM reached = data.PlayerLevel(basic.level);
            if (reached != null && reached.playerLevelRewards != null)
            {
                foreach (PlayerLevelRewardDM reward in reached.playerLevelRewards)
                {
                    Grant(reward.lootId, 1);
                }
            }
        }
    }

    /// <summary>
    /// Gives what an id of the gacha tables names: a gacha content (its loot and amount) or a loot
    /// (once). Other ids (e.g. the old gacha box rewards, which the data keys by id only) give
    /// nothing.
    /// </summary>
    public void GrantContent(string id)
    {
        GachaContentDM content;
        if (data.model.gachaContentsDM != null && data.model.gachaContentsDM.TryGetValue(id, out content))
        {
            Grant(content.lootId, content.amount);
        }
        else if (data.Loot(id) != null)
        {
            Grant(id, 1);
        }
    }

    /// <summary>
    /// Draws distinct contents from a box step: the box holds its contents once each; a draw
    /// takes ones not drawn yet and the box is full again once all are drawn.
    /// </summary>
    public List<string> DrawFromBox(string boxKey, string[] contents, int count)
    {
        List<string> drawn;
        if (!boxDraws.TryGetValue(boxKey, out drawn))
        {
            drawn = new List<string>();
            boxDraws[boxKey] = drawn;
        }
        var result = new List<string>();
        for (int i = 0; i < count && contents.Length > 0; i++)
        {
            List<string> left = contents.Where(c => !drawn.Contains(c)).ToList();
            if (left.Count == 0)
            {
                drawn.Clear();
                left = contents.ToList();
            }
            string pick = left[random.Next(left.Count)];
            drawn.Add(pick);
            result.Add(pick);
        }
        return result;
    }

    /// <summary>Whether a reward with that chance (0..1) drops, by the seeded random.</summary>
    public bool Drops(float chance)
    {
        if (chance >= 1f)
        {
            return true;
        }
        if (chance <= 0f)
        {
            return false;
        }
        return random.NextDouble() < chance;
    }

    // ---- Player tasks ----

    /// <summary>Counts an event in the daily, weekly and mission task counters.</summary>
    public void CountTasks(Action<PlayerTasks> count)
    {
        count(profile.dailyPlayerTasks);
        count(profile.weeklyPlayerTasks);
        count(profile.globalPlayerTasks);
        Touch(ProfilePart.Tasks);
    }

    public static void CountKey(Dictionary<string, int> counters, string key)
    {
        int n;
        counters.TryGetValue(key, out n);
        counters[key] = n + 1;
    }

    public PlayerTasks TasksOf(PlayerTaskCategory category)
    {
        switch (category)
        {
            case PlayerTaskCategory.DAILY: return profile.dailyPlayerTasks;
            case PlayerTaskCategory.WEEKLY: return profile.weeklyPlayerTasks;
            default: return profile.globalPlayerTasks;
        }
    }

    private int TaskResetHour
    {
        get
        {
            long hour = data.model.playerTaskConfigDM != null ? data.model.playerTaskConfigDM.playerTaskResetTime : 0;
            return (int)Math.Max(0, Math.Min(23, hour));
        }
    }

    /// <summary>The next daily task reset after a moment: the task reset hour (UTC).</summary>
    public long NextDailyReset(long ts)
    {
        DateTime at = TimeUtility.CreateDateFromTS(ts);
        DateTime reset = new DateTime(at.Year, at.Month, at.Day, TaskResetHour, 0, 0, DateTimeKind.Utc);
        if (reset <= at)
        {
            reset = reset.AddDays(1);
        }
        return ToTs(reset);
    }

    /// <summary>The next weekly task reset after a moment: Sunday at the task reset hour (UTC).</summary>
    public long NextWeeklyReset(long ts)
    {
        DateTime at = TimeUtility.CreateDateFromTS(ts);
        DateTime reset = new DateTime(at.Year, at.Month, at.Day, TaskResetHour, 0, 0, DateTimeKind.Utc)
            .AddDays(((int)DayOfWeek.Sunday - (int)at.DayOfWeek + 7) % 7);
        if (reset <= at)
        {
            reset = reset.AddDays(7);
        }
        return ToTs(reset);
    }

    private static long ToTs(DateTime utc)
    {
        return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }

    // ---- Timers, run before each request ----

    /// <summary>
    /// What time did since the last request: hearts and tickets refill by one each recovery
    /// period up to their cap (StoreConfigDM), daily and weekly tasks reset at their time, and a
    /// stage's tries come back at its reset time.
    /// </summary>
    public void Refresh()
    {
        if (profile == null)
        {
            return;
        }
        long now = Now;
        BasicUserData basic = profile.basicUserData;
        StoreConfigDM store = data.StoreConfig;
        basic.lastFreeHeartTs = Refill(Currency.HEART, store.heartCapAmount, store.heartRecoveryTime, basic.lastFreeHeartTs, now);
        basic.lastFreeTicketTs = Refill(Currency.TICKET, store.ticketCapAmount, store.ticketRecoveryTime, basic.lastFreeTicketTs, now);

        if (basic.nextDailyTaskResetTs != 0 && now >= basic.nextDailyTaskResetTs)
        {
            profile.dailyPlayerTasks = new PlayerTasks();
            basic.nextDailyTaskResetTs = NextDailyReset(now);
            Touch(ProfilePart.DailyTasks);
        }
        if (basic.nextWeeklyTaskResetTs != 0 && now >= basic.nextWeeklyTaskResetTs)
        {
            profile.weeklyPlayerTasks = new PlayerTasks();
            basic.nextWeeklyTaskResetTs = NextWeeklyReset(now);
            Touch(ProfilePart.WeeklyTasks);
        }

        string week = data.ArenaWeek(now);
        if (week != arenaWeekId)
        {
            EndArenaWeek(arenaWeekId);
            arenaWeekId = week;
        }

        foreach (ProgressCompleted progress in profile.progressCompleted.Values)
        {
            PveStageDataDM stage;
            if (progress.nextResteTs != 0 && now >= progress.nextResteTs
                && data.model.pveStageDataDM != null && data.model.pveStageDataDM.TryGetValue(progress.id, out stage))
            {
                progress.tries = stage.maxTries;
                progress.trimesReset = 0;
                progress.nextResteTs = 0;
                Touch(ProfilePart.Progress);
            }
        }
    }

    /// <summary>
    /// An arena week ends: its rewards (arenaWeeklyRewardsDM) for the player's place in the
    /// ranking go to the mailbox (the arena reward of the smallest top place, slotNameOnTop, that
    /// holds it), and the new week's arena points start from none.
    /// </summary>
    private void EndArenaWeek(string weekId)
    {
        ArenaWeeklyRewardDM weekly;
        if (weekId != null && data.model.arenaWeeklyRewardsDM != null && data.model.arenaWeeklyRewardsDM.TryGetValue(weekId, out weekly))
        {
            RankingEndpoints.Ranking(this);
            int place = profile.basicUserData.currentRank;
            Func<ArenaRewardDM, int> top = r => { int n; return int.TryParse(r.slotNameOnTop, out n) ? n : 0; };
            ArenaRewardDM reward = (weekly.arenaRewardIds ?? new string[0])
                .Select(id => data.model.arenaRewardsDM != null && data.model.arenaRewardsDM.ContainsKey(id) ? data.model.arenaRewardsDM[id] : null)
                .Where(r => r != null && top(r) >= place).OrderBy(top).FirstOrDefault();
            foreach (ArenaRewardItemDM item in reward != null ? reward.rewardItems : new ArenaRewardItemDM[0])
            {
                MailReward(item.lootId, item.amount);
            }
            Log("arena week " + weekId + " ended at place " + place + ": " + (reward != null ? reward.id : "no reward"));
        }
        profile.basicUserData.arenaPoints = 0f;
    }

    /// <summary>Puts a reward of that loot and amount in the player's mailbox (a reward notification).</summary>
    public void MailReward(string lootId, int amount)
    {
        Notifications n = profile.notifications;
        var reward = new NotificationReward { lootId = lootId, amount = amount, title = string.Empty, description = string.Empty, iconAsset = string.Empty };
        n.rewardNotification = new List<NotificationReward>(n.rewardNotification ?? new NotificationReward[0]) { reward }.ToArray();
        Touch(ProfilePart.Notifications);
    }

    private long Refill(Currency currency, int cap, int minutes, long lastTs, long now)
    {
        if (cap <= 0 || minutes <= 0)
        {
            return lastTs;
        }
        int amount = Amount(currency);
        if (amount >= cap)
        {
            return lastTs;
        }
        long period = minutes * 60L * 1000L;
        long periods = (now - lastTs) / period;
        if (periods <= 0)
        {
            return lastTs;
        }
        Add(currency, (int)Math.Min(periods, cap - amount));
        return lastTs + periods * period;
    }
}
