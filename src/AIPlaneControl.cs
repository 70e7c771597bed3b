/*
 * Steers an AI car by feeding PlaneController a heading each frame. FollowTarget recomputes that
 * heading every 0.03 to 0.21 seconds toward the current target, rotated by a random angle that
 * GetAngle refreshes within plus or minus angleOffset. It also flips any component that points
 * past a play-area edge flagged by PlaneController. The target defaults to the camera-tagged
 * object, and CheckDistance recycles the car once it is more than 700 units from that object.
 */
using UnityEngine;

public class AIPlaneControl : MonoBehaviour 
{
	private PlaneController planeController;
	private Car car;

	private float steerInput;
	private bool turnLeft,turnRight;

	private Transform myTransform;
	private Transform target;
	
	private Transform player;

	private float reactionTime;
	private float maxReactionTime;

	private bool forward;

	private Vector3 direction;

	public int angleOffset;
	private float newAngle;
	
	// Use this for initialization
	private void Start () 
	{
		angleOffset=45;

		myTransform=transform;

		planeController=GetComponent<PlaneController>();
		car=GetComponent<Car>();

		player=GameObject.FindWithTag("GameCamera").transform;

		target=player;

		reactionTime=0.1f;
		FollowTarget();

		Invoke("GetAngle",Random.Range(3f,6f));
		InvokeRepeating("CheckDistance",1f,1f);
	}

	private void Update()
	{
		// Only forwards the last direction, so the heading changes at FollowTarget's randomized
		// rate, which acts as a reaction delay.
		planeController.Control(direction);
	}

	#region InvokeTask
	public void SetTarget(Transform newTarget)
	{
		target=newTarget;
	}

	public void SetTarget_Player()
	{
		target=player;
	}

	private void FollowTarget()
	{
		if(target)
		{
			direction=(target.position-myTransform.position).normalized;

			Vector3 newDirection=Vector3.zero;

			// Rotates the direction around Y by newAngle, in radians.
			newDirection.x=direction.x*Mathf.Cos(newAngle) - direction.z*Mathf.Sin(newAngle);
			newDirection.z=direction.x*Mathf.Sin(newAngle) + direction.z*Mathf.Cos(newAngle);

			direction=newDirection;

			// At a boundary, a component pointing outward is mirrored so the car turns back in;
			// for example, at the left edge an x of -0.6 becomes 0.6.
			if(planeController.isMoveLeftLimit && direction.x<0)
			{
				direction.x=-direction.x;
			}
			if(planeController.isMoveRightLimit && direction.x>0)
			{
				direction.x=-direction.x;
			}
			if(planeController.isMoveUpLimit && direction.z>0)
			{
				direction.z=-direction.z;
			}
			if(planeController.isMoveDownLimit && direction.z<0)
			{
				direction.z=-direction.z;
			}
		
			reactionTime=Random.Range(0.03f, 0.21f);
		}

		// Reschedules even with no target, keeping the loop alive with the previous delay; the
		// first call in Start uses 0.1 seconds.
		Invoke("FollowTarget",reactionTime);
	}

	private void GetAngle()
	{
		// angleOffset is in degrees and read each time, so changes from AIBrain apply on the next
		// pick.
		newAngle=Random.Range(-angleOffset, angleOffset+1)*Mathf.Deg2Rad;
		Invoke("GetAngle",Random.Range(0.5f,1.5f));
	}
	#endregion

	#region 检测
	private void CheckDistance()
	{
		if(Vector3.Distance(player.position,myTransform.position)>700f)
		{
			car.Recycle();
		}
	}
	#endregion
}
