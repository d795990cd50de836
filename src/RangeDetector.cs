/*
 * Tracks which living entities overlap a trigger box and sorts them into allies and enemies of a
 * host team. Unity trigger callbacks add and remove entities, purge dying or dead ones, rebuild
 * both cached lists and raise enter and exit events. The ally and enemy getters purge again on
 * each read and rebuild only when something was removed. Configure binds a host entity, sizes the
 * box and sets the team and physics layer, and the host's own collider is then ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class RangeDetector : MonoBehaviour
{
  /// <summary>
  /// These values are physics layer indices; SetLayer assigns HeroRD or EnemyRD to this object.
  /// </summary>
  public enum CollisionLayer
  {
    HeroRD = 11,
    HeroCollider = 12,
    EnemyRD = 13,
    EnemyCollider = 14
  }

  public event Action<Entity> onEntityEnter;
  public event Action<Entity> onEntityExit;

  private Entity host;
  private Team hostTeam;
  private bool usesEntityHost;

  public List<Entity> entitiesInRange { get; private set; }
  private List<Entity> alliesInRangeCached;
  private List<Entity> enemiesInRangeCached;

  public List<Entity> alliesInRange
  {
    get
    {
      if(CheckForDeadEntities())
      {
        UpdateCachedLists();
      }
      return alliesInRangeCached;
    }
  }

  public List<Entity> enemiesInRange
  {
    get
    {
      if(CheckForDeadEntities())
      {
        UpdateCachedLists();
      }
      return enemiesInRangeCached;
    }
  }

  private void Awake()
  {
    entitiesInRange = new List<Entity>();
    alliesInRangeCached = new List<Entity>();
    enemiesInRangeCached = new List<Entity>();
    GetComponent<BoxCollider2D>().isTrigger = true;
  }

  private void SetAlliesInRangeCached()
  {
    if(alliesInRangeCached == null)
    {
      alliesInRangeCached = new List<Entity>();
    }
    alliesInRangeCached.Clear();
    for (int i = 0, count = entitiesInRange.Count; i < count; i++)
    {
      var eir = entitiesInRange[i];
      if(eir.team == hostTeam)
      {
        alliesInRangeCached.Add(eir);
      }
    }
  }

  private void SetEnemiesInRangeCached()
  {
    if (enemiesInRangeCached == null)
    {
      enemiesInRangeCached = new List<Entity>();
    }
    enemiesInRangeCached.Clear();
    for (int i = 0, count = entitiesInRange.Count; i < count; i++)
    {
      var eir = entitiesInRange[i];
      // Neutral entities count as neither allies nor enemies.
      if (eir.team != hostTeam && eir.team != Team.NEUTRAL)
      {
        enemiesInRangeCached.Add(eir);
      }
    }
  }

  private void UpdateCachedLists()
  {
    SetAlliesInRangeCached();
    SetEnemiesInRangeCached();
  }

  public void ClearEntitiesInRange()
  {
    entitiesInRange.Clear();
    alliesInRangeCached.Clear();
    enemiesInRangeCached.Clear();
  }

  public Entity GetClosestEnemy()
  {
    // Sorts the cached enemy list itself by x. For an enemy host the largest x comes first,
    // otherwise the smallest x comes first, and null is returned when the list is empty.
    var sortFactor = (hostTeam == Team.ENEMY) ? 1 : -1;
    var enemiesCopy = enemiesInRange;
    enemiesCopy.Sort((e1, e2) =>
    {
      if (e1.transform.position.x < e2.transform.position.x)
      {
        return sortFactor * 1;
      }
      else if (e1.transform.position.x > e2.transform.position.x)
      {
        return sortFactor * -1;
      }
      return (0);
    });

    if (enemiesCopy.Count > 0)
    {
      return enemiesCopy[0];
    }
    else
    {
      return null;
    }
  }

  public void Configure(Entity rangeDetectorHost, float x_size, float y_size)
  {
    usesEntityHost = true;
    host = rangeDetectorHost;
    ConfigureSize(x_size, y_size);
    SetLayer(host.team);
  }

  public void ConfigureSize(float x_size, float y_size)
  {
    gameObject.GetComponent<BoxCollider2D>().size = new Vector2(x_size, y_size);
  }

  public Vector2 GetSize()
  {
    return gameObject.GetComponent<BoxCollider2D>().size;
  }

  void OnTriggerEnter2D(Collider2D entityCollider)
  {
    // Once a configured host has been destroyed, all trigger events are ignored.
    if(usesEntityHost && host == null)
    {
      return;
    }

    // The entity is looked up two levels above the collider; if none is there, it fails the alive
    // check.
    var ee = entityCollider.transform.parent.parent.gameObject.GetComponent<Entity>();
    if(!usesEntityHost || ee != host)
    {
      if (!entitiesInRange.Contains(ee) && IsEntityAlive(ee))
      {
        entitiesInRange.Add(ee);
        CheckForDeadEntities();
        UpdateCachedLists();
        if (onEntityEnter != null)
        {
          onEntityEnter(ee);
        }
      }
    }
  }

  void OnTriggerStay2D(Collider2D entityCollider)
  {
    // Running the enter logic again lets overlapping entities be added back after
    // ClearEntitiesInRange, while entities already listed are skipped.
    OnTriggerEnter2D(entityCollider);
  }

  void OnTriggerExit2D(Collider2D entityCollider)
  {
    if (usesEntityHost && host == null)
    {
      return;
    }

    var ee = entityCollider.transform.parent.parent.gameObject.GetComponent<Entity>();
    if (ee != null)
    {
      if (!usesEntityHost || ee != host)
      {
        if (entitiesInRange.Contains(ee))
        {
          entitiesInRange.Remove(ee);
          CheckForDeadEntities();
          UpdateCachedLists();
          if (onEntityExit != null)
          {
            onEntityExit(ee);
          }
        }
      }
    }
  }

  private bool CheckForDeadEntities()
  {
    // Removal waits for a second pass so the list is not changed while it is being scanned; the
    // method returns true only when something was removed.
    var toBeRemoved = new List<Entity>();

    for (int i = 0, count = entitiesInRange.Count; i < count; i++)
    {
      if (!IsEntityAlive(entitiesInRange[i]))
      {
        toBeRemoved.Add(entitiesInRange[i]);
      }
    }

    if (toBeRemoved.Count == 0)
    {
      return false;
    }

    for (int i = 0, count = toBeRemoved.Count; i < count; i++)
    {
      entitiesInRange.Remove(toBeRemoved[i]);
    }
    return true;
  }

  public void SetLayer(Team team)
  {
    hostTeam = team;
    // Any team other than HERO, neutral included, gets the enemy layer.
    if (hostTeam == Team.HERO)
    {
      gameObject.layer = (int)CollisionLayer.HeroRD;
    }
    else
    {
      gameObject.layer = (int)CollisionLayer.EnemyRD;
    }
  }


  private bool IsEntityAlive(Entity ee)
  {
    // DYING counts as not alive, so entities leave the lists as soon as they start dying.
    return (ee != null
        && ee.status != Entity.EntityStatus.DYING
        && ee.status != Entity.EntityStatus.DEAD);
  }
}
