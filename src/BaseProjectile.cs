using UnityEngine;
using System.Collections;

/// <summary>
/// Generic projectile made of three parts: an instantiated asset, a movement component and a
/// detector, all selected by MoveType.
/// </summary>
public class BaseProjectile : MonoBehaviour
{
	public System.Func<Entity, bool> isValidEntityHandler;

	public enum MoveType {
		none,
		linear,			// Lineal hacia el target, pasando hasta donde esta hasta que colisione, o se salga del rango
		parabolic,		// Se mueve en parabola hacia el target pasando lo que esta en medio y explotando en la ubicacion del mismo. Aunque se mueva el target
	};
	public enum Status {
		NotInitialized,	// El projectile no ha sido iniciado todavía.
		Idle,			// El projectile ya fue inicializado e instanciado, y se mantiene sin movimiento.
		Active,			// El proyectil se está moviendo, y checkeando si debe impactar a su objetivo
	}
	public Status						status { get; protected set; }
	public BaseProjectileMovement		projectileMovement { get; private set; }
	public NullProjectileDetector		projectileDetector { get; private set; }

	// Utilizado por los efectos que usan el CEntityDetector, y utilizan un target al pedirles el size.x
	protected GameObject				projectileAsset { get; private set; }

	/// <summary>
	/// Must be called before Fire. With MoveType.none, the movement and detector are null and the
	/// Configure calls on them throw.
	/// </summary>
	public void Configure(Team casterTeam, GameObject projectileAsset, Entity initialTarget, MoveType moveType, float speed, bool allowRotation = false) {
		// el 'projectile' es un GameObject encargado de moverse y colisionar w Entities, además de ejecutar cualesquiera otros efectos (visuales o no) mientras se está moviendo para ser catalogado como proyectil
		this.projectileAsset = GameObject.Instantiate(projectileAsset);
		// Cuando se agregan debajo del contenedor principal, se activan los 'eventos' para que se instancien los assets y gameObject visuales, que servirán de proyectiles y efectos
		gameObject.transform.MakeChild(this.projectileAsset.transform, gameObject.layer);

		this.projectileMovement = AttachMovementComponent(moveType);
		this.projectileMovement.Configure(speed, allowRotation);

		this.projectileDetector = AttachDetectorComponent(moveType);
		this.projectileDetector.Configure(casterTeam, initialTarget, this);

		this.status = Status.Idle;
	}

	private BaseProjectileMovement AttachMovementComponent(MoveType moveType) {
		switch (moveType) {
			case MoveType.linear:
			return gameObject.AddComponent<LinearProjectileMovement>();

			case MoveType.parabolic:
			return gameObject.AddComponent<ParabolicProjectileMovement>();

			default:
			return null;
		}
	}

	private NullProjectileDetector AttachDetectorComponent(MoveType moveType) {
		switch (moveType) {
			case MoveType.linear:
			return gameObject.AddComponent<BasicProjectileDetector>();

			case MoveType.parabolic:
			// Parabolic shots use a detector that has no collision handling, so their hit point
			// comes from where the movement ends.
			return gameObject.AddComponent<NullProjectileDetector>();	// Por ahora no se agrega un 'BaseProjectileDetector' para esperar por los proyectiles ParabolicProjectileDetector

			default:
			return null;
		}
	}

	/// <summary>
	/// A second Fire while already Active is logged but still starts another flight coroutine.
	/// </summary>
	public void Fire(float range, Entity target, Vector3 targetPosition) {
		// Aseguramos de que el proyectil haya sido Configure
		if (this.status == Status.NotInitialized) {
			Log.Error(this, "Unable to launch projectile because hasn't been initialized");
			return;
		}

		if (this.status != Status.Idle) {
			Log.Error(this, "Unable to launch projectile. Invalid status: {0}", status);
			// Puede seguir ejecutando el Fire de una vez más, por lo que no sale aunque la validación falle.
		}
		
		// Los datos y movimientos del proyectil dependen del Target
		this.status = Status.Active;
		StartCoroutine(FireCoroutine(range, target, targetPosition));
	}

	protected virtual IEnumerator FireCoroutine(float range, Entity target, Vector3 targetPosition) {
		this.projectileAsset.SetActive(true);
		yield return StartCoroutine(this.projectileMovement.StartMovement(range, target, targetPosition));
		this.projectileAsset.SetActive(false);
		// This runs after the movement ends. For linear shots lastTarget is the entity that was
		// hit, or unset if the shot ran out of range.
		yield return StartCoroutine(TriggerActionOnTarget(this.projectileDetector.lastTarget, this.projectileMovement.lastPosition));
		
		// El projectil se mueve en GameObjects que son utilzados solo para esto, por lo que al terminar, deben ser Destroy automáticamente
		Destroy(gameObject);
	}

	/// <summary>
	/// Sobreescribir para aplicar los efectos sobre el target o terreno, dependiendo del proyectil
	/// </summary>
	protected virtual IEnumerator TriggerActionOnTarget(Entity target, Vector3 targetPosition) {
		yield break;
	}
}
