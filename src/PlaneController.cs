/*
 * Flies a car as a rigidbody over a flat play area. Control stores a wanted heading, and
 * FixedUpdate pushes the body forward, caps its speed, banks the model into the turn and yaws the
 * body toward that heading. It then clamps the position to the area and sets edge flags that
 * AIPlaneControl reads. StartTurbo and StopTurbo swap the speed cap and acceleration and drive the
 * turbo visuals, and BeDestroy stops steering and lets the body fall and tumble.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour 
{
	[SerializeField]
	private Vector3 centerOfMass=new Vector3(0, 0, 0.5f);
	[SerializeField]
	private Vector2 moveRangeX=new Vector2(670f, 3330f);
	[SerializeField]
	private Vector2 moveRangeZ=new Vector2(360f, 3640f);
	
	private Transform myTransform;
	private Rigidbody myRigidbody;
	
	private FunnelSystem funnelSystem;
	
	[SerializeField]
	private Transform planeModel;
	
	private float nowSpeed;
	[SerializeField]
	private float maxSpeed;
	[SerializeField]
	private float turboSpeed;
	[SerializeField]
	private float acceleration;
	private float originAcceleration;
	
	private bool beDestroy;
	
	[SerializeField]
	private TurboEffect turboEffect;
	
	private Vector3 targetDirection;

	private bool turboOn;
	
	private Vector3 tempPosition;

	public bool isMoveLeftLimit;
	public bool isMoveRightLimit;
	public bool isMoveUpLimit;
	public bool isMoveDownLimit;

	#region 默认方法
	// Use this for initialization
	private void Start () 
	{
		// Copies the serialized base values so StopTurbo can restore them after turbo changes
		// them.
		nowSpeed=maxSpeed;
		originAcceleration=acceleration;
		beDestroy=false;
		
		myTransform=transform;
		myRigidbody=GetComponent<Rigidbody>();
		myRigidbody.centerOfMass=centerOfMass;
		
		funnelSystem=GetComponent<FunnelSystem>();
	}
	
	// Update is called once per frame
	private void FixedUpdate () 
	{
		if(!beDestroy)
		{
			Drive();
			
			MoveRangeLimit();
		}
	}
	#endregion
	
	//控制
	public void Control(Vector3 direction)
	{
		if(!beDestroy)
		{
			targetDirection=direction;
		}
	}

	//驾驶
	private void Drive()
	{
		myRigidbody.AddForce(myTransform.forward*acceleration, ForceMode.Acceleration);
		
		// Speed above nowSpeed is scaled back down to it, so the cap follows the turbo state.
		if(myRigidbody.velocity.magnitude>nowSpeed)
		{
			myRigidbody.velocity=myRigidbody.velocity.normalized*nowSpeed;
		}

		//转弯倾斜
		Vector3 xzCurrentDirection=myTransform.forward;
		Vector3 targetEulerAngles=planeModel.localEulerAngles;
		
		xzCurrentDirection.y=0;
		
		// The y of the cross product is positive when the target lies to the right. Beyond plus or
		// minus 0.4 the model banks toward 60 degrees; otherwise it levels out at half that rate.
		float turnSide=Vector3.Cross(xzCurrentDirection,targetDirection).y;
		
		if(turnSide>0.4f)			targetEulerAngles.z=Mathf.LerpAngle(targetEulerAngles.z,-60f,Time.fixedDeltaTime*10f);
		else if(turnSide<-0.4f) 	targetEulerAngles.z=Mathf.LerpAngle(targetEulerAngles.z,60f,Time.fixedDeltaTime*10f);
		else 						targetEulerAngles.z=Mathf.LerpAngle(targetEulerAngles.z,0 ,Time.fixedDeltaTime*5);
		
		planeModel.localEulerAngles=targetEulerAngles;

		//设置旋转 速度
		float currentAngle=Vector3.Angle(myTransform.forward, targetDirection);

		// The turn rate grows with the angle up to 10 degrees: for example, 5 degrees off gives
		// 0.1*5*360 = 180 degrees per second, and 10 or more gives 360. The sign of turnSide picks
		// the direction.
		float angularVelocity = 0.1f*Mathf.Clamp(currentAngle, 0f, 10f) * 360;

		myTransform.Rotate(Vector3.up*turnSide, Time.deltaTime * angularVelocity, Space.Self);
	}

	/// <summary>
	/// 开启涡轮
	/// </summary>
	public void StartTurbo()
	{
		// Guarded so repeated calls do not replay the effects, whereas StopTurbo always resets the
		// values and effects.
		if(!turboOn)
		{
			turboOn=true;
			
			nowSpeed=turboSpeed;
			acceleration=originAcceleration*1.5f;
			turboEffect.Play();
			funnelSystem.SpeedUp();
		}
	}
	
	/// <summary>
	/// 关闭涡轮
	/// </summary>
	public void StopTurbo()
	{
		turboOn=false;
		
		nowSpeed=maxSpeed;
		acceleration=originAcceleration;
		
		turboEffect.Stop();
		funnelSystem.SpeedDown();
	}
	
	/// <summary>
	/// 被摧毁的时候调增加
	/// </summary>
	public void BeDestroy()
	{
		beDestroy=true;
		// Frees all axes and enables gravity so the body falls, and adds a random yaw and roll
		// torque so it tumbles.
		myRigidbody.constraints=RigidbodyConstraints.None;
		myRigidbody.useGravity=true;
		myRigidbody.drag=0.2f;
		myRigidbody.AddRelativeTorque(new Vector3(0, Random.Range(-1f, 1.1f)*250f, Random.Range(-1f, 1.1f)*500f), ForceMode.Acceleration);//添加翻滚速度
	}
	
	public float CurrentSpeed
	{
		get
		{
			return myRigidbody.velocity.magnitude;
		}
	}
	
	#region MoveRangeLimit
	/// <summary>
	/// Bounds are x from 670 to 3330 and z from 360 to 3460. Each flag is true only while the car
	/// is on that edge, and the car is snapped back inside.
	/// </summary>
	private void MoveRangeLimit()
	{
		tempPosition=myTransform.position;
			
		if(tempPosition.x<=670f)
		{
			isMoveLeftLimit=true;
			tempPosition.x=670f;
		}else
		{
			isMoveLeftLimit=false;
		}
		
		if(tempPosition.x>=3330f)
		{
			isMoveRightLimit=true;
			tempPosition.x=3330f;
		}else
		{
			isMoveRightLimit=false;
		}
		
		if(tempPosition.z>=3460f)
		{
			isMoveUpLimit=true;
			tempPosition.z=3460f;
		}else
		{
			isMoveUpLimit=false;
		}
		
		if(tempPosition.z<=360f)
		{
			isMoveDownLimit=true;
			tempPosition.z=360f;
		}else
		{
			isMoveDownLimit=false;
		}
		
		myTransform.position=tempPosition;
	}

	/// <summary>
	/// Applies the same clamp to a position set from outside, without touching the edge flags.
	/// </summary>
	public void MoveRangeLimit(Vector3 newPosition)
	{
		tempPosition=newPosition;

		tempPosition.x=tempPosition.x<670f?670f:tempPosition.x>3330f?3330f:tempPosition.x;
		tempPosition.z=tempPosition.z<360f?360f:tempPosition.z>3460f?3460f:tempPosition.z;

		myTransform.position=tempPosition;
	}
	#endregion
}
