/*
 * Configure records the initial target and the owning projectile; the caster team is ignored, and
 * nothing is detected here.
 */
using UnityEngine;

public class NullProjectileDetector : MonoBehaviour
{
  public Entity lastTarget { get; protected set; }
  protected BaseProjectile baseProjectile;

  public virtual void Configure(Team casterTeam, Entity initialTarget, BaseProjectile baseProjectile)
  {
    lastTarget = initialTarget;
    this.baseProjectile = baseProjectile;
  }
}
