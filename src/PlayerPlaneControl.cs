/*
 * Turns touch input into a plane heading and fire and turbo flags. Each Update passes the heading
 * to PlaneController.Control, fires while fire is held without turbo, and uses turbo while turbo
 * is held without fire. Touches that hit a collider named FireButton or TurboButton set the flags.
 * Other touches on the left half of the screen take the on-screen joystick. Finger IDs are
 * tracked, and 99 means none. Nothing is controlled until an object tagged Joystick is found.
 */
using UnityEngine;

public class PlayerPlaneControl : MonoBehaviour {
	private PlaneController planeController;
	private Joystick joystick;
	private Turbo turbo;
	private FireControlSystem fireControlSystem;
	private FireControlSystem fireControlSystem_Pros;
	private Camera nguiCamera;
	private Vector2 originTouchJoystickPosition;
	private Vector3 moveDirection;
	private bool fire;
	private bool turboing;
	/// <summary>
	/// A new stick touch is taken only while this is 99, so one finger owns the stick at a time.
	/// </summary>
	private int touchingJoystickID = 99;
	private int touchingButtonID = 99;
	/// <summary>
	/// While locked, moving the stick finger leaves the heading alone until the knob is more than
	/// 0.05 from the base. Start sets the lock with a forward heading.
	/// </summary>
	private bool lockMoveDirection = false;

	private Car car;

	private void Start (){
		planeController = GetComponent<PlaneController>();
		turbo = GetComponent<Turbo>();
		fireControlSystem = GetComponent<Car>().fireControlSystem;
		fireControlSystem_Pros = GetComponent<Car>().fireControlSystem_Props;
		nguiCamera = GameObject.FindWithTag("NGUICamera").GetComponent<Camera>();

		moveDirection = Vector3.forward;
		lockMoveDirection = true;
	}
	
	private void Update (){
		// The search repeats every frame until a Joystick exists. Until then neither movement nor
		// the button flags change.
		if(!joystick){
			GameObject joystickObj = GameObject.FindWithTag("Joystick");
			if(joystickObj){
				joystick = joystickObj.GetComponent<Joystick>();
			}
		}else{
			MobileControl();
			planeController.Control(moveDirection);
		}

		// Holding fire and turbo together does neither.
		if(fire && !turboing){
			fireControlSystem.Fire();
		}
		if(!fire && turboing){
			turbo.Use();
		}
	}

	private void MobileControl (){
		for(int i = 0;i < UnityEngine.Input.touchCount;i++){
			if(UnityEngine.Input.touches[i].phase == TouchPhase.Began){
				RaycastHit hit;
				// A ray from the touch on the NGUI camera is cast 50 units against layer mask 256.
				// A miss means a stick touch, and a hit is read as a button by collider name.
				if (!Physics.Raycast(nguiCamera.ScreenPointToRay(Input.touches[i].position), out hit, 50, 256)) {
					if(Input.touches[i].position.x < Screen.width*0.5F && touchingJoystickID == 99){
						touchingJoystickID = Input.touches[i].fingerId;
						originTouchJoystickPosition = Input.touches[i].position;

						Vector3 touchPosition = nguiCamera.ScreenToWorldPoint(Input.touches[i].position);
						Vector3 originPosition = touchPosition;
						// The base is kept within 0.2 world units of the joystick's rest origin.
						// For example, a touch 0.5 away puts the base 0.2 along the same
						// direction.
						if((originPosition - joystick.originPosition).magnitude > 0.2F){
							originPosition = joystick.originPosition + (originPosition-joystick.originPosition).normalized*0.2F;
						}
						joystick.SetPosition(originPosition, touchPosition);

						// The knob is clamped to 0.2 from the base, the same limit used while
						// dragging.
						if((joystick.joystick_Texture2.position - joystick.joystick_Texture1.position).magnitude > 0.2F){
							joystick.joystick_Texture2.position = joystick.joystick_Texture1.position + (joystick.joystick_Texture2.position - joystick.joystick_Texture1.position).normalized*0.2F;
						}

						Vector3 offset = joystick.joystick_Texture2.position - joystick.joystick_Texture1.position;
						// Screen Y of the knob offset maps to world Z, giving a ground-plane
						// heading. A touch near the resting centre leaves base and knob together,
						// and the heading is kept.
						if(offset != Vector3.zero){
							moveDirection.x = offset.x;
							moveDirection.z = offset.y;
							moveDirection = moveDirection.normalized;
						}
					}
				} else {
					switch (hit.collider.name) {
					case "FireButton":
						fire = true;
						// Both buttons share one tracked finger. Releasing it clears fire and
						// turbo together.
						touchingButtonID = Input.touches[i].fingerId;
						break;
					case "TurboButton":
						turboing = true;
						touchingButtonID = Input.touches[i].fingerId;
						break;
					}
				}
			}else if(Input.touches[i].phase == TouchPhase.Moved){
				if(Input.touches[i].fingerId == touchingJoystickID){
					Vector3 touchWorldPosition = nguiCamera.ScreenToWorldPoint(Input.touches[i].position);

					joystick.SetPosition(touchWorldPosition);
					// Dragging beyond 0.05 unlocks steering for the rest of this touch.
					if((joystick.joystick_Texture2.position - joystick.joystick_Texture1.position).magnitude > 0.05F){
						lockMoveDirection = false;
					}
					if((joystick.joystick_Texture2.position - joystick.joystick_Texture1.position).magnitude > 0.2F){
						joystick.joystick_Texture2.position = joystick.joystick_Texture1.position + (joystick.joystick_Texture2.position - joystick.joystick_Texture1.position).normalized*0.2F;
					}

					if(!lockMoveDirection){
						Vector3 offset = joystick.joystick_Texture2.position - joystick.joystick_Texture1.position;
						moveDirection.x = offset.x;
						moveDirection.z = offset.y;
						moveDirection = moveDirection.normalized;
					}
				}
			}else if(Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled){
				// Releasing the stick recentres it and relocks steering. The last heading stays in
				// effect.
				if(Input.touches[i].fingerId == touchingJoystickID){
					touchingJoystickID = 99;
					joystick.ResetPosition();
					lockMoveDirection = true;
				}else if(Input.touches[i].fingerId == touchingButtonID){
					touchingButtonID = 99;
					fire = false;
					turboing = false;
					// Turbo also gets an explicit Stop, since clearing turboing only stops further
					// Use calls.
					turbo.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Keyboard and mouse scheme: Q holds turbo, W holds fire, and the arrow keys rotate the
	/// heading in the x-z plane at 6 radians per second. For example, at 60 fps each frame turns
	/// about 0.1 rad.
	/// </summary>
	private void PCControl(){
		if(Input.GetKeyDown(KeyCode.Q)){
			turboing = true;
		}
		if(Input.GetKeyUp(KeyCode.Q)){
			turboing = false;
			turbo.Stop();
		}
		if(Input.GetKeyDown(KeyCode.W)){
			fire = true;
		}
		if(Input.GetKeyUp(KeyCode.W)){
			fire = false;
		}

		if(Input.GetKey(KeyCode.LeftArrow)){
			Vector3 turnedDirection = Vector3.zero;
			// A standard 2D rotation of (x, z) by +6*deltaTime for left. Right uses the negative
			// angle.
			turnedDirection.x = moveDirection.x*Mathf.Cos(6*Time.deltaTime) - moveDirection.z*Mathf.Sin(6*Time.deltaTime);
			turnedDirection.z = moveDirection.x*Mathf.Sin(6*Time.deltaTime) + moveDirection.z*Mathf.Cos(6*Time.deltaTime);
			moveDirection = turnedDirection;

		}
		if(Input.GetKey(KeyCode.RightArrow)){
			Vector3 turnedDirection = Vector3.zero;
			turnedDirection.x = moveDirection.x*Mathf.Cos(-6*Time.deltaTime) - moveDirection.z*Mathf.Sin(-6*Time.deltaTime);
			turnedDirection.z = moveDirection.x*Mathf.Sin(-6*Time.deltaTime) + moveDirection.z*Mathf.Cos(-6*Time.deltaTime);
			moveDirection = turnedDirection;
		}

		if(touchingJoystickID != 99){
			Vector3 offset = Input.mousePosition - new Vector3(originTouchJoystickPosition.x, originTouchJoystickPosition.y, 0);
			moveDirection.x = offset.x;
			moveDirection.z = offset.y;
			moveDirection = moveDirection.normalized;

			// The mouse offset is capped at 65 pixels by dragging the origin behind the cursor.
			// For example, a cursor 100 px away pulls the origin to 65 px behind it.
			if(offset.sqrMagnitude >= 65*65){
				originTouchJoystickPosition = Input.mousePosition - offset.normalized * 65;
			}
			joystick.SetPosition(originTouchJoystickPosition, (Vector2)Input.mousePosition );

		}
	}
}
