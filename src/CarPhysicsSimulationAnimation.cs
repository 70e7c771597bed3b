/*
 * Tilts a child body model to mimic physical response. Pitch follows the change in
 * SimpleCarController speed between physics steps, and roll follows the steer angle. Each target
 * is clamped and eased toward. A visibility check once per second disables the component while the
 * car is off screen, which stops FixedUpdate. The repeating invoke keeps running while the
 * component is disabled, so the check can turn it back on.
 */
using UnityEngine;

public class CarPhysicsSimulationAnimation : MonoBehaviour 
{
	[SerializeField] private Transform carBodyModel;
	/// <summary>
	/// Both axes write this shared vector whole, so the model's local Y rotation is set to its y,
	/// which stays zero.
	/// </summary>
	private Vector3 carBodyModelLocalEulerAngles;
	private SimpleCarController simpleCarController;
	private float lastSpeed;
	private float speedFluctuationDifference;
	private Transform myTransform;
	private Camera mainCam;
	[SerializeField]private float maxX = 5;
	[SerializeField]private float minX = -5;
	[SerializeField]private float maxZ = 10;
	[SerializeField]private float minZ = -10;
	private bool visible = true;
	private bool reset = true;

	private void Start() 
	{
		simpleCarController = GetComponent<SimpleCarController>();
		
		myTransform = transform;
		mainCam = Camera.main;
		
		InvokeRepeating("CheckVisible", 1, 1);
	}
	
	private void FixedUpdate()
	{
		SimulationX();
		SimulationZ();
	}
	
	private void SimulationX()
	{
		speedFluctuationDifference = simpleCarController.CurrentSpeed - lastSpeed;
		lastSpeed = simpleCarController.CurrentSpeed;
		
		// With maxX 5, a speed change of 0.3 per step gives 3 degrees. A change of 1 gives 10,
		// which is clamped to 5. The sign is flipped, so the body pitches against acceleration.
		float targetAngleX = 2f * (speedFluctuationDifference) * maxX;
		targetAngleX = targetAngleX > maxX ? maxX : targetAngleX < minX ? minX : targetAngleX;
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so the ease rate is 5 per second
		// of simulated time.
		carBodyModelLocalEulerAngles.x = Mathf.LerpAngle
		(
			carBodyModelLocalEulerAngles.x, 
			-targetAngleX, 
			Time.deltaTime * 5
		);
		carBodyModel.localEulerAngles = carBodyModelLocalEulerAngles;
	}
	
	private void SimulationZ()
	{
		// With maxZ 10, any steer angle of 0.5 or more (or -0.5 or less) reaches the clamp.
		float targetAngleZ = 2f * simpleCarController.CurrentSteerAngle * maxZ;
		targetAngleZ = targetAngleZ > maxZ ? maxZ : targetAngleZ < minZ ? minZ : targetAngleZ;
		carBodyModelLocalEulerAngles.z = Mathf.LerpAngle
		(
			carBodyModelLocalEulerAngles.z, 
			targetAngleZ, 
			Time.deltaTime * 5
		);
		carBodyModel.localEulerAngles = carBodyModelLocalEulerAngles;
	} 
	
	private void CheckVisible()
	{
		Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
		Vector3 mainCamScreenPoint = mainCam.WorldToScreenPoint(myTransform.position);
		if (!screenRect.Contains(mainCamScreenPoint)) 
		{
			visible = false;
			enabled = false;
			return;
		}
		visible = true;
		enabled = true;
	}
}
