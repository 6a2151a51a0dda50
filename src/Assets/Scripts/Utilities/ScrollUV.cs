/*
 * Scrolls a material's main texture with the object's world position, scaling world units to UV
 * offset by tiling over local scale: tiling 2 on scale 4 gives 0.5 per unit.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour 
{
	private Transform transform;
	
	private Material m;
	private Vector2 offset;
	public Vector2 offsetScale = Vector3.one;
	
	private void Start()
	{
		transform = GetComponent<Transform>();
		m = renderer.material;
		
		offsetScale.x = offsetScale.x * m.GetTextureScale("_MainTex").x / transform.localScale.x;
		offsetScale.y = offsetScale.y * m.GetTextureScale("_MainTex").y / transform.localScale.y;
	}
	
	private void Update()
	{
		offset.x = transform.position.x * offsetScale.x;
		offset.y = transform.position.y * offsetScale.y;
		
		m.SetTextureOffset("_MainTex", offset);
	}
}
