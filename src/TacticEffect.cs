/// <summary>
/// Lists the stats and rewards a tactic effect can modify, from battery and tower values to hero
/// stats and loot rewards.
/// </summary>
public enum TacticEffect
{
    BATTERY_PRODUCTION_RATE,
    BATTERY_STARTING_CAP,
    STARTING_BATTERY,
    LOOT_RATE,
    TOWER_HP,
    HERO_COOLDOWN,
    HERO_HP,
    HERO_ATK,
    HERO_ATTACK_SPEED,
    HERO_MOVE_SPEED,
    HERO_RANGE,
    HERO_COST,
    TOWER_POWER,
    CANNON_CHARGE_TIME,
    LIFE_REGENERATION_TIME,
    POWER_COST,
    HERO_EXP_REWARD,
    TREASURE_CHANCE,
    COIN_REWARD,
}
