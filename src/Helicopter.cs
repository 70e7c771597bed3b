/*
 * Flies a helicopter toward the game camera on each physics step. It turns toward the target,
 * moves along its own forward axis at a speed that eases toward a goal set by distance, tilts its
 * model with speed and turn direction, and bobs its height with Perlin noise. Awake finds the
 * target and detaches followPointRoot from the helicopter.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour {
	public Transform target;
	public Transform followPointRoot;
	public Transform followPoint;

	Transform myTransform;
	
	public float maxSpeed = 30;
	public float currentSpeed = 0;
	public float targetSpeed = 0;
	public float rotateSpeed = 30;

	Vector3 direction;
	float distance;

	public float stopMoveMinDistance = 10;
	
	public float	heightScale = 1;
	public float xScale = 1;
	public float flyHeight = 0;
	public bool reverse = false;

	public Transform model;

	public void Active () {
		gameObject.SetActive (true);
		myTransform.position = target.position + MyRandom.SpheresSideRandomPoint2D (100);
	}

	public void Unactive () {
		gameObject.SetActive (false);
	}

	void Awake () {
		myTransform = transform;
		// Unparenting keeps followPointRoot from moving and turning with the helicopter.
		followPointRoot.parent = null;

		FindTarget ();
	}

	void FindTarget () {
		target = GameObject.FindWithTag("GameCamera").transform;
	}
	
	void UpDown () {
		float height = heightScale * Mathf.PerlinNoise(Time.time * xScale, 0);
		
		if (reverse)
			height = heightScale - height;
		
		Vector3 pos = transform.position;
		// Height is set outright: flyHeight plus roughly 0 to heightScale of noise, replacing any
		// height the move produced.
		pos.y = flyHeight + height;
		transform.position = pos;
	}

	public void MoveToTarget () {
		if (target) {
			Vector3 me = myTransform.position;
			me.y = 0;
			Vector3 to = target.position;
			to.y = 0;
			direction = (to - me).normalized;
			distance = (to - me).magnitude;
			
			
			// Goal speed rises linearly from 0 at stopMoveMinDistance: with the defaults 30 and
			// 10, a distance of 15 gives 30 / 10 * 5 = 15, and 20 or more is clamped to 30.
			targetSpeed = maxSpeed / stopMoveMinDistance * (distance - stopMoveMinDistance < 0 ? 0 : distance - stopMoveMinDistance);
			targetSpeed = targetSpeed > maxSpeed ? maxSpeed : targetSpeed < 0 ? 0 : targetSpeed;
			
			if (currentSpeed < targetSpeed) {
				// Speed moves toward the goal by 50 units per second, then is clamped to
				// 0..maxSpeed.
				currentSpeed += Time.deltaTime * 50;
			} else {
				currentSpeed -= Time.deltaTime * 50;
			}
			
			currentSpeed = currentSpeed > maxSpeed ? maxSpeed : currentSpeed < 0 ? 0 : currentSpeed;
			myTransform.position += myTransform.forward * currentSpeed * Time.deltaTime;
		}
	}

	public void LookAtTarget () {
		// The sign of the cross product's y picks the turn direction, and the turn is at most
		// rotateSpeed degrees per second.
		Vector3 rotateDirection = Vector3.Cross (myTransform.forward, target.position - myTransform.position).normalized;
		myTransform.Rotate (0, rotateDirection.y * Time.deltaTime * rotateSpeed, 0);
	}

	public void SimulationAnimation () {
		Vector3 rotateDirection = Vector3.Cross (model.forward, target.position - model.position).normalized;
		Vector3 angles = Vector3.zero;
		// angles starts at zero on every call, so the lerp never builds on the previous frame's
		// tilt.
		angles.x = Mathf.LerpAngle (angles.x, Mathf.Clamp(currentSpeed, -30, 30), Time.deltaTime * 25);
		angles.z = Mathf.LerpAngle (angles.z, rotateDirection.y * Mathf.Clamp(-currentSpeed, -30, 30), Time.deltaTime * 25);
		
		model.localEulerAngles = angles;
	}

	void FixedUpdate () {
		LookAtTarget ();//先看目标
		MoveToTarget ();//后移动
		
		SimulationAnimation ();
		// Runs last so the height it sets replaces whatever height the forward move gave this
		// step.
		UpDown ();
	}
}
