/*
 * Moves a set of objects along a path from the caster's tower spawn point to the opposing tower's
 * spawn point over the configured duration. Each object has its own offsets and easing curve, and
 * the objects are hidden when the run ends. Config on the base class must set team and duration
 * before the object is enabled, because enabling restarts the animation. For the enemy side the
 * direction is reversed, which only changes whether the sprites are mirrored, and the path is
 * shifted by a scenario offset.
 */
using System.Collections;
using UnityEngine;

public class AutoObjectMoverAcrossMap : BaseAssetSfxComponent
{
    /// <summary>
    /// Per-object settings. The two position properties are not serialized; StartAnimation
    /// recomputes them on every run.
    /// </summary>
    [System.Serializable]
    public class ObjectToMoveInfo
    {
        public GameObject gameObject;
        public Vector3 initialPosition { get; set; }
        public Vector3 finalPosition { get; set; }
        public Vector3 initialOffset;
        public Vector3 finalOffet;
        /// <summary>
        /// When true, the team's scenario offset is added to the start point and subtracted from
        /// the end point.
        /// </summary>
        public bool useScenenarioOffset = true;
        /// <summary>
        /// Maps the elapsed fraction of the duration to the fraction of the path covered; the
        /// default is linear.
        /// </summary>
        public AnimationCurve easingCurve = AnimationCurve.Linear(0, 0, 1, 1);
        
    }

    public enum Direction
    {
        Forward,
        Backward
    }

    public ObjectToMoveInfo[] objectsToMove;
    public Direction direction;

    const float scenarioOffsetFactor = 300.0f;
    const float scenarioEnemyXOffset = 1000.0f;

    /// <summary>
    /// Without a LevelManager the object is left in place with no animation. StopAllCoroutines
    /// keeps a re-enable from running two animations at once.
    /// </summary>
    private void OnEnable()
    {
        if (DisposableSingleton<LevelManager>.instance == null)
            return;

        StopAllCoroutines();
        StartCoroutine(StartAnimation());
    }

    private Vector3 GetScenarioOffset()
    {
        // For HERO the result is (-300,0,0). For ENEMY it is 300 right plus 1000 right, giving
        // (1300,0,0).
        Vector3 scenarioOffset = (team == Team.HERO ? Vector3.left : Vector3.right) * scenarioOffsetFactor;
        scenarioOffset += team == Team.ENEMY ? Vector3.right * scenarioEnemyXOffset : Vector3.zero;
        return scenarioOffset;
    }

    public IEnumerator StartAnimation()
    {
        Vector3 scenarioOffset = GetScenarioOffset();

        // ENEMY runs the configured direction reversed; the field itself stays as configured.
        Direction runDirection = direction;
        if (team == Team.ENEMY)
        {
            runDirection = direction == Direction.Forward ? Direction.Backward : Direction.Forward;
        }

        // runDirection only controls mirroring. The path always goes from GetBaseInitialSpawnPoint
        // to GetBaseFinalSpawnPoint.
        if (runDirection == Direction.Backward)
        {
            foreach (ObjectToMoveInfo objectToMove in objectsToMove)
            {
                // A negative x scale mirrors the sprite horizontally. The sign is set, not
                // flipped, so running again on the same objects keeps them mirrored.
                objectToMove.gameObject.transform.localScale = new Vector3(-Mathf.Abs(objectToMove.gameObject.transform.localScale.x), objectToMove.gameObject.transform.localScale.y, objectToMove.gameObject.transform.localScale.z);
            }
        }

        Vector3 initialBaseSpawnPoint = GetBaseInitialSpawnPoint();
        Vector3 finalBaseSpawnPoint = GetBaseFinalSpawnPoint();

        foreach (ObjectToMoveInfo objectToMove in objectsToMove)
        {
            // Example for HERO with zero offsets: the start is the spawn point shifted 300 left,
            // and the end is the enemy point shifted 300 right.
            objectToMove.initialPosition = initialBaseSpawnPoint + objectToMove.initialOffset + (objectToMove.useScenenarioOffset ? scenarioOffset : Vector3.zero);
            objectToMove.finalPosition = finalBaseSpawnPoint + objectToMove.finalOffet - (objectToMove.useScenenarioOffset ? scenarioOffset : Vector3.zero);
            objectToMove.gameObject.transform.position = objectToMove.initialPosition;
            objectToMove.gameObject.SetActive(true);
        }

        float currentTime = 0f;
        // If duration is 0 or less, the loop never runs and the objects are shown and hidden in
        // the same frame.
        while (currentTime < duration)
        {
            foreach (ObjectToMoveInfo objectToMove in objectsToMove)
            {
                // The curve is sampled only at fractions below 1. The objects are hidden after the
                // loop without a final sample at 1.
                float currentPercent = objectToMove.easingCurve.Evaluate(currentTime/duration);

                objectToMove.gameObject.transform.position = Vector3.Lerp(objectToMove.initialPosition, objectToMove.finalPosition, currentPercent);
            }

            // Time advances by MiniGameRealTime's deltaTime rather than Unity's own frame time.
            currentTime += MiniGameRealTime.instance.deltaTime;
            yield return null;
        }

        foreach (ObjectToMoveInfo objectToMoveInfo in objectsToMove)
        {
            objectToMoveInfo.gameObject.SetActive(false);
        }
    }

    private Vector3 GetBaseInitialSpawnPoint()
    {
        // Without a level or player the path starts at the world origin.
        if (DisposableSingleton<LevelManager>.instance == null || DisposableSingleton<LevelManager>.instance.GetPlayer(team) == null)
        {
            return Vector3.zero;
        }
        return DisposableSingleton<LevelManager>.instance.GetPlayer(team).tower.SpPointTransform.position;
    }

    private Vector3 GetBaseFinalSpawnPoint()
    {
        // Without an enemy player the path ends at (1000,0,0).
        if (DisposableSingleton<LevelManager>.instance == null || DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team) == null)
        {
            return Vector3.right * scenarioEnemyXOffset;
        }
        return DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team).tower.SpPointTransform.position;
    }
}
