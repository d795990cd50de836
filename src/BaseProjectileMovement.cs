/*
 * Abstract base for the components that move a projectile. Configure stores the speed and the
 * rotation flag, and each subclass supplies the StartMovement coroutine and records lastPosition.
 * StopMovement only raises isCanceled, which nothing here ever clears.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseProjectileMovement : MonoBehaviour
{
	protected Transform					cacheTransform { get; private set; }
	protected float						speed { get; private set; }
	protected float						estimationDelay { get { return 0.3f; } }
	public bool							allowRotation { get; private set; }
	public Vector3						lastPosition { get; protected set; }
	public bool							isCanceled { get; private set; }
	
	private void Awake() {
		// Caching happens in Awake, so the transform is ready before Configure or StartMovement
		// runs on a component added at runtime.
		cacheTransform = gameObject.transform;
	}	

	public void Configure(float speed, bool allowRotation) {
		this.speed = speed;
		this.allowRotation = allowRotation;
	}

	/// <summary>
	/// Cancela el movimiento en curso y lo detiene al terminar el frame.
	/// </summary>
	public void StopMovement() {
		isCanceled = true;
	}

	public abstract IEnumerator StartMovement(float range, Entity target, Vector3 targetPosition, ParabolicProjectileMovement.MovementParams _moveParams = null);
}
