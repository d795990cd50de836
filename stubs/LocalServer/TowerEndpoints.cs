// Stands in for the game server: the towers (/tower/*). upgrade moves a tower to the next entry
// of its upgrade set for that entry's treasure costs (TowerUpgradeDataDM.towerUpgradeCosts), once
// the tower reaches the entry's reqTowerLevel; useItem feeds XP items to a tower: their xpAmount
// each, for their tax (taxAmount in tax_CurrencyId).
using System.Collections.Generic;
using System.Linq;

public static class TowerEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<TowerUpgradeRequest>("/tower/upgrade", Upgrade);
        table.Add<TowerUseItemRequest>("/tower/useItem", UseItem);
    }

    /// <summary>An owned tower by instance id; refuses the request otherwise.</summary>
    public static TowerDefinition Tower(ServerPlayer player, string id)
    {
        TowerDefinition tower;
        if (id == null || !player.profile.ownedTowers.TryGetValue(id, out tower))
        {
            throw ServerError.Api("tower " + id + " not owned");
        }
        return tower;
    }

    private static DefaultResponse Upgrade(RequestContext c, TowerUpgradeRequest request)
    {
        ServerPlayer player = c.player;
        TowerDefinition tower = Tower(player, request.towerId);
        string[] upgrades = c.data.TowerUpgradeIds(c.data.Tower(tower.towerId));
        if (tower.upgradeLevel + 1 >= upgrades.Length)
        {
            throw ServerError.Api("tower " + tower.id + " is at its last upgrade");
        }
        TowerUpgradeDataDM next;
        if (c.data.model.towerUpgradeDataDM == null || !c.data.model.towerUpgradeDataDM.TryGetValue(upgrades[tower.upgradeLevel + 1], out next))
        {
            throw ServerError.Api("unknown tower upgrade " + upgrades[tower.upgradeLevel + 1]);
        }
        int level = c.data.TowerLevel(tower.xp, player.profile.basicUserData.level);
        if (level < next.reqTowerLevel)
        {
            throw ServerError.Api("tower " + tower.id + " is level " + level + ", the upgrade needs " + next.reqTowerLevel);
        }
        foreach (RankUpReqDetailDM cost in next.towerUpgradeCosts ?? new RankUpReqDetailDM[0])
        {
            if (player.TreasureAmount(cost.treasureId) < cost.amount)
            {
                throw ServerError.Api("tower upgrade: " + cost.amount + " " + cost.treasureId + " needed, " + player.TreasureAmount(cost.treasureId) + " owned");
            }
        }
        foreach (RankUpReqDetailDM cost in next.towerUpgradeCosts ?? new RankUpReqDetailDM[0])
        {
            player.AddTreasure(cost.treasureId, -cost.amount);
        }
        tower.upgradeLevel++;
        player.Touch(ProfilePart.Towers);
        c.note = tower.id + " to upgrade " + next.id;
        return c.Answer();
    }

    private static DefaultResponse UseItem(RequestContext c, TowerUseItemRequest request)
    {
        ServerPlayer player = c.player;
        TowerDefinition tower = Tower(player, request.towerId);
        int xp = 0;
        var taxes = new Dictionary<string, int>();
        foreach (KeyValuePair<string, int> use in request.items ?? new Dictionary<string, int>())
        {
            if (use.Value <= 0)
            {
                continue;
            }
            XPItemDM item;
            if (c.data.model.xPItemsDM == null || !c.data.model.xPItemsDM.TryGetValue(use.Key, out item))
            {
                throw ServerError.Api("unknown XP item " + use.Key);
            }
            int owned;
            player.profile.xpItems.TryGetValue(use.Key, out owned);
            if (owned < use.Value)
            {
                throw ServerError.Api("XP item " + use.Key + ": " + use.Value + " used, " + owned + " owned");
            }
            xp += item.xpAmount * use.Value;
            if (item.tax_CurrencyId != null)
            {
                int tax;
                taxes.TryGetValue(item.tax_CurrencyId, out tax);
                taxes[item.tax_CurrencyId] = tax + item.taxAmount * use.Value;
            }
            player.AddXpItem(use.Key, -use.Value);
        }
        foreach (KeyValuePair<string, int> tax in taxes)
        {
            player.Spend(tax.Key, tax.Value, "XP item tax");
        }
        tower.xp += xp;
        player.Touch(ProfilePart.Towers | ProfilePart.XpItems);
        c.note = tower.id + " +" + xp + " xp";
        return c.Answer();
    }
}
