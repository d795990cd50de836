/*
 * Flies a projectile in a straight line for a fixed range toward a target point, driving a paused
 * HOTween tween with the mini-game clock each frame. The coroutine stops when the tween completes,
 * when the movement is canceled, or when the world y leaves a band above the foreground.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LinearProjectileMovement : BaseProjectileMovement
{
  public override IEnumerator StartMovement(float range, Entity target, Vector3 targetPosition, ParabolicProjectileMovement.MovementParams _moveParams = null)
  {
    var levelManager = LevelManager.instance;
    var minY = levelManager.transformReferences.ForegroundElementsTransform.position.y;
    // The band is at most 1000 tall: a range of 1500 gives maxY = minY + 1000.
    var maxY = Mathf.Min(minY + range, minY + 1000);

    var initialPosition = cacheTransform.localPosition;

    targetPosition = cacheTransform.parent.InverseTransformPoint(targetPosition);
    if(targetPosition.x > cacheTransform.localPosition.x)
    {
      cacheTransform.localScale = new Vector3(-1f, 1f, 1f);
    }

    var angle = Mathf.Atan2(targetPosition.y - initialPosition.y, targetPosition.x - initialPosition.x) * Mathf.Rad2Deg;
    if (!allowRotation)
    {
      angle = 0f;
      targetPosition.y = initialPosition.y;
    }

    if (float.IsNaN(angle))
    {
      Log.Error("Angle to rotate object is NaN!");
      yield break;
    }
    cacheTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));

    var direction = (targetPosition - initialPosition).normalized;
    // The end point lies range units along the direction, so the projectile flies past the target
    // instead of stopping on it.
    var finalPosition = initialPosition + direction * range;
    finalPosition.z = initialPosition.z;

    var distance = (initialPosition - finalPosition).magnitude;
    var totalTime = distance / speed;

    var tweener = HOTween.To(cacheTransform, totalTime, new TweenParms().Prop("localPosition", finalPosition).Ease(EaseType.Linear).Pause());
    while (!tweener.isComplete && !isCanceled)
    {
      // The tween is paused and stepped by hand so that it follows the mini-game clock.
      tweener.position += MiniGameRealTime.instance.deltaTime;

      lastPosition = cacheTransform.position;
      if(lastPosition.y < minY || lastPosition.y > maxY)
      {
        yield break;
      }
      yield return null;
    }
  }
}
