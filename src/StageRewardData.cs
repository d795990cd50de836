using System;

/// <summary>
/// A possible reward of a stage (a PvP or PvE reward of the data model), indexed by reward id in
/// ClientDataModel.stageRewardsMap: which loot, how many, the drop chance and its rarity.
/// </summary>
public class StageRewardData
{
    public string _id;
    public string _lootId;
    public int _amount;
    public float _chance;
    public LootRarity _lootRarity;

    public StageRewardData(string id, string lootId, int amount, float chance, LootRarity lootRarity)
    {
        _id = id;
        _lootId = lootId;
        _amount = amount;
        _chance = chance;
        _lootRarity = lootRarity;
    }
}
