/*
 * Moves a projectile horizontally toward a target, then damages the target and shows a hit effect.
 * ConfigureAndAttack takes a projectile instance and a splash instance from the asset pool,
 * reparents both under this object and starts the coroutine; if either instance is null it returns
 * early and nothing moves. The coroutine advances along x each frame until a collision threshold
 * is reached or the target is dying or dead. It then applies damage and the callback, swaps the
 * visuals, waits, releases both instances to their pools and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Projectile : MonoBehaviour 
{
	private const float projectileHeight = 0.5f;
	private const float projectileHorizontalOffset = 1.5f;

	public AssetPoolReference projectile;
	public AssetPoolReference hit;
	public System.Action<Entity> onDealDamageCb;

	public void ConfigureAndAttack(string entityId, float speed, int damage, Entity target, int rarity = 0)
	{
        // Puts this object just in front of the target on z: the first line zeroes local z and the
        // second sets it to the target's local z minus 0.01, e.g. target z 5 gives 4.99.
        transform.localPosition -= Vector3.forward * transform.localPosition.z;
        transform.localPosition += Vector3.forward * (target.transform.localPosition.z - 0.01f);
        
		this.projectile = DisposableSingleton<AssetsPoolManager>.instance.GetProjectileForEntity(entityId, rarity);

		if(this.projectile == null)
		{
			Log.Error("projectile from pool is NULL for entityId: " + entityId);
			return;
		}
		
		this.hit = DisposableSingleton<AssetsPoolManager>.instance.GetSplashForEntity(entityId);
		
		if(this.hit == null)
		{
			Log.Error("hit from pool is NULL for entityId: " + entityId);
			return;
		}
		
		Vector3 parentScale = projectile.objectReference.transform.localScale;
		projectile.objectReference.transform.parent = this.transform;
		projectile.objectReference.transform.localScale = parentScale;
		Vector3 locPos = Vector3.zero;
		// A visual that is not at unit scale is offset by half its x scale on both axes, e.g.
		// scale 2 gives local position (-1, -1, 0).
		if (projectile.objectReference.transform.localScale != Vector3.one) {
			float halfScale = projectile.objectReference.transform.localScale.x / -2.0f;
			locPos = new Vector3(halfScale, halfScale);
		}
		projectile.objectReference.transform.localPosition = locPos;
		
		projectile.objectReference.SetActive(true);
		
		hit.objectReference.SetActive(false);

		parentScale = hit.objectReference.transform.localScale;
		hit.objectReference.transform.parent = this.transform;
		hit.objectReference.transform.localScale = parentScale;
		// Offsets the splash by half its scale, then the next statement forces local z back to
		// zero.
		hit.objectReference.transform.localPosition = Vector3.zero - hit.objectReference.transform.localScale / 2.0f;
	    hit.objectReference.transform.localPosition = new Vector3(
	        hit.objectReference.transform.localPosition.x,
	        hit.objectReference.transform.localPosition.y,
	        0);

		StartCoroutine(ConfigureAndAttackCoroutine(speed, damage, target));
	}

	private IEnumerator ConfigureAndAttackCoroutine(float speed, int damage, Entity target)
	{
		bool collision = false;
		// Calculo de direccion
		Vector3 direction = target.transform.position - this.transform.position;
		// Only the sign of the x offset is kept, so the direction is a unit vector along x; a
		// target exactly level on x sends the projectile left.
		float deltaX = direction.x > 0 ? 1 : -1;
		direction = new Vector3(deltaX, 0, 0);

		while (!collision && target.status != Entity.EntityStatus.DEAD && target.status != Entity.EntityStatus.DYING)
		{
			// No movemos el proyectil si el tiempo está detenido.
			if (MiniGameRealTime.instance.timeScale > 0.0f) {
				// Calculo de moviiento	
				float deltaPosition = speed * MiniGameRealTime.instance.deltaTime;
				// The step is speed × deltaTime × timeScale, e.g. speed 100, deltaTime 0.02 and
				// timeScale 1 move 2 units.
				this.transform.position += direction * deltaPosition * MiniGameRealTime.instance.timeScale;
			}
			
			// Checkeo de collision
			if(target.team == Team.ENEMY)
			{
				if(transform.position.x >= target.transform.position.x - 10)
				{
					collision = true;
				}
			}
			
			if(target.team == Team.HERO)
			{
				if(transform.position.x <= target.transform.position.x - 10)
				{
					collision = true; 
				}
			}
			
			yield return null;
		}
		
		// If the target died during flight, no damage is dealt, but the visuals still swap and the
		// cleanup still runs.
		if(target != null && target.status != Entity.EntityStatus.DEAD && target.status != Entity.EntityStatus.DYING)
		{
			target.ReceiveDamage(damage);

			// Trigger behaviours on hitting enemy.
			if (onDealDamageCb != null) {
				onDealDamageCb(target);
			}
		}
		
		if(projectile != null && projectile.objectReference != null)
		{
			projectile.objectReference.SetActive(false);
		}
		
		if(hit != null && hit.objectReference != null)
		{
			hit.objectReference.SetActive(true);
		}
		
		// Waits 1.5 seconds of Unity's scaled time so the splash can show before both instances go
		// back to their pools.
		yield return new WaitForSeconds(projectileHorizontalOffset);
		
		DisposableSingleton<AssetsPoolManager>.instance.assetPoolCollection[projectile.poolName].ReleaseInstance(projectile.objectReference);		
		DisposableSingleton<AssetsPoolManager>.instance.assetPoolCollection[hit.poolName].ReleaseInstance(hit.objectReference);		
		
		Destroy(gameObject);
	}
}
