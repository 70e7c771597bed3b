/*
 * Moves the cloud each frame along moveDirection at the speed passed to Active, which must be
 * called first to cache the transform.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	private Transform myTransform;
	public Vector3 moveDirection;
	private float speed;
	
	public void Active(float _speed)
	{
		myTransform = transform;
		speed = _speed;
	}
	
	void Update()
	{
		myTransform.Translate(moveDirection * speed * Time.deltaTime);
	}
}
