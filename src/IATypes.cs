/// <summary>
/// Declares IA actions (cheap or good per character class, waiting for energy, deploy choices) and
/// IA moods.
/// </summary>
public enum IAAction
{
    CHEAP_BALANCE,
    CHEAP_TANK,
    CHEAP_DAMAGE,
    CHEAP_RUNNER,
    GOOD_BALANCE,
    GOOD_TANK,
    GOOD_DAMAGE,
    GOOD_RUNNER,
    WAIT_ENERGY,
    DEPLOY_HP,
    DEPLOY_DPS,
    DEPLOY_CHEAP
}

public enum IAMood
{
    STARTER,
    BUILDER,
    PUSHER,
    SWEEPER,
    DEFENDER,
    STRUGGLER
}
