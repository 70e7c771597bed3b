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
		// PerlinNoise returns roughly 0..1, so the height offset runs from 0 to heightScale.
		float height = heightScale * Mathf.PerlinNoise(Time.time * xScale, 0.0f);
		if(reverse)
		{
			// The flip uses 1, not heightScale, so with a scale other than 1 the range shifts
			// instead of mirroring.
			height=1-height;
		}
		Vector3 position = transform.position;
		position.y = flyHeight + height;
		transform.position = position;
	}
}
