/*
 * Builds an Entity: it clones EntityPrefab, adds component T to the clone, and wires the range
 * detector, assets container and main collider from fixed child paths inside the prefab.
 */
using UnityEngine;

public class EntityFactory : Singleton<EntityFactory>
{
	public GameObject	EntityPrefab;

	public T	CreateEntity<T>() where T : Entity
	{
		GameObject	entityGameObject = GameObject.Instantiate(EntityPrefab);
		T			entityComponent = entityGameObject.AddComponent<T>();
		entityComponent.rangeDetector = entityGameObject.GetComponentInChildren<RangeDetector>();
		entityComponent.assetsContainer = entityGameObject.transform.Find("AssetsContainer");
		entityComponent.mainCollider = entityGameObject.transform.Find("Colliders/MainCollider").GetComponent<BoxCollider2D>();
		return entityComponent;
	}
}
