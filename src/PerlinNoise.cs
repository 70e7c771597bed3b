/*
 * Bobs the object vertically each frame: the height is flyHeight plus heightScale times Perlin
 * noise sampled along time, so it drifts smoothly while x and z stay untouched.
 */
using UnityEngine;

public class PerlinNoise : MonoBehaviour 
{
	public float flyHeight;
	public bool reverse;
	public float heightScale = 1;
	public float xScale = 1;

	private void Update()
	{
		UpDown();
	}

	private void UpDown()
	{
		float height = heightScale * Mathf.PerlinNoise(Time.time * xScale, 0.0f);
		if(reverse)
		{
			// Mirrored within the same 0 to heightScale range.
			height=heightScale-height;
		}
		Vector3 position = transform.position;
		position.y = flyHeight + height;
		transform.position = position;
	}
}
