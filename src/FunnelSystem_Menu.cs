/*
 * Menu version of the funnel formation, which spawns preview funnels beside a body and can record
 * a short history of the body's rotation. Levels above 2 each add a funnel beside the body, and
 * level parity picks the odd or even layout. The rotation history is a 30-entry shift buffer
 * filled by SetMyTransformEulerAngless and read back by frame offset through
 * GetMyTransformEulerAngles.
 */
using UnityEngine;
using System.Collections.Generic;

public class FunnelSystem_Menu : MonoBehaviour
{
	private Transform myTransform;
	private Rigidbody myRigidbody;
	private CarInfo carInfo;
	private FireControlSystem fireControlSystem;

    [SerializeField]
	private GameObject funnel_Prefab;
	private List<Funnel_Menu> funnels = new List<Funnel_Menu>();

	public FunnelPoints funnelPoints_odd;
	public FunnelPoints funnelPoints_even;
	public FunnelPoints funnelPoints_odd_LookAtPoint;
	public FunnelPoints funnelPoints_even_LookAtPoint;
	private bool isEven;

	private bool beDestroy;

	public Transform funnelPoints_Offset;

	private Vector3[] myTransformEulerAngless = new Vector3[30];
	private int myTransformEulerAnglessCount = 0;

	private float targetAngle = 0f;
	private float lastAngle = 0f;

	private float maxSpeed = 75f;
	private float acceleration = 150f;


	private void Awake()
	{
		myTransform = transform;
	}
    public void Initialized(FireControlSystem fireControlSystem)
    {
        this.fireControlSystem = fireControlSystem;
    }

	//點選LevelUp按鈕會呼叫此方法
    public void LevelUp(int nowLv)
	{
		// Levels 1 and 2 only set the layout; from level 3 on, each call also adds one funnel, so
		// calls for levels 1 to 4 leave two funnels.
		if (nowLv % 2 == 1) {
			isEven = false;
		} else {
			isEven = true;
		}
		if(nowLv > 2){
			AddFunnel ();
		}
	}

	private void AddFunnel()
	{
		GameObject funnelGO = Instantiate(funnel_Prefab, myTransform.position, Quaternion.identity) as GameObject ;
        // The funnel shares the body's parent instead of becoming its child, so it does not
        // inherit the body's own movement or rotation.
        funnelGO.transform.parent = myTransform.parent;
		funnels.Add(funnelGO.GetComponent<Funnel_Menu>());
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

	//設定機身變換九十度時偏移的角度
	private void SetMyTransformEulerAngless()
	{
		// The count stops at the buffer length of 30, so it tracks how many slots hold real
		// samples.
		if(myTransformEulerAnglessCount != myTransformEulerAngless.Length)	
			myTransformEulerAnglessCount++;
		
		// Walking from the end shifts each sample one slot older before slot 0 takes the current
		// angles, so the oldest entry falls off.
		for (int m = myTransformEulerAngless.Length - 1; m >= 0; m--) {
			if (m == 0) {
				myTransformEulerAngless [m] = myTransform.eulerAngles;
			} else {
				myTransformEulerAngless [m] = myTransformEulerAngless [m - 1];
			}
		}
	}
	//取得機身變換九十度時偏移的角度
	private Vector3 GetMyTransformEulerAngles(int frameRateIndex)
	{
		// Requests beyond the recorded history fall back to the oldest sample: after 5 recordings,
		// index 10 returns slot 4. At least one recording must exist first, or the fallback index
		// is -1.
		if (frameRateIndex <= myTransformEulerAnglessCount - 1) {
			return myTransformEulerAngless [frameRateIndex];
		} else {
			return myTransformEulerAngless [myTransformEulerAnglessCount - 1];
		}
	}

	private void FunnelPoints_Offset()
	{
		float startAngle = Vector3.Angle(myTransform.forward, myRigidbody.velocity.normalized);
		Vector3 cross = Vector3.Cross(myTransform.forward, myRigidbody.velocity.normalized);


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
