/*
 * Forwards Unity 2D collision and trigger callbacks to optional Action fields, passing the Entity
 * behind the other collider. A callback does nothing when its handler is unset or when no Entity
 * is found.
 */
using System;
using UnityEngine;

public class SimpleCollider2DListener : MonoBehaviour
{
  /// <summary>
  /// These are plain delegate fields, so assigning with = replaces any handler set earlier.
  /// </summary>
  public Action<Entity> onCollisionEnter;
  public Action<Entity> onCollisionExit;
  public Action<Entity> onCollisionStay;

  public Action<Entity> onTriggerEnter;
  public Action<Entity> onTriggerExit;
  public Action<Entity> onTriggerStay;

  private Entity GetEntityFromCollider(Collider2D coll)
  {
    // Searches the collider's own object and its ancestors first, then falls back to its
    // descendants, and returns null if none of them holds an Entity.
    var e = coll.GetComponentInParent<Entity>();
    if (e != null)
    {
      return e;
    }

    e = coll.GetComponentInChildren<Entity>();
    return e;
  }

  private void OnCollisionEnter2D(Collision2D coll)
  {
    // Checking the handler first skips the hierarchy search when nothing is listening.
    if (onCollisionEnter == null) return;

    var e = GetEntityFromCollider(coll.collider);
    if (e != null)
    {
      onCollisionEnter(e);
    }
  }

  private void OnCollisionExit2D(Collision2D coll)
  {
    if (onCollisionExit == null) return;

    var e = GetEntityFromCollider(coll.collider);
    if (e != null)
    {
      onCollisionExit(e);
    }
  }

  private void OnCollisionStay2D(Collision2D coll)
  {
    if (onCollisionStay == null) return;

    var e = GetEntityFromCollider(coll.collider);
    if (e != null)
    {
      onCollisionStay(e);
    }
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (onTriggerEnter == null) return;

    var e = GetEntityFromCollider(other);
    if (e != null)
    {
      onTriggerEnter(e);
    }
  }

  private void OnTriggerExit2D(Collider2D other)
  {
    if (onTriggerExit == null) return;

    var e = GetEntityFromCollider(other);
    if (e != null)
    {
      onTriggerExit(e);
    }
  }

  private void OnTriggerStay2D(Collider2D other)
  {
    if (onTriggerStay == null) return;

    var e = GetEntityFromCollider(other);
    if (e != null)
    {
      onTriggerStay(e);
    }
  }
}
