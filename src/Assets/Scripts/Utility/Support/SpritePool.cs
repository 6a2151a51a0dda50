/*
 * Hands out inactive copies of prefab, and makes a new copy only when none is inactive. Copies
 * stay in the list once made; returning one only deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

// Reuses instances of one prefab
public class SpritePool : MonoBehaviour
{
	public BaseEntity prefab;

	private List<BaseEntity> pool = new List<BaseEntity>();

	public BaseEntity GetFromPool (Vector3 position, Transform parent)
	{
		// The first inactive copy in creation order.
		BaseEntity entity = pool.Find(e => !e.gameObject.activeSelf);
		if (entity == null)
		{
			entity = Instantiate(prefab) as BaseEntity;
			pool.Add(entity);
		}

		entity.transform.parent = parent;
		entity.transform.position = position;
		entity.gameObject.SetActive(true);
		return entity;
	}

	public void ReturnToPool (BaseEntity entity)
	{
		entity.gameObject.SetActive(false);
	}

	public void ReturnAllToPool ()
	{
		foreach (BaseEntity entity in pool)
		{
			ReturnToPool(entity);
		}
	}
}
