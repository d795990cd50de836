/*
 * Flies a projectile along an arc to a target. The x and z tweens run linearly over the whole
 * flight, while y eases out up to an apex and then eases in down to the target height. Flight time
 * is straight-line distance divided by speed, and a moving target is aimed at through its
 * estimated future center. All tweens are paused and advanced together by the mini-game clock,
 * with an optional rotation that follows the movement from frame to frame.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class ParabolicProjectileMovement : BaseProjectileMovement
{
  public class MovementParams
  {
    /// <summary>
    /// The apex rises (max - min) * distance / maxDistanceForMaxElevation + min above the line,
    /// with no clamp: with the defaults, a distance of 200 gives 50 and a distance of 800 gives
    /// 110.
    /// </summary>
    public float maxDistanceForMaxElevation = 400;
    public float elevationMaxHeight = 70;
    public float elevationMinHeight = 30;
    public float elevationProportionalPosition = 0.4f;
    public bool use2DRotation = true;
  }

  private MovementParams movementParams;
  private Vector3 projectileLastPost;

  public override IEnumerator StartMovement(float range, Entity target, Vector3 targetPosition, ParabolicProjectileMovement.MovementParams _moveParams = null)
  {
    movementParams = _moveParams;
    if(movementParams == null)
    {
      movementParams = new MovementParams();
    }

    var distance = (cacheTransform.position - targetPosition).magnitude;
    var totalTime = distance / speed;

    if(target != null)
    {
      // Flight time multiplied by estimationDelay sets how far ahead the target's center is
      // predicted, while distance stays measured to the original point.
      targetPosition = target.GetEstimatedCenterPosition(totalTime * estimationDelay);
    }

    var initialPosition = cacheTransform.localPosition;
    projectileLastPost = initialPosition;

    targetPosition = cacheTransform.parent.InverseTransformPoint(targetPosition);
    targetPosition.z = initialPosition.z;

    if(targetPosition.x > cacheTransform.localPosition.x)
    {
      if (movementParams.use2DRotation)
      {
        cacheTransform.localScale = new Vector3(1f, -1f, 1f);
      }
      else
      {
        cacheTransform.localScale = new Vector3(-1f, 1f, 1f);
      }
    }

    var direction = targetPosition - initialPosition;
    var totalScale = distance / movementParams.maxDistanceForMaxElevation;
    // This is the fraction of the flight spent rising, between p and 1 - p. With p = 0.4, a target
    // straight below gives 0.4, a level target gives 0.5 and a target straight above gives 0.6, so
    // the apex moves toward the target when shooting upward.
    var elevationFactor = movementParams.elevationProportionalPosition + (1f - 2f * movementParams.elevationProportionalPosition) * (.5f + .5f * direction.y / direction.magnitude);

    var path = new[]
    {
      initialPosition, 
      (Vector3.Lerp(initialPosition, targetPosition, elevationFactor)) + Vector3.up * 
        ((movementParams.elevationMaxHeight - movementParams.elevationMinHeight) * totalScale + movementParams.elevationMinHeight), 
      targetPosition
    };

    var bulletUpTweenX = HOTween.To(cacheTransform, totalTime, new TweenParms().Prop("localPosition", new PlugVector3X(targetPosition.x)).Ease(EaseType.Linear).Pause());
    var bulletUpTweenZ = HOTween.To(cacheTransform, totalTime, new TweenParms().Prop("localPosition", new PlugVector3Z(targetPosition.z)).Ease(EaseType.Linear).Pause());

    var seq = new Sequence();
    seq.Append(HOTween.To(cacheTransform, totalTime * elevationFactor, new TweenParms().Prop("localPosition", new PlugVector3Y(path[1].y)).Ease(EaseType.EaseOutQuad)));
    seq.Append(HOTween.To(cacheTransform, totalTime * (1-elevationFactor), new TweenParms().Prop("localPosition", new PlugVector3Y(targetPosition.y)).Ease(EaseType.EaseInQuad)));

    seq.Pause();

    // The flight ends when the x and z tweens finish; the y sequence has the same total length.
    while(!isCanceled && (!bulletUpTweenX.isComplete || !bulletUpTweenZ.isComplete))
    {
      var currentDeltaTime = MiniGameRealTime.instance.deltaTime;
      
      bulletUpTweenX.position += currentDeltaTime;
      bulletUpTweenZ.position += currentDeltaTime;
      seq.position += currentDeltaTime;

      if (movementParams.use2DRotation)
      {
        UpdateRotation();
      }

      lastPosition = cacheTransform.position;
      yield return null;
    }

    seq.Kill();
  }

  private void UpdateRotation()
  {
    if(!movementParams.use2DRotation)
    {
      return;
    }

    // Skipping a zero move keeps the last rotation instead of snapping to angle 0.
    if(projectileLastPost == cacheTransform.localPosition)
    {
      return;
    }

    var gg = (Vector2)(cacheTransform.localPosition - projectileLastPost);
    // Both components are negated, so the angle points opposite to the movement.
    var angle = Mathf.Atan2(gg.y * -1, gg.x * -1) * Mathf.Rad2Deg;
    cacheTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
    projectileLastPost = cacheTransform.localPosition;
  }
}
