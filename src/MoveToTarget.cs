/*
 * Once Active is called, moves this object toward a target at 300 units per second, and asks
 * ExpLightPoint to dispose of it when the target is gone; Reset stops the movement.
 */
using UnityEngine;

public class MoveToTarget : MonoBehaviour
{
	private bool isActive;
	private Transform target;
	private Transform myTransform;

	public void Active(Transform target)
	{
		myTransform=transform;
		this.target=target;
		isActive=true;
	}

	public void Reset()
	{
		isActive=false;
		target=null;
	}

	private void Update()
	{
		if(isActive)
		{
			if(!target)
			{
				GetComponent<ExpLightPoint>().DestroyObj();
			}else
			{
				myTransform.Translate((target.position-myTransform.position).normalized*300f*Time.deltaTime);
			}
		}
	}
}
