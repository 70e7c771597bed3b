/*
 * Turns a one-finger drag on a collider into sliding a target transform along one axis, with
 * inertia, edge spring-back, centring or page snapping. Update reads touches through
 * Drag_Horizontal or Drag_Vertical. These raycast each touch onto the layer, track one finger id,
 * and record hit points and a tension value via TensionX or TensionY; Update then derives the page
 * index. LateUpdate moves the target in SlideX or SlideY, toward the latest hit while dragging or
 * by the tension after release. An optional LDragController must grant the axis before any drag
 * begins, and the public methods jump to a page or play a hint animation.
 */
using UnityEngine;
using System.Collections;

public class LDrag : MonoBehaviour
{
	[SerializeField]
	private DragDirection dragDirection;

	[SerializeField]
	private DragEffect dragEffect;

	[SerializeField]
	private LDragController lDragController;

	[SerializeField]
	private bool dontRebound;

	[SerializeField]
	private bool dontOverStep;

	/// <summary>
	/// Sign factor on the finger-to-target mapping and on the coasting step; 1 follows the finger,
	/// -1 moves the target opposite to it.
	/// </summary>
	[SerializeField]
	private int reverse = 1;

	/// <summary>
	/// Rate, in tension units per second, at which the tension decays toward zero; see the Lerp in
	/// SlideX.
	/// </summary>
	[SerializeField]
	private float inertiaAttenuationSpeed = 0.7f;
	
	/// <summary>
	/// Scales finger travel into target travel, and also scales the tension computed in TensionX
	/// and TensionY.
	/// </summary>
	[SerializeField]
	private float slideMultiplier = 1.0f;
	
	/// <summary>
	/// World distance the tracked finger must move on the drag axis before a drag starts, so a tap
	/// does not move the target.
	/// </summary>
	[SerializeField]
	private float slideTriggerDistance = 0.05f;

	/// <summary>
	/// Minimum start-to-end distance on the axis for FastMove to step one page when the index
	/// itself has not changed.
	/// </summary>
	private float fastMoveTriggerDistance = 0.05f;

	/// <summary>
	/// Below this tension magnitude after release, InertiaAndSpringAndCenter stops coasting and
	/// eases onto the page position.
	/// </summary>
	[SerializeField]
	private float lerpToCenterMinSlideTensionL = 0.05f;

	//射线检测
	Ray ray;
    /// <summary>
    /// Shared between the touch handlers, which raycast into it, and SlideX/SlideY, which steer the
    /// target toward its point while dragging.
    /// </summary>
    RaycastHit hit;
    [SerializeField]
    LayerMask layer;
    [SerializeField]
    Camera cam;

    //当用户手指离开屏幕或者进行拖卷菜单的时候，需要滑动一段距离，此参数当影响着滑动的距离
    [SerializeField]
	float slideTensionL;

	[SerializeField]
	Transform movementTarget;
	/// <summary>
	/// Scratch vector reused to read, edit and write back the target's position; it holds world or
	/// local coordinates depending on the step.
	/// </summary>
	Vector3 movementTargetPosition;

    //导航菜单和物体xy之间的差值
    float slideDif;
    //记录是否离开手指的状态
    bool fingerExit;
    //滑动的方向，发生滑动后由正转负或由负转正，此值应该被重置为0
    bool slideDirection;
    //负责记录旧坐标值和缓存坐标
    Vector3 oldPosition, olderPosition;
    /// <summary>
    /// Local-position bounds on the drag axis, used for clamping and spring-back; max is paired
    /// with it below.
    /// </summary>
    [SerializeField]
	public float min;
    [SerializeField]
	public float max;

    //计算滑动方向参数
    bool touchMoving;
    bool nowSlideDirection;
    /// <summary>
    /// Divisor for the tension average: 3, minus one for each history sample that is zero.
    /// </summary>
    int sampleCount;

    /// <summary>
    /// Hit point where the tracked touch began; FastMove compares it with the last point to pick a
    /// swipe direction.
    /// </summary>
    Vector3 startSlideTouchPosition;
	Vector3 nowSlideTouchPosition;
	
    [SerializeField]
    LDragFastMove lDragFastMove;
	/// <summary>
	/// Finger id that owns the drag; 99 means no finger is tracked, and a Began touch is only
	/// accepted while it holds 99.
	/// </summary>
	int slideTouchIDMark = 99;

    [SerializeField]
    AudioClip sound;

    /// <summary>
    /// Inclusive page index range; CalculateNowIndex and FastMove keep nowIndex inside it.
    /// </summary>
    public int indexMin;
    public int indexMax;
	public int separationDistance;	//菜单页码间隔

    int draggingDirection;			//拖卷方向
	Vector3 fastMovePosition;		//快速移动的终点

    /// <summary>
    /// Current page, recalculated from the target's local position every Update; FastMove and
    /// SetNowIndex also write it.
    /// </summary>
    public int nowIndex;
    /// <summary>
    /// Page index at touch start; FastMove treats an unchanged index as a short swipe that should
    /// still step one page.
    /// </summary>
    int startTouchIndex;
    /// <summary>
    /// Last index seen by CalculateNowIndex; a change from it plays the sound once.
    /// </summary>
    int oldIndex;
    
    //载入时开始演示动画的拖力,和演示的时长
    //右移 => 正数
    //左移 => 负数
    public float tension;
    /// <summary>
    /// Seconds after the hint push before Restore brings back the saved drag effect.
    /// </summary>
    [SerializeField]
    private float restoreTime;

    //备份最初拖卷效果
    DragEffect originDragEffect;

    /// <summary>
    /// fingerExit starts true so SlideX/SlideY run their released-state branch before any touch,
    /// and fastMovePosition starts at the current local position so FastMove mode holds still until
    /// a page is chosen. The starting effect is saved because PlayDragTipsAnimation overrides
    /// dragEffect and Restore puts it back.
    /// </summary>
    void Awake()
	{
		fingerExit = true;
		fastMovePosition = movementTarget.localPosition;
		//备份最初拖卷效果
		originDragEffect = dragEffect;
	}

	/// <summary>
	/// Input is read and the index derived here, before LateUpdate moves the target, so nowIndex
	/// reflects the position the target reached in the previous frame.
	/// </summary>
	void Update()
	{
		switch(dragDirection)
		{   
            case DragDirection.Horizontal:
                Drag_Horizontal();
                break;
            case DragDirection.Vertical:
                Drag_Vertical();
                break;
        }

		CalculateNowIndex();
	}

	/// <summary>
	/// Moving happens after every Update, so the touch handler's hit, tension and flags for this
	/// frame are already set.
	/// </summary>
	void LateUpdate()
	{	
		switch(dragDirection)
		{
			case DragDirection.Horizontal:
				SlideX();
 				break;
			case DragDirection.Vertical:
 				SlideY();
 				break;
		}

		// With no finger on screen the drag counts as released and the finger slot is freed, so
		// the next Began can claim it even if no Ended phase was handled for the last finger.
		if(Input.touchCount == 0)
		{
			fingerExit = true;
			slideTouchIDMark = 99;
		}
	}

	/// <summary>
	/// Walks every touch each frame, but only one finger id drives the drag. Began claims the slot
	/// when its ray hits the layer, Moved starts the drag after the trigger distance and feeds
	/// TensionX, and Ended computes a final tension, releases the controller's horizontal flag and,
	/// in FastMove mode, picks the target page.
	/// </summary>
	void Drag_Horizontal()
	{
        for(int i = 0; i < Input.touchCount; i++ )
        {
            //记录开始处理数据
            if(Input.touches[i].phase == TouchPhase.Began)
            {
				// Another finger already owns the drag, so this new touch is ignored.
				if(slideTouchIDMark != 99)
				{
					continue;
				}

                ray = cam.ScreenPointToRay(Input.touches[i].position);
                // Only touches whose ray hits a collider on the layer within 1000 units start a
                // drag.
                if (Physics.Raycast(ray, out hit, 1000, layer))
                {
					slideTouchIDMark = Input.touches[i].fingerId;
					//记录开始节点
					startTouchIndex = nowIndex;

					startSlideTouchPosition = hit.point;
					nowSlideTouchPosition = hit.point;
                    //每次重置拖力参数
                    slideTensionL = 0;
                    //离开手指的标记参数
                    fingerExit = false;  
                    // The offset keeps the target from jumping: with target x 2, hit x 0.5,
                    // reverse 1 and multiplier 1, slideDif is 1.5, so SlideX aims for 2 at first
                    // and for 2.3 once the finger reaches 0.8.
                    movementTargetPosition = movementTarget.position;
                    //演算初始偏移时减速菜单和手指点击xy的偏差, 由于手指点击的位置有不确定性，所以用实时坐标和演示菜单计算偏移值，兼容性最佳
                    slideDif = movementTarget.position.x - hit.point.x * reverse * slideMultiplier;
                }
            }
            //拖动动作
            else if(Input.touches[i].phase == TouchPhase.Moved)
            {
				// Moves of fingers other than the owner are skipped.
				if(Input.touches[i].fingerId != slideTouchIDMark)
				{
					continue;
				}
				
				ray = cam.ScreenPointToRay(Input.touches[i].position);
                if (Physics.Raycast(ray, out hit, 1000, layer))
                {
					if(touchMoving == false)
					{
						// The drag begins only after the finger moves more than
						// slideTriggerDistance from the start point and the controller grants the
						// horizontal axis; with no controller assigned the drag never starts.
						if(Mathf.Abs(nowSlideTouchPosition.x - hit.point.x) > slideTriggerDistance && lDragController != null && lDragController.RequestHorizontalDragging())
						{
							touchMoving = true;

							movementTargetPosition = movementTarget.position;
							// slideDif is taken again here so the distance covered before the
							// trigger does not make the target jump.
							slideDif = movementTarget.position.x - hit.point.x * reverse * slideMultiplier;
						}
					}

					// TensionX runs before the history shifts, so it sees the samples from before
					// this move; then olderPosition takes oldPosition, which takes the previous
					// point, and the new hit becomes current.
					if(touchMoving)
					{
                        //计算方向，由于方向的计算直接影响到动作的运动方向，这里不能简单处理，需要时时计算方向
                        TensionX(nowSlideTouchPosition.x, hit.point.x);   
                        //记录参数
                        olderPosition = oldPosition;
                        oldPosition = nowSlideTouchPosition;
                        nowSlideTouchPosition = hit.point;
					}
                }
            }
            //拖动完成，由拖力引导滚动至最终位置
            else if(Input.touches[i].phase == TouchPhase.Ended)
            {
				// Only the owner's release ends the drag.
				if(Input.touches[i].fingerId == slideTouchIDMark)
				{
					ray = cam.ScreenPointToRay(Input.touches[i].position);
					if (Physics.Raycast(ray, out hit, 1000, layer))
					{
						// A final tension is computed from the release point so coasting continues
						// the last motion.
						if(touchMoving)
						{
							TensionX(nowSlideTouchPosition.x, hit.point.x);
						}
						
						slideTouchIDMark = 99;
						
						if(lDragController != null)
						{
							lDragController.isHorizontalDragging = false;
						}
					}
				
					// This runs even if the release ray misses, using the last recorded point as
					// the end.
					if(dragEffect == DragEffect.FastMove)
					{
						FastMove(startTouchIndex, nowIndex, startSlideTouchPosition, nowSlideTouchPosition);
					}

					//标记离开参数
					fingerExit = true;
					// touchMoving is cleared so the next touch must pass the trigger distance
					// again; zeroing the history below makes TensionX treat those samples as empty
					// on the next drag.
					touchMoving = false;

					//释放缓存时的位置坐标
					oldPosition = Vector3.zero;
					olderPosition = Vector3.zero;
				}
            }
		}
	}
	
	/// <summary>
	/// Sets slideTensionL from the latest horizontal step. A step toward smaller x is one direction
	/// and any other step, including none, the other; a change of direction resets the tension to
	/// zero. Otherwise the tension is the mean of up to three earlier x values minus the new x,
	/// times slideMultiplier, and any x of exactly 0 counts as no sample; oldPos is always counted,
	/// so the divisor stays at least 1. E.g. 1.0, 0.9 and 0.8 then 0.7 gives 2.7 / 3 - 0.7 = 0.2;
	/// with olderPosition zero it is 1.7 / 2 - 0.7 = 0.15.
	/// </summary>
	void TensionX(float oldPos, float newPosition)
	{
		
        nowSlideDirection = false;
        sampleCount = 3;
        if (oldPos - newPosition < 0) { nowSlideDirection = false; }
        else if (oldPos - newPosition > 0) { nowSlideDirection = true; }
        if (nowSlideDirection != slideDirection)
		{
			slideDirection = nowSlideDirection;
            slideTensionL = 0f;
		}
		else
		{
            //根据滑动历史参数计算出每次拖力的差值
            if (olderPosition.x == 0)
			{
				sampleCount -= 1;
			}
			if (oldPosition.x == 0)
			{
				sampleCount -= 1;
			}

			slideTensionL = ((olderPosition.x + oldPosition.x + oldPos) / sampleCount - newPosition) * slideMultiplier;
		}
	}

	/// <summary>
	/// Moves the target along x once per frame, then updates the tension by dragEffect. After
	/// release it either eases to the FastMove page or coasts by the tension, springing back toward
	/// min or max when outside them; while dragging it eases toward the finger, clamped when
	/// dontOverStep is set.
	/// </summary>
	void SlideX()
	{
        //如果点击动作完成，根据计算出来的力度和方向做出反弹动作
        if (fingerExit)
		{
			if(dragEffect == DragEffect.FastMove)
			{
				LerpToFastMovePosition();
			}
			else
			{
				movementTargetPosition = movementTarget.position;
				// Coasting speed is 15 times the tension per second: tension 0.2 at 0.02 s per
				// frame moves 0.06 units, toward smaller x when reverse is 1.
				movementTargetPosition.x -= slideTensionL * Time.deltaTime * 15 * reverse;
				movementTarget.position = movementTargetPosition;

				//当拖动的位置超出边界，归位时清零
				if (movementTarget.localPosition.x < min || movementTarget.localPosition.x > max)
				{
					// Past a bound the tension is dropped, and the target closes Time.deltaTime *
					// 10 of the gap to the nearest bound each frame, e.g. 20% at 0.02 s, which
					// eases it back.
					slideTensionL = 0;
					movementTargetPosition = movementTarget.localPosition;
					movementTargetPosition.x = Mathf.Lerp(movementTargetPosition.x, movementTargetPosition.x < min ? min : movementTargetPosition.x > max ? max : movementTargetPosition.x, Time.deltaTime * 10);
					movementTarget.localPosition = movementTargetPosition;
				}
			}
		}
		else if(touchMoving)
		{
			// dontOverStep clamps the local x to min and max every frame, so the target never
			// passes a bound while dragged; otherwise it may overshoot and springs back after
			// release.
			if (dontOverStep)
			{
				movementTargetPosition = movementTarget.position;
				// Eases toward the finger's mapped point plus slideDif, closing Time.deltaTime *
				// 10 of the gap per frame.
				movementTargetPosition.x = Mathf.Lerp(movementTargetPosition.x, hit.point.x * reverse * slideMultiplier + slideDif, Time.deltaTime * 10);
				movementTarget.position = movementTargetPosition;
				movementTargetPosition = movementTarget.localPosition;
				movementTargetPosition.x = movementTargetPosition.x < min ? min : movementTargetPosition.x > max ? max : movementTargetPosition.x;
				movementTarget.localPosition = movementTargetPosition;
			}
			else
			{
				movementTargetPosition = movementTarget.position;
				movementTargetPosition.x = Mathf.Lerp(movementTargetPosition.x, hit.point.x * reverse * slideMultiplier + slideDif, Time.deltaTime * 10);
				movementTarget.position = movementTargetPosition;
			}
		}

		// Mathf.Lerp clamps its factor to 1, so dividing speed * deltaTime by the tension's
		// magnitude lowers that magnitude by inertiaAttenuationSpeed per second and stops at zero;
		// e.g. tension 0.35, speed 0.7 and 0.02 s give factor 0.04 and 0.336. Epsilon avoids
		// dividing by zero when the tension is already 0.
		switch(dragEffect)
		{
			case DragEffect.Inertia:
				// With plain inertia, touching or passing an edge clamps hard and kills inertia
				// instead of springing back.
				if (movementTarget.localPosition.x <= min || movementTarget.localPosition.x >= max)
				{
					slideTensionL = 0;
					movementTargetPosition = movementTarget.localPosition;
					movementTargetPosition.x = movementTargetPosition.x < min ? min : movementTargetPosition.x > max ? max : movementTargetPosition.x;
					movementTarget.localPosition = movementTargetPosition;
				}
				else
				{
					//滑动的惯性滑动
					slideTensionL = Mathf.Lerp(slideTensionL, 0, inertiaAttenuationSpeed * Time.deltaTime / (Mathf.Epsilon + Mathf.Abs(slideTensionL)));
				}
				break;
			// Only decay happens here; the spring-back at the bounds comes from the released
			// branch above.
			case DragEffect.InertiaAndSpring:
				//滑动的惯性滑动
				slideTensionL = Mathf.Lerp(slideTensionL, 0, inertiaAttenuationSpeed * Time.deltaTime / (Mathf.Epsilon + Mathf.Abs(slideTensionL)));

				break;
			case DragEffect.InertiaAndSpringAndCenter:
				//滑动的惯性滑动
				slideTensionL = Mathf.Lerp(slideTensionL, 0, inertiaAttenuationSpeed * Time.deltaTime / (Mathf.Epsilon + Mathf.Abs(slideTensionL)));
				// Once released and slowed below the threshold, the tension is zeroed and
				// LerpToCenter eases onto the current page every frame.
				if(fingerExit == true && Mathf.Abs(slideTensionL) < lerpToCenterMinSlideTensionL)
				{
					slideTensionL = 0;
					LerpToCenter();
				}
				break;
		}
	}

	/// <summary>
	/// Same finger tracking and drag flow as Drag_Horizontal, on the y axis and with the
	/// controller's vertical flag.
	/// </summary>
	void Drag_Vertical()
	{
        for(int i = 0; i < Input.touchCount; i++ )
        {
            //记录开始处理数据
            if(Input.touches[i].phase == TouchPhase.Began)
            {
				if(slideTouchIDMark != 99)
				{
					continue;
				}

                ray = cam.ScreenPointToRay(Input.touches[i].position);
                if (Physics.Raycast(ray, out hit, 1000, layer))
                {
					slideTouchIDMark = Input.touches[i].fingerId;
                
					//记录开始节点
					startTouchIndex = nowIndex;

					startSlideTouchPosition = hit.point;
					nowSlideTouchPosition = hit.point;
                    //每次重置拖力参数
                    slideTensionL = 0;
                    //离开手指的标记参数
                    fingerExit = false;  
                    movementTargetPosition = movementTarget.position;
                    //演算初始偏移时减速菜单和手指点击xy的偏差, 由于手指点击的位置有不确定性，所以用实时坐标和演示菜单计算偏移值，兼容性最佳
                    slideDif = movementTarget.position.y - hit.point.y * reverse * slideMultiplier;
                }
            }
            //拖动动作
            else if(Input.touches[i].phase == TouchPhase.Moved)
            {
				if(Input.touches[i].fingerId != slideTouchIDMark)
				{
					continue;
				}
				
				ray = cam.ScreenPointToRay(Input.touches[i].position);
                if (Physics.Raycast(ray, out hit, 1000, layer))
                {
					if(touchMoving == false)
					{
						// Vertical drags need the controller to grant the vertical axis; with
						// unidirection set, an active horizontal drag blocks it.
						if(Mathf.Abs(nowSlideTouchPosition.y - hit.point.y) > slideTriggerDistance && lDragController != null && lDragController.RequestVerticalDragging())
						{
							touchMoving = true;
							movementTargetPosition = movementTarget.position;
							slideDif = movementTarget.position.y - hit.point.y * reverse * slideMultiplier;
						}
					}
					
					if(touchMoving)
					{
						//计算方向，由于方向的计算直接影响到动作的运动方向，这里不能简单处理，需要时时计算方向
						TensionY(nowSlideTouchPosition.y, hit.point.y);
						
						//记录参数
						olderPosition = oldPosition;
						oldPosition = nowSlideTouchPosition;
						nowSlideTouchPosition = hit.point;
					}
                }
            }
            //拖动完成，由拖力引导滚动至最终位置
            else if(Input.touches[i].phase == TouchPhase.Ended)
            {
				if(Input.touches[i].fingerId == slideTouchIDMark)
				{
					ray = cam.ScreenPointToRay(Input.touches[i].position);
					if (Physics.Raycast(ray, out hit, 1000, layer))
					{
						if(touchMoving)
						{
							TensionY(nowSlideTouchPosition.y, hit.point.y);
						}

						slideTouchIDMark = 99;
					
						if(lDragController != null)
						{
							lDragController.isVerticalDragging = false;
						}
					}

					if(dragEffect == DragEffect.FastMove)
					{
						FastMove(startTouchIndex, nowIndex, startSlideTouchPosition, nowSlideTouchPosition);
					}

					//标记离开参数
					fingerExit = true;
					touchMoving = false;

					//释放缓存时的位置坐标
					oldPosition = Vector3.zero;
					olderPosition = Vector3.zero;
				}
            }
		}
	}
	
	/// <summary>
	/// Same tension rule as TensionX on y values: a direction change resets it to zero, otherwise
	/// it is the mean of up to three earlier y values, skipping zeros, minus the new y, times
	/// slideMultiplier.
	/// </summary>
	void TensionY(float oldPos, float newPosition)
	{
        nowSlideDirection = false;
        sampleCount = 3;
        if (oldPos - newPosition < 0) { nowSlideDirection = false; }
        else if (oldPos - newPosition > 0) { nowSlideDirection = true; }
        if (nowSlideDirection != slideDirection)
		{
			slideDirection = nowSlideDirection;
            slideTensionL = 0f;
		}
		else
		{
            //根据滑动历史参数计算出每次拖力的差值
            if (olderPosition.y == 0)
			{
				sampleCount -= 1;
			}
			if (oldPosition.y == 0)
			{
				sampleCount -= 1;
			}
			slideTensionL = ((olderPosition.y + oldPosition.y + oldPos) / sampleCount - newPosition) * slideMultiplier;
		}
	}

	/// <summary>
	/// Mirror of SlideX on the y axis, with the same coasting speed, spring-back rate, clamping and
	/// tension decay.
	/// </summary>
	void SlideY()
	{
        //如果点击动作完成，根据计算出来的力度和方向做出反弹动作
        if (fingerExit)
		{
			if(dragEffect == DragEffect.FastMove)
			{
				LerpToFastMovePosition();
			}
			else
			{
				movementTargetPosition = movementTarget.position;
				movementTargetPosition.y -= slideTensionL * Time.deltaTime * 15 * reverse;
				movementTarget.position = movementTargetPosition;
				
				//当拖动的位置超出边界，归位时清零
				if (movementTarget.localPosition.y < min || movementTarget.localPosition.y > max)
				{
					slideTensionL = 0;
					movementTargetPosition = movementTarget.localPosition;
					movementTargetPosition.y = Mathf.Lerp(movementTargetPosition.y, movementTargetPosition.y < min ? min : movementTargetPosition.y > max ? max : movementTargetPosition.y, Time.deltaTime * 10);
					movementTarget.localPosition = movementTargetPosition;
				}
			}
		}
		else if(touchMoving)
		{
			if (dontOverStep)
			{
				movementTargetPosition = movementTarget.position;
				movementTargetPosition.y = Mathf.Lerp(movementTargetPosition.y, hit.point.y * reverse * slideMultiplier + slideDif, Time.deltaTime * 10);
				movementTarget.position = movementTargetPosition;
				movementTargetPosition = movementTarget.localPosition;
				movementTargetPosition.y = movementTargetPosition.y < min ? min : movementTargetPosition.y > max ? max : movementTargetPosition.y;
				movementTarget.localPosition = movementTargetPosition;
			}
			else
			{
				movementTargetPosition = movementTarget.position;
				movementTargetPosition.y = Mathf.Lerp(movementTargetPosition.y, hit.point.y * reverse * slideMultiplier + slideDif, Time.deltaTime * 10);
				movementTarget.position = movementTargetPosition;
			}
		}

		switch(dragEffect)
		{
			case DragEffect.Inertia:
				if (movementTarget.localPosition.y <= min || movementTarget.localPosition.y >= max)
				{
					slideTensionL = 0;
					movementTargetPosition = movementTarget.localPosition;
					movementTargetPosition.y = movementTargetPosition.y < min ? min : movementTargetPosition.y > max ? max : movementTargetPosition.y;
					movementTarget.localPosition = movementTargetPosition;
				}
				else
				{
					//滑动的惯性滑动
					slideTensionL = Mathf.Lerp(slideTensionL, 0, inertiaAttenuationSpeed * Time.deltaTime / (Mathf.Epsilon + Mathf.Abs(slideTensionL)));
				}
				break;
			case DragEffect.InertiaAndSpring:
				//滑动的惯性滑动
				slideTensionL = Mathf.Lerp(slideTensionL, 0, inertiaAttenuationSpeed * Time.deltaTime / (Mathf.Epsilon + Mathf.Abs(slideTensionL)));
				
				break;
			case DragEffect.InertiaAndSpringAndCenter:
				//滑动的惯性滑动
				slideTensionL = Mathf.Lerp(slideTensionL, 0, inertiaAttenuationSpeed * Time.deltaTime / (Mathf.Epsilon + Mathf.Abs(slideTensionL)));
				if(fingerExit == true && Mathf.Abs(slideTensionL) < lerpToCenterMinSlideTensionL)
				{
					slideTensionL = 0;
					LerpToCenter();
				}
				break;
		}
	}
	
	/// <summary>
	/// Chooses the page that LerpToFastMovePosition eases to after release. If the index did not
	/// change during the drag but the finger moved beyond fastMoveTriggerDistance, the page steps
	/// by one within indexMin and indexMax, and a move toward smaller x or y raises the index.
	/// Otherwise the target snaps to the page nowIndex already points at. The page position is
	/// -index * separationDistance on the drag axis, e.g. index 2 to 3 with spacing 100 gives -300;
	/// the other axes keep their earlier values.
	/// </summary>
	public void FastMove(int startIndex, int endIndex, Vector3 startTouchPosition, Vector3 endTouchPosition)
	{
		draggingDirection = 0;
		
		if(startIndex == endIndex)
		{
			if(dragDirection == DragDirection.Horizontal)
			{
				// draggingDirection codes the swipe: 1 and 2 for x toward smaller or larger
				// values, 3 and 4 for y, and 0 means no step.
				if(Mathf.Abs(startTouchPosition.x - endTouchPosition.x) > fastMoveTriggerDistance)
				{
					if(nowSlideTouchPosition.x < startTouchPosition.x)
					{
						draggingDirection = 1;
					}
					else if(nowSlideTouchPosition.x > startTouchPosition.x)
					{
						draggingDirection = 2;
					}
				}
			}
			else if(dragDirection == DragDirection.Vertical)
			{
				if(Mathf.Abs(startTouchPosition.y - endTouchPosition.y) > fastMoveTriggerDistance)
				{
					if(nowSlideTouchPosition.y < startTouchPosition.y)
					{
						draggingDirection = 3;
					}
					else if(nowSlideTouchPosition.y > startTouchPosition.y)
					{
						draggingDirection = 4;
					}
				}
			}
			
			if(draggingDirection == 1)
			{
				// The assignment inside the conditional increments nowIndex unless it is already
				// at indexMax.
				nowIndex = nowIndex >= indexMax ? nowIndex : nowIndex += 1;
				fastMovePosition.x = -nowIndex * separationDistance;
			}
			else if(draggingDirection == 2)
			{
			    nowIndex = nowIndex <= indexMin ? nowIndex : nowIndex -= 1;
				fastMovePosition.x = -nowIndex * separationDistance;
			}
			else if(draggingDirection == 3)
			{
				nowIndex = nowIndex >= indexMax ? nowIndex : nowIndex += 1;
				fastMovePosition.y = -nowIndex * separationDistance;
			}
			else if(draggingDirection == 4)
			{
                nowIndex = nowIndex <= indexMin ? nowIndex : nowIndex -= 1;
				fastMovePosition.y = -nowIndex * separationDistance;
			}
		}
		else
		{
			if(dragDirection == DragDirection.Horizontal)
			{
				fastMovePosition.x = -nowIndex * separationDistance;
			}
			else if(dragDirection == DragDirection.Vertical)
			{
				fastMovePosition.y = -nowIndex * separationDistance;
			}
		}
	}
	
	/// <summary>
	/// Closes Time.deltaTime * 10 of the remaining distance each frame, so the target slows as it
	/// nears the page.
	/// </summary>
	public void LerpToFastMovePosition()
	{
		movementTarget.localPosition = Vector3.Lerp(movementTarget.localPosition, fastMovePosition, Time.deltaTime * 10);
	}
	
    /// <summary>
    /// 计算当前拖卷位置
    /// </summary>
	public void CalculateNowIndex()
	{
		// Page index comes from local x, or local y for vertical drags. E.g. x = -250 with
		// spacing 100 gives round(2.5) = 2, as Mathf.RoundToInt rounds halves to even.
		nowIndex = Mathf.RoundToInt ((dragDirection == DragDirection.Vertical ? movementTarget.localPosition.y : movementTarget.localPosition.x) / -separationDistance);
		// The index is kept within indexMin and indexMax.
		nowIndex = nowIndex < indexMin ? indexMin : nowIndex > indexMax ? indexMax : nowIndex;

		// The sound plays once per index change, at this object's position; since oldIndex starts
		// at 0, the first nonzero index also plays it.
		if(nowIndex != oldIndex)
		{
			oldIndex = nowIndex;

			if(sound != null)
			{
				AudioSource.PlayClipAtPoint(sound ,transform.position);
			}
		}
	}
	
    /// <summary>
    /// 超出指定Index，回到中心
    /// </summary>
	public void LerpToCenter()
	{
		
		// Only the drag axis is aimed at the page position; the other two local coordinates stay.
		// The target closes Time.deltaTime * 5 of the gap per frame, half the FastMove rate.
		Vector3 targetPosition = dragDirection == DragDirection.Vertical ?
		                         new Vector3(movementTarget.localPosition.x,
		                                     nowIndex * -separationDistance,
		                                     movementTarget.localPosition.z) :
		                         new Vector3(nowIndex * -separationDistance,
		                                     movementTarget.localPosition.y,
		                                     movementTarget.localPosition.z);
		
		movementTarget.localPosition = Vector3.Lerp(movementTarget.localPosition, targetPosition, Time.deltaTime * 5);
	}

#region DEBUG

    /// <summary>
    /// 将水平拖卷效果，用鼠标点击效果演算的实现过程
    /// </summary>
	private void MouseDrag_Horizontal()
    {
		//开始处理数据
		if (Input.GetMouseButtonDown (0))
		{
			// Mouse form of the touch Began step: button 0 plays the role of the single touch, and
			// no finger id is checked.
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, layer))
			{
				//记录开始节点
				startTouchIndex = nowIndex;
				
				startSlideTouchPosition = hit.point;
				nowSlideTouchPosition = hit.point;
				//每次重置拖力参数
				slideTensionL = 0;
				//离开手指的标记参数
				fingerExit = false;  
				movementTargetPosition = movementTarget.position;
				//演算初始偏移时减速菜单和手指点击xy的偏差, 由于手指点击的位置有不确定性，所以用实时坐标和演示菜单计算偏移值，兼容性最佳
				slideDif = movementTarget.position.x - hit.point.x * reverse * slideMultiplier;
			}
		}
		//拖动动作
		else if (Input.GetMouseButton (0))
		{
			// While the button is held this runs every frame, even without movement, so a still
			// frame can count as a direction change and reset the tension in TensionX.
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, layer))
			{
				if(touchMoving == false)
				{
					if(Mathf.Abs(nowSlideTouchPosition.x - hit.point.x) > slideTriggerDistance && lDragController != null && lDragController.RequestHorizontalDragging())
					{
						touchMoving = true;
						
						movementTargetPosition = movementTarget.position;
						slideDif = movementTarget.position.x - hit.point.x * reverse * slideMultiplier;
					}
				}
				
				if(touchMoving)
				{
					//计算方向，由于方向的计算直接影响到动作的运动方向，这里不能简单处理，需要时时计算方向
					TensionX(nowSlideTouchPosition.x, hit.point.x);   
					//记录参数
					olderPosition = oldPosition;
					oldPosition = nowSlideTouchPosition;
					nowSlideTouchPosition = hit.point;
				}
			}
		}
		//拖动完成，由拖力引导滚动至最终位置
		else if (Input.GetMouseButtonUp (0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, layer))
			{
				if(touchMoving)
				{
					TensionX(nowSlideTouchPosition.x, hit.point.x);
				}
				
				if(lDragController != null)
				{
					lDragController.isHorizontalDragging = false;
				}
			}
			
			if(dragEffect == DragEffect.FastMove)
			{
				FastMove(startTouchIndex, nowIndex, startSlideTouchPosition, nowSlideTouchPosition);
			}
			
			//标记离开参数
			fingerExit = true;
			touchMoving = false;
			
			//释放缓存时的位置坐标
			oldPosition = Vector3.zero;
			olderPosition = Vector3.zero;
		}
	}

    /// <summary>
    /// 将垂直拖卷效果，用鼠标点击效果演算的实现过程
    /// </summary>
	private void MouseDrag_Vertical()
    {
		//记录开始处理数据
		if (Input.GetMouseButtonDown (0))
        {
			// Same flow as MouseDrag_Horizontal on the y axis, with the controller's vertical
			// flag.
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, layer))
			{
				//记录开始节点
				startTouchIndex = nowIndex;
				
				startSlideTouchPosition = hit.point;
				nowSlideTouchPosition = hit.point;
				//每次重置拖力参数
				slideTensionL = 0;
				//离开手指的标记参数
				fingerExit = false;  
				movementTargetPosition = movementTarget.position;
				//演算初始偏移时减速菜单和手指点击xy的偏差, 由于手指点击的位置有不确定性，所以用实时坐标和演示菜单计算偏移值，兼容性最佳
				slideDif = movementTarget.position.y - hit.point.y * reverse * slideMultiplier;
			}
		}
		//拖动动作
		else if (Input.GetMouseButton (0))
        {
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, layer))
			{
				if(touchMoving == false)
				{
					if(Mathf.Abs(nowSlideTouchPosition.y - hit.point.y) > slideTriggerDistance && lDragController != null && lDragController.RequestVerticalDragging())
					{
						touchMoving = true;
						movementTargetPosition = movementTarget.position;
						slideDif = movementTarget.position.y - hit.point.y * reverse * slideMultiplier;
					}
				}
				
				if(touchMoving)
				{
					//计算方向，由于方向的计算直接影响到动作的运动方向，这里不能简单处理，需要时时计算方向
					TensionY(nowSlideTouchPosition.y, hit.point.y);
					
					//记录参数
					olderPosition = oldPosition;
					oldPosition = nowSlideTouchPosition;
					nowSlideTouchPosition = hit.point;
				}
			}
		}
        //拖动完成，由拖力引导滚动至最终位置
        else if (Input.GetMouseButtonUp (0))
        {
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, layer))
			{
				if(touchMoving)
				{
					TensionY(nowSlideTouchPosition.y, hit.point.y);
				}
				
				slideTouchIDMark = 99;
				
				if(lDragController != null)
				{
					lDragController.isVerticalDragging = false;
				}
			}
			
			if(dragEffect == DragEffect.FastMove)
			{
				FastMove(startTouchIndex, nowIndex, startSlideTouchPosition, nowSlideTouchPosition);
			}
			
			//标记离开参数
			fingerExit = true;
			touchMoving = false;
			
			//释放缓存时的位置坐标
			oldPosition = Vector3.zero;
			olderPosition = Vector3.zero;
		}
	}
#endregion
	
    /// <summary>
    /// （对外提供调用接口）设置当前轮次数值
    /// </summary>
	/// <param name="index">Index.</param>
	public void SetNowIndex(int index)
	{
		// Places the target directly on the page, setting the other two local coordinates to zero,
		// and aligns fastMovePosition so FastMove mode stays there. The target goes wherever index
		// points, while the next CalculateNowIndex clamps nowIndex; oldIndex is left as is, so a
		// changed index plays the sound on that Update.
		switch(dragDirection)
		{
		case DragDirection.Horizontal:

			movementTarget.localPosition = new Vector3(index * -separationDistance, 0, 0);
			fastMovePosition.x = -index * separationDistance;
			break;
		case DragDirection.Vertical: 
			
			movementTarget.localPosition = new Vector3(0, index * -separationDistance, 0);
			fastMovePosition.y = -index * separationDistance;
			break;
		}

		nowIndex = index;
	}
	
	/// <summary>
	/// Offsets the target by 0.49 of a page, just short of halfway: with spacing 100 the position
	/// is -49, which CalculateNowIndex still rounds to index 0.
	/// </summary>
	public void DragTips()
	{
		if(dragDirection == DragDirection.Horizontal)
		{
			movementTarget.localPosition = new Vector3(-separationDistance * 0.49f, 0, 0);
		}
		else if(dragDirection == DragDirection.Vertical)
		{
			movementTarget.localPosition = new Vector3(0, -separationDistance * 0.49f, 0);
		}
	}
	
	/// <summary>
	/// Coroutine; it runs only when passed to StartCoroutine. It switches to the centring effect,
	/// jumps to page 0, waits delay seconds, then sets the tension so the released-state coasting
	/// in SlideX/SlideY pushes the menu and centring pulls it back, which needs fingerExit true at
	/// that time. Restore is scheduled restoreTime seconds later; cancelling first keeps an earlier
	/// pending Restore from cutting a new hint short.
	/// </summary>
	public IEnumerator PlayDragTipsAnimation(float delay)
	{
		dragEffect = DragEffect.InertiaAndSpringAndCenter;
		SetNowIndex(0);
		
		yield return new WaitForSeconds(delay);
		slideTensionL = tension;
		
		// Invoke finds Restore by name, so this string must match the method name.
		CancelInvoke("Restore");
		Invoke("Restore", restoreTime);

	}

	/// <summary>
	/// Brings back the effect saved in Awake and stops any remaining push.
	/// </summary>
	private void Restore()
	{
		dragEffect = originDragEffect;
		slideTensionL = 0;
	}
}
