/*
 * Caches its Transform, GameObject and first child SpriteRenderer in public fields on Awake,
 * hiding the inherited members of the same names.
 */
using UnityEngine;

public class BaseEntity : MonoBehaviour
{

	[HideInInspector]
	public GameObject	gameObject;
	[HideInInspector]
	public Transform	transform;
	[HideInInspector]
	public SpriteRenderer renderer;

	protected virtual void Awake ()
	{
		transform	= GetComponent<Transform>();
		renderer	= GetComponentInChildren<SpriteRenderer>();
		gameObject	= transform.gameObject;
	}

	private void Update ()
	{
	}
}
