/*
 * Follows the tagged player car from above with an orthographic camera. A repeating check finds
 * the car whenever none is tracked. LateUpdate then leads the camera ahead of the car by its
 * estimated speed, widens the view as it speeds up, and applies blur and shake. Speed comes from
 * the car's movement between frames, so the first reading after a new car is found measures from
 * its starting position.
 */
using UnityEngine;  

public class GameCamera : MonoBehaviour
{
	//模糊
	[SerializeField]
	private Blur blur;
	//追蹤目標
	public Transform player;

	//自己的Transform
	private Transform myTransform;
	
	[SerializeField]
	private Transform audioListener;

	//玩家上一幀的座標
	private Vector3 oldPosition;

	[SerializeField]
	private Camera myCamera;
	//Size大小
	public float size = 18f;
	[SerializeField]
	private float minSize = 18f;
	[SerializeField]
	private float maxSize = 36f;

	//跟隨速度
	[SerializeField]
	private float followSpeed = 1f;

	//對準點距離  + 跟隨速度 
	[SerializeField]
	private float centerDistance = 1f;
	//玩家速度(以米為單位)
	private int kmh = 0;

	private Vector3 targetPosition;
	private Vector3 targetEulerAngles;

	private bool blurStart = false;

	public bool oldEffect = false;

	private Car car;

	private float shakePower;
	private bool isShaking = false;
	private bool resetPosition;

	void Awake()
	{
		myTransform = transform;
		
		Active();
	}
	public void Active()
	{
		//每0.1秒檢查 (看攝影機目前有沒有該追蹤的車)
		InvokeRepeating("FindPlayer", 0.1f, 0.1f);
	}

	/// <summary>
	/// Clearing the player lets the polling check pick up the next tagged car.
	/// </summary>
	public void Reset()
	{
		myCamera.orthographicSize = 18f;
		
		player = null;
	}

	private void FindPlayer()
	{
		//看攝影機目前有沒有該追蹤的車
		if(player == null){

			GameObject NewPlayer = GameObject.FindWithTag("Player");
			
			if(NewPlayer != null){
			
				player = NewPlayer.transform;
				
				oldPosition = player.position;

				car = NewPlayer.GetComponent<Car>();
			}
		}
	}

	//追蹤車子
    private void FollowPlayer()
	{
        // The default mode eases toward a point ahead of the car that grows with speed, for
        // example 18.6 units at 60 km/h; the other mode snaps to a fixed centerDistance ahead.
        if (!oldEffect) {
            //預測車的位置 ( * 0.31可以把公尺換算成 像素 )
            targetPosition = player.position + (player.forward * kmh * 0.31f);
			targetPosition.y = targetPosition.y < 0f ? 0f : targetPosition.y;
			//追蹤車的位置
			myTransform.position = Vector3.Lerp(myTransform.position, targetPosition, Time.deltaTime * followSpeed);
		}
		else {
			targetPosition = player.position + player.forward.normalized * centerDistance;
			targetPosition.y = targetPosition.y < 0f ? 0f : targetPosition.y;
			myTransform.position = targetPosition;
		}
		//音樂聽聲部 永遠跟主角在同一點
		audioListener.position = player.position;

        CalculateSpeed();
    }
	private void FollowPlayerAngle()
	{
		targetEulerAngles = myTransform.eulerAngles;
		targetEulerAngles.y = player.eulerAngles.y;
		myTransform.eulerAngles = Vector3.Lerp(myTransform.eulerAngles , targetEulerAngles , Time.deltaTime * 5f);
	}

	//在最後一個執行 如果這裡有 undo或 redo 就會先恢復到原始狀態 讓其他在update裡執行的事再更動 就會有差異
	void LateUpdate()
	{
		//追蹤車輛
		if(player != null)	FollowPlayer();

		if (blurStart) {
			blur.blurSize = Mathf.Lerp(blur.blurSize, 3f, Time.deltaTime * 3f);
		}
		if (isShaking) {
			if(!resetPosition)
				myCamera.transform.localPosition = Vector3.Lerp(myCamera.transform.localPosition, Random.onUnitSphere * 4f * shakePower, Time.deltaTime * 10f);
			else
				myCamera.transform.localPosition = Vector3.Lerp(myCamera.transform.localPosition, Vector3.zero, Time.deltaTime * 10f);
		}
	}

	//計算玩家速度(以米為單位)
    private void CalculateSpeed()
	{
		//FPS
		float fps = 1f/Time.deltaTime;

		//公尺每秒
		float meterPerSecond = (oldPosition - player.position).magnitude * fps;

		//換算成公里每小時
		kmh = (int)(meterPerSecond * 3.6f);

		// Storing the position after measuring makes the next frame's distance a one-frame step.
		// The size that follows grows by 1/120 of minSize per km/h, so with minSize 18, a speed of
		// 60 km/h gives 27 and 120 km/h reaches the cap of 36.
		oldPosition = player.position;
		
		
		//Size值遞增
		size = (minSize / 120 * kmh) + minSize;
		//大小限制在minSize與maxSize之間
		size = size > maxSize ? maxSize : size < minSize ? minSize : size;
		//改變攝影機Size值
		myCamera.orthographicSize = Mathf.Lerp(myCamera.orthographicSize , size , Time.deltaTime);
	}

	public void OpenBlur()
	{
		blur.blurSize = 0f;
		blur.enabled = true;
		blurStart = true;
	}
	public void CloseBlur()
	{
		blur.blurSize = 0f;
		blur.enabled = false;
		blurStart = false;
	}

	//設定攝影機到相關位置
	public void SetPosition(Vector3 position)
	{
		// The camera sits 200 units above the given point.
		position.y += 200f;
		myTransform.position = position;
	}

	public void SetMinSize(float _minSize)
	{
		minSize = _minSize;
	}

	/// <summary>
	/// Shake runs in phases: 0.5 seconds of jitter toward random points at a radius of 4 times the
	/// power, then 1 second of easing back to zero, then a stop. A new Shake restarts the jitter
	/// phase.
	/// </summary>
	public void Shake(float shakePower)
	{
		isShaking = true;
		resetPosition = false;
		this.shakePower = shakePower < 0f ? 0f : shakePower;
		CancelInvoke("ResetPosition");
		Invoke("ResetPosition", 0.5f);
	}

	private void ResetPosition()
	{
		resetPosition = true;
		CancelInvoke("StopShake");
		Invoke("StopShake", 1f);
	}

	private void StopShake()
	{
		isShaking = false;
	}
}
