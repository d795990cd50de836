using UnityEngine;

/// <summary>
/// Linear-shot detector: the first valid entity that enters any collider becomes the target and
/// stops the movement.
/// </summary>
public class BasicProjectileDetector : NullProjectileDetector
{
	private SimpleCollider2DListener[] collider2dListeners;

	public override void Configure(Team casterTeam, Entity initialTarget, BaseProjectile baseProjectile) {
		this.baseProjectile = baseProjectile;

		ConfigureCollider(casterTeam);
	}

	private void ConfigureCollider(Team casterTeam) {
		// En teoría pueden existir varios colliders en en el Prefab del proyectil, no sabíamos si uno o varios
		Collider2D[] collider2ds = gameObject.GetComponentsInChildren<Collider2D>(true);	// El 'true' es para que también busque en los GameObjects que ahora no están activados
		if (collider2ds == null || collider2ds.Length == 0) {
			Log.Error(this, "Missing collider for BaseProjectile asset");
			return;
		}
		collider2dListeners = new SimpleCollider2DListener[collider2ds.Length];

		for (int i = 0, count = collider2ds.Length; i < count; ++i) {
			Collider2D collider2d = collider2ds[i];
			collider2d.isTrigger = true;

			switch (casterTeam) {
				case Team.NEUTRAL:
				case Team.ENEMY:
				// Enemy and neutral shots use layer 13 and all others use layer 11. This must
				// match the project's layer collision matrix.
				collider2d.gameObject.layer = 13;
				break;

				default:
				collider2d.gameObject.layer = 11;
				break;
			}
			// Sólo el Rigidbody es args para el Detector de colisiones con entidades, el GO 'Projectile:{projectileAssetName}' es llamado Kinematic, para que se mueva pero no colisione el. 
			Rigidbody2D	rigidbody2d = collider2d.gameObject.AddComponent<Rigidbody2D>();
			rigidbody2d.isKinematic = true;

			collider2dListeners[i] = collider2d.gameObject.AddComponent<SimpleCollider2DListener>();
			collider2dListeners[i].onTriggerEnter += OnEntityEnterHandler;
		}
	}
	
	private void OnEntityEnterHandler(Entity entity) {
		// Throws if the projectile's isValidEntityHandler was never assigned.
		if (this.baseProjectile.isValidEntityHandler(entity) == false) {
			return;	// No es una entidad válida para colisionar, pues ya colisionó antes y debe explotar en otro punto, o otros factores las invalidan.
		}
		// Entries after the first are ignored, so only one target is recorded per flight.
		if (this.baseProjectile.projectileMovement.isCanceled) {
			return;
		}

		lastTarget = entity;
		this.baseProjectile.projectileMovement.StopMovement();
	}

	/// <summary>
	/// Removes the handlers added in ConfigureCollider from the listeners.
	/// </summary>
	void OnDestroy() {
		if (collider2dListeners == null) {
			return;
		}

		for (int i = 0, count = collider2dListeners.Length; i < count; ++i) {
			collider2dListeners[i].onTriggerEnter -= OnEntityEnterHandler;
		}
	}
}
