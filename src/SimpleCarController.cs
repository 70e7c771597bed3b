/*
 * Drives a car body that moves on wheel colliders. Drive is called from outside and turns a
 * forward flag and a steer input into motor torque, a braking flag and a steer target. FixedUpdate
 * then reads the forward speed, presses the car onto the ground, eases the steer angle toward the
 * target and writes torque, brake and steer to each axle. Update detects a stuck or flipped car
 * and starts timed reversing or a righting torque. BeDestroy locks the brakes, and the turbo calls
 * change the torque that Drive uses.
 */
using UnityEngine;

/// <summary>
/// One left and right wheel pair. UpdateWheels steers the pair only when steering is set, and
/// applies torque or brakes only when motor is set.
/// </summary>
[System.Serializable]
public class AxleInfo
{
    public Wheel leftWheel;
    public Wheel rightWheel;
    public bool motor; // is this wheel attached to motor?
    public bool steering; // does this wheel apply steer angle?
}

public class SimpleCarController : MonoBehaviour {
    Transform myTransform;
    Rigidbody myRigidbody;
    [SerializeField] AxleInfo[] axleInfos;
    /// <summary>
    /// Pushed straight down on the body every physics step; it also sets how fast the righting
    /// torque grows.
    /// </summary>
    [SerializeField] int downForce = 45000;
    [SerializeField] public float maxSteerAngle = 28.0f;	//物理轉向動作最大角度
    [SerializeField] float steeringResponseSpeed = 200.0f;	//物理轉向靈敏度
    /// <summary>
    /// Fraction of the speed-reduced steer limit that is left at full speed; see
    /// CalculateCurrentSteer.
    /// </summary>
    [SerializeField] [Range(0.0f, 1.0f)] float maxSpeedSteerAngle = 0.23f;	//骨骼轉向動作最大角度%
    [SerializeField] [Range(0.0f, 0.5f)] float maxSpeedSteerResponse = 0.5f;	//骨骼轉向靈敏度
    [SerializeField] float maxMotorTorque;
    [SerializeField] public float maxSpeed = 60.0f;
    [SerializeField] float antiRoll = 5000.0f;
    [SerializeField] Vector3 centerOfMass = new Vector3(0, 0, 0.5f);
    float currentSteerSpeed;
    float minSteerAngleDifference;
    float steerAngleRatio;
    float currentMaxAngle;
    float curvedSpeedFactor;
    bool reversing;
    float maxReversingSpeed;
    bool beDestroy = false;
    [SerializeField] TurboEffect turboEffect;
    float motor;
    float steerInput;
    bool isBraking;
    float cantForwardTime;
    /// <summary>
    /// While true, Drive treats every call as reversing; AutoBackUp sets it for 2 seconds when the
    /// car is stuck.
    /// </summary>
    [SerializeField] bool autoBackUp;
    float rolloverTime;
    [SerializeField] float rolloverForce;
    bool autoRollover;
    float nowRolloverAngle;
    /// <summary>
    /// The torque Drive applies; Start sets it to maxMotorTorque and the turbo calls change it.
    /// </summary>
    public float CurrentMotorTorque { get; set; }
    public float CurrentSpeed { get; set; } // 目前moveSpeed
    public float CurrentSteerAngle { get; private set; }
    public float SpeedFactor { get; private set; }
    void Start()
    {
        CurrentMotorTorque = maxMotorTorque;
        beDestroy = false;
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody>();
        myRigidbody.centerOfMass = centerOfMass; //物理座標中心
    }
    /// <summary>
    /// Speed is computed first because the steering step reads curvedSpeedFactor and UpdateWheels
    /// reads CurrentSpeed.
    /// </summary>
    void FixedUpdate()
    {
        CalculateSpeedValues(); //計算目前速度
        AddDownForce(); //輪胎對地面壓力
        CalculateCurrentSteer();
        UpdateWheels();
    }

    void Update()
    {
        if (beDestroy==false)
        {
            AutoBackUp();   //自動累積反推時間
            AutoRollover();
        }
    }

    void AddDownForce()
    {
        myRigidbody.AddForce(new Vector3(0f, -downForce, 0f));
            
    }

    public void Drive(bool forward, float steerInput)
    {
        if(beDestroy==false)
        {
            // At or above maxSpeed the motor pushes back at half torque instead of cutting out.
            if (forward && autoBackUp == false) //前進且未反推中
            {
                if (CurrentSpeed < maxSpeed)	//當目前速度小於最大速度時
                {
                    motor = CurrentMotorTorque;	//輪子馬達下加速度
                }
                else
                {
                    motor = CurrentMotorTorque * -0.5f;	//輪子馬達上負加速度
                }
            }
            else
            {
                forward = false;	//後退中
				// Reverse torque is applied only while backward speed stays under 20; past that
				// the motor is off.
				if(CurrentSpeed>-20)	//引擎最多只有負20速度，防止後退影響時間長度
				{
                	motor = -CurrentMotorTorque;	//輪子馬達下負加速度
				}
				else
				{
					motor=0;
				}
            }
            //當目前速度大於1(表示向前)且後退時
            if (CurrentSpeed > 1)
            {
                if (forward == false)
                {
                    // Example: moving forward at 10 with forward false sets the brake, and
                    // UpdateWheels then zeroes the motor torque on motor axles.
                    isBraking = true;
                }
                else
                {
                    isBraking = false;  //向前時且走forward時關閉刹車系統
                }
            }//當目前速度小於-1(表示向後)且前進時
            else if (CurrentSpeed < -1)
            {
                if (forward == false)
                {
                    isBraking = false;
                }
                else
                {
                    isBraking = true;
                }
            }
            else
            {
                // Between -1 and 1 there is no braking, so a nearly stopped car can start in
                // either direction.
                isBraking = false;
            }
            this.steerInput = steerInput;
        }
        else
        {
            // Once destroyed, input is ignored and the steer target is centred.
            motor = 0;       
            this.steerInput = 0;
        }		
    }

    void CalculateCurrentSteer()
    {
        // Steering responds more slowly as speed rises. With maxSpeed 60 at speed 30,
        // curvedSpeedFactor is 0.75 and the response is Lerp(200, 100, 0.75) = 125 degrees per
        // second.
        currentSteerSpeed = Mathf.Lerp(steeringResponseSpeed, steeringResponseSpeed * maxSpeedSteerResponse, curvedSpeedFactor);
        // 28 is the base steer limit; the gap down to maxSteerAngle is taken away over the first
        // 11.11 speed units. With maxSteerAngle 20 the gap is 8, so speed 5 gives 28 - 3.6 = 24.4
        // and any speed above 11.11 gives 20. With the default 28 the limit is not reduced.
        minSteerAngleDifference = 28 - maxSteerAngle;
        steerAngleRatio = minSteerAngleDifference / 11.11f;
        float decAngle = steerAngleRatio * CurrentSpeed;

        decAngle = decAngle > minSteerAngleDifference ? minSteerAngleDifference : decAngle < 0 ? 0 : decAngle;

        decAngle = 28 - decAngle;
        // The limit then shrinks toward the maxSpeedSteerAngle fraction as speed rises: 28 at
        // factor 0.75 becomes Lerp(28, 6.44, 0.75), about 11.8 degrees.
        currentMaxAngle = Mathf.Lerp(decAngle, decAngle * maxSpeedSteerAngle, curvedSpeedFactor);
        //當輸入量等於0時反應速度x2，沒有輸入量時為骨骼WHEEL直線向前，因此反映速度要加快，讓反應直線更快正確
    
        if (steerInput == 0)
        {
            currentSteerSpeed *= 2;
        }

        //當方向轉變轉向反應為原本4倍左右
        if (Mathf.Sign(steerInput) != Mathf.Sign(CurrentSteerAngle))
        {
            currentSteerSpeed *= 4;
        }

        // Mathf.Sign returns 1 for zero, so releasing the input while steered left also passes the
        // sign test and recentres 8 times faster. At 125 degrees per second and a 0.02 second
        // step, the angle moves 2.5 degrees per step.
        CurrentSteerAngle = Mathf.MoveTowards(CurrentSteerAngle, steerInput * currentMaxAngle, Time.fixedDeltaTime * currentSteerSpeed);
    }

    void UpdateWheels()
    {
        foreach (AxleInfo axleInfo in axleInfos)
        {
            //設定骨骼WHEEL轉向
            if (axleInfo.steering)
            {
                axleInfo.leftWheel.wheelCollider.steerAngle = CurrentSteerAngle;   //計算CurrentSteerAngle骨骼WHEEL轉向
                axleInfo.rightWheel.wheelCollider.steerAngle = CurrentSteerAngle;
            }
            if (axleInfo.motor)
            {
                if (beDestroy == false)
                {
                    if (isBraking == false)
                    {
                        axleInfo.leftWheel.wheelCollider.brakeTorque = 0;
                        axleInfo.rightWheel.wheelCollider.brakeTorque = 0;

                        axleInfo.leftWheel.wheelCollider.motorTorque = motor;       //骨骼MOTOR設定
                        axleInfo.rightWheel.wheelCollider.motorTorque = motor;
                    }
                    else
                    {
                        // While braking the motor is cut and only the brake is applied.
                        axleInfo.leftWheel.wheelCollider.brakeTorque = 3000;
                        axleInfo.rightWheel.wheelCollider.brakeTorque = 3000;

                        axleInfo.leftWheel.wheelCollider.motorTorque = 0;
                        axleInfo.rightWheel.wheelCollider.motorTorque = 0;
                    }
                }
                else
                {
                    // A destroyed car holds a brake torque of 3000 and no motor torque on every
                    // motor axle.
                    axleInfo.leftWheel.wheelCollider.brakeTorque = 3000;
                    axleInfo.rightWheel.wheelCollider.brakeTorque = 3000;

                    axleInfo.leftWheel.wheelCollider.motorTorque = 0;
                    axleInfo.rightWheel.wheelCollider.motorTorque = 0;
                }
            }
            // The wheel visuals update on every axle, whether it steers, drives or does neither.
            axleInfo.leftWheel.UpdateWheel(isBraking, CurrentSpeed, CurrentSteerAngle);//骨骼WHEEL動作
            axleInfo.rightWheel.UpdateWheel(isBraking, CurrentSpeed, CurrentSteerAngle);
        }
    }
	
    /// <summary>
    /// Travel is the ground distance below the wheel minus its radius, as a fraction of
    /// suspensionDistance, and stays 1 when that wheel is off the ground. Example: travel 0.4 left
    /// and 0.6 right gives a force of -1000, so the left wheel is pushed up by 1000 and the right
    /// one down by 1000.
    /// </summary>
    void AntiRollBar(AxleInfo axleInfo)	//抗搖晃(無用)
    {
        WheelHit hit;
        float travelL = 1.0f;
        float travelR = 1.0f;

        bool groundedL = axleInfo.leftWheel.wheelCollider.GetGroundHit(out hit);
        if (groundedL)
        {
            travelL = (-axleInfo.leftWheel.transform.InverseTransformPoint(hit.point).y - axleInfo.leftWheel.wheelCollider.radius) / axleInfo.leftWheel.wheelCollider.suspensionDistance;
        }

        bool groundedR = axleInfo.rightWheel.wheelCollider.GetGroundHit(out hit);
        if (groundedR)
        {
            travelR = (-axleInfo.rightWheel.transform.InverseTransformPoint(hit.point).y - axleInfo.rightWheel.wheelCollider.radius) / axleInfo.rightWheel.wheelCollider.suspensionDistance;
        }


        float antiRollForce = (travelL - travelR) * antiRoll;

        if (groundedL)
            rigidbody.AddForceAtPosition(axleInfo.leftWheel.transform.up * -antiRollForce,
                                              axleInfo.leftWheel.transform.position);
        if (groundedR)
            rigidbody.AddForceAtPosition(axleInfo.rightWheel.transform.up * antiRollForce,
                                              axleInfo.rightWheel.transform.position);
    }
    /// <summary>
    ///　Gives a factor representing how far the car is into its acceleration.Lower factor means its going faster.
    ///  This is to be curved to slow the car down the faster it gets
    /// </summary>
    /// <param name="factor"></param>
    /// <returns></returns>  
    float CurveFactor(float factor)	//骨骼WHEEL變化公式簡化
    {
        // 0.5 gives 0.75, 0 gives 0 and 1 gives 1, so the factor rises fastest at low speed.
        return 1 - (1 - factor) * (1 - factor);
        
    }

	//計算汽車目前前進速度
    void CalculateSpeedValues()
    {
        // 獲取本地Transform.InverseTransformDirection方法
        CurrentSpeed = myTransform.InverseTransformDirection(myRigidbody.velocity).z;

        // 計算速度轉換成Clamp01形式下Output
        SpeedFactor = Mathf.InverseLerp(0, reversing ? maxReversingSpeed : maxSpeed, CurrentSpeed < 0 ? -CurrentSpeed : CurrentSpeed);
        // 計算反映速度曲線比
        curvedSpeedFactor = reversing ? 0 : CurveFactor(SpeedFactor);
    }
    /// <summary>
    /// A speed between -1 and 1 for more than one second starts 2 seconds of reversing. Any faster
    /// movement resets the timer, and nothing accumulates while reversing is on. The IsInvoking
    /// check keeps only one stop pending.
    /// </summary>
    void AutoBackUp()//自動反推
    {
        if (autoBackUp == false)//未啟動
        {
            if (CurrentSpeed < 1 && CurrentSpeed > -1)	//目前速度慢於1或快於-1時
            {
                cantForwardTime += Time.deltaTime;		//累積時間計算(傾斜在坡道、堵到不到0但靠近)
            }
            else
            {
                cantForwardTime = 0;
            }
            if (cantForwardTime > 1)	//堵太久自動開啟反推
            {
                cantForwardTime = 0;
                autoBackUp = true;
                if (IsInvoking("StopAutoBackUp") == false)
                {
                    Invoke("StopAutoBackUp", 2);
                }
            }
        }
    }
    void AutoRollover()//自動反轉
    {
        nowRolloverAngle = Vector3.Angle(Vector3.down, -myTransform.up);//近乎0時為水平，朝下90度，顛倒180，最大180度
        if (autoRollover == false)//未啟用自動反轉
        {
            if (nowRolloverAngle > 90)	//判斷翻轉是否太嚴重90度
            {
                rolloverTime += Time.deltaTime;//判斷是否進行自動校正
            }
            else
            {
                rolloverTime = 0;
            }


            // A tilt past 90 degrees for more than 3 seconds switches righting on. rolloverForce
            // then restarts at 0 and grows by downForce × 4 per second, which is 180000 with the
            // default, until the tilt drops below 90.
            if (rolloverTime > 3)	//持續嚴重翻轉太久則開啟自動校正
            {
                autoRollover = true;
                rolloverForce = 0;
            }
        }
        else
        {
            // Relative
            Vector3 localAngular = myTransform.InverseTransformDirection(Vector3.down);
            rolloverForce += Time.deltaTime * downForce * 4;

            // The sign of world down's local x decides which way the torque about the car's
            // forward axis turns.
            if (localAngular.x >= 0)  //朝上在-180~-110度左右
            {
                myRigidbody.AddRelativeTorque(0f, 0f, rolloverForce);
            }
            else if (localAngular.x < 0)		//朝下在-110~-180度左右
            {
                // Inverted, let's roll to -180
                myRigidbody.AddRelativeTorque(0f, 0f, -rolloverForce); //出Force
            }

            if (nowRolloverAngle < 90)//翻轉程度穩定在90度此時可以關閉自動校正
            {
                autoRollover = false;
            }
        }
    }

    void StopAutoBackUp()
    {
        autoBackUp = false;
           
    }
    
    /// <summary>
    /// After this call, Drive zeroes motor and steering, motor axles brake fully, and Update stops
    /// its stuck and flip checks.
    /// </summary>
    public void BeDestroy()
    {
		beDestroy=true;
        foreach (AxleInfo axleInfo in axleInfos)
        {
            axleInfo.leftWheel.BeDestroy();
            axleInfo.rightWheel.BeDestroy();
        }
    }
            
    public void StartTurbo()
    {
        // Turbo torque is three times the base, since maxMotorTorque / 500 × 1000 adds twice the
        // base: 500 becomes 1500. Drive uses it from its next call, and StopTurbo restores the
        // base.
        CurrentMotorTorque = maxMotorTorque / 500.0f * 1000.0f + maxMotorTorque;
        turboEffect.Play();
    }
    public void StopTurbo()
    {
        CurrentMotorTorque = maxMotorTorque;
        turboEffect.Stop();
    }
}
