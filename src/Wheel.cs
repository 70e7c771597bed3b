/*
 * Drives one wheel's visuals from a WheelCollider and its own downward raycast. UpdateWheel takes
 * brake, speed and steer input, updates the skid state and stores the brake flag. Each Update,
 * while the wheel is on screen, raycasts to set grounding, surface type and the visible wheel
 * height. It starts a surface trail when the surface changes, and shows skid marks and a looping
 * brake sound while braking or skidding on the ground. A screen check once per second gates most
 * of this, and BeDestroy releases the skid trail and the sound.
 */
using UnityEngine;
using GameSystem;

[RequireComponent(typeof(WheelCollider))]
public class Wheel : MonoBehaviour 
{
	/// <summary>
	/// Surface codes stored in OnWhat and OnWhat_Old.
	/// </summary>
	private const int OnSky = -1;
	private const int OnRoad = 0;
	private const int OnLawn = 1;
	private const int OnDesert = 2;

	public WheelCollider wheelCollider;
	public Transform wheelModel;
	public AudioClip brakeSound;
	private AudioSource brake_AudioSource;
	[SerializeField]private GameObject wheelTrail_Prefab;
	private GameObject wheelTrail;
	
	
	private bool visible = true;
	private bool isSkid;
	private Transform myTransform;
	private Camera mainCam;
	private SimpleCarController simpleCarController;
	private Rigidbody myRigidbody;
	public bool isGrounded;
	[SerializeField]private GameObject desertTrail_Prefab;
	[SerializeField]private GameObject lawnTrail_Prefab;
	[SerializeField]private GameObject nowTrail;
	private int OnWhat = OnSky;
	private int OnWhat_Old = OnSky;
	private bool isBrake;
	private float rayLength;
	private RaycastHit hit;
	private float suspensionDistance;
	private WheelHit wHit;
	private float skidActiveTime;
	private Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);

	private void Awake()
	{
		myTransform = transform;
		simpleCarController = myTransform.root.GetComponent<SimpleCarController>();
		myRigidbody = simpleCarController.rigidbody;
		mainCam = Camera.main;
		screenRect = new Rect(0, 0, Screen.width, Screen.height);
		InvokeRepeating("CheckVisible", 1, 1);
		// The ray reaches the lowest point the tyre can touch. For example, radius 0.4, suspension
		// 0.3 and center y 0.1 give 0.6.
		rayLength = wheelCollider.radius + wheelCollider.suspensionDistance - wheelCollider.center.y;
	}
	
	public void UpdateWheel(bool isBrake, float currentVelocity, float currentSteerAngle)
	{
		WheelSkid(currentVelocity, currentSteerAngle);
		
		// Stored for the WheelEffect call in the next Update.
		this.isBrake = isBrake;
	}
	
	private void Update()
	{
		if(visible)
		{
			SuspensionDistance();
			if(wheelModel)UpdateWheelModel();
		}
		WheelEffect(isBrake);
		Trail();
	}
	
	private void CheckVisible()
	{
		Vector3 mainCamScreenPoint = mainCam.WorldToScreenPoint(myTransform.position);
		if (!screenRect.Contains(mainCamScreenPoint)) 
		{
			visible = false;
			return;
		}
		visible = true;
	}
	
	private void UpdateWheelModel()
	{
		if(isGrounded)
		{
			// Puts the model's centre one radius above the ray hit, so the tyre rests on the
			// ground. A hit at 0.5 with radius 0.4 puts it 0.1 below the wheel transform.
			wheelModel.position = myTransform.position - new Vector3(0, (suspensionDistance - wheelCollider.radius), 0);
		}
		else
		{
			// Airborne: the model hangs at full suspension extension.
			wheelModel.position = myTransform.position - new Vector3(0, (wheelCollider.suspensionDistance - wheelCollider.center.y), 0);
		}
	}
	
	private void SuspensionDistance()
	{
		if(Physics.Raycast(myTransform.position, -myTransform.up, out hit, rayLength))
		{
			isGrounded = true;
			suspensionDistance = hit.distance;
			// A hit on any other tag leaves the previous surface code in place while grounded.
			if(hit.collider.CompareTag("Road"))
			{
				OnWhat = OnRoad;
			}
			else if(hit.collider.CompareTag("Lawn") || hit.collider.CompareTag("Mountain"))
			{
				OnWhat = OnLawn;
			}
			else if(hit.collider.CompareTag("Desert") || hit.collider.CompareTag("Sandbeach"))
			{
				OnWhat = OnDesert;
			}
		}
		else
		{
			isGrounded = false;
			OnWhat = OnSky;
		}
	}

	private void Trail()
	{
		if(visible)
		{
			// On a surface change, the old trail is detached and destroyed after a second so its
			// particles can finish. Road and air get no trail.
			if(OnWhat_Old != OnWhat)
			{
				OnWhat_Old = OnWhat;
				if(nowTrail)
				{
					nowTrail.transform.parent = null;
					Destroy(nowTrail, 1);
				}
				switch(OnWhat)
				{
				case OnSky:
					break;
				case OnRoad:
					break;
				case OnLawn:
					if(lawnTrail_Prefab)
					{
						nowTrail = Instantiate(lawnTrail_Prefab, myTransform.position, Quaternion.Euler(lawnTrail_Prefab.transform.eulerAngles)) as GameObject;
						nowTrail.transform.parent = myTransform;
					}
					break;
				case OnDesert:
					if(desertTrail_Prefab)
					{
						nowTrail = Instantiate(desertTrail_Prefab, myTransform.position, Quaternion.Euler(desertTrail_Prefab.transform.eulerAngles)) as GameObject;
						nowTrail.transform.parent = myTransform;
					}
					break;
				}
			}
		}
		else
		{
			// Off screen the trail is dropped and the surface forgotten, so back in view a new
			// trail starts on the same surface.
			if(nowTrail)
			{
				nowTrail.transform.parent = null;
				Destroy(nowTrail, 1);
				OnWhat_Old = OnSky;
			}
		}
	}

	private void IsGrounded()
	{
		if(wheelCollider.isGrounded)
		{
			isGrounded = true;
		}
		else
		{
			isGrounded = false;
		}
	}
	
	private void WheelSkid(float currentVelocity, float currentSteerAngle)
	{
		// A skid starts only when speed is above 50, the wheel is steering and grounded, and at
		// least 0.25 seconds have passed since it last went straight above 50. For example,
		// straight at 60 until t=10 and steering afterwards gives no skid at 10.1 and a skid at
		// 10.3. Once skidding, it continues down to speed 30.
		bool steerMode = currentSteerAngle != 0;
		bool overLimit = Mathf.Abs(currentVelocity) > 50;
		if(overLimit)
		{
			if(steerMode)
			{
				if(isGrounded)
				{
					if(!isSkid)
					{
						if (Time.time - skidActiveTime > 0.25f)
						{
							isSkid = true;
						}
					}
				}
			}
			else
			{
				// The delay timer is refreshed only while driving straight above the limit.
				skidActiveTime = Time.time;
				isSkid = false;
			}
		}
		
		if(isSkid)
		{
			if (Mathf.Abs (currentVelocity) < 30)
			{
				isSkid = false;
			}
			if (!steerMode)
			{
				isSkid = false;
			}
		}
		
		if(!isGrounded)
		{
			isSkid = false;
		}
	}
	
	private void WheelEffect(bool isBrake)
	{
		if(visible)
		{
			// Trail and sound need the wheel to be visible, grounded, and braking or skidding. Any
			// other case ends both.
			if(isBrake || isSkid)
			{
				if(isGrounded)
				{
					ShowWheelTrail();
					PlayBrakeSound();
					return;
				}
			}
		}
		BreakWheelTrail();
		StopBrakeSound();
	}
	
	private void ShowWheelTrail()
	{
		if(wheelTrail_Prefab != null)
		{
			if(wheelTrail == null)
			{
				wheelTrail = Instantiate(wheelTrail_Prefab, transform.position, transform.rotation) as GameObject;
				wheelTrail.transform.parent = transform;
			}
		}
	}
	
	private void BreakWheelTrail()
	{
		if(wheelTrail != null)
		{
			// Detached and kept for 10 seconds so the marks already laid stay behind. Clearing the
			// field lets the next skid start a new trail.
			wheelTrail.transform.parent = null;
			Destroy(wheelTrail, 10);
			wheelTrail = null;
		}
	}
	
	private void PlayBrakeSound()
	{
		if(brakeSound && !brake_AudioSource)
		{
			brake_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(brakeSound, transform, 10.0f, 0.05f, 1.0f);
		}
	}
	
	private void StopBrakeSound()
	{
		if(brake_AudioSource)
		{
			// Destroying the child object also makes the next PlayBrakeSound create a fresh loop.
			Destroy(brake_AudioSource.gameObject);
		}
	}
	
	public void BeDestroy()
	{
		BreakWheelTrail();
		StopBrakeSound();
	}
}
