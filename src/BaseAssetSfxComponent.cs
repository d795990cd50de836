/*
 * Base for scenario asset scripts that hold the caster team and duration passed in through Config.
 */
using UnityEngine;

public class BaseAssetSfxComponent : MonoBehaviour
{
    protected Team team;
    protected float duration;

    public virtual void Config(Team team, float duration)
    {
        this.team = team;
        this.duration = duration;
    }
}
