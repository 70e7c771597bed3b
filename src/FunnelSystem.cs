/*
 * Keeps a growing set of escort objects flying in formation around a body with a Rigidbody. Each
 * LevelUp spawns one more funnel and picks the odd or even slot layout by level parity. Every
 * FixedUpdate first turns the formation's offset transform toward the direction of travel, then
 * hands funnel i slot i and look-at point i of the active layout along with the current speed
 * limits. BeDestroy removes the funnels and halts these updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class FunnelSystem : MonoBehaviour
{
	private Transform myTransform;
	private Rigidbody myRigidbody;
	private FireControlSystem fireControlSystem;

	[SerializeField]
	private GameObject funnel_Prefab;
	private List<Funnel> funnels = new List<Funnel>();

	public FunnelPoints funnelPoints_odd;
	public FunnelPoints funnelPoints_even;
	public FunnelPoints funnelPoints_odd_LookAtPoint;
	public FunnelPoints funnelPoints_even_LookAtPoint;
	private bool isEven;

	private bool beDestroy;

	public Transform funnelPoints_Offset;

	private float targetAngle = 0f;
	private float lastAngle = 0f;

	private float maxSpeed = 75f;
	private float acceleration = 150f;


	private void Awake()
	{
		myTransform = transform;
		myRigidbody = rigidbody;
	}
	public void Initialized(FireControlSystem fireControlSystem)
	{
		this.fireControlSystem = fireControlSystem;
	}

	/// <summary>
	/// Odd levels use the odd layouts and even levels the even ones; either way one funnel is added
	/// per call.
	/// </summary>
	public void LevelUp(int nowLv)
	{
		if (nowLv % 2 == 1) {
			isEven = false;
		} else {
			isEven = true;
		}
		AddFunnel ();
	}

	private void AddFunnel()
	{
		GameObject funnelGO = Instantiate(funnel_Prefab, myTransform.position, Quaternion.identity) as GameObject ;
		funnels.Add(funnelGO.GetComponent<Funnel>());
	}

	public void BeDestroy()
	{
		beDestroy = true;
		for(int i = 0; i < funnels.Count; i++)
		{
			Destroy(funnels[i].gameObject);
		}
	}

	public void SpeedUp()
	{
		maxSpeed = 150f;
		acceleration = 450f;
	}
	public void SpeedDown()
	{
		maxSpeed = 75f;
		acceleration = 225f;
	}

	private void FixedUpdate()
	{
		FunnelPoints_Offset();
		if (!beDestroy) {
			// Slot i must exist in both point sets of the active layout, so each layout needs at
			// least as many points as there are funnels.
			if (!isEven) {
				for (int i = 0; i < funnels.Count; i++) {
					funnels [i].UpdateFunnel (funnelPoints_odd.funnelPoints [i], funnelPoints_odd_LookAtPoint.funnelPoints [i] , myTransform , acceleration , maxSpeed);
				}
			} 
			else {
				for (int i = 0; i < funnels.Count; i++) {
					funnels [i].UpdateFunnel (funnelPoints_even.funnelPoints [i], funnelPoints_even_LookAtPoint.funnelPoints [i] , myTransform , acceleration , maxSpeed );
				}
			}
		}
	}

	private void FunnelPoints_Offset()
	{
		float startAngle = Vector3.Angle(myTransform.forward, myRigidbody.velocity.normalized);
		Vector3 cross = Vector3.Cross(myTransform.forward, myRigidbody.velocity.normalized);


		// Vector3.Angle only gives 0 to 180, so the sign of the cross product picks the side:
		// moving straight left gives 90 with cross.y of -1, which becomes a yaw of 270.
		if (cross.y < 0)
		{
			startAngle = 360 - startAngle;
		}

		funnelPoints_Offset.localEulerAngles = new Vector3(0f, startAngle , 0f);
	}

	private void Draw()
	{
		Debug.DrawRay(myTransform.position, myRigidbody.velocity, Color.blue);
	}


	private float RightAngle(float angle)
	{
		return angle < 0 ? 360 - angle : angle;
	}
}
