using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's loot: the stage rewards that the begin response granted (ids of
/// ClientDataModel.stageRewardsMap), dropped one by one as enemies die and all the rest when the
/// enemy tower falls. Normal loot drops from enemies; premium loot waits for the tower. Each drop
/// is sent to the loot stock boxes of the battle UI. coinsByLootsRewards is the part of the
/// battle's coins that comes from these rewards, so the results can report the stage's own coins
/// apart.
/// </summary>
public class LootManager : DisposableSingleton<LootManager>
{
    /// <summary>
    /// The battle UI's loot boxes; a drop with no boxes to show it in is only logged.
    /// </summary>
    public LootStockUIController lootStockUI;

    public List<StageRewardData> stageLoots = new List<StageRewardData>();

    private List<StageRewardData> pendingLoots = new List<StageRewardData>();

    private int _coinsByLootsRewards = 0;
    public int coinsByLootsRewards
    {
        get { return _coinsByLootsRewards; }
    }

    /// <summary>
    /// Unknown reward ids are logged and left out. A null list means a battle without loot.
    /// </summary>
    public IEnumerator Init(IEnumerable<string> lootRewardIds)
    {
        stageLoots.Clear();
        pendingLoots.Clear();
        _coinsByLootsRewards = 0;

        if (lootRewardIds != null)
        {
            foreach (string rewardId in lootRewardIds)
            {
                StageRewardData reward;
                if (rewardId != null && ClientDataModel.stageRewardsMap.TryGetValue(rewardId, out reward))
                {
                    stageLoots.Add(reward);
                    pendingLoots.Add(reward);
                    _coinsByLootsRewards += CoinsOf(reward);
                }
                else
                {
                    Log.Warning("LootManager.Init: unknown stage reward id {0}", rewardId);
                }
            }
        }

        Log.Debug("LootManager.Init: {0} loots, {1} coins from loot rewards", stageLoots.Count, _coinsByLootsRewards);
        yield break;
    }

    /// <summary>
    /// An enemy unit's death drops the next normal loot still pending.
    /// </summary>
    public void NotifyEnemyDeath(CharacterEntity enemy)
    {
        for (int i = 0; i < pendingLoots.Count; i++)
        {
            if (pendingLoots[i]._lootRarity != LootRarity.PREMIUM)
            {
                DropLoot(pendingLoots[i], enemy);
                return;
            }
        }
    }

    /// <summary>
    /// The enemy tower's fall drops every loot still pending, premium ones included.
    /// </summary>
    public void NotifiyEnemyTowerDeath(TowerEntity tower)
    {
        while (pendingLoots.Count > 0)
        {
            DropLoot(pendingLoots[0], tower);
        }
    }

    private void DropLoot(StageRewardData reward, Entity source)
    {
        pendingLoots.Remove(reward);

        bool special = reward._lootRarity == LootRarity.PREMIUM;
        Log.Debug("LootManager: {0} dropped loot {1} x{2}{3}", source != null ? source.name : "?", reward._lootId, reward._amount, special ? " (premium)" : string.Empty);

        // The stock needs a box for each kind of loot (normal and premium).
        if (lootStockUI != null && lootStockUI.stageLootObjects != null && lootStockUI.stageLootObjects.Length >= 2)
        {
            lootStockUI.PrepareNextStageLootDestination(special);
        }
    }

    /// <summary>
    /// The amount of a reward that is coin currency, else 0.
    /// </summary>
    private static int CoinsOf(StageRewardData reward)
    {
        LootDM lootDM;
        if (!ClientDataModel.current.lootsDM.TryGetValue(reward._lootId, out lootDM) || lootDM.lootType != LootType.CURRENCY)
        {
            return 0;
        }

        CurrencyDM currencyDM;
        if (ClientDataModel.current.currenciesDM.TryGetValue(lootDM.lootId, out currencyDM) && currencyDM.currency == Currency.COIN)
        {
            return reward._amount;
        }
        return 0;
    }
}
